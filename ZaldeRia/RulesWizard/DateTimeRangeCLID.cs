/*
 * Wraps a date-time range condition as a click-list item. It loads the range from a record's flags
 * and the first entry of its optional collection, writes it back the same way, and lets the user
 * edit it in a modal dialog. The range lives in one DateTimeRangeData object: its DBVal packs both
 * times into one 64-bit value, and its ToString supplies the link text.
 */
using System;
using System.Windows.Forms;
using System.Security;

using wdbnet11;
using wiztypes;

using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	internal class DateTimeRangeCLID:ClickListItemData
	{
		private DateTimeRangeData m_rangedata;
		private string m_labeltext = string.Empty;

		public DateTimeRangeCLID(string sform):
			base(sform)
		{
			DateTime xdt = DateTime.Now;
			// Defaults to the whole of today in local time, from midnight to 23:59:59, as an
			// in-range condition, so a fresh item has a usable range before any record or dialog
			// sets one.
			m_rangedata = new DateTimeRangeData(
				new DateTime(xdt.Year,xdt.Month,xdt.Day,00,00,00),
				new DateTime(xdt.Year,xdt.Month,xdt.Day,23,59,59),
				WDBCondType.WDB_COND_IN_RANGE);
		}

		public void SetLabelText(string slabel)
		{
			m_labeltext = slabel;
		}

		public override bool PopulateFromRecord(IWDBRec wdbrec)
		{
			if(base.PopulateFromRecord(wdbrec) == false)
				return false;

			IWDBCollection wdbcol = (IWDBCollection)wdbrec.get_PropDat((WDBID)wdbPropType.WDB_PROP_OPTIONAL);

			// With an empty collection the default range and condition stay, and the method still
			// reports success.
			if(wdbcol.Count >= 1)
			{
				CondType = (WDBCondType) wdbrec.get_PropDat((WDBID)wdbPropType.WDB_PROP_FLAGS);

				RangeData.CondType = CondType;

				ulong val;
				wdbdefs.ReadQWORD(wdbcol,0,out val);

				RangeData.DBVal = val;

				LinkText = RangeData.ToString();
			}

			return true;
		}

		public override bool ToRecord(WDBRecClass wdbrec)
		{
			if(base.ToRecord(wdbrec) == false)
				return false;

			wdbrec.set_PropDat((WDBID)wdbPropType.WDB_PROP_FLAGS,(uint)RangeData.CondType);

			IWDBCollection wdbcol = (IWDBCollection)wdbrec.get_PropDat((WDBID)wdbPropType.WDB_PROP_OPTIONAL);

			// The packed value is stored as a decimal, and PopulateFromRecord reads index 0 back
			// with ReadQWORD.
			wdbcol.Add((decimal)RangeData.DBVal);

			return true;
		}

		public override void ShowProperties(bool bcontext)
		{
			using(DateTimeRangeForm dlg = new DateTimeRangeForm(this,RangeData,m_labeltext))
			{
				dlg.RangeData = RangeData;

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					// Both the range object and the item's own CondType are replaced, which keeps
					// the two in step.
					RangeData = dlg.RangeData;
					CondType = dlg.RangeData.CondType;
				}
				else
					return;
			}

			// Reached only on OK, because Cancel returns early and leaves the link text,
			// Initialized and the base call untouched.
			LinkText = RangeData.ToString();
	
			Initialized = true;

			base.ShowProperties(bcontext);

			return;
		}

		public DateTimeRangeData RangeData
		{
			get{
				return m_rangedata;
			}
			set{
				m_rangedata = value;
			}
		}
	}
}
