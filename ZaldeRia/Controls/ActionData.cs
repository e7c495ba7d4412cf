/*
 * Holds one action's pair of values, a WDBOperationType and an integer SCLID, both readable and
 * writable, defaulting to operationUnknownOperation and 0 when the parameterless constructor is
 * used.
 */
using System.Windows.Forms;
using wiztypes;
using wdbnet11;

namespace ZaldeRia.Controls
{
	//class to store the operation type and scl_id of an action
	internal class ActionData
	{
		private WDBOperationType m_operation = WDBOperationType.operationUnknownOperation;
		private int m_scl_id = 0;

		public ActionData()
		{
		}
		public ActionData(WDBOperationType optype, int isclid)
		{
			OperationType = optype;
			SCLID = isclid;
		}
		public WDBOperationType OperationType
		{
			get
			{
				return m_operation;
			}
			set
			{
				m_operation = value;
			}
		}		
		public int SCLID
		{
			get
			{
				return m_scl_id;
			}
			set
			{
				m_scl_id = value;
			}
		}
	}
}
