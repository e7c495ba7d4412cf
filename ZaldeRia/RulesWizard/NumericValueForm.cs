/*
 * Dialog that edits one NumericValueData through a text box guarded by NumericTextBoxHandler, with
 * bounds taken from the data's Minimum and Maximum. The Load handler copies the value into the
 * box. Only OK writes the box back into the same object the caller passed in, so Cancel leaves it
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using wiztypes;
using wdbnet11;
using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class NumericValueForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.TextBox ValueBox;
		private System.Windows.Forms.Label MainLabel;
		private ZaldeRia.Controls.NumericTextBoxHandler m_valuehandler;

		private System.ComponentModel.Container components = null;

		ClickListItemData m_clid = null;
		public NumericValueForm(ClickListItemData clid, NumericValueData crd, string slabeltext)
		{
			m_clid = clid;
			ValueData = crd;
			InitializeComponent();

			// The handler is created after InitializeComponent so that ValueBox exists. Its bounds
			// are set before Load puts the value in, so that value gets clamped.
			m_valuehandler = new NumericTextBoxHandler(ValueBox);

			m_valuehandler.Maximum = ValueData.Maximum;
			m_valuehandler.Minimum = ValueData.Minimum;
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
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.MainLabel = new System.Windows.Forms.Label();
			this.ValueBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.CancelBtn.Location = new System.Drawing.Point(200, 88);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 3;
			this.CancelBtn.Text = "&Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKBtn
			// 
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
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
			this.MainLabel.Text = "Enter numeric value:";
			this.MainLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// ValueBox
			// 
			this.ValueBox.Location = new System.Drawing.Point(16, 48);
			this.ValueBox.Name = "ValueBox";
			this.ValueBox.Size = new System.Drawing.Size(272, 20);
			this.ValueBox.TabIndex = 1;
			this.ValueBox.Text = "0";
			// 
			// NumericValueForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(304, 122);
			this.Controls.Add(this.ValueBox);
			this.Controls.Add(this.MainLabel);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NumericValueForm";
			this.ShowInTaskbar = false;
			this.Text = "Numeric value";
			this.Load += new System.EventHandler(this.NumericValueForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void NumericValueForm_Load(object sender, System.EventArgs e)
		{
			CenterToParent();
	
			m_valuehandler.Value = ValueData.Value;
			// Selects the whole text so the first keystroke replaces the value.
			ValueBox.Select(0,ValueBox.Text.Length);

		}

		NumericValueData m_valuedata;
		public NumericValueData ValueData
		{
			set{m_valuedata = value;}
			get{return m_valuedata;}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			// No further check is made here; the handler keeps the text within Minimum and
			// Maximum. An entry that cannot be parsed, such as a lone "-", reads as 0.
			ValueData.Value = m_valuehandler.Value;
			DialogResult = DialogResult.OK;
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
}
