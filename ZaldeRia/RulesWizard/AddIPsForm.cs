/*
 * Dialog that edits a list of IP address and subnet pairs for a ClickListItemData. The caller
 * preloads entries through the IPSubnetList setter before showing it. The user then adds pairs
 * from two text boxes, read through IPTextBoxHandler, where a null IP counts as invalid input, and
 * removes selected pairs. OK packs each entry into one 64-bit value, which the same property's
 * getter returns. AddressEntry converts between that packed value, a pair of IPAddress objects and
 * the "ip/subnet" display text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

namespace ZaldeRia.RulesWizard
{
	public class AddIPsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Label IPEditLabel;
		private System.Windows.Forms.Label AddressListLabel;
		private System.Windows.Forms.Button RemoveBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.TextBox IPEdit;
		private System.Windows.Forms.TextBox SubnetEdit;
		private System.Windows.Forms.ListBox AddressList;

		private System.ComponentModel.Container components = null;
		private ZaldeRia.Controls.ClickListItemData m_clid = null;
		/// <summary>
		/// Stays null until OK succeeds, so after Cancel the IPSubnetList getter returns null.
		/// </summary>
		private ulong[] m_ipsubnetlist = null;

		private Controls.IPTextBoxHandler m_ipeditiphandler = null;
		private Controls.IPTextBoxHandler m_subneteditiphandler = null;

		public AddIPsForm(Controls.ClickListItemData clid)
		{
			m_clid = clid;
			InitializeComponent();
			// The handlers wrap the text boxes, which exist only after InitializeComponent has
			// run.
			m_ipeditiphandler = new Controls.IPTextBoxHandler(IPEdit);
			m_subneteditiphandler = new Controls.IPTextBoxHandler(SubnetEdit);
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
			AddressList = new System.Windows.Forms.ListBox();
			this.AddBtn = new System.Windows.Forms.Button();
			this.IPEditLabel = new System.Windows.Forms.Label();
			this.AddressListLabel = new System.Windows.Forms.Label();
			this.RemoveBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKBtn = new System.Windows.Forms.Button();
			this.IPEdit = new System.Windows.Forms.TextBox();
			this.SubnetEdit = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// AddressList
			//
			AddressList.Location = new System.Drawing.Point(16, 72);
			AddressList.Name = "AddressList";
			AddressList.Size = new System.Drawing.Size(280, 82);
			AddressList.TabIndex = 5;
			AddressList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddressList_KeyDown);
			//
			// AddBtn
			//
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(304, 32);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(90, 24);
			this.AddBtn.TabIndex = 3;
			this.AddBtn.Text = "&Add";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			//
			// IPEditLabel
			//
			this.IPEditLabel.Location = new System.Drawing.Point(16, 16);
			this.IPEditLabel.Name = "IPEditLabel";
			this.IPEditLabel.Size = new System.Drawing.Size(280, 14);
			this.IPEditLabel.TabIndex = 0;
			this.IPEditLabel.Text = "Specify IP and Subnet:";
			//
			// AddressListLabel
			//
			this.AddressListLabel.Location = new System.Drawing.Point(16, 56);
			this.AddressListLabel.Name = "AddressListLabel";
			this.AddressListLabel.Size = new System.Drawing.Size(280, 14);
			this.AddressListLabel.TabIndex = 4;
			this.AddressListLabel.Text = "Search &list:";
			//
			// RemoveBtn
			//
			this.RemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RemoveBtn.Location = new System.Drawing.Point(304, 88);
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Size = new System.Drawing.Size(90, 24);
			this.RemoveBtn.TabIndex = 6;
			this.RemoveBtn.Text = "&Remove";
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			//
			// CancelBtn
			//
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(304, 168);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(90, 24);
			this.CancelBtn.TabIndex = 8;
			this.CancelBtn.Text = "&Cancel";
			//
			// OKBtn
			//
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKBtn.Location = new System.Drawing.Point(208, 168);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(90, 24);
			this.OKBtn.TabIndex = 7;
			this.OKBtn.Text = "&OK";
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			//
			// IPEdit
			//
			this.IPEdit.Location = new System.Drawing.Point(16, 32);
			this.IPEdit.Name = "IPEdit";
			this.IPEdit.Size = new System.Drawing.Size(136, 20);
			this.IPEdit.TabIndex = 1;
			this.IPEdit.Text = "";
			//
			// SubnetEdit
			//
			this.SubnetEdit.Location = new System.Drawing.Point(160, 32);
			this.SubnetEdit.Name = "SubnetEdit";
			this.SubnetEdit.Size = new System.Drawing.Size(136, 20);
			this.SubnetEdit.TabIndex = 2;
			this.SubnetEdit.Text = "255.255.255.255";
			//
			// AddIPsForm
			//
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(410, 204);
			this.Controls.Add(this.SubnetEdit);
			this.Controls.Add(this.AddressList);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.IPEditLabel);
			this.Controls.Add(this.IPEdit);
			this.Controls.Add(this.AddressListLabel);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddIPsForm";
			this.ShowInTaskbar = false;
			this.Text = "IPs";
			this.Load += new System.EventHandler(this.AddIPsForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
		private void AddIPsForm_Load(object sender, System.EventArgs e)
		{
			CenterToParent();
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			if (m_ipeditiphandler.IP == null)
			{
				ZaldeRia.Controls.MsgBoxHlps.MsgBoxError("Please specify a valid IP address.");
				IPEdit.Focus();
				return;
			}

			if (m_subneteditiphandler.IP == null)
			{
				ZaldeRia.Controls.MsgBoxHlps.MsgBoxError("Please specify a valid Subnet.");
				SubnetEdit.Focus();
				return;
			}

			// insert at the beginning
			AddressList.Items.Insert(0, new AddressEntry(m_ipeditiphandler.IP, m_subneteditiphandler.IP));
			IPEdit.Text = string.Empty;
			IPEdit.Focus();
		}
		private void OKBtn_Click(object sender, System.EventArgs e)
		{
			// OK is the AcceptButton, so Enter typed in the IP box with text, or anywhere in the
			// subnet box, acts as Add instead of closing the dialog.
			if ((IPEdit.Focused && IPEdit.Text.Trim() != string.Empty)
				||
				SubnetEdit.Focused)
			{
				AddBtn_Click(sender, e);
				return;
			}

			if (AddressList.Items.Count <= 0)
				ZaldeRia.Controls.MsgBoxHlps.MsgBoxError("Please add some entries in the list.");
			else
			{
				// Array order follows the list from top to bottom, so the most recently added
				// entry comes first.
				m_ipsubnetlist = new ulong[AddressList.Items.Count];
				for (int i = 0; i < AddressList.Items.Count; i++)
				{
					IPSubnetList[i] = ((AddressEntry)AddressList.Items[i]).IPSubnetComposite;
				}
				DialogResult = DialogResult.OK;

				// When shown modally, Hide leaves disposal to the caller, for example a using
				// block around ShowDialog.
				if (Modal)
					Hide();			// calling app will close the form
				else
					Close();
			}
		}

		private void AddressList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				RemoveBtn_Click(sender, e);
				e.Handled = true;		// definitely, this is a key we have already handled
			}
		}

		private void RemoveBtn_Click(object sender, System.EventArgs e)
		{
			try
			{
				int cursel = AddressList.SelectedIndex;
				if (cursel >= 0)
				{
					AddressList.Items.RemoveAt(cursel);
					int count = AddressList.Items.Count - 1;
					if (count >= 0)
					{
						// After the last row is removed, selection moves to the new last row;
						// otherwise the row that slid into the removed slot is selected, and an
						// empty list keeps no selection.
						if (cursel > count)
							cursel = count;
						AddressList.SelectedIndex = cursel;
					}
				}
			}
			finally
			{
				AddressList.Focus();
			}
		}

		public ulong[] IPSubnetList
		{ 
			get { return m_ipsubnetlist; }
			set
			{
				// Null is ignored. Inserting from last to first at index 0 keeps the array order,
				// placed ahead of any existing entries.
				if (value == null)
					return;
				
				for (int i = value.Length - 1; i >= 0; i--)
					AddressList.Items.Insert(0, new AddressEntry(value[i]));
			}
		}

	}

	internal class AddressEntry
	{
		IPAddress m_ip = null;
		IPAddress m_subnet = null;
		string m_displayphrase = string.Empty;

		public AddressEntry(ulong ipsubcomp)
		{
			uint[] parts = new uint[4];
			for (int i = 3; i >= 0; i--)
			{
				// the lowest 1 byte of ipsubcomp
				parts[i] = (uint)(ipsubcomp & 0xFF);
				ipsubcomp >>= 8;
			}
			m_ip = IPAddress.Parse(string.Format("{0}.{1}.{2}.{3}", parts[0], parts[1], parts[2], parts[3]));
			
			for (int i = 3; i >= 0; i--)
			{
				// the lowest 1 byte of ipsubcomp
				parts[i] = (uint)(ipsubcomp & 0xFF);
				ipsubcomp >>= 8;
			}
			m_subnet = IPAddress.Parse(string.Format("{0}.{1}.{2}.{3}", parts[0], parts[1], parts[2], parts[3]));
			
			m_displayphrase = string.Format("{0}/{1}", m_ip.ToString(), m_subnet.ToString());
		}

		public AddressEntry(IPAddress ip, IPAddress subnet)
		{
			m_ip = ip;
			m_subnet = subnet;
			m_displayphrase = string.Format("{0}/{1}", m_ip.ToString(), m_subnet.ToString());
		}

		/// <summary>
		/// Joins the entries with " OR "; an empty array yields an empty string.
		/// </summary>
		public static string ToDisplayString(ulong[] addresslist)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (ulong ipsubcomp in addresslist)
			{
				if (sb.Length > 0)
					sb.Append(" OR ");
				sb.Append(new AddressEntry(ipsubcomp).ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Reverses the ulong constructor: the subnet bytes are shifted in first, so they end up in
		/// the high half. Only the first four bytes of each address are read.
		/// </summary>
		public ulong IPSubnetComposite
		{
			get
			{
				ulong ipsubcomp = 0;
				byte[] parts = Subnet.GetAddressBytes();
				for (int i = 0; i < 4; i++)
				{
					ipsubcomp <<= 8;
					ipsubcomp |= parts[i];
				}
				parts = IP.GetAddressBytes();
				for (int i = 0; i < 4; i++)
				{
					ipsubcomp <<= 8;
					ipsubcomp |= parts[i];
				}
				return ipsubcomp;
			}
		}

		public IPAddress IP { get { return m_ip; } }
		public IPAddress Subnet { get { return m_subnet; } }
		public override string ToString()
		{
			return m_displayphrase;
		}
	}
}
