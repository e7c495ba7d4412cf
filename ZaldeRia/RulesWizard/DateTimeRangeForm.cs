/*
 * Dialog for editing a date condition held in a DateTimeRangeData: a combo box picks the condition
 * type, DT1 holds the first date, and DT2 holds the second date and is shown only for the range
 * option. Load selects the combo item matching the data's condition type and copies both dates in.
 * OK validates, writes the choices back into the same DateTimeRangeData object given to the
 * constructor and sets DialogResult.OK, while Cancel leaves that object untouched.
 */
namespace ZaldeRia.RulesWizard
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ZaldeRia.Controls;
	using wdbnet11;

	public class DateTimeRangeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox ConditionCBX;
		private System.Windows.Forms.Label ToLabel;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Label MainLabel;
		private System.Windows.Forms.DateTimePicker DT1;
		private DateTimePicker DT2;
		private DateTimeRangeData	m_rangedata;
		private System.ComponentModel.Container components = null;

		private ClickListItemData m_clid = null;

		/// <summary>
		/// A null or empty label text keeps the designer's default text.
		/// </summary>
		public DateTimeRangeForm(ClickListItemData clid, DateTimeRangeData crd, string slabeltext)
		{
			m_clid = clid;
			RangeData = crd;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The range option must be added last, because ConditionCBX_SelectedIndexChanged shows
			// DT2 only for the last item.
			ConditionCBX.Items.Add(new ConditionOption("Is on:", WDBCondType.condDateTime));
  			ConditionCBX.Items.Add(new ConditionOption("Is on or before:", WDBCondType.condDateTimeLessOrEqu));
			ConditionCBX.Items.Add(new ConditionOption("Is on or after:", WDBCondType.condDateTimeGreaterOrEqu));
			ConditionCBX.Items.Add(new ConditionOption("Is within range. From:", WDBCondType.condDateTimeRange));

			if(slabeltext != null && slabeltext != string.Empty)
			{
				MainLabel.Text = slabeltext;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.ConditionCBX = new System.Windows.Forms.ComboBox();
            this.ToLabel = new System.Windows.Forms.Label();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.MainLabel = new System.Windows.Forms.Label();
            this.DT1 = new System.Windows.Forms.DateTimePicker();
            this.DT2 = new System.Windows.Forms.DateTimePicker();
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
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelBtn.Location = new System.Drawing.Point(240, 120);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(90, 24);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = "&Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OKBtn
            // 
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OKBtn.Location = new System.Drawing.Point(144, 120);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(90, 24);
            this.OKBtn.TabIndex = 5;
            this.OKBtn.Text = "&OK";
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // MainLabel
            // 
            this.MainLabel.Location = new System.Drawing.Point(16, 16);
            this.MainLabel.Name = "MainLabel";
            this.MainLabel.Size = new System.Drawing.Size(272, 29);
            this.MainLabel.TabIndex = 0;
            this.MainLabel.Text = "Specify date condition:";
            this.MainLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // DT1
            // 
            this.DT1.CustomFormat = "dd\'/\'MM\'/\'yyyy HH\':\'mm\':\'ss";
            this.DT1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DT1.Location = new System.Drawing.Point(176, 48);
            this.DT1.Name = "DT1";
            this.DT1.Size = new System.Drawing.Size(152, 20);
            this.DT1.TabIndex = 7;
            this.DT1.ValueChanged += new System.EventHandler(this.DT1_ValueChanged);
            // 
            // DT2
            // 
            this.DT2.CustomFormat = "dd\'/\'MM\'/\'yyyy HH\':\'mm\':\'ss";
            this.DT2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DT2.Location = new System.Drawing.Point(176, 80);
            this.DT2.Name = "DT2";
            this.DT2.Size = new System.Drawing.Size(152, 20);
            this.DT2.TabIndex = 7;
            // 
            // DateTimeRangeForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(346, 159);
            this.Controls.Add(this.DT1);
            this.Controls.Add(this.MainLabel);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.ToLabel);
            this.Controls.Add(this.ConditionCBX);
            this.Controls.Add(this.DT2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateTimeRangeForm";
            this.ShowInTaskbar = false;
            this.Text = "Date Condition";
            this.Load += new System.EventHandler(this.DateTimeRangeForm_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void DateTimeRangeForm_Load(object sender, System.EventArgs e)
		{
			//move us to the center of our parent
	
			this.CenterToParent();
			
			// The second picker starts hidden; selecting the combo item below raises
			// SelectedIndexChanged, which shows it again for the range option. When no option
			// matches the condition type, the first option is used.
			ToLabel.Enabled = DT2.Enabled = false;
			ToLabel.Visible = DT2.Visible = false;

			foreach(ConditionOption conop in ConditionCBX.Items)
			{
				if(conop.CondType == RangeData.CondType)
				{
					ConditionCBX.SelectedItem = conop;
					break;
				}
			}
			if(ConditionCBX.SelectedIndex < 0)
				ConditionCBX.SelectedIndex = 0;

			DT1.Value = this.RangeData.DateTime1;
			DT2.Value = this.RangeData.DateTime2;
		}
		private void ConditionCBX_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ConditionCBX.SelectedIndex == ConditionCBX.Items.Count - 1)
			{
				ToLabel.Enabled = DT2.Enabled = true;
				ToLabel.Visible = DT2.Visible = true;
			}
			else
			{
				ToLabel.Enabled = DT2.Enabled = false;
				ToLabel.Visible = DT2.Visible = false;
			}
		}
		public DateTimeRangeData RangeData
		{
			get
			{
				return m_rangedata;
			}
			set
			{
				m_rangedata = value;
			}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			WDBCondType optype = ((ConditionOption)ConditionCBX.SelectedItem).CondType;
			// A range needs its second date strictly later than the first; equal dates are
			// rejected and the dialog stays open.
			if(optype == WDBCondType.condDateTimeRange &&
				DT2.Value <= DT1.Value)
			{
				MsgBoxHlps.MsgBoxError("Second value must be greater than the first value.");
				return;
			}

			RangeData.CondType = ((ConditionOption)ConditionCBX.SelectedItem).CondType;
			RangeData.DateTime1 = DT1.Value;
			// When the second picker is hidden, DateTime2 is set to the current time instead of
			// keeping its old value.
			RangeData.DateTime2 = DT2.Enabled ? DT2.Value : DateTime.Now;

			this.DialogResult = DialogResult.OK;
			// A modal dialog is hidden so ShowDialog returns with the result; a modeless one is
			// closed.
			if(this.Modal)
				this.Hide();
			else
				this.Close();
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			
			if(this.Modal)
				this.Hide();
			else
				this.Close();
		}

		private void DT1_ValueChanged(object sender, System.EventArgs e)
		{
		}
	}
}
