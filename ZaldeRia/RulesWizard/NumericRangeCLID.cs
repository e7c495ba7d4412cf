/*
 * Ties a numeric range condition to a click-list item. It loads and saves the condition through a
 * database record and edits it in NumericRangeForm. It keeps the inherited CondType in step with
 * RangeData.CondType and refreshes LinkText from RangeData.ToString().
 */
using System;
using System.Windows.Forms;
using ZaldeRia.Controls;
using wiztypes;
using wdbnet11;

namespace ZaldeRia.RulesWizard
{
	internal class NumericRangeCLID : ClickListItemData
	{
		public NumericRangeCLID(string sform) : base(sform)
		{
		}

		#region Class declarations
		private string m_labeltext = string.Empty;
        private ConditionRangeData m_rangedata = new ConditionRangeData(0, 0, wdbnet11.WDBCondType.wdbcondInRangeFromTo);
		public ConditionRangeData RangeData
		{
			set{m_rangedata = value;}
			get{return m_rangedata;}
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

			// An empty attribute collection leaves the default range (0 to 0, in-range type) in
			// place and still counts as success.
			if(coll.Count>=1)
			{
				CondType = (WDBCondType)wdbrec.get_PropDat(WDB_ID.PID_RULE_CONDITION);
                RangeData.CondType = CondType;
				UInt64 tmp;
				wdbdefs.ReadQWORD(coll, 0,out tmp);
				RangeData.DBVal = tmp;
				LinkText = RangeData.ToString();
			}
			return true;
		}
		public override bool ToRecord (WDBRecClass wdbrec)
		{
			if(!base.ToRecord(wdbrec)) return false;
			wdbrec.set_PropDat(WDB_ID.PID_RULE_CONDITION,(int)RangeData.CondType);
			IWDBCollection coll = (IWDBCollection)wdbrec.get_PropDat(WDB_ID.PID_ATTRIBUTE);
			// The packed 64-bit DBVal is appended to the attribute collection, where
			// PopulateFromRecord later reads it at index 0.
			coll.Add((decimal)RangeData.DBVal);
			return true;
		}
        #endregion

        #region properties and events
        public override void ShowProperties(bool bcontext)
		{
			using(NumericRangeForm drp = new NumericRangeForm(this, RangeData, m_labeltext))
			{
				drp.RangeData = RangeData;
				// On Cancel nothing is updated, and the base ShowProperties is not called.
				if(drp.ShowDialog() != DialogResult.OK)
					return;
				RangeData = drp.RangeData;
				CondType = drp.RangeData.CondType;
			}
			LinkText = RangeData.ToString();
			Initialized = true;
			base.ShowProperties (bcontext);
		}
		#endregion
	}
}
