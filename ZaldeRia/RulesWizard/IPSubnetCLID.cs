/*
 * List item whose link text shows a set of packed IP and subnet values joined with " OR ". It
 * reads the values from a collection field of a matching record and appends them to that field
 * when writing. ShowProperties edits them in AddIPsForm.
 */
using wdbnet11;
using wiztypes;

namespace ZaldeRia.RulesWizard
{
	internal class IPSubnetCLID : Controls.ClickListItemData
	{
		private const WDBID WDBID_IPSubnetList = (WDBID)0x00110131;

		public IPSubnetCLID(string sform) : base(sform) {}
		public override bool PopulateFromRecord(IWDBRec wdbrec)
		{
			// The address list is read only when the base header filters match; otherwise false is
			// returned and the list is left as it was.
			if (! base.PopulateFromRecord(wdbrec))
				return false;

			IWDBCollection ips_subnets = (IWDBCollection)wdbrec[WDBID_IPSubnetList];
			int len = ips_subnets.Count;
			
			m_addresslist = new ulong[len];
			for (int i = 0; i < len; i++)
				wdbdefs.ReadQWORD(ips_subnets, (uint)i, out m_addresslist[i]);

			LinkText = AddressEntry.ToDisplayString(m_addresslist);
			return true;
		}
		public override bool ToRecord(WDBRecClass wdbrec)
		{
			if (! base.ToRecord(wdbrec))
				return false;

			IWDBCollection ips_subnets = (IWDBCollection)wdbrec[WDBID_IPSubnetList];
			// Values are appended to whatever the collection already holds, each passed as a
			// decimal.
			foreach (ulong item in m_addresslist)
				ips_subnets.Add((decimal)item);

			return true;
		}
		public override void ShowProperties(bool bcontext)
		{
			using (AddIPsForm awf = new AddIPsForm(this))
			{
				awf.IPSubnetList = m_addresslist;
				// Cancel leaves the list, link text and Initialized flag unchanged.
				if (awf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return;
				m_addresslist = awf.IPSubnetList;
			}
			
			LinkText = AddressEntry.ToDisplayString(m_addresslist);
			Initialized = true;
			base.ShowProperties(bcontext);
		}
		private ulong[] m_addresslist = null;
		public ulong[] AddressList { get { return m_addresslist; } set { m_addresslist = value; } }
	}
}
