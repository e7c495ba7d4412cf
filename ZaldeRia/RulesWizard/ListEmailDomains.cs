/*
 * Provides the address-or-domain list condition and its editing dialog. EmailDomainsCLID keeps the
 * list as a string array, loads it from and writes it to a record's optional collection, and opens
 * EmailDomainsForm seeded with the current list when its properties are shown. The form checks
 * each new entry through the owning item's Validate and lets the user add and remove entries. On
 * OK it copies the list into an array, which the item reads after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;

using wdbnet11;
using wiztypes;

using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class EmailDomainsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox EmailDomainsEdit;
		private System.Windows.Forms.Label EmailDomainsEditLabel;

		private System.Windows.Forms.ListBox EmailDomainsList;
		private System.Windows.Forms.Label EmailDomainsListLabel;

		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Button RemoveBtn;
		
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The owning item supplies both the text length limit and the check applied to each new
		/// entry.
		/// </summary>
		private ClickListItemData m_clid = null;

		/// <summary>
		/// Stays null until OK succeeds.
		/// </summary>
		private string[] m_addrdomainslist = null;

		public EmailDomainsForm(ClickListItemData clid)
		{
			m_clid = clid;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();


			EmailDomainsEdit.MaxLength = m_clid.TextMaxLen;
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
			this.EmailDomainsEdit = new System.Windows.Forms.TextBox();
			this.EmailDomainsEditLabel = new System.Windows.Forms.Label();
			this.AddBtn = new System.Windows.Forms.Button();
			this.EmailDomainsList = new System.Windows.Forms.ListBox();
			this.EmailDomainsListLabel = new System.Windows.Forms.Label();
			this.RemoveBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// EmailDomainsEdit
			// 
			this.EmailDomainsEdit.Location = new System.Drawing.Point(16, 32);
			this.EmailDomainsEdit.Name = "EmailDomainsEdit";
			this.EmailDomainsEdit.Size = new System.Drawing.Size(288, 21);
			this.EmailDomainsEdit.TabIndex = 1;
			this.EmailDomainsEdit.Text = "";
			// 
			// EmailDomainsEditLabel
			// 
			this.EmailDomainsEditLabel.Location = new System.Drawing.Point(16, 16);
			this.EmailDomainsEditLabel.Name = "EmailDomainsEditLabel";
			this.EmailDomainsEditLabel.Size = new System.Drawing.Size(280, 14);
			this.EmailDomainsEditLabel.TabIndex = 0;
			this.EmailDomainsEditLabel.Text = "Specify &address or domain:";
			// 
			// AddBtn
			// 
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(312, 32);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(90, 24);
			this.AddBtn.TabIndex = 2;
			this.AddBtn.Text = "&Add";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			// 
			// EmailDomainsList
			// 
			this.EmailDomainsList.ItemHeight = 14;
			this.EmailDomainsList.Location = new System.Drawing.Point(16, 72);
			this.EmailDomainsList.Name = "EmailDomainsList";
			this.EmailDomainsList.Size = new System.Drawing.Size(288, 88);
			this.EmailDomainsList.TabIndex = 4;
			this.EmailDomainsList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EmailDomainsList_KeyDown);
			// 
			// EmailDomainsListLabel
			// 
			this.EmailDomainsListLabel.Location = new System.Drawing.Point(16, 56);
			this.EmailDomainsListLabel.Name = "EmailDomainsListLabel";
			this.EmailDomainsListLabel.Size = new System.Drawing.Size(280, 14);
			this.EmailDomainsListLabel.TabIndex = 3;
			this.EmailDomainsListLabel.Text = "Address/Domain &list:";
			// 
			// RemoveBtn
			// 
			this.RemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RemoveBtn.Location = new System.Drawing.Point(312, 88);
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Size = new System.Drawing.Size(90, 24);
			this.RemoveBtn.TabIndex = 5;
			this.RemoveBtn.Text = "&Remove";
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(312, 168);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 7;
			this.CancelBtn.Text = "&Cancel";
			// 
			// OKBtn
			// 
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKBtn.Location = new System.Drawing.Point(216, 168);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 6;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// EmailDomainsForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(418, 204);
			this.Controls.Add(this.EmailDomainsList);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.EmailDomainsEditLabel);
			this.Controls.Add(this.EmailDomainsEdit);
			this.Controls.Add(this.EmailDomainsListLabel);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.Font = new System.Drawing.Font("Arial", 8.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EmailDomainsForm";
			this.ShowInTaskbar = false;
			this.Text = "Addresses or Domains";
			this.Load += new System.EventHandler(this.EmailDomainsForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void EmailDomainsForm_Load(object sender, System.EventArgs e)
		{
			this.CenterToParent();
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool valid;

				// The box shows the text returned by Validate whether or not it passed.
				EmailDomainsEdit.Text = m_clid.Validate(
					EmailDomainsEdit.Text,
					out valid);
				if (!valid)
					return;

				// New entries go to the top of the list.
				EmailDomainsList.Items.Insert(0,new PhraseEntry(EmailDomainsEdit.Text.Trim()));
				EmailDomainsEdit.Text = string.Empty;
			}
			finally
			{
				// Focus returns to the box on every path, including a rejected entry.
				EmailDomainsEdit.Focus();
			}
		}

		private void RemoveBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				// After removal, the selection moves to the entry that took the removed one's
				// place, or to the new last entry. For example, removing index 2 of 3 selects
				// index 1, and emptying the list leaves no selection.
				int pos = EmailDomainsList.SelectedIndex;
				if (pos >= 0)
				{
					EmailDomainsList.Items.RemoveAt(pos);
					int last = EmailDomainsList.Items.Count - 1;
					if (last >= 0)
					{
						if (pos > last)
							pos = last;
						EmailDomainsList.SelectedIndex = pos;
					}
				}
			}
			finally
			{
				EmailDomainsList.Focus();
			}
		}

		private void EmailDomainsList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				RemoveBtn_Click(sender,e);
				e.Handled = true;
			}
		}

		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			// OK is the AcceptButton, so pressing Enter while text is pending in the box adds that
			// text instead of closing the dialog.
			if (EmailDomainsEdit.Focused && EmailDomainsEdit.Text.Trim() != String.Empty)
			{
				AddBtn_Click(sender,e);
				return;
			}

			// An empty list can't be accepted, and the dialog stays open.
			if (EmailDomainsList.Items.Count <= 0)
			{
				MsgBoxHlps.MsgBoxError("Please add some addresses/domains into list");
				return;
			}

			// Entries are copied in display order.
			m_addrdomainslist = new string[EmailDomainsList.Items.Count];
			for(int ic = 0;ic < EmailDomainsList.Items.Count;ic++)
			{
				m_addrdomainslist[ic] = ((PhraseEntry) EmailDomainsList.Items[ic]).Phrase;
			}

			// Setting DialogResult makes ShowDialog return OK.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			
			// If we're modal, just hide to improve subsequent performance
			if (Modal)
				Hide();
			else
				Close();
		}

		public string[] AddressDomainsList
		{
			get
			{
				return m_addrdomainslist;
			}
			set
			{
				if(value == null) return;

				int imax = value.Length;
				// Inserting from the last element to the first, each at index 0, keeps the array's
				// order at the top of the list. A null array leaves the list as it is.
				for(int ic = imax - 1;ic >= 0;ic--)
				{
					EmailDomainsList.Items.Insert(0,new PhraseEntry(value[ic]));
				}
			}
		}
	}

	internal class EmailDomainsCLID : ClickListItemData
	{
		private string[] m_addrdomainslist = null;

		public EmailDomainsCLID(string sform):
			base(sform)
		{
		}

		public override bool PopulateFromRecord(IWDBRec wdbrec)
		{
			if(base.PopulateFromRecord(wdbrec) == false)
				return false;

			IWDBCollection wdbcol = (IWDBCollection)wdbrec.get_PropDat((WDBID)wdbPropType.WDB_PROP_OPTIONAL);

			// Each collection entry is cast to string, so a non-string entry throws
			// InvalidCastException.
			int imax = wdbcol.Count;

			m_addrdomainslist = new string[imax];

			for(int ic = 0;ic < imax;ic++)
			{
				m_addrdomainslist[ic] = (string) wdbcol[ic];
			}

			LinkText = PhraseEntry.ToDisplayStringOR(m_addrdomainslist);

			return true;
		}

		public override bool ToRecord(WDBRecClass wdbrec)
		{
			if(base.ToRecord(wdbrec) == false)
				return false;

			IWDBCollection wdbcol = (IWDBCollection)wdbrec.get_PropDat((WDBID)wdbPropType.WDB_PROP_OPTIONAL);

			// Writes one collection entry per address or domain, in list order. The list must have
			// been set by a load or an accepted dialog, since foreach over a null array throws.
			foreach(string s in m_addrdomainslist)
			{
				wdbcol.Add(s);
			}

			return true;
		}

		public override void ShowProperties(bool bcontext)
		{
			using(EmailDomainsForm dlg = new EmailDomainsForm(this))
			{
				// A null array, as on a new item, leaves the dialog's list empty.
				dlg.AddressDomainsList = m_addrdomainslist;

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					// Only an accepted dialog replaces the list, because Cancel returns before
					// LinkText, Initialized or the base call change.
					m_addrdomainslist = dlg.AddressDomainsList;
				}
				else
					return;
			}

			LinkText = PhraseEntry.ToDisplayStringOR(m_addrdomainslist);
	
			Initialized = true;

			base.ShowProperties(bcontext);

			return;
		}

		public string[] AddressDomainsList
		{
			get
			{
				return m_addrdomainslist;
			}
			set
			{
				m_addrdomainslist = value;
			}
		}
	}
}
