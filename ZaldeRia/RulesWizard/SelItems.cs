using System;
using System.Windows.Forms;
namespace ZaldeRia.RulesWizard
{
	public enum SelMode
	{
		SelectionList,
		ManualEntry,
	}

	// FILENAME      :	 SelItems.cs
	// DESCRIPTION   :   Implements the SelItems that implements
	//					 various form options and associated 
	//					 display labels.

	public class SelItems  
	{
		#region Instance Variables
		private SelMode					m_smmode = SelMode.ManualEntry;
		private string[]				m_items = null;
		private string					m_conflicterrormessage = "Entry with same name exists.";
		#endregion

		#region Constructor
		// FUNCTION     :	SelItems.SelItems
		// DESCRIPTION  :	Class constructor
		// PARAMETERS   :	Items, SelMode
		// RETURN       :	N/A

		public SelItems(string[] asitems, SelMode smmode)
		{
			// List mode needs items; manual mode may have null items.
			if(smmode == SelMode.SelectionList  && asitems == null)
			{
				throw new System.ArgumentNullException();
			}

			m_items = asitems;
			m_smmode = smmode;
		}
		#endregion

		#region Methods
		// FUNCTION     :	SelItems.Exists
		// DESCRIPTION  :	Determines if the input item already exists
		// PARAMETERS   :	Item in Question
		// RETURN       :	TRUE/FALSE

		public bool Exists(string scheckitem)
		{
			// With no items there is nothing to conflict with.
			if(Items == null)
			{
				return false;
			}

			foreach(string smatchitem in Items)
			{
				// The comparison lower-cases both sides using the current culture.
				if(smatchitem.ToLower() == scheckitem.ToLower())
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Public Properties
		public string ConflictErrorMessage
		{
			get
			{
				return m_conflicterrormessage;
			}
			set
			{
				m_conflicterrormessage = value;
			}
		}

		public SelMode Mode
		{
			get
			{
				return m_smmode;
			}
		}

		public string [] Items
		{
			get
			{
				return m_items;
			}
		}
		#endregion
	}
}
