/*
 * Dialog that edits a ConditionRangeData. The user picks a condition type from a drop-down and
 * types one value, or two for a range, into text boxes guarded by NumericTextBoxHandler. The form
 * works on the same object the caller passes in. The Load handler copies its type and values into
 * the controls, and only OK, once its checks pass, writes the controls back into it. The caller
 * reads RangeData after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using wiztypes;
using wdbnet11;
using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class NumericRangeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox ConditionCBX;
		private System.Windows.Forms.Label ToLabel;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.TextBox Value1Box;
		private System.Windows.Forms.TextBox Value2Box;
		private System.Windows.Forms.Label MainLabel;
		private ZaldeRia.Controls.NumericTextBoxHandler m_value1handler;
		private ZaldeRia.Controls.NumericTextBoxHandler m_value2handler;

		private System.ComponentModel.Container components = null;

		ClickListItemData m_clid = null;
		public NumericRangeForm(ClickListItemData clid, ConditionRangeData crd, string slabeltext)
		{
			m_clid = clid;
			RangeData = crd;
			InitializeComponent();

			// The range option must stay last, because ConditionCBX_SelectedIndexChanged shows the
			// second value box only for the last item.
			ConditionCBX.Items.Add(new ConditionOption("Is Equal to:", WDBCondType.wdbcondEqual));		
			ConditionCBX.Items.Add(new ConditionOption("Is Less or Equal to:", WDBCondType.wdbcondLessOrEqual));		
			ConditionCBX.Items.Add(new ConditionOption("Is Greater or Equal to:", WDBCondType.wdbcondGreaterOrEqual));		
			ConditionCBX.Items.Add(new ConditionOption("Is within range. From:", WDBCondType.wdbcondInRangeFromTo));		

			// The handlers need the text boxes that InitializeComponent creates. Their bounds come
			// from RangeData, which is assigned before InitializeComponent runs.
			m_value1handler = new NumericTextBoxHandler(Value1Box);
			m_value2handler = new NumericTextBoxHandler(Value2Box);

			m_value1handler.Maximum = RangeData.Maximum;
			m_value1handler.Minimum = RangeData.Minimum;
			m_value2handler.Maximum = RangeData.Maximum;
			m_value2handler.Minimum = RangeData.Minimum;
			if(slabeltext!=null && slabeltext!=string.Empty)
				MainLabel.Text = slabeltext;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ConditionCBX = new System.Windows.Forms.ComboBox();
			this.ToLabel = new System.Windows.Forms.Label();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.MainLabel = new System.Windows.Forms.Label();
			this.Value1Box = new System.Windows.Forms.TextBox();
			this.Value2Box = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// ConditionCBX
			// 
			this.ConditionCBX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ConditionCBX.Location = new System.Drawing.Point(24, 48);
			this.ConditionCBX.Name = "ConditionCBX";
			this.ConditionCBX.Size = new System.Drawing.Size(144, 21);
			this.ConditionCBX.TabIndex = 1;
			this.ConditionCBX.SelectedIndexChanged += new System.EventHandler(this.ConditionCBX_SelectedIndexChanged);
			// 
			// ToLabel
			// 
			this.ToLabel.Location = new System.Drawing.Point(32, 84);
			this.ToLabel.Name = "ToLabel";
			this.ToLabel.Size = new System.Drawing.Size(136, 16);
			this.ToLabel.TabIndex = 3;
			this.ToLabel.Text = "To:";
			this.ToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.CancelBtn.Location = new System.Drawing.Point(200, 120);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 6;
			this.CancelBtn.Text = "&Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKBtn
			// 
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.OKBtn.Location = new System.Drawing.Point(104, 120);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 5;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// MainLabel
			// 
			this.MainLabel.Location = new System.Drawing.Point(17, 16);
			this.MainLabel.Name = "MainLabel";
			this.MainLabel.Size = new System.Drawing.Size(272, 29);
			this.MainLabel.TabIndex = 0;
			this.MainLabel.Text = "Specify numeric condition:";
			this.MainLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// Value1Box
			// 
			this.Value1Box.Location = new System.Drawing.Point(176, 48);
			this.Value1Box.Name = "Value1Box";
			this.Value1Box.TabIndex = 2;
			this.Value1Box.Text = "0";
			// 
			// Value2Box
			// 
			this.Value2Box.Location = new System.Drawing.Point(176, 80);
			this.Value2Box.Name = "Value2Box";
			this.Value2Box.TabIndex = 4;
			this.Value2Box.Text = "0";
			// 
			// NumericRangeForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(304, 159);
			this.Controls.Add(this.Value1Box);
			this.Controls.Add(this.Value2Box);
			this.Controls.Add(this.MainLabel);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.ToLabel);
			this.Controls.Add(this.ConditionCBX);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NumericRangeForm";
			this.ShowInTaskbar = false;
			this.Text = "Numeric Condition";
			this.Load += new System.EventHandler(this.NumericRangeForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void NumericRangeForm_Load(object sender, System.EventArgs e)
		{
			CenterToParent();
	
			ToLabel.Enabled = Value2Box.Enabled = false;
			ToLabel.Visible = Value2Box.Visible= false;
			// Selecting an item raises SelectedIndexChanged, which shows the second box only for
			// the range option. A stored type that is not in the list falls back to the first
			// item, "Is Equal to:".
			foreach(ConditionOption co in ConditionCBX.Items)
				if(co.CondType==RangeData.CondType)
				{
					ConditionCBX.SelectedItem = co;
					break;
				}
			if(ConditionCBX.SelectedIndex<0)
				ConditionCBX.SelectedIndex = 0;

			// Values are set after the handlers' bounds, so the handlers clamp them to Minimum and
			// Maximum.
			m_value1handler.Value = RangeData.Value1;
			m_value2handler.Value = RangeData.Value2;

		}

		private void ConditionCBX_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ConditionCBX.SelectedIndex==ConditionCBX.Items.Count-1)
			{
				ToLabel.Enabled = Value2Box.Enabled = true;
				ToLabel.Visible = Value2Box.Visible= true;
			}
			else
			{
				ToLabel.Enabled = Value2Box.Enabled = false;
				ToLabel.Visible = Value2Box.Visible= false;
			}
		}

		ConditionRangeData m_rangedata;
		public ConditionRangeData RangeData
		{
			set{m_rangedata = value;}
			get{return m_rangedata;}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			switch(((ConditionOption)(ConditionCBX.SelectedItem)).CondType)
			{
                case WDBCondType.wdbcondLessThan:
                    if (m_value1handler.Value <= RangeData.Minimum)
                    {
                        MessageBox.Show("Value cannot be equal to minimum as condition would be invalid.");
                        return;
                    }
                    break;
                case WDBCondType.wdbcondGreaterThan:
					if(m_value1handler.Value >= RangeData.Maximum)
					{
						MessageBox.Show("Value cannot be equal to maximum as condition would be invalid.");
						return;
					}
					break;
                case WDBCondType.wdbcondInRangeFromTo:
					// A range needs a strictly larger second value: 5 to 5 is rejected, and the
					// dialog stays open with nothing written.
					if(m_value2handler.Value<=m_value1handler.Value)
					{
						MessageBox.Show("Second value must be greater than the first value.");
						return;
					}
					break;
			}
			RangeData.CondType = ((ConditionOption)(ConditionCBX.SelectedItem)).CondType;
			RangeData.Value1 = m_value1handler.Value;
			// For single-value conditions the hidden second box is ignored and Value2 is stored as
			// 0.
			RangeData.Value2 = Value2Box.Enabled?m_value2handler.Value:0;
			DialogResult = DialogResult.OK;
			// A modal dialog is hidden rather than closed; the caller's using block disposes it
			// after reading RangeData.
			if(Modal) Hide();
			else Close();
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			if(Modal) Hide();
			else Close();
		}
	}
	/// <summary>
	/// Combo-box entry that pairs a display label with a condition type; ToString returns the
	/// label, which the combo box shows.
	/// </summary>
	class ConditionOption
	{
        public ConditionOption(string slabel, wdbnet11.WDBCondType condtype)
		{
			m_label = slabel;
			m_condtype = condtype;
		}
		private string m_label = string.Empty;
        private wdbnet11.WDBCondType m_condtype = new wdbnet11.WDBCondType();
        public wdbnet11.WDBCondType CondType
		{
			get{return m_condtype;}
		}
		public override string ToString()
		{
			return m_label;
		}
	}
}
