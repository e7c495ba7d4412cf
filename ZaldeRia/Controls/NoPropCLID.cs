/*
 * Extends ClickListItemData with an optional string and an optional unsigned 64-bit value carried
 * to and from a record's property collections. Each setter also marks its value valid, and
 * ToRecord writes only valid values, so a value that was never set or read is left out of the
 * record.
 */
using System;
using System.Windows.Forms;
using wdbnet11;
using wiztypes;

namespace ZaldeRia.Controls
{
    internal class NoPropCLID : ClickListItemData
    {
        private ulong m_i64value = 0;
        private string m_strvalue = string.Empty;
        private bool m_bintvaluevalid = false;
        private bool m_bstrvaluevalid = false;

        public NoPropCLID(string sform) : base(sform)
        {
        }
        /// <summary>
        /// Fills the base data first and returns false if that fails; then takes the first element
        /// of each collection, leaving a value unset when its collection is empty.
        /// </summary>
        public override bool PopulateFromRecord(IWDBRec wdbrec)
        {
            //create our collections
            if(!base.PopulateFromRecord(wdbrec))
                return false;

            //IN RIGHT ORDER
            IWDBCollection wdbcoll = (IWDBCollection)wdbrec.get_PropDat((WDBID)1114414); //string
            if(wdbcoll.Count >= 1)
                StringValue = ((string)wdbcoll[0]);

            //int64
            IWDBCollection wdbcoll_int = (IWDBCollection)wdbrec.get_PropDat((WDBID)1114417);
            if(wdbcoll_int.Count >= 1)
            {
				ulong iuldest;
				wdbdefs.ReadQWORD(wdbcoll_int, 0, out iuldest);
                QWordValue = iuldest;
            }
            return true;
        }
        public override bool ToRecord(WDBRecClass wdbrec)
        {
            if(!base.ToRecord(wdbrec))
                return false;

            if(m_bstrvaluevalid)
            {
                IWDBCollection wdbcoll = (IWDBCollection)wdbrec.get_PropDat((WDBID)1114414);
                wdbcoll.Add(m_strvalue);
            }

            if(m_bintvaluevalid)
            {
                IWDBCollection wdbcoll_int = (IWDBCollection)wdbrec.get_PropDat((WDBID)1114417);
                // The 64-bit value is stored as a Decimal, which holds any ulong exactly.
                wdbcoll_int.Add((Decimal)m_i64value);
            }
            return true;
        }
        public override void ShowProperties(bool bcontext)
        {
            base.ShowProperties(bcontext);
        }
        public override void OnCheckBoxClick(bool bcontext)
        {
            // Marks the data initialized before the base handling, so a checkbox click on its own
            // counts as configuring the item.
            Initialized = true;
            base.OnCheckBoxClick(bcontext);
        }

		#region Property Code
        public string StringValue
        {
            set
            {
                m_strvalue = value;
                m_bstrvaluevalid = true;
            }
        }
        //kept as an unsigned 64bit here, converted to a decimal when storing
        public UInt64 QWordValue
        {
            set
            {
                m_i64value = value;
                m_bintvaluevalid = true;
            }
        }
        #endregion
    }
}
