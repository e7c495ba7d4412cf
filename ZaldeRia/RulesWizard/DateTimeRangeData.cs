/*
 * Holds a date-time range and its condition type, renders them as English text for display, and
 * converts the pair to and from one 64-bit store value. Each half of that value is a count of
 * seconds since the Unix epoch in UTC, with DateTime1 in the low 32 bits and DateTime2 in the high
 * 32 bits.
 */
using System;
using System.Windows.Forms;

using wdbnet11;

using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class DateTimeRangeData
	{
		private System.DateTime m_dt1;
		private System.DateTime m_dt2;
		private WDBCondType m_condtype;

		public DateTimeRangeData(System.DateTime dt1,System.DateTime dt2,WDBCondType condtype)
		{
			DateTime1 = dt1;
			DateTime2 = dt2;
			CondType = condtype;
		}
            
		public System.DateTime DateTime1
		{
			get
			{
				return m_dt1;
			}
			set
			{
				m_dt1 = value;
			}
		}

		public System.DateTime DateTime2
		{
			get
			{
				return m_dt2;
			}
			set
			{
				m_dt2 = value;
			}
		}

		public WDBCondType CondType
		{
			get
			{
				return m_condtype;
			}
			set
			{
				m_condtype = value;
			}
		}

		public override string ToString()
		{
			// Day/month/year with 24-hour time; the quoted separators keep '/' and ':' literal
			// under any culture.
			string sformat = @"dd'/'MM'/'yyyy HH':'mm':'ss";

			switch(m_condtype)
			{
				// The single-point conditions show only DateTime1, DateTime2 appears only in the
				// in-range text, and any other condition type falls back to object's ToString.
				case WDBCondType.WDB_COND_MATCHES_PRIOR:
				  
					return String.Format(@"before {0}",DateTime1.ToString(sformat));

				case WDBCondType.WDB_COND_MATCHES_FOLLOWING:

					return String.Format(@"after {0}",DateTime1.ToString(sformat));

				case WDBCondType.WDB_COND_MATCHES_ON:

					return String.Format(@"on {0}",DateTime1.ToString(sformat));

				case WDBCondType.WDB_COND_MATCHES_NO_PAST:

					return String.Format(@"on or before {0}",DateTime1.ToString(sformat));
				
				case WDBCondType.WDB_COND_MATCHES_NO_FUTURE:

					return String.Format(@"on or after {0}",DateTime1.ToString(sformat));
				
				case WDBCondType.WDB_COND_IN_RANGE:

					return String.Format(@"in the range from {0} to {1}",DateTime1.ToString(sformat),
						DateTime2.ToString(sformat));
			}

			return base.ToString();
		}


        private UInt32 dt2tt (DateTime dt)    // dt to TimeT
        {
            DateTime ttzero = new DateTime(1970,1,1,0,0,0,0); 
            // Converts to UTC first, then to whole seconds at 10,000,000 ticks per second, so
            // 00:00:10 UTC on the epoch day gives 10; only times from the epoch up to
            // UInt32.MaxValue seconds after it fit the 32-bit result.
            return (UInt32)((dt.ToUniversalTime().Ticks - ttzero.Ticks) / 10000000L);
        }
        private DateTime tt2dt (UInt32 timet) // TimeT to DateTime
        {
			DateTime ttzero = new DateTime(1970,1,1,0,0,0,0); 
            DateTime dt = ttzero.AddSeconds(timet);
            // The stored seconds are UTC, so the result is shifted back to local time to mirror
            // the conversion in dt2tt.
            return dt.ToLocalTime();
        }

		public UInt64 DBVal
		{
			get
			{
				// Example: DateTime1 at 10 s and DateTime2 at 20 s give (20 << 32) | 10 =
				// 85899345930.
				UInt64 val = 0;
				val |= dt2tt(m_dt2);
				val <<= 32;
				val |= dt2tt(m_dt1);

				return val;
			}
			set
			{
				UInt64 val = value;

				// The low 32 bits become DateTime1, then the shift brings DateTime2's seconds
				// down, which mirrors the getter's layout.
				DateTime1 = tt2dt((UInt32) (val & UInt32.MaxValue));

				val >>= 32;

				DateTime2 = tt2dt((UInt32) (val & UInt32.MaxValue));
			}
		}
	}
}
