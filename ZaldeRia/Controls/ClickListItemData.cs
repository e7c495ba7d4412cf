/*
 * Holds the display text and record-header settings of one clickable list item, split into three
 * parts: text before a link, the link text and text after it. The parts live in a three-slot
 * array, and joining them gives the item's full text. SetFormat parses a "%%"-delimited format
 * into those parts, and each part setter marks the item modified when its value changes.
 * PopulateFromRecord and ToRecord match or write the header ID, UI type and condition type on a
 * database record, and subclasses override them and the empty UI hooks to add their own data.
 */
using System;
using System.Text;
using System.Windows.Forms;

using wdbnet11;
using wiztypes;

namespace ZaldeRia.Controls
{
	public class ClickListItemData
	{
		public ClickListItemData(string sform)
		{
			SetFormat(sform);
		}
		public ClickListItemData(string spre, string slink, string spost)
		{
			SetFormat(spre, slink, spost);
		}

		/// <summary>
		/// Compares only the filters that are set. With both HeaderID and UIID set, both must equal
		/// the record's values; with one set, only that one is compared; with neither set, the
		/// result is false. The ID comparison is case-sensitive.
		/// </summary>
		public virtual bool PopulateFromRecord(IWDBRec wdbrec)
		{
			bool bpopulated = false;
			if (HeaderID != string.Empty && UIID != RecordUIType.None)
				bpopulated = string.Compare(HeaderID, (string)wdbrec[wdbdefs.WDBID_Hdr_strRecordID]) == 0
					&&
					(RecordUIType)wdbrec[wdbdefs.WDBID_Hdr_iRecordUI] == UIID;
			else if (HeaderID != string.Empty)
				bpopulated = string.Compare(HeaderID, (string)wdbrec[wdbdefs.WDBID_Hdr_strRecordID]) == 0;
			else if (UIID != RecordUIType.None)
				bpopulated = (RecordUIType)wdbrec[wdbdefs.WDBID_Hdr_iRecordUI] == UIID;

			return bpopulated;
		}

		public virtual int ToRecordCount()
		{
			return -1;
		}

		/// <summary>
		/// Header ID and UI type are written only when set, so an unset value leaves the record's
		/// existing field alone. The condition type is always written. Returning true lets
		/// overrides continue only on success.
		/// </summary>
		public virtual bool ToRecord(WDBRecClass wdbrec)
		{
			if (HeaderID != string.Empty)
				wdbrec[wdbdefs.WDBID_Hdr_strRecordID] = HeaderID;
			if (UIID != RecordUIType.None)
				wdbrec[wdbdefs.WDBID_Hdr_iRecordUI] = (uint)UIID;
			wdbrec[wdbdefs.WDBID_Hdr_iCond] = (uint)CondType;
			return true;
		}

		public virtual bool ToRecord(WDBRecClass wdbrec, int irecordindex)
		{
			return false;
		}

		public virtual void ShowProperties(bool bcontext)
		{
		}

		public virtual void OnImageClick(bool bcontext)
		{
		}
		public virtual void OnCheckBoxClick(bool bcontext)
		{
		}

		/// <summary>
		/// Sets the format of the link. The typical format is:
		/// "%%<link text>%%"
		/// </summary>
		/// <param name="sform">String containing the format</param>
		public void SetFormat(string sform)
		{
			// Counts non-overlapping "%%" markers, because the index jumps past each match; "%%%%"
			// counts 2, not 3.
			int count = 0;
			string percent = "%%";
			for (int iindex = 0; (iindex = sform.IndexOf(percent, iindex)) != -1; ++count)
				iindex += percent.Length;
			switch (count)
			{
				// With no markers, the whole string becomes PreText and the link and post text are
				// empty.
				case 0:
					SetFormat(sform, string.Empty, string.Empty);
					break;
				// Example: "Where %%words%% appear" gives iprev 6 and ilast 13, so PreText is
				// "Where ", LinkText is "words" and PostText is " appear".
				case 2:
					int iprev = sform.IndexOf(percent);
					int ilast = sform.LastIndexOf(percent);
					PreText = sform.Substring(0, iprev);
					iprev += percent.Length;
					LinkText = sform.Substring(iprev, ilast - iprev);
					ilast += percent.Length;
					PostText = sform.Substring(ilast);
					break;
				// One marker, or three or more, cannot split cleanly into three parts, so the
				// format is rejected.
				default:
					throw (new ApplicationException(string.Format(
						"Invalid number of '{0}'", percent)));
			}
		}
		
		public void SetFormat(string spre, string slink, string spost)
		{
			PreText = spre;
			LinkText = slink;
			PostText = spost;
		}

		/// <summary>
		/// Validates against the validation header ID when one was set, otherwise against HeaderID.
		/// Both buffers have a 256-character capacity. The validator's expression is returned even
		/// when validation fails; in that case bvalid is false and the error text is shown in a
		/// message box.
		/// </summary>
		public string Validate(string sexpression, out bool bvalid)
		{
			StringBuilder sbexpr = new StringBuilder(256), sberr = new StringBuilder(256);
			string sheaderid = HeaderID;
			if (m_validation_header_id != string.Empty)
				sheaderid = m_validation_header_id;
			uint iresult = wdbdefs.ValidateTextData(sheaderid, sexpression, sbexpr, sbexpr.Capacity, sberr, sberr.Capacity);
			bvalid = true;
			if (iresult != wdbdefs.VALID_OK)
			{
				Controls.MsgBoxHlps.MsgBoxError(sberr.ToString());
				bvalid = false;
			}
			return sbexpr.ToString();
		}

		/// <summary>
		/// Joins the three slots with no separator; a slot still null (all start null) reads as
		/// empty.
		/// </summary>
		public string FullText { get { return string.Join(string.Empty, m_textparts); } }
		public override string ToString()
		{
			return FullText;
		}

		#region Data Members
		private string m_validation_header_id = string.Empty;
		private object m_customobj = null;
		private bool m_initialized = false;
		private string m_header_id = string.Empty;
		private RecordUIType m_ui_id = RecordUIType.None;
		private WDBCondType m_cond_type = WDBCondType.wdbCondAnd;
		private WDBCategoryType m_cat_type = WDBCategoryType.wdbCatRule;
		/// <summary>
		/// Slot 0 is pre text, 1 is link text and 2 is post text. TextParts exposes this same
		/// array, so writes through it skip Modified tracking.
		/// </summary>
		private string[] m_textparts = new string[3];
		/// <summary>
		/// Starts true, so a new item counts as modified until a caller clears it.
		/// </summary>
		private bool m_modified = true;
		private int m_textmaxlen = 256;
		#endregion

		#region Properties
		public bool Modified
		{
			get { return m_modified; }
			set { m_modified = value; }
		}
		public string[] TextParts { get { return m_textparts; } }
		public string PreText
		{
			get { return m_textparts[0]; }
			set
			{
				// Null is ignored and an unchanged value does not set Modified; none of the part
				// setters ever clears the flag.
				if (value != null && m_textparts[0] != value)
				{
					m_textparts[0] = value;
					m_modified = true;
				}
			}
		}
		public string LinkText
		{
			get { return m_textparts[1]; }
			set
			{
				if (value != null && m_textparts[1] != value)
				{
					m_textparts[1] = value;
					m_modified = true;
				}
			}
		}
		public string PostText
		{
			get { return m_textparts[2]; }
			set
			{
				if (value != null && m_textparts[2] != value)
				{
					m_textparts[2] = value;
					m_modified = true;
				}
			}
		}

		public string HeaderID { get { return m_header_id; } set { m_header_id = value; } }
		public RecordUIType UIID { get { return m_ui_id; } set { m_ui_id = value; } }
		public WDBCondType CondType { get { return m_cond_type; } set { m_cond_type = value; } }
		public WDBCategoryType CategoryType { get { return m_cat_type; } set { m_cat_type = value; } }
		public bool Initialized { get { return m_initialized; } set { m_initialized = value; } }
		public object CustomObj { get { return m_customobj; } set { m_customobj = value; } }

		/// <summary>
		/// Write-only; leaving it empty makes Validate fall back to HeaderID.
		/// </summary>
		public string ValidationHeaderID { set { m_validation_header_id = value; } }
		/// <summary>
		/// AddWordsForm uses this as the MaxLength of its text box.
		/// </summary>
		public int TextMaxLen { get { return m_textmaxlen; } set { m_textmaxlen = value; } }
		#endregion
	}
}
