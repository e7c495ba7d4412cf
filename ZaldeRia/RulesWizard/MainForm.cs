using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using wdbnet11;
using wiztypes;

using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	// FILENAME      :	MainForm.cs
	// DESCRIPTION   :	Implements the MainForm, the wizard that edits one rule:
	//					its conditions, its exceptions and its action, one step
	//					at a time, with the rule's description below them.

	public class MainForm : System.Windows.Forms.Form
	{
		#region Form Controls
		private System.Windows.Forms.Label StepLabel;
		private System.Windows.Forms.ListBox StepLB;
		private System.Windows.Forms.Label RuleLabel;
		private System.Windows.Forms.ListBox RuleLB;
		private System.Windows.Forms.Button BackBtn;
		private System.Windows.Forms.Button NextBtn;
		private System.Windows.Forms.Button FinishBtn;
		private System.Windows.Forms.Button CancelBtn;
		#endregion

		#region Instance Variables
		private System.ComponentModel.Container components = null;

		private ClickListHandler	m_stephandler;
		private ClickListHandler	m_rulehandler;
		// The items of each step: the conditions, the exceptions and the actions.
		private ArrayList[]			m_steps = { new ArrayList(), new ArrayList(), new ArrayList() };
		private int					m_step = 0;

		private static readonly string[] s_steptexts = {
			"Step 1: Which condition(s) do you want to check?",
			"Step 2: Which exception(s) do you want to check?",
			"Step 3: What do you want to do with the message?" };
		// The first checked item of a step reads with the first prefix, the others with the second.
		private static readonly string[][] s_prefixes = {
			new string[] { "If ", "and " },
			new string[] { "except if ", "or " },
			new string[] { "then ", "then " } };
		private static bool s_handlerset = false;
		#endregion

		#region Constructor
		// FUNCTION     :	MainForm.Run
		// DESCRIPTION  :	Edits the rule in dbrec in the wizard, shown modally over owner.
		// PARAMETERS   :	owner (null: no owner), rule record, new rule or not
		// RETURN       :	TRUE when the user finished and the rule was written into dbrec

		public static bool Run(IWin32Window owner, IWDBRec dbrec, bool bnewrule)
		{
			if(!s_handlerset)
			{
				Application.ThreadException += new ThreadExceptionEventHandler(new CustomExceptionHandler().OnThreadException);
				s_handlerset = true;
			}

			Globals.Get.SetRecord(dbrec, bnewrule);
			Globals.Get.PopulateRules();

			using(MainForm dlg = new MainForm())
			{
				return dlg.ShowDialog(owner) == DialogResult.OK;
			}
		}

		public MainForm()
		{
			InitializeComponent();

			// The click lists measure and draw with these fonts, so they are set before the
			// handlers and items are made.
			ClickListGlobals.SetFont(this.Font);
			MsgBoxHlps.Caption = this.Text;

			m_stephandler = new ClickListHandler(StepLB);
			m_rulehandler = new ClickListHandler(RuleLB);
			// Hooked after the handlers, so these run once a click or key has been handled.
			StepLB.MouseDown += new MouseEventHandler(this.StepLB_MouseDown);
			StepLB.KeyDown += new KeyEventHandler(this.StepLB_KeyDown);
			RuleLB.MouseDown += new MouseEventHandler(this.RuleLB_MouseDown);
			RuleLB.KeyDown += new KeyEventHandler(this.RuleLB_KeyDown);

			foreach(ClickListItemData clid in Globals.Get.Conditions)
				m_steps[0].Add(new ClickListItem(clid, ClickListItemFlags.CheckBox));
			foreach(ClickListItemData clid in Globals.Get.Exceptions)
				m_steps[1].Add(new ClickListItem(clid, ClickListItemFlags.CheckBox));
			foreach(ClickListItemData clid in Globals.Get.Actions)
			{
				ClickListItem cli = new ClickListItem(clid, ClickListItemFlags.CheckBox | ClickListItemFlags.RadioType);
				cli.RadioGroup = 1;
				m_steps[2].Add(cli);
			}

			if(!Globals.Get.IsNewRule)
				ReadRule();
		}
		#endregion

		#region Methods
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.StepLabel = new System.Windows.Forms.Label();
			this.StepLB = new System.Windows.Forms.ListBox();
			this.RuleLabel = new System.Windows.Forms.Label();
			this.RuleLB = new System.Windows.Forms.ListBox();
			this.BackBtn = new System.Windows.Forms.Button();
			this.NextBtn = new System.Windows.Forms.Button();
			this.FinishBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// StepLabel
			// 
			this.StepLabel.Location = new System.Drawing.Point(12, 12);
			this.StepLabel.Name = "StepLabel";
			this.StepLabel.Size = new System.Drawing.Size(496, 20);
			this.StepLabel.TabIndex = 0;
			this.StepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// StepLB
			// 
			this.StepLB.Location = new System.Drawing.Point(12, 36);
			this.StepLB.Name = "StepLB";
			this.StepLB.ScrollAlwaysVisible = true;
			this.StepLB.Size = new System.Drawing.Size(496, 200);
			this.StepLB.TabIndex = 1;
			// 
			// RuleLabel
			// 
			this.RuleLabel.Location = new System.Drawing.Point(12, 244);
			this.RuleLabel.Name = "RuleLabel";
			this.RuleLabel.Size = new System.Drawing.Size(496, 20);
			this.RuleLabel.TabIndex = 2;
			this.RuleLabel.Text = "Rule description (click an underlined value to edit it):";
			this.RuleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RuleLB
			// 
			this.RuleLB.Location = new System.Drawing.Point(12, 268);
			this.RuleLB.Name = "RuleLB";
			this.RuleLB.Size = new System.Drawing.Size(496, 120);
			this.RuleLB.TabIndex = 3;
			// 
			// BackBtn
			// 
			this.BackBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.BackBtn.Location = new System.Drawing.Point(144, 400);
			this.BackBtn.Name = "BackBtn";
			this.BackBtn.Size = new System.Drawing.Size(86, 24);
			this.BackBtn.TabIndex = 4;
			this.BackBtn.Text = "< &Back";
			this.BackBtn.Click += new System.EventHandler(this.BackBtn_Click);
			// 
			// NextBtn
			// 
			this.NextBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.NextBtn.Location = new System.Drawing.Point(236, 400);
			this.NextBtn.Name = "NextBtn";
			this.NextBtn.Size = new System.Drawing.Size(86, 24);
			this.NextBtn.TabIndex = 5;
			this.NextBtn.Text = "&Next >";
			this.NextBtn.Click += new System.EventHandler(this.NextBtn_Click);
			// 
			// FinishBtn
			// 
			this.FinishBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.FinishBtn.Location = new System.Drawing.Point(328, 400);
			this.FinishBtn.Name = "FinishBtn";
			this.FinishBtn.Size = new System.Drawing.Size(86, 24);
			this.FinishBtn.TabIndex = 6;
			this.FinishBtn.Text = "&Finish";
			this.FinishBtn.Click += new System.EventHandler(this.FinishBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(422, 400);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(86, 24);
			this.CancelBtn.TabIndex = 7;
			this.CancelBtn.Text = "&Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(520, 436);
			this.Controls.Add(this.StepLabel);
			this.Controls.Add(this.StepLB);
			this.Controls.Add(this.RuleLabel);
			this.Controls.Add(this.RuleLB);
			this.Controls.Add(this.BackBtn);
			this.Controls.Add(this.NextBtn);
			this.Controls.Add(this.FinishBtn);
			this.Controls.Add(this.CancelBtn);
			this.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.ShowInTaskbar = false;
			this.Text = "Rules Wizard";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.ResumeLayout(false);
		}

		// FUNCTION     :	MainForm.ShowStep
		// DESCRIPTION  :	Fills the step list with the items of one step.
		// PARAMETERS   :	step index, 0 to 2
		// RETURN       :	N/A

		private void ShowStep(int istep)
		{
			m_step = istep;
			StepLabel.Text = s_steptexts[istep];

			m_stephandler.RemoveAll();
			foreach(ClickListItem cli in m_steps[istep])
				m_stephandler.Add(cli);
			m_stephandler.Update();

			BackBtn.Enabled = istep > 0;
			NextBtn.Enabled = istep < m_steps.Length - 1;
		}

		// FUNCTION     :	MainForm.UpdateRule
		// DESCRIPTION  :	Fills the rule description with the checked items of all
		//					steps, on the same data as the steps' items.
		// PARAMETERS   :	N/A
		// RETURN       :	N/A

		private void UpdateRule()
		{
			m_rulehandler.RemoveAll();
			for(int istep = 0; istep < m_steps.Length; istep++)
			{
				int n = 0;
				foreach(ClickListItem cli in m_steps[istep])
				{
					if(!cli.Checked)
						continue;

					ClickListItem rulecli = new ClickListItem(cli.CLID, ClickListItemFlags.None);
					rulecli.SummaryMode = true;
					rulecli.SummaryPrefix = s_prefixes[istep][n++ == 0 ? 0 : 1];
					m_rulehandler.Add(rulecli);
				}
			}
			m_rulehandler.Update();

			StepLB.Invalidate();
			RuleLB.Invalidate();
		}

		// FUNCTION     :	MainForm.StepChanged
		// DESCRIPTION  :	Opens the dialog of an item checked just now that is not set
		//					up yet, then brings the rule description up to date.
		// PARAMETERS   :	N/A
		// RETURN       :	N/A

		private void StepChanged()
		{
			foreach(ClickListItem cli in m_steps[m_step])
			{
				// An item checked just now is not in the rule description yet.
				if(cli.Checked && !cli.CLID.Initialized && !InRule(cli.CLID))
					m_stephandler.Setup(cli);
			}
			UpdateRule();
		}

		private bool InRule(ClickListItemData clid)
		{
			foreach(ClickListItem cli in RuleLB.Items)
				if(cli.CLID == clid)
					return true;
			return false;
		}

		private ArrayList CheckedItems(int istep)
		{
			ArrayList checkeditems = new ArrayList();
			foreach(ClickListItem cli in m_steps[istep])
				if(cli.Checked)
					checkeditems.Add(cli);
			return checkeditems;
		}

		// FUNCTION     :	MainForm.ReadRule
		// DESCRIPTION  :	Checks and fills the items that the rule's records and
		//					action stand for.
		// PARAMETERS   :	N/A
		// RETURN       :	N/A

		private void ReadRule()
		{
			ReadItems(Globals.Get.DBConditions, m_steps[0]);
			ReadItems(Globals.Get.DBExceptions, m_steps[1]);

			WDBOperationType optype = (WDBOperationType)Globals.Get.DBAction.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_OPERATION);
			int ilevel = (int)Globals.Get.DBAction.get_PropDat((WDBID)wizRecdef.wizACTRECDEF_SCL);
			foreach(ClickListItem cli in m_steps[2])
			{
				ActionData ad = (ActionData)cli.CLID.CustomObj;
				if(ad.OperationType != optype)
					continue;

				// Whitelist and Blacklist are a SET to their own level; the value items take any.
				NumericValueCLID nvclid = cli.CLID as NumericValueCLID;
				if(nvclid != null)
				{
					nvclid.ValueData.Value = ilevel;
					nvclid.LinkText = nvclid.ValueData.ToString();
				}
				else if(ad.SCLID != ilevel)
					continue;

				cli.CLID.Initialized = true;
				cli.Checked = true;
				break;
			}
		}

		private static void ReadItems(IWDBCollection dbcoll, ArrayList items)
		{
			// Each record goes to the first item that takes it.
			for(int irec = 0; irec < dbcoll.Count; irec++)
			{
				IWDBRec dbrec = (IWDBRec)dbcoll[irec];
				foreach(ClickListItem cli in items)
				{
					if(cli.CLID.PopulateFromRecord(dbrec))
					{
						cli.CLID.Initialized = true;
						cli.Checked = true;
						break;
					}
				}
			}
		}

		// FUNCTION     :	MainForm.WriteRule
		// DESCRIPTION  :	Writes the checked items into the rule's records and action.
		// PARAMETERS   :	N/A
		// RETURN       :	N/A

		private void WriteRule()
		{
			WriteItems(m_steps[0], Globals.Get.DBConditions);
			WriteItems(m_steps[1], Globals.Get.DBExceptions);

			foreach(ClickListItem cli in CheckedItems(2))
			{
				ActionData ad = (ActionData)cli.CLID.CustomObj;
				// The value items carry the level the user gave.
				if(cli.CLID is NumericValueCLID)
					ad.SCLID = ((NumericValueCLID)cli.CLID).ValueData.Value;

				Globals.Get.DBAction.set_PropDat((WDBID)wizRecdef.wizACTRECDEF_OPERATION, (int)ad.OperationType);
				Globals.Get.DBAction.set_PropDat((WDBID)wizRecdef.wizACTRECDEF_SCL, ad.SCLID);
			}
		}

		private static void WriteItems(ArrayList items, IWDBCollection dbcoll)
		{
			dbcoll.Clear();
			foreach(ClickListItem cli in items)
			{
				if(!cli.Checked)
					continue;

				// -1: one record; otherwise that many, each written by its index.
				int ncount = cli.CLID.ToRecordCount();
				for(int i = 0; i < (ncount == -1 ? 1 : ncount); i++)
				{
					WDBRecClass dbrec = new WDBRecClass();
					if(!(ncount == -1 ? cli.CLID.ToRecord(dbrec) : cli.CLID.ToRecord(dbrec, i)))
						continue;

					dbrec[wdbdefs.WDBID_Hdr_iCategory] = (int)cli.CLID.CategoryType;
					dbcoll.Add(dbrec);
				}
			}
		}
		#endregion

		#region Event Handlers
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			CenterToParent();

			ShowStep(0);
			UpdateRule();
		}

		private void StepLB_MouseDown(object sender, MouseEventArgs e)
		{
			StepChanged();
		}

		private void StepLB_KeyDown(object sender, KeyEventArgs e)
		{
			StepChanged();
		}

		private void RuleLB_MouseDown(object sender, MouseEventArgs e)
		{
			UpdateRule();
		}

		private void RuleLB_KeyDown(object sender, KeyEventArgs e)
		{
			UpdateRule();
		}

		private void BackBtn_Click(object sender, System.EventArgs e)
		{
			ShowStep(m_step - 1);
		}

		private void NextBtn_Click(object sender, System.EventArgs e)
		{
			ShowStep(m_step + 1);
		}

		private void FinishBtn_Click(object sender, System.EventArgs e)
		{
			if(CheckedItems(0).Count == 0)
			{
				MsgBoxHlps.MsgBoxError("Please check at least one condition.");
				return;
			}
			if(CheckedItems(2).Count == 0)
			{
				MsgBoxHlps.MsgBoxError("Please choose an action.");
				return;
			}

			// Every checked item must be set up; declining keeps the wizard open on its step.
			for(int istep = 0; istep < m_steps.Length; istep++)
			{
				foreach(ClickListItem cli in CheckedItems(istep))
				{
					if(cli.CLID.Initialized)
						continue;

					ShowStep(istep);
					bool bsetup = m_stephandler.CheckAndSetup(cli);
					UpdateRule();
					if(!bsetup)
						return;
				}
			}

			WriteRule();

			DialogResult = DialogResult.OK;
			if(Modal)
				Hide();
			else
				Close();
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			if(Modal)
				Hide();
			else
				Close();
		}
		#endregion
	}
}
