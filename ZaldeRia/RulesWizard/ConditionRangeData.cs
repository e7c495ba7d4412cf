/*
 * Holds one numeric rule condition: a condition type with one or two integer bounds, plus the
 * Minimum and Maximum that the dialogs copy into their inputs. Value1 and Value2 hold the bounds
 * as the user sees them. MulValue1, MulValue2 and DBVal give the stored form, scaled by Multiplier
 * and packed into one 64-bit word. ToString renders the condition as text, with the
 * SizeEntityLabel suffix after each number.
 */
using System;
using System.Windows.Forms;

namespace ZaldeRia.RulesWizard
{
	public class ConditionRangeData
	{
		public ConditionRangeData(int val1, int val2, wdbnet11.WDBCondType condtype)
		{
			Value1 = val1;
			Value2 = val2;
			CondType = condtype;
		}
		#region Class Declarations
		private int m_value1 = 0;
		public int Value1
		{
			set{m_value1 = value;}
			get{return m_value1;}
		}
		private int m_value2 = 0;
		public int Value2
		{
			set{m_value2 = value;}
			get{return m_value2;}
		}
		/// <summary>
		/// Integer division truncates on set: with Multiplier 1024, setting 3000 stores 2, and
		/// reading back gives 2048.
		/// </summary>
		public int MulValue1
		{
			set{m_value1 = value / m_multiplier;}
			get{return m_value1 * m_multiplier;}
		}
		public int MulValue2
		{
			set{m_value2 = value / m_multiplier;}
			get{return m_value2 * m_multiplier;}
		}
		private wdbnet11.WDBCondType m_condtype = new wdbnet11.WDBCondType();
		public wdbnet11.WDBCondType CondType
		{
			set{m_condtype = value;}
			get{return m_condtype;}
		}

		private int m_multiplier = 1;	//	Default value.
		public int Minimum
		{
			set{m_minval = value;}
			get{return m_minval;}
		}

		private int m_maxval = Int32.MaxValue;
		public int Maximum
		{
			set{m_maxval = value;}
			get{return m_maxval;}
		}

		private string m_sizeentity = string.Empty;
		private int m_minval = Int32.MinValue;

		public string SizeEntityLabel
		{
			set{m_sizeentity = value;}
		}
		public int Multiplier
		{
			set{m_multiplier = value;}
		}
		#endregion
		/// <summary>
		/// Single-value types show only Value1, and types not listed fall back to the type name.
		/// For example, a range of 5 to 10 with suffix "x" gives "in the range from 5x to 10x".
		/// </summary>
		public override string ToString()
		{
			switch(m_condtype)
			{
				case wdbnet11.WDBCondType.wdbcondLessThan:
					return string.Format("less than {0}{1}", Value1, m_sizeentity);
				case wdbnet11.WDBCondType.wdbcondGreaterThan:
					return string.Format("greater than {0}{1}", Value1, m_sizeentity);
				case wdbnet11.WDBCondType.wdbcondEqual:
					return string.Format("equal {0}{1}", Value1, m_sizeentity);
				case wdbnet11.WDBCondType.wdbcondLessOrEqual:
					return string.Format("less or equal to {0}{1}", Value1, m_sizeentity);
				case wdbnet11.WDBCondType.wdbcondGreaterOrEqual:
					return string.Format("greater or equal to {0}{1}", Value1, m_sizeentity);
				case wdbnet11.WDBCondType.wdbcondInRangeFromTo:
					return string.Format("in the range from {0}{2} to {1}{2}", Value1, Value2, m_sizeentity);
				default:
					return base.ToString();
			}
		}

		/// <summary>
		/// Packs MulValue1 into the low 32 bits and MulValue2 into the high 32 bits. With
		/// Multiplier 1, Value1 5 and Value2 10 give 10 * 2^32 + 5 = 42949672965. Setting that
		/// value splits it back into 5 and 10.
		/// </summary>
		public ulong DBVal
		{
			set
			{
				UInt64 dbval = value;
				MulValue1 = (int)(dbval&0xFFFFFFFF);
				dbval >>= 32;
				MulValue2 = (int)(dbval&0xFFFFFFFF);
			}
			get
			{
				UInt64 dbval = 0;
				dbval |= (UInt32)MulValue2;
				dbval <<= 32;
				dbval |= (UInt32)MulValue1;
  				return dbval;
			}
		}
	}
}
