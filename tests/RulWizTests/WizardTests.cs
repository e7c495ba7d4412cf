/*
 * Covers ShowWizard on a record the host owns and the checks the wizard makes while a rule is
 * built. These include Finish with no condition or action, items checked but not set up, refused
 * text and numbers, a real mouse click on the actions page, and an exception in a handler. Each
 * test runs the wizard through Ui.Drive and compares the message-box texts in Ui.Messages, and
 * several then check that no rule file was written.
 */
using System;
using System.IO;
using System.Windows.Forms;
using wdbnet11;
using wiztypes;
using Xunit;
using ZaldeRia.RulesWizard;
using static RulWizTests.WizardFileTests;

namespace RulWizTests
{
	/// <summary>
	/// A host's own record, the set-up prompts, the input checks, the first click on step 3 and
	/// the error box.
	/// </summary>
	public class WizardTests
	{
		[Fact]
		public void HostRecordIsFilledInPlaceOnlyOnFinish()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			WDBRec rule = new WDBRec();
			rule.SetType(WDBID.REK_RulMan_Rule);

			// Here the rule is passed as a record with no owner window, and Finish fills it in
			// place.
			Assert.True(Ui.Drive(() => wizard.ShowWizard(IntPtr.Zero, rule, true),
				Check("HTML body"), Next(), Next(), Check("Blacklist"), Finish()));
			// Blacklist is saved as a set operation whose SCL is CFGDAT_SCL_BLACK.
			IWDBRec action = (IWDBRec)rule.get_PropDat((WDBID)wizMainRecord.wizMAIN_DBACTION);
			Assert.Equal((int)WDBOperationType.WDB_OP_SET, action.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_OPERATION));
			Assert.Equal(wdbdefs.CFGDAT_SCL_BLACK, action.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_SCL));
			// A new rule's action record carries the action flag.
			Assert.Equal(true, action.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_ACTION));

			// Over a window of the host's, edited and cancelled: the record stays as it was.
			Assert.False(Ui.Drive(() =>
				{
					// The host form is shown first so its handle belongs to a live window, and
					// using disposes it only after ShowWizard has returned.
					using (Form host = new Form())
					{
						host.Show();
						return wizard.ShowWizard(host.Handle, rule, false);
					}
				},
				Check("NO body text"), Cancel<MainForm>()));
			// The cancelled run changed nothing: rule still holds the single HTML body condition.
			IWDBCollection conds = Records(rule, wizMainRecord.wizMAIN_DBCONDITION);
			Assert.Equal(1, conds.Count);
			Assert.Equal("::HASHTML::", ((IWDBRec)conds[0])[wdbdefs.WDBID_Hdr_strRecordID]);
		}

		[Fact]
		public void FinishNeedsAConditionAndAnAction()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			string path = NewPath();
			// Finish is refused twice, first with no condition and then with a condition but no
			// action; each refusal box is answered, and the final Cancel ends the wizard without a
			// file.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(path),
				Finish(), Ui.Box("OK"), Check("HTML body"), Finish(), Ui.Box("OK"), Cancel<MainForm>()));
			Assert.Equal(new[] { "Please check at least one condition.", "Please choose an action." }, Ui.Messages);
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void CheckingOrFinishingOpensTheSetUpOfAnItemNotSetUp()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			string path = NewPath();
			Step words = Ui.On<AddWordsForm>("add a word", f =>
			{
				Ui.Type(f, "WordsEdit", "lottery");
				Ui.Click(f, "AddBtn");
				Ui.Click(f, "OKBtn");
			});

			// Declined at Finish: the wizard stays open.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(path),
				Check("Subject contains"), Cancel<AddWordsForm>(), Next(), Next(), Check("Whitelist"),
				Finish(), Ui.Box("No"), Cancel<MainForm>()));
			Assert.Equal(new[] { "Item 'Subject contains words' is not set up. Do you want to set it up now?" }, Ui.Messages);

			// Accepted, cancelled once, then set up: the rule is written.
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path),
				Check("Subject contains"), Cancel<AddWordsForm>(), Next(), Next(), Check("Whitelist"),
				Finish(), Ui.Box("Yes"), Cancel<AddWordsForm>(), Ui.Box("Yes"), words));
			Assert.Equal("Item 'Subject contains words' is still not set up. Do you want to set it up now?", Ui.Messages[1]);
			IWDBRec cond = (IWDBRec)Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION)[0];
			Assert.Equal("lottery", ((IWDBCollection)cond[DB_FLD.WORDS])[0]);
		}

		[Fact]
		public void BadTextIsRefusedWithValiDatsReason()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			// After each refusal box the same dialog stays open, so the next step acts on it
			// again. The address has two @ signs, OK on an empty list is refused, and spaces alone
			// count as an empty word.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(NewPath()),
				Check("Received from"),
				Ui.On<EmailDomainsForm>("a bad address", f => { Ui.Type(f, "EmailDomainsEdit", "joe@@example.com"); Ui.Click(f, "AddBtn"); }),
				Ui.Box("OK"),
				Ui.On<EmailDomainsForm>("an empty list", f => { Ui.Type(f, "EmailDomainsEdit", ""); Ui.Click(f, "OKBtn"); }),
				Ui.Box("OK"), Cancel<EmailDomainsForm>(),
				Check("Body contains"),
				Ui.On<AddWordsForm>("blank words", f => { Ui.Type(f, "WordsEdit", "   "); Ui.Click(f, "AddBtn"); }),
				Ui.Box("OK"), Cancel<AddWordsForm>(),
				Check("Custom header(s) are present"),
				Ui.On<StringValueForm>("a bad header name", f => { Ui.Type(f, "ValueTB", "X Spam:"); Ui.Click(f, "OKBtn"); }),
				Ui.Box("OK"), Cancel<StringValueForm>(), Cancel<HeaderListForm>(),
				Cancel<MainForm>()));
			Assert.Equal(new[]
			{
				"The value is not a valid e-mail address or domain.",
				"Please add some addresses/domains into list",
				"The value is empty.",
				"A header name must not contain spaces."
			}, Ui.Messages);
		}

		[Fact]
		public void BadNumbersAreRefused()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			// The refused inputs are an octet of 300, the incomplete mask 255.255, a size range
			// whose ends are both 20, and a time range that ends before it starts. Both ranges
			// give the same text, since the second value must be strictly greater.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(NewPath()),
				Check("Sending host matches"),
				Ui.On<AddIPsForm>("a bad IP", f => { Ui.Type(f, "IPEdit", "192.0.2.300"); Ui.Click(f, "AddBtn"); }),
				Ui.Box("OK"),
				Ui.On<AddIPsForm>("a bad subnet", f => { Ui.Type(f, "IPEdit", "192.0.2.3"); Ui.Type(f, "SubnetEdit", "255.255"); Ui.Click(f, "AddBtn"); }),
				Ui.Box("OK"), Cancel<AddIPsForm>(),
				Check("Email size is"),
				Ui.On<NumericRangeForm>("an empty range", f =>
				{
					Ui.Ctl<ComboBox>(f, "ConditionCBX").SelectedIndex = 3;
					Ui.Type(f, "Value1Box", "20");
					Ui.Type(f, "Value2Box", "20");
					Ui.Click(f, "OKBtn");
				}),
				Ui.Box("OK"), Cancel<NumericRangeForm>(),
				Check("Received time is"),
				Ui.On<DateTimeRangeForm>("a backward range", f =>
				{
					Ui.Ctl<ComboBox>(f, "ConditionCBX").SelectedIndex = 3;
					Ui.Ctl<DateTimePicker>(f, "DT1").Value = new DateTime(2026, 5, 2);
					Ui.Ctl<DateTimePicker>(f, "DT2").Value = new DateTime(2026, 5, 1);
					Ui.Click(f, "OKBtn");
				}),
				Ui.Box("OK"), Cancel<DateTimeRangeForm>(),
				Cancel<MainForm>()));
			Assert.Equal(new[]
			{
				"Please specify a valid IP address.",
				"Please specify a valid Subnet.",
				"Second value must be greater than the first value.",
				"Second value must be greater than the first value."
			}, Ui.Messages);
		}

		[Fact]
		public void TheFirstClickOnStepThreeChecksItsRadio()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			bool bchecked = false;
			// The click goes through PostClick, so the message loop handles it as it would a
			// user's click. Checked is read in a later step, after that click has been dispatched.
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(NewPath()),
				Next(), Next(),
				Ui.On<MainForm>("one click on Whitelist", f =>
				{
					ListBox lb = Ui.Ctl<ListBox>(f, "StepLB");
					lb.Update();
					System.Drawing.Rectangle r = lb.GetItemRectangle(Ui.Row(lb, "Whitelist"));
					// The middle of the row's check box.
					Ui.PostClick(lb, r.Left + 10, r.Top + 8);
				}),
				Ui.On<MainForm>("read Whitelist", f =>
				{
					ListBox lb = Ui.Ctl<ListBox>(f, "StepLB");
					bchecked = ((ZaldeRia.Controls.ClickListItem)lb.Items[Ui.Row(lb, "Whitelist")]).Checked;
				}),
				Cancel<MainForm>()));
			Assert.True(bchecked);
		}

		[Fact]
		public void AnErrorInTheWizardShowsTheErrorBoxAndEndsIt()
		{
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			string path = NewPath();
			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(path),
				Check("HTML body"),
				Ui.On<MainForm>("a handler fails", f =>
				{
					Button next = Ui.Ctl<Button>(f, "NextBtn");
					// The extra handler throws inside the posted click, so the exception comes out
					// of the wizard's own dispatch; its error box is the last step, and the wizard
					// ends with no file saved.
					next.Click += delegate { throw new InvalidOperationException("Disk on fire."); };
					Ui.PostClick(next);
				}),
				Ui.Box("OK")));
			Assert.StartsWith("An error occurred", Ui.Messages[0]);
			Assert.EndsWith("Disk on fire.", Ui.Messages[0]);
			Assert.False(File.Exists(path));
		}
	}
}
