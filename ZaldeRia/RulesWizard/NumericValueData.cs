using System;
using System.Windows.Forms;

using wiztypes;
using wdbnet11;
using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	// Since the WDBCollection stores all data as QWORDs, it is easier to
	// simply insert the data as a QWORD.  Most numeric inputs in the system
	// can hold an unsigned 32-bit int, but we need to make sure that the
	// 32-bits are the low-order bits of the QWORD.
	public class NumericValueData
	{
        public NumericValueData() 
        {
        }
        public NumericValueData(int val) 
        {
            Value = val;
        }
        #region Class Declarations
        private int m_value = 0;
		public int Value
		{
			set{m_value = value;}
			get{return m_value;}
		}

		private int m_maxval = Int32.MaxValue;
		public int Minimum
		{
			set{m_minval = value;}
			get{return m_minval;}
		}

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
		#endregion
		public override string ToString()
		{
			return string.Format("{0}{1}", Value, m_sizeentity);
		}

		/// <summary>
		/// Only the low 32 bits are used. The high half is always zero on write and ignored on
		/// read. For example, -5 is written as 0x00000000FFFFFFFB and reads back as -5.
		/// </summary>
		public ulong DBVal
		{
			set
			{
				Value = (int)(value&0xFFFFFFFF);
			}
			get
			{
				return (UInt32)Value;
			}
		}
	}
}
