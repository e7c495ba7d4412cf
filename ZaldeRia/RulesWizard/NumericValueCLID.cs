/*
 * Ties a single numeric value to a click-list item. It reads and writes the value as the first
 * QWORD of a record's attribute collection and edits it in NumericValueForm. It refreshes LinkText
 * from NumericValueData.ToString().
 */
using System;
using System.Windows.Forms;
using ZaldeRia.Controls;
using wiztypes;
using wdbnet11;

namespace ZaldeRia.RulesWizard
{
	internal class NumericValueCLID : ClickListItemData
	{
		public NumericValueCLID(string sform) : base(sform)
		{
		}

		#region Class declarations
		private string m_labeltext = string.Empty;
		private NumericValueData m_valuedata = new NumericValueData();
		public NumericValueData ValueData
		{
			set{m_valuedata = value;}
			get{return m_valuedata;}
		}
		#endregion
		
		public void SetLabelText(string slabel)
		{
			m_labeltext = slabel;
		}

		#region Database filling
		public override bool PopulateFromRecord(IWDBRec wdbrec)
		{
			if(!base.PopulateFromRecord(wdbrec)) return false;

			IWDBCollection coll = (IWDBCollection)wdbrec.get_PropDat(WDB_ID.PID_ATTRIBUTE);

			// With an empty attribute collection the value stays at its default of 0, and loading
			// still succeeds.
			if(coll.Count>=1)
			{
				UInt64 tmp;
				wdbdefs.ReadQWORD(coll, 0, out tmp);
				ValueData.DBVal = tmp;
				LinkText = ValueData.ToString();
			}
			return true;
		}
	    public override bool ToRecord (WDBRecClass wdbrec)
		{
			if(!base.ToRecord(wdbrec)) return false;
			IWDBCollection coll = (IWDBCollection)wdbrec.get_PropDat(WDB_ID.PID_ATTRIBUTE);
			// DBVal keeps only the value's 32 bits, in the low half, so -1 is stored as
			// 4294967295.
			coll.Add((decimal)ValueData.DBVal);
			return true;
		}
        #endregion

        #region properties and events
        public override void ShowProperties(bool bcontext)
		{
			using(NumericValueForm drp = new NumericValueForm(this, ValueData, m_labeltext))
			{
				drp.ValueData = ValueData;
				// On Cancel, LinkText, Initialized and the base ShowProperties are left untouched.
				if(drp.ShowDialog() != DialogResult.OK)
					return;
				ValueData = drp.ValueData;
			}
			LinkText = ValueData.ToString();
			Initialized = true;
			base.ShowProperties (bcontext);
		}
		#endregion

	}
}
