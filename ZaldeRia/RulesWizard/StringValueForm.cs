/*
 * A dialog that edits one string value, either by picking from a fixed drop-down list or by typing
 * free text, depending on the mode of the supplied SelItems. The constructor fills the combo box
 * from the selection items and limits text length from the owning item data. The Load handler then
 * shows only the control for that mode and preloads StringValue. Callers set StringValue before
 * ShowDialog and read it back after an OK result. On OK, typed text passes through the owner's
 * Validate and is rejected if it matches an existing item, ignoring case.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZaldeRia.Controls;
using wdbnet11;
using wiztypes;

namespace ZaldeRia.RulesWizard
{
	// FILENAME      :	StringValueForm.cs
	// DESCRIPTION   :	Implements the StringValueForm, which performs data 
	//					input validations.

	public class StringValueForm : System.Windows.Forms.Form
	{
		#region Form Controls
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.TextBox ValueTB;
		private System.Windows.Forms.ComboBox ValueCB;
		private System.Windows.Forms.Label MainLabel;
		#endregion

		#region Instance Variables
		private System.ComponentModel.Container components = null;

		private SelItems				m_sel;			// Holder for selection items.
		private ClickListItemData		m_clid = null;	// Owning click list item data.
		private string					m_strvalue = String.Empty;
		#endregion

		#region Constructor
		// FUNCTION     :	StringValueForm.StringValueForm
		// DESCRIPTION  :	Class constructor
		// PARAMETERS   :	ClickListItemData, label text, selection items.
		// RETURN       :	N/A

		public StringValueForm(ClickListItemData clid, string slabeltext, SelItems si)
		{
			// m_sel is read by the Load and OK handlers, so a null selection holder is refused
			// here.
			if(si == null)
			{
				throw new System.ArgumentNullException();
			}

			m_clid = clid;

			InitializeComponent();

			// Must follow InitializeComponent, because ValueTB is created there.
			ValueTB.MaxLength = m_clid.TextMaxLen;

			m_sel = si;

			// In ManualEntry mode Items may be null, so only list mode enumerates it.
			if(m_sel.Mode == SelMode.SelectionList)
			{
				foreach(string strItem in si.Items)
				{
					ValueCB.Items.Add(strItem);
				}
			}

			if(slabeltext!=null && slabeltext!=String.Empty)
				MainLabel.Text = slabeltext;
		}
		#endregion

		#region Methods
		// FUNCTION     :	StringValueForm.Dispose
		// DESCRIPTION  :	Clean up any resources being used.
		// PARAMETERS   :	disposing
		// RETURN       :	N/A

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		// FUNCTION     :	StringValueForm.InitializeComponent
		// DESCRIPTION  :	Required method for Designer support 
		// PARAMETERS   :	N/A
		// RETURN       :	N/A

		private void InitializeComponent()
		{
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.MainLabel = new System.Windows.Forms.Label();
			this.ValueTB = new System.Windows.Forms.TextBox();
			this.ValueCB = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(200, 88);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 3;
			this.CancelBtn.Text = "&Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKBtn
			// 
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKBtn.Location = new System.Drawing.Point(104, 88);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 2;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// MainLabel
			// 
			this.MainLabel.Location = new System.Drawing.Point(16, 16);
			this.MainLabel.Name = "MainLabel";
			this.MainLabel.Size = new System.Drawing.Size(272, 29);
			this.MainLabel.TabIndex = 0;
			this.MainLabel.Text = "Enter text string value:";
			this.MainLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ValueTB
			// 
			this.ValueTB.Location = new System.Drawing.Point(16, 48);
			this.ValueTB.Name = "ValueTB";
			this.ValueTB.Size = new System.Drawing.Size(272, 20);
			this.ValueTB.TabIndex = 1;
			this.ValueTB.Text = "";
			// 
			// ValueCB
			// 
			this.ValueCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ValueCB.Location = new System.Drawing.Point(16, 48);
			this.ValueCB.Name = "ValueCB";
			this.ValueCB.Size = new System.Drawing.Size(256, 21);
			this.ValueCB.TabIndex = 1;
			// 
			// StringValueForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(304, 122);
			this.Controls.Add(this.ValueTB);
			this.Controls.Add(this.MainLabel);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.ValueCB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StringValueForm";
			this.ShowInTaskbar = false;
			this.Text = "Text value";
			this.Load += new System.EventHandler(this.StringValueForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void StringValueForm_Load(object sender, System.EventArgs e)
		{
			// Center over the parent window
			CenterToParent();

			// Both controls sit at the same location, and the two modes make exactly one of them
			// visible.
			ValueCB.Visible = ValueCB.Enabled = (m_sel.Mode == SelMode.SelectionList);
			ValueTB.Visible = ValueTB.Enabled = (m_sel.Mode == SelMode.ManualEntry);

			if(m_sel.Mode == SelMode.SelectionList)
			{
				// Highlight the selected item.
				if(StringValue != String.Empty)
				{
					ValueCB.SelectedItem = StringValue;
				}
				else
				{
					// With no stored value, the first entry is preselected, so OK returns it
					// unless the user picks another.
					ValueCB.SelectedIndex = 0;
				}
			}
			else if(m_sel.Mode == SelMode.ManualEntry)
			{
				ValueTB.Text = StringValue;
				ValueTB.Select(0, ValueTB.Text.Length);
			}
		}

		public string StringValue
		{
			get
			{
				return m_strvalue;
			}
			set
			{
				m_strvalue = value;
			}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if(m_sel.Mode == SelMode.SelectionList)
			{
				StringValue = (string)ValueCB.SelectedItem;
			}
			else if(m_sel.Mode == SelMode.ManualEntry)
			{
				bool bvalidate;
				// Validate may rewrite the text, which is shown back to the user; a false flag
				// keeps the dialog open for correction.
				ValueTB.Text = m_clid.Validate(ValueTB.Text, out bvalidate);

				if(bvalidate == false)
				{
					return;
				}

				// Exists lowercases both sides, so "Abc" conflicts with an existing "abc".
				if(m_sel.Exists(ValueTB.Text) == true)
				{
					ZaldeRia.Controls.MsgBoxHlps.MsgBoxError(m_sel.ConflictErrorMessage);
					return;
				}

				StringValue = ValueTB.Text;
			}

			DialogResult = DialogResult.OK;

			if(Modal)
			{
				Hide();
			}
			else
			{
				Close();
			}
		}
	
		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;

			if(Modal)
			{
				Hide();
			}
			else
			{
				Close();
			}
		}
		#endregion
	}
}
