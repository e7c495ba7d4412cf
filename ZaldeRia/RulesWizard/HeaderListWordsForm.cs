/*
 * A dialog edits a list of per-header word rules. Each rule is a WordsCLID shown in the list box
 * through a ClickListHandler, and HeaderListWordsCLID owns the list and maps it to database
 * records. Each new header name is upper-cased, checked against existing HeaderIDs, and put into
 * the format string set via FormFormat to build the item's form text. The caller assigns
 * HeadersList before the form loads, because Load copies it into the list box. OK checks every
 * item with CheckAndSetup and then rewrites the same ArrayList in place, and HeaderListWordsCLID
 * writes one record per entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class HeaderListWordsForm : Form
	{
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.ListBox HeadersLB;
		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Button RemoveBtn;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		private ClickListItemData m_clid = null;
		private ClickListHandler  m_handler;
		/// <summary>
		/// The HeadersList setter stores the caller's ArrayList itself. OK clears and refills that
		/// same object, so the owner's list is what changes.
		/// </summary>
		private ArrayList	      m_headerslist = new ArrayList();
		private string			  m_formformat = String.Empty;
		private string			  m_labeltext = String.Empty;
		private SelItems		  m_sel;

		public HeaderListWordsForm(ClickListItemData clid, string slabeltext, SelItems si, string sformformat)
		{
			if(si == null)
				throw new ArgumentNullException();

			m_clid = clid;
			m_labeltext = slabeltext;
			m_sel = si;
			m_formformat = sformformat;

			InitializeComponent();
			// Created after InitializeComponent, because it needs the list box instance.
			m_handler = new ClickListHandler(HeadersLB);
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
			this.HeadersLB.Size = new System.Drawing.Size(400, 160);
			this.HeadersLB.TabIndex = 1;
			this.HeadersLB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HeadersLB_KeyDown);
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(424, 224);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 5;
			this.CancelBtn.Text = "&Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKBtn
			// 
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKBtn.Location = new System.Drawing.Point(328, 224);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 4;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// AddBtn
			// 
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(424, 64);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(90, 24);
			this.AddBtn.TabIndex = 2;
			this.AddBtn.Text = "&Add";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			// 
			// RemoveBtn
			// 
			this.RemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RemoveBtn.Location = new System.Drawing.Point(424, 96);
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
			this.label1.Size = new System.Drawing.Size(400, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Press the Add button to add a new header rule. Then configure the individual rule" +
				"s.";
			// 
			// HeaderListWordsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(528, 256);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.HeadersLB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HeaderListWordsForm";
			this.ShowInTaskbar = false;
			this.Text = "Header List";
			this.Load += new System.EventHandler(this.HeaderListWordsForm_Load);
			this.ResumeLayout(false);
		}

		private void HeaderListWordsForm_Load(object sender, System.EventArgs e)
		{
			this.CenterToParent();

			// Every entry must be a WordsCLID, or the foreach cast throws InvalidCastException.
			foreach(WordsCLID wclid in m_headerslist)
				m_handler.Add(new ClickListItem(wclid, ClickListItemFlags.FullRowSelect));

			if(m_headerslist.Count == 0)
				this.AddBtn_Click(sender, e);
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			using(StringValueForm svf = new StringValueForm(m_clid, m_labeltext, m_sel))
			{
				do
				{
					if(svf.ShowDialog() != DialogResult.OK)
						return;

					bool bok = true;
					foreach(ClickListItem cli in this.HeadersLB.Items)
						if (cli.CLID.HeaderID.ToUpper() == svf.StringValue.ToUpper())
						{
							MsgBoxHlps.MsgBoxError("Entry with same name exists.");
							bok = false;
							break;
						}
						else
							continue;

					if(bok)
						break;

				} while (true);

				// {0} in m_formformat receives the upper-cased name. For example, format "X {0}"
				// with input "from" gives "X FROM".
				WordsCLID iclid = new WordsCLID(String.Format(m_formformat, svf.StringValue.ToUpper()));
				iclid.HeaderID = svf.StringValue.ToUpper();
				// Each child shares the owner's UIID.
				iclid.UIID = m_clid.UIID;
				ClickListItem ci = new ClickListItem(iclid, ClickListItemFlags.FullRowSelect);
				
				m_handler.Add(ci);
				// Setup runs only for newly added items; existing items are checked at OK.
				m_handler.Setup(ci);

				this.HeadersLB.SelectedItem = ci;
				this.HeadersLB.Focus();
			}
		}

		public ArrayList HeadersList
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

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			if(this.HeadersLB.Items.Count <= 0)
			{
				MsgBoxHlps.MsgBoxError("Please add some header entries.");
				return;
			}

			// If any item fails CheckAndSetup, the dialog stays open and nothing is written back.
			foreach(ClickListItem cli in this.HeadersLB.Items)
				if(m_handler.CheckAndSetup(cli) == false)
					return;

			// Clears and refills the shared list in place instead of replacing it.
			m_headerslist.Clear();
			foreach(ClickListItem cli in this.HeadersLB.Items)
				m_headerslist.Add((WordsCLID)cli.CLID);

			// Items leave the handler only after they have been copied out.
			m_handler.RemoveAll();

			this.DialogResult = DialogResult.OK;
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
				m_handler.Remove(i);

				// The count is read again after the handler's removal, so the selection moves as
				// in HeaderListForm: same index, or the last item.
				int i2 = this.HeadersLB.Items.Count - 1;
				if(i2 < 0)
					return;

				if(i > i2)
					i = i2;

				this.HeadersLB.SelectedIndex = i;
			}
			finally
			{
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

	internal class HeaderListWordsCLID : ClickListItemData
	{
		private string			  m_labeltext = String.Empty;
		private ArrayList		  m_headerslist = new ArrayList();
		private string			  m_formformat = String.Empty;
		private SelItems		  m_sel = new SelItems(null, SelMode.ManualEntry);

		public HeaderListWordsCLID(string sform) : base(sform) {}

		public override bool PopulateFromRecord(wdbnet11.IWDBRec wdbrec)
		{
			if(base.PopulateFromRecord(wdbrec) == false)
				return false;

			wdbnet11.IWDBCollection icol = (wdbnet11.IWDBCollection)wdbrec.get_PropDat(wdbnet11.WDBID.TRACK_HEADER_LIST);
			// Only a record with a non-empty TRACK_HEADER_LIST yields a child, named by its
			// HEADER_ID. Each call adds at most one WordsCLID, so loading several records builds
			// up the list.
			if(icol.Count >= 1)
			{
				string sheaderid = (string)wdbrec.get_PropDat(wdbnet11.WDBID.HEADER_ID);

				// FormFormat must be assigned before this runs, so that the form text matches
				// items created in the dialog.
				WordsCLID wclid = new WordsCLID(String.Format(m_formformat, sheaderid));
				wclid.HeaderID = sheaderid;
				wclid.UIID = this.UIID;
				// An entry is kept and marked initialized only if its own load succeeds; otherwise
				// it is dropped silently and the method still returns true.
				if(wclid.PopulateFromRecord(wdbrec))
				{
					wclid.Initialized = true;
					m_headerslist.Add(wclid);
				}
			}
			return true;
		}

		/// <summary>
		/// The parameterless ToRecord always returns false. Writing goes through the indexed
		/// overload, with irecordindex from 0 to this count minus one.
		/// </summary>
		public override int ToRecordCount()
		{
			return m_headerslist.Count;
		}

		public override bool ToRecord(wdbnet11.WDBRecClass wdbrec)
		{
			return false;
		}

		public override bool ToRecord(wdbnet11.WDBRecClass wdbrec, int irecordindex)
		{
			return ((WordsCLID)m_headerslist[irecordindex]).ToRecord(wdbrec);
		}

		public override void ShowProperties(bool bcontext)
		{
			using(HeaderListWordsForm hlwf = new HeaderListWordsForm(this, m_labeltext, m_sel, m_formformat))
			{
				// Passes the same ArrayList object, so OK edits it directly.
				hlwf.HeadersList = this.HeadersList;

				// Cancel skips Initialized and base.ShowProperties.
				if(hlwf.ShowDialog() != DialogResult.OK)
					return;

				this.HeadersList = hlwf.HeadersList;
			}
			Initialized = true;

			base.ShowProperties(bcontext);
		}
		
		public void SetLabelText(string slabel)
		{
			m_labeltext = slabel;
		}
		
		public string FormFormat
		{
			set
			{
				m_formformat = value;
			}
		}

		public ArrayList HeadersList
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
