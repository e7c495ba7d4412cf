using System;
using System.Windows.Forms;
using wdbnet11;
using wiztypes;

namespace ZaldeRia.RulesWizard
{
	// FILENAME      :	StringValueCLID.cs
	// DESCRIPTION   :	Implements the StringValueCLID, which handles
	//					the link display and editing of a text string value.

	internal class StringValueCLID : ZaldeRia.Controls.ClickListItemData
	{
		#region Instance Variables

		private string					m_labeltext = String.Empty;
		private string					m_strvalue = String.Empty;
		/// <summary>
		/// Manual entry with no items by default, so Exists finds no conflict until SelectionItems
		/// is set.
		/// </summary>
		private SelItems				m_sel = new SelItems(null, SelMode.ManualEntry);
		#endregion

		#region Constructor
		// FUNCTION     :	StringValueCLID.StringValueCLID
		// DESCRIPTION  :	Class constructor
		// PARAMETERS   :	FormSignature
		// RETURN       :	N/A

		public StringValueCLID(string sform) : base (sform)
		{

		}
		#endregion

		#region Methods
		public void SetLabelText(String slabel)
		{
			m_labeltext = slabel;
		}

		// FUNCTION     :	StringValueCLID.PopulateFromRecord
		// DESCRIPTION  :	Loads the string value from record data.
		// PARAMETERS   :	IWDBRec
		// RETURN       :	TRUE/FALSE

		public override bool PopulateFromRecord(IWDBRec wdbrec)
		{
			if(base.PopulateFromRecord(wdbrec) == false)
				return false;

			IWDBCollection pcol = (IWDBCollection)wdbrec.get_PropDat(UNITPROP.UNITPROP_TARGETENTRY_TARGETVALUE);
			
			// An empty collection leaves StringValue and LinkText unchanged; only the first
			// element is read.
			if(pcol.Count >= 1)
			{
				StringValue = (string)pcol[0];
				LinkText = StringValue;
			}
			
			return true;
		}
		
		// FUNCTION     :	StringValueCLID.ToRecord
		// DESCRIPTION  :	Saves the string value in record.
		// PARAMETERS   :	WDBRecClass
		// RETURN       :	TRUE/FALSE

		public override bool ToRecord(wdbnet11.WDBRecClass wdbrec)
		{
			if(base.ToRecord(wdbrec) == false)
			{
				return false;
			}

			IWDBCollection pcol = (IWDBCollection)wdbrec.get_PropDat(UNITPROP.UNITPROP_TARGETENTRY_TARGETVALUE);
			// The value is appended to the collection after the base class has written its part.
			pcol.Add(StringValue);

			return true;
		}
		
		// FUNCTION     :	StringValueCLID.ShowProperties
		// DESCRIPTION  :	Shows the string value form.
		// PARAMETERS   :	bool
		// RETURN       :	N/A

		public override void ShowProperties(bool bcontext)
		{
			using(StringValueForm dlg = new StringValueForm(this, m_labeltext, m_sel))
			{
				// The current value seeds the dialog, which preselects it in list mode or fills
				// the text box.
				dlg.StringValue = StringValue;

				// On cancel, the value, LinkText and Initialized stay unchanged and
				// base.ShowProperties is skipped.
				if(dlg.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				StringValue = dlg.StringValue;
			}

			LinkText = StringValue;
			Initialized = true;

			base.ShowProperties(bcontext);
		}
		#endregion

		#region Public Properties
		public string StringValue
		{
			get
			{
				return m_strvalue;
			}
			set
			{
				m_strvalue = value;
			}
		}

		/// <summary>
		/// Write-only, and null is rejected so the dialog always gets a selection mode.
		/// </summary>
		public SelItems SelectionItems
		{
			set
			{
				if(value == null)
				{
					throw new System.ArgumentNullException();
				}
				else
				{
					m_sel = value;
				}
			}
		}
		#endregion
	}
}
