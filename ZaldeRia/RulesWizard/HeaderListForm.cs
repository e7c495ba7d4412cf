/*
 * A modal dialog edits a list of header names. HeaderListCLID stores that list, loads it from a
 * database record, writes it back to one, and opens the dialog from ShowProperties. The caller
 * fills HeadersList before showing the dialog. Entries are stored upper-cased and compared
 * case-insensitively, so duplicates are refused. OK copies the list box into an array only when at
 * least one entry exists, and HeaderListCLID then takes that array and rebuilds its link text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class HeaderListForm : Form
	{
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.ListBox HeadersLB;
		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Button RemoveBtn;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		private ClickListItemData m_clid = null;
		private string[]		  m_headerslist = null;
		private string m_labeltext = String.Empty;
		private SelItems m_sel = null;

		public HeaderListForm(ClickListItemData clid, string slabeltext, SelItems si)
		{
			// si is handed to every StringValueForm the Add button opens, so it is checked here;
			// clid and slabeltext are not checked.
			if(si == null)
				throw new ArgumentNullException();

			m_clid = clid;
			m_labeltext = slabeltext;
			m_sel = si;

			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.HeadersLB = new System.Windows.Forms.ListBox();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.AddBtn = new System.Windows.Forms.Button();
			this.RemoveBtn = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// HeadersLB
			// 
			this.HeadersLB.Location = new System.Drawing.Point(16, 56);
			this.HeadersLB.Name = "HeadersLB";
			this.HeadersLB.Size = new System.Drawing.Size(288, 121);
			this.HeadersLB.TabIndex = 1;
			this.HeadersLB.KeyDown += new KeyEventHandler(HeadersLB_KeyDown);
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(312, 184);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 5;
			this.CancelBtn.Text = "&Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKBtn
			// 
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKBtn.Location = new System.Drawing.Point(216, 184);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 4;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// AddBtn
			// 
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(312, 64);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(90, 24);
			this.AddBtn.TabIndex = 2;
			this.AddBtn.Text = "&Add";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			// 
			// RemoveBtn
			// 
			this.RemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RemoveBtn.Location = new System.Drawing.Point(312, 96);
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Size = new System.Drawing.Size(90, 24);
			this.RemoveBtn.TabIndex = 3;
			this.RemoveBtn.Text = "&Remove";
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(296, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Press the Add button to add a new header.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HeaderListForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(418, 218);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.HeadersLB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HeaderListForm";
			this.ShowInTaskbar = false;
			this.Text = "Header List";
			this.Load += new System.EventHandler(this.HeaderListForm_Load);
			this.ResumeLayout(false);

		}

		private void HeaderListForm_Load(object sender, System.EventArgs e)
		{
			this.CenterToParent();

			// When nothing was supplied through HeadersList, the add prompt opens as soon as the
			// form shows.
			if(this.HeadersLB.Items.Count == 0)
				this.AddBtn_Click(sender, e);
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			using(StringValueForm svf = new StringValueForm(m_clid, m_labeltext, m_sel))
			{
				// Prompts again until an unused name is entered. Cancelling the prompt returns and
				// leaves the list unchanged.
				do
				{
					if(svf.ShowDialog() != DialogResult.OK)
						return;

					bool bok = true;
					foreach(PhraseEntry pe in this.HeadersLB.Items)
						if (pe.Phrase.ToUpper() == svf.StringValue.ToUpper()) {
							MsgBoxHlps.MsgBoxError("Entry with same name exists.");
							bok = false;
							break;
						}
						else
							continue;

					if(bok)
						break;

				} while (true);

				// New entries go to the top and become the selection.
				this.HeadersLB.Items.Insert(0, new PhraseEntry(svf.StringValue.ToUpper()));
				this.HeadersLB.SelectedIndex = 0;
				this.HeadersLB.Focus();
			}
		}

		public string[] HeadersList
		{
			get
			{
				return m_headerslist;
			}

			// Adds to the items already present instead of replacing them, and ignores null.
			// Inserting from last to first at index 0 keeps the array's order. The getter returns
			// only the array built by OK, not the value set here.
			set
			{
				if(value == null)
					return;

				for(int i=value.Length-1; i>=0; i--)
					this.HeadersLB.Items.Insert(0, new PhraseEntry(value[i].ToUpper()));
			}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if(this.HeadersLB.Items.Count <= 0)
			{
				MsgBoxHlps.MsgBoxError("Please add some header entries.");
				return;
			}

			m_headerslist = new string[this.HeadersLB.Items.Count];
			for(int i=0; i<this.HeadersLB.Items.Count; i++)
				m_headerslist[i] = ((PhraseEntry)this.HeadersLB.Items[i]).Phrase;

			this.DialogResult = DialogResult.OK;
			// Hide ends a modal ShowDialog; a modeless form is closed instead.
			if(base.Modal)
				this.Hide();
			else
				this.Close();
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			if(base.Modal)
				this.Hide();
			else
				this.Close();
		}

		private void RemoveBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				int i = this.HeadersLB.SelectedIndex;
				if(i < 0)
					return;
				this.HeadersLB.Items.RemoveAt(i);

				// Keeps the selection at the same position, or moves it to the new last item. For
				// example, removing index 2 of 3 items leaves 2 items and selects index 1.
				int i2 = this.HeadersLB.Items.Count - 1;
				if(i2 < 0)
					return;

				if(i > i2)
					i = i2;

				this.HeadersLB.SelectedIndex = i;
			}
			finally
			{
				// The finally block returns focus even on the early returns.
				this.HeadersLB.Focus();
			}
		}

		private void HeadersLB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
			{
				this.RemoveBtn_Click(sender, e);
				e.Handled = true;
			}
		}
	}

	internal class HeaderListCLID : ClickListItemData
	{
		private string[] m_headerslist = null;
		private string m_labeltext = String.Empty;
		private SelItems m_sel = new SelItems(null, SelMode.ManualEntry);

		public HeaderListCLID(string sform) : base(sform) {}

		public override bool PopulateFromRecord(wdbnet11.IWDBRec wdbrec)
		{
			if(base.PopulateFromRecord(wdbrec) == false)
				return false;

			// Reads the record's TRACK_HEADER_LIST collection and casts each element to string.
			wdbnet11.IWDBCollection icol = (wdbnet11.IWDBCollection)wdbrec.get_PropDat(wdbnet11.WDBID.TRACK_HEADER_LIST);

			int icnt = icol.Count;

			m_headerslist = new string[icnt];
			for(int i=0; i<icnt; i++)
				m_headerslist[i] = (string)icol[i];

			this.LinkText = PhraseEntry.ToDisplayStringAND(m_headerslist);

			return true;
		}

		public override bool ToRecord(wdbnet11.WDBRecClass wdbrec)
		{
			if(base.ToRecord(wdbrec) == false)
				return false;

			wdbnet11.IWDBCollection icol = (wdbnet11.IWDBCollection)wdbrec.get_PropDat(wdbnet11.WDBID.TRACK_HEADER_LIST);
			
			// Appends each name to the collection held by the record.
			foreach(string shead in m_headerslist)
				icol.Add(shead);

			return true;
		}

		public override void ShowProperties(bool bcontext)
		{
			using(HeaderListForm hlf = new HeaderListForm(this, m_labeltext, m_sel))
			{
				hlf.HeadersList = this.HeadersList;

				// Cancel leaves HeadersList, LinkText and Initialized untouched and skips
				// base.ShowProperties.
				if(hlf.ShowDialog() != DialogResult.OK)
					return;

				this.HeadersList = hlf.HeadersList;
			}
			this.LinkText = PhraseEntry.ToDisplayStringAND(this.HeadersList);
			Initialized = true;

			base.ShowProperties(bcontext);
		}

		public string[] HeadersList
		{
			get
			{
				return m_headerslist;
			}

			set
			{
				m_headerslist = value;
			}
		}

		public void SetLabelText(string slabel)
		{
			m_labeltext = slabel;
		}

		public SelItems SelectionItems
		{
			set
			{
				if(value == null)
					throw new ArgumentNullException();
				m_sel = value;
			}
		}
	}

}
