/*
 * Shared helpers for the wizard tests, plus two tests of ShowWizardFile. NewPath, ReadRule and
 * Records create and read rule files and reach their condition and action records. Check, Next,
 * Finish, Cancel and ReadDescription build Steps for MainForm. The tests check that a file appears
 * only after Finish, and that a saved rule reopens with its items and can be edited and saved
 * over.
 */
using System;
using System.IO;
using System.Windows.Forms;
using wdbnet11;
using wiztypes;
using Xunit;
using ZaldeRia.RulesWizard;

namespace RulWizTests
{
	/// <summary>
	/// A host starts the wizard on a rule file.
	/// </summary>
	public class WizardFileTests
	{
		internal static string NewPath()
		{
			string dir = Path.Combine(Path.GetTempPath(), "rulwiz-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, "rule.wdb");
		}

		internal static WDBRec ReadRule(string path)
		{
			WDBRec rec = new WDBRec();
			WDBFileClass file = new WDBFileClass();
			file.Initialize(path, WDBInitFlags.WDBIO_Read);
			// The test fails when the file holds no rule record; rec is filled from the first one.
			Assert.True(file.ReadFirst(rec, WDBID.REK_RulMan_Rule));
			return rec;
		}

		internal static IWDBCollection Records(IWDBRec rule, int id)
		{
			return (IWDBCollection)rule.get_PropDat((WDBID)id);
		}

		internal static Step Check(string row)
		{
			// Ui.Row matches by substring, so row can be part of an item's text; the first
			// matching row gets a Space key, which toggles its check box.
			return Ui.On<MainForm>("check " + row, f => Ui.Key(f, "StepLB", row, Keys.Space));
		}

		internal static Step Next()
		{
			return Ui.On<MainForm>("next", f => Ui.Click(f, "NextBtn"));
		}

		internal static Step Finish()
		{
			return Ui.On<MainForm>("finish", f => Ui.Click(f, "FinishBtn"));
		}

		internal static Step Cancel<TForm>() where TForm : Form
		{
			return Ui.On<TForm>("cancel " + typeof(TForm).Name, f => Ui.Click(f, "CancelBtn"));
		}

		internal static Step ReadDescription(string[][] into)
		{
			return Ui.On<MainForm>("read the description", f => into[0] = Ui.Rows(Ui.Ctl<ListBox>(f, "RuleLB")));
		}

		[Fact]
		public void NewRuleFileIsWrittenOnFinishOnly()
		{
			string path = NewPath();
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();

			Assert.False(Ui.Drive(() => wizard.ShowWizardFile(path),
				Cancel<MainForm>()));
			// A cancelled wizard leaves no file, and NewPath's new directory keeps this check from
			// seeing an older file.
			Assert.False(File.Exists(path));

			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path),
				Check("NO body text"), Next(), Next(), Check("Whitelist"), Finish()));
			IWDBCollection conds = Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION);
			Assert.Equal(1, conds.Count);
			Assert.Equal("::NOBDYTXT::", ((IWDBRec)conds[0])[wdbdefs.WDBID_Hdr_strRecordID]);
		}

		[Fact]
		public void SavedRuleOpensWithItsValuesAndIsSavedAgain()
		{
			string path = NewPath();
			RulWizCom.IRulWizCom wizard = new RulWizCom.RulWizCom();
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path),
				Check("HTML body"), Next(), Check("contains attachments"), Next(), Check("Blacklist"), Finish()));

			string[][] shown = new string[1][];
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path),
				ReadDescription(shown), Check("NO body text"), Finish()));
			Assert.Equal(new[] { "If Email contains HTML body", "except if Email contains attachments", "then Blacklist" }, shown[0]);

			// The edit replaced the rule: the file's first rule has both conditions.
			Assert.Equal(2, Records(ReadRule(path), wizMainRecord.wizMAIN_DBCONDITION).Count);
			// Finish with no change saves the rule as it was; the description lists the new
			// condition before HTML body.
			Assert.True(Ui.Drive(() => wizard.ShowWizardFile(path), ReadDescription(shown), Finish()));
			Assert.Equal(new[] { "If Email has NO body text", "and Email contains HTML body", "except if Email contains attachments", "then Blacklist" }, shown[0]);
		}
	}
}
