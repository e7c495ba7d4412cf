/*
 * Tests each family of conditions, exceptions and actions from start to end. SaveAndReopen runs
 * ShowWizardFile on a new path with the given steps, which must end in Finish. It keeps the
 * message-box texts, then reopens the file in a second wizard, reads the rule description and
 * cancels. Then puts item-specific steps in front of s_whitelist, so most tests build a
 * condition-only rule with the Whitelist action. Several tests also read the saved records through
 * ReadRule and Records to check fields the description does not show.
 */
using System;
using System.Windows.Forms;
using wdbnet11;
using wiztypes;
using Xunit;
using ZaldeRia.RulesWizard;
using static RulWizTests.WizardFileTests;

namespace RulWizTests
{
	/// <summary>
	/// Each family of conditions, exceptions and actions: made in its dialog, saved with Finish,
	/// and shown again, values and all, when the wizard opens the file again.
	/// </summary>
	public class ItemTests
	{
		/// <summary>
		/// Next twice moves from the conditions page past the exceptions page to the actions page,
		/// where Whitelist is checked before Finish.
		/// </summary>
		private static readonly Step[] s_whitelist = { Next(), Next(), Check("Whitelist"), Finish() };

		// The message boxes shown while the rule was made.
		private static string[] s_messages;

		/// <summary>
		/// Saves a rule made by the steps and returns the file and the rule description shown when
		/// the file is opened again.
		/// </summary>
		private static string[] SaveAndReopen(out string path, params Step[] steps)
		{
			// NewPath makes a new directory on each call, so the wizard starts on a file that does
			// not exist yet; path is handed out so the test can read the saved records afterwards.
			string file = path = NewPath();
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(file), steps));
			// Copied now because Reopen runs Drive again, and Drive clears Ui.Messages before it
			// starts.
			s_messages = Ui.Messages.ToArray();
			return Reopen(file);
		}

		private static string[] Reopen(string path)
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			// A one-slot array lets the ReadDescription step, which runs on the thread Drive
			// creates, hand the list rows back to this method.
			string[][] shown = new string[1][];
			// The reopened wizard is only read and then cancelled, so ShowWizardFile is expected
			// to return false.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(path),
				ReadDescription(shown), Cancel<MainForm>()));
			return shown[0];
		}

		/// <summary>
		/// Puts first before rest; rest leads the parameter list only so the item steps can follow
		/// as params. Then(s_whitelist, a, b) gives a, b, Next, Next, Check Whitelist, Finish.
		/// </summary>
		private static Step[] Then(Step[] rest, params Step[] first)
		{
			Step[] all = new Step[first.Length + rest.Length];
			first.CopyTo(all, 0);
			rest.CopyTo(all, first.Length);
			return all;
		}

		private static Step AddAll<TForm>(string edit, params string[] values) where TForm : Form
		{
			// Each value is typed and added on its own before OK; the step's name lists the values
			// so a stuck window can be traced to this step.
			return Ui.On<TForm>("add " + string.Join(", ", values), f =>
			{
				foreach (string value in values)
				{
					Ui.Type(f, edit, value);
					Ui.Click(f, "AddBtn");
				}
				Ui.Click(f, "OKBtn");
			});
		}

		private static Step Pick(string header)
		{
			return Ui.On<StringValueForm>("pick " + header, f =>
			{
				Ui.Ctl<ComboBox>(f, "ValueCB").SelectedItem = header;
				Ui.Click(f, "OKBtn");
			});
		}

		private static Step Enter(string value)
		{
			return Ui.On<StringValueForm>("enter " + value, f =>
			{
				Ui.Type(f, "ValueTB", value);
				Ui.Click(f, "OKBtn");
			});
		}

		[Fact]
		public void AddressesAndDomains()
		{
			string path;
			// One Next lies between the two items, so Received from is a condition and Sent to
			// recipient an exception; the expected text lists each item's values newest first.
			string[] rule = SaveAndReopen(out path,
				Check("Received from"), AddAll<EmailDomainsForm>("EmailDomainsEdit", "joe@example.com", "example.org"),
				Next(), Check("Sent to recipient"), AddAll<EmailDomainsForm>("EmailDomainsEdit", "list.example.net"),
				Next(), Check("Whitelist"), Finish());
			Assert.Equal(new[]
			{
				"If Received from example.org OR joe@example.com",
				"except if Sent to recipient list.example.net",
				"then Whitelist"
			}, rule);
		}

		[Fact]
		public void Words()
		{
			string path;
			string[] rule = SaveAndReopen(out path, Then(s_whitelist,
				Check("Subject contains"), AddAll<AddWordsForm>("WordsEdit", "free", "cheap pills"),
				Check("Attachment name"), AddAll<AddWordsForm>("WordsEdit", ".exe"),
				Check("MAIL FROM command"), AddAll<AddWordsForm>("WordsEdit", "bulk")));
			// Items after the first join with and, and the values inside one item join with OR.
			Assert.Equal(new[]
			{
				"If Subject contains cheap pills OR free",
				"and Attachment name contains .exe",
				"and SMTP protocol MAIL FROM command contains bulk",
				"then Whitelist"
			}, rule);
			// The SMTP items' records carry their category.
			IWDBCollection conds = Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION);
			// The Subject record keeps the plain rule category, unlike the MAIL FROM record
			// checked next.
			Assert.Equal((int)WDBCategoryType.wdbCatRule, ((IWDBRec)conds[0])[wdbdefs.WDBID_Hdr_iCategory]);
			Assert.Equal((int)WDBCategoryType.NSDA_SMTP, ((IWDBRec)conds[2])[wdbdefs.WDBID_Hdr_iCategory]);
		}

		[Fact]
		public void HeaderPresenceStandardAndCustom()
		{
			string path;
			// Checking the custom item opens the name dialog at once, and AddBtn opens it again.
			// The name from is refused as a standard header and x-spam-flag as a duplicate of
			// X-Spam-Flag. The dialog stays open after each refusal box, so X-Spam-Flag and
			// X-Mailer are the names kept.
			string[] rule = SaveAndReopen(out path, Then(s_whitelist,
				Check("Standard header(s) are present"), Pick("Reply-To"),
				Ui.On<HeaderListForm>("standard headers done", f => Ui.Click(f, "OKBtn")),
				Check("Custom header(s) are present"),
				Enter("from"), Ui.Box("OK"), Enter("X-Spam-Flag"),
				Ui.On<HeaderListForm>("add again", f => Ui.Click(f, "AddBtn")),
				Enter("x-spam-flag"), Ui.Box("OK"), Enter("X-Mailer"),
				Ui.On<HeaderListForm>("custom headers done", f => Ui.Click(f, "OKBtn"))));
			Assert.Equal(new[]
			{
				"The name entered is that of a Standard Header. Please use the equivalent list entry for Standard Headers.",
				"Entry with same name exists."
			}, s_messages);
			Assert.Equal(new[]
			{
				"If REPLY-TO are present and not empty",
				"and X-MAILER AND X-SPAM-FLAG are present and not empty",
				"then Whitelist"
			}, rule);
		}

		[Fact]
		public void HeaderWordsOneRecordPerHeader()
		{
			string path;
			// Each header rule is one round: Pick or Enter a header, then its words, then AddBtn
			// on HeaderListWordsForm to start the next rule.
			SaveAndReopen(out path, Then(s_whitelist,
				Check("Standard header(s) contain words"), Pick("From"), AddAll<AddWordsForm>("WordsEdit", "boss"),
				Ui.On<HeaderListWordsForm>("add a header rule", f => Ui.Click(f, "AddBtn")),
				Pick("To"), AddAll<AddWordsForm>("WordsEdit", "me", "you"),
				Ui.On<HeaderListWordsForm>("header rules done", f => Ui.Click(f, "OKBtn")),
				Check("Custom header(s) contain words"), Enter("X-List"), AddAll<AddWordsForm>("WordsEdit", "digest"),
				Ui.On<HeaderListWordsForm>("custom header rules done", f => Ui.Click(f, "OKBtn"))));
			// From, To and X-List give three condition records, though only two items were
			// checked.
			Assert.Equal(3, Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION).Count);

			// Opened again, each item's dialog lists its header rules with their words.
			string[] standard = null, custom = null, from = null;
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			// Enter on a StepLB row opens that item's dialog, and Enter on a HeadersLB row opens
			// the words of that header rule; every dialog is cancelled, so ShowWizardFile returns
			// false.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(path),
				Ui.On<MainForm>("open standard", f => Ui.Key(f, "StepLB", "Standard header(s) contain", Keys.Enter)),
				Ui.On<HeaderListWordsForm>("open a rule's words", f => Ui.Key(f, "HeadersLB", "FROM", Keys.Enter)),
				Ui.On<AddWordsForm>("the rule's words", f => { from = Ui.Rows(Ui.Ctl<ListBox>(f, "WordsList")); Ui.Click(f, "CancelBtn"); }),
				Ui.On<HeaderListWordsForm>("read", f => { standard = Ui.Rows(Ui.Ctl<ListBox>(f, "HeadersLB")); Ui.Click(f, "CancelBtn"); }),
				Ui.On<MainForm>("open custom", f => Ui.Key(f, "StepLB", "Custom header(s) contain", Keys.Enter)),
				Ui.On<HeaderListWordsForm>("read", f => { custom = Ui.Rows(Ui.Ctl<ListBox>(f, "HeadersLB")); Ui.Click(f, "CancelBtn"); }),
				Cancel<MainForm>()));
			// Header rules keep the order in which they were made, while the words inside one rule
			// come newest first.
			Assert.Equal(new[] { "FROM contains boss", "TO contains you OR me" }, standard);
			Assert.Equal(new[] { "X-LIST contains digest" }, custom);
			Assert.Equal(new[] { "boss" }, from);
		}

		[Fact]
		public void FlagsAreCheckBoxesOnly()
		{
			string path;
			// HTML body is checked twice, which clears it again; these items open no dialog, so a
			// Check step alone sets them.
			string[] rule = SaveAndReopen(out path, Then(s_whitelist,
				Check("NO body text"), Check("HTML body"), Check("contains attachments"), Check("HTML body")));
			Assert.Equal(new[] { "If Email has NO body text", "and Email contains attachments", "then Whitelist" }, rule);
			// With HTML body cleared, the second record is the attachments flag.
			IWDBRec cond = (IWDBRec)Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION)[1];
			Assert.Equal("::HASATT::", cond[wdbdefs.WDBID_Hdr_strRecordID]);
			Assert.Equal("true", ((IWDBCollection)cond[(WDBID)1114414])[0]);
		}

		[Fact]
		public void SendingHostIPsAndSubnets()
		{
			string path;
			string[] rule = SaveAndReopen(out path, Then(s_whitelist,
				Check("Sending host matches"),
				Ui.On<AddIPsForm>("add IPs", f =>
				{
					Ui.Type(f, "IPEdit", "192.0.2.7");
					Ui.Click(f, "AddBtn");
					// The first address was added with the subnet box empty; this one gets a mask
					// before AddBtn.
					Ui.Type(f, "IPEdit", "198.51.100.0");
					Ui.Type(f, "SubnetEdit", "255.255.255.0");
					Ui.Click(f, "AddBtn");
					Ui.Click(f, "OKBtn");
				})));
			// The address added without a subnet is shown with the full single-host mask.
			Assert.Equal("If Sending host matches 198.51.100.0/255.255.255.0 OR 192.0.2.7/255.255.255.255", rule[0]);
		}

		[Fact]
		public void SizeAndSCLRanges()
		{
			string path;
			string[] rule = SaveAndReopen(out path, Then(s_whitelist,
				Check("Email size is"),
				Ui.On<NumericRangeForm>("size range", f =>
				{
					// The expected description below shows index 3 as the from-to range and index
					// 2 as greater or equal.
					Ui.Ctl<ComboBox>(f, "ConditionCBX").SelectedIndex = 3;
					Ui.Type(f, "Value1Box", "10");
					Ui.Type(f, "Value2Box", "2048");
					Ui.Click(f, "OKBtn");
				}),
				Check("Spam Confidence Level (SCL) is"),
				Ui.On<NumericRangeForm>("SCL at least", f =>
				{
					Ui.Ctl<ComboBox>(f, "ConditionCBX").SelectedIndex = 2;
					Ui.Type(f, "Value1Box", "12");
					Ui.Click(f, "OKBtn");
				})));
			// The SCL is at most 9; the size is stored in bytes.
			Assert.Equal(new[]
			{
				"If Email size is in the range from 10KB to 2048KB",
				"and Spam Confidence Level (SCL) is greater or equal to 9",
				"then Whitelist"
			}, rule);
			IWDBRec size = (IWDBRec)Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION)[0];
			// Both bounds share one 64-bit value in bytes: the upper 32 bits hold 2048 × 1024 =
			// 2,097,152 and the lower 32 bits hold 10 × 1024 = 10,240. Multiplication binds
			// tighter than the shift, so the whole product is shifted.
			Assert.Equal((2048UL * 1024 << 32) | 10 * 1024, ((IWDBCollection)size[WDB_ID.PID_ATTRIBUTE])[0]);
		}

		[Fact]
		public void ReceivedTime()
		{
			string path;
			string[] rule = SaveAndReopen(out path,
				Check("Received time is"),
				Ui.On<DateTimeRangeForm>("on or before", f =>
				{
					// Index 1 is on or before and uses DT1 alone; index 3 is the range and uses
					// DT1 and DT2.
					Ui.Ctl<ComboBox>(f, "ConditionCBX").SelectedIndex = 1;
					Ui.Ctl<DateTimePicker>(f, "DT1").Value = new DateTime(2026, 3, 4, 5, 6, 7);
					Ui.Click(f, "OKBtn");
				}),
				Next(), Check("Received time is"),
				Ui.On<DateTimeRangeForm>("within a range", f =>
				{
					Ui.Ctl<ComboBox>(f, "ConditionCBX").SelectedIndex = 3;
					Ui.Ctl<DateTimePicker>(f, "DT1").Value = new DateTime(2026, 12, 24, 0, 0, 0);
					Ui.Ctl<DateTimePicker>(f, "DT2").Value = new DateTime(2026, 12, 26, 23, 59, 59);
					Ui.Click(f, "OKBtn");
				}),
				Next(), Check("Whitelist"), Finish());
			Assert.Equal(new[]
			{
				"If Received time is on or before 04/03/2026 05:06:07",
				"except if Received time is in the range from 24/12/2026 00:00:00 to 26/12/2026 23:59:59",
				"then Whitelist"
			}, rule);
		}

		[Fact]
		public void ActionsSetIncrementAndDecrementTheSCL()
		{
			string path;
			// Set Spam opens its value dialog as soon as it is checked.
			string[] rule = SaveAndReopen(out path,
				Check("HTML body"), Next(), Next(), Check("Set Spam"),
				Ui.On<NumericValueForm>("set to 4", f => { Ui.Type(f, "ValueBox", "4"); Ui.Click(f, "OKBtn"); }),
				Finish());
			Assert.Equal("then Set Spam Confidence Level (SCL) to 4", rule[1]);

			// Another action replaces it: one radio item of the group is checked.
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			string[][] shown = new string[1][];
			// Actions behave as radio items, so checking Decrement drops Set. ReadDescription runs
			// before Finish and shows the wizard's unsaved state.
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path),
				Next(), Next(), Check("Decrement"),
				Ui.On<NumericValueForm>("by 2", f => { Ui.Type(f, "ValueBox", "2"); Ui.Click(f, "OKBtn"); }),
				ReadDescription(shown), Finish()));
			Assert.Equal(new[] { "If Email contains HTML body", "then Decrement Spam Confidence Level (SCL) by 2" }, shown[0]);
			// The action is a single record, not a collection: Decrement is stored as
			// WDB_OP_MINUS, with the step size as its SCL value.
			IWDBRec action = (IWDBRec)ReadRule(path).get_PropDat((WDBID)wizMainRecord.wizMAIN_DBACTION);
			Assert.Equal((int)WDBOperationType.WDB_OP_MINUS, action.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_OPERATION));
			Assert.Equal(2, action.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_SCL));

			// This time ReadDescription runs first, so shown holds the rule as the Decrement run
			// saved it, before Increment replaces it.
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path),
				ReadDescription(shown), Next(), Next(), Check("Increment"),
				Ui.On<NumericValueForm>("by 3", f => { Ui.Type(f, "ValueBox", "3"); Ui.Click(f, "OKBtn"); }),
				Finish()));
			Assert.Equal("then Decrement Spam Confidence Level (SCL) by 2", shown[0][1]);
			Assert.Equal(new[] { "If Email contains HTML body", "then Increment Spam Confidence Level (SCL) by 3" },
				Reopen(path));
		}
	}
}
