/*
 * Holds the rule wizard's shared state in one instance: the rule record being edited, the action
 * record and the condition and exception collections read from it, and the lists of item templates
 * offered as conditions, exceptions and actions. SetRecord is the only place that fills the record
 * fields, so it must run before DBMain, DBAction, DBConditions or DBExceptions are read.
 * PopulateRules rebuilds the three template lists from scratch. The three header SelItems lists
 * built in the constructor are handed to the header items, so those items share the singleton's
 * lists.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;

using wdbnet11;
using wiztypes;

using ZaldeRia.Controls;

namespace ZaldeRia.RulesWizard
{
	public class Globals
	{
		/// <summary>
		/// The instance comes from the static initializer at the end of the class and is never
		/// replaced, so every caller sees the same state.
		/// </summary>
		public static Globals Get 
		{ 
			get 
			{
				return s_global;
			}
		}
        
		/// <summary>
		/// The four record fields stay null until SetRecord runs.
		/// </summary>
		private IWDBRec m_dbrec = null;
		private IWDBRec m_dbreca = null;
		private IWDBCollection m_dbcond = null;
		private IWDBCollection m_dbexce = null;

		/// <summary>
		/// Filled by PopulateRules; Conditions and Exceptions get separately created item objects
		/// of the same kinds, so editing an item in one list leaves its counterpart in the other
		/// unchanged.
		/// </summary>
		private ArrayList m_conditions = new ArrayList();
		private ArrayList m_exceptions = new ArrayList();
		private ArrayList m_actions = new ArrayList();

		/// <summary>
		/// Stays false until SetRecord passes a value.
		/// </summary>
		private bool m_bnewrule = false;
		
		private SelItems m_standardhdrlist;
		private SelItems m_selectionhdrlist;
		private SelItems m_manualhdrlist;
		
		private Globals()
		{
			// hdrlist1 is hdrlist2 without Subject, and it feeds only the selection list used by
			// the standard-header "contain words" item.
			string [] hdrlist1 = new string [] {
												  "Bcc",
												  "CC",
												  "Comments",
												  "Content-Description",
												  "Content-Disposition",
												  "Content-ID",
												  "Content-Location",
												  "Content-Transfer-Encoding",
												  "Content-Type",
												  "Date",
												  "Encrypted",
												  "From",
												  "In-Reply-To",
												  "Keywords",
												  "Message-ID",
												  "MIME-Version",
												  "Received",
												  "References",
												  "Reply-To",
												  "Resent-bcc",
												  "Resent-cc",
												  "Resent-Date",
												  "Resent-From",
												  "Resent-Message-ID",
												  "Resent-Reply-To",
												  "Resent-Sender",
												  "Resent-To",
												  "Return-path",
												  "Sender",
												  "To"
											  };

			string [] hdrlist2 = new string [] {
												  "Bcc",
												  "CC",
												  "Comments",
												  "Content-Description",
												  "Content-Disposition",
												  "Content-ID",
												  "Content-Location",
												  "Content-Transfer-Encoding",
												  "Content-Type",
												  "Date",
												  "Encrypted",
												  "From",
												  "In-Reply-To",
												  "Keywords",
												  "Message-ID",
												  "MIME-Version",
												  "Received",
												  "References",
												  "Reply-To",
												  "Resent-bcc",
												  "Resent-cc",
												  "Resent-Date",
												  "Resent-From",
												  "Resent-Message-ID",
												  "Resent-Reply-To",
												  "Resent-Sender",
												  "Resent-To",
												  "Return-path",
												  "Sender",
												  "Subject",
												  "To"
											  };

			// The same header names appear in three modes: manual entry for custom headers, and
			// selection lists for standard headers.
			m_selectionhdrlist = new SelItems(hdrlist1,SelMode.SelectionList);
			m_manualhdrlist = new SelItems(hdrlist2,SelMode.ManualEntry);

			// The standard list and the manual list are built from the same hdrlist2 array, so
			// both include Subject.
			m_standardhdrlist = new SelItems(hdrlist2,SelMode.SelectionList);

			// One chained assignment gives all three lists the same conflict message.
			m_selectionhdrlist.ConflictErrorMessage = m_manualhdrlist.ConflictErrorMessage = m_standardhdrlist.ConflictErrorMessage =
				@"The name entered is that of a Standard Header. Please use the equivalent list entry for Standard Headers.";
		}
	
		public SelItems StandardHeaderList
		{
			get{
				return m_standardhdrlist;
			}
		}

		public SelItems SelectionHeaderList
		{
			get{
				return m_selectionhdrlist;
			}
		}
		public SelItems ManualHeaderList
		{
			get{
				return m_manualhdrlist;
			}
		}

		/// <summary>
		/// dbrec must not be null, because the following reads go through DBMain.
		/// </summary>
		public void SetRecord(IWDBRec dbrec,bool bnewrule)
		{
			m_dbrec = dbrec;
			m_bnewrule = bnewrule;

			// Order matters here: m_dbrec is assigned first, since the action record and both
			// collections are read from it through DBMain.
			m_dbreca = (IWDBRec)DBMain.get_PropDat((WDBID)wizMainRecord.wizMAIN_DBACTION);
			m_dbcond = (IWDBCollection)DBMain.get_PropDat((WDBID)wizMainRecord.wizMAIN_DBCONDITION);
			m_dbexce = (IWDBCollection)DBMain.get_PropDat((WDBID)wizMainRecord.wizMAIN_DBEXCEPTION);

			// Only a new rule gets wizACTRECDEF_ACTION set to true on its action record; an
			// existing rule keeps its stored value.
			if(bnewrule)
				DBAction.set_PropDat((WDBID)wizRecdef.wizACTRECDEF_ACTION,true);
		}

		public ArrayList Conditions
		{
			get{
				return m_conditions;
			}
		}
	
		public ArrayList Exceptions
		{
			get{
				return m_exceptions;
			}
		}
	
		public ArrayList Actions
		{
			get{
				return m_actions;
			}
		}
	
		public bool IsNewRule
		{
			get{
				return m_bnewrule;
			}
		}
	
		public IWDBRec DBMain
		{
			get{
				return m_dbrec;
			}
		}
	
		public IWDBRec DBAction
		{
			get{
				return m_dbreca;
			}
		}
	
		public IWDBCollection DBConditions
		{
			get{
				return m_dbcond;
			}
		}
	
		public IWDBCollection DBExceptions
		{
			get{
				return m_dbexce;
			}
		}
	
		/// <summary>
		/// Appends one freshly created instance of every condition template, in display order.
		/// PopulateRules calls it twice, so conditions and exceptions each hold their own items.
		/// Every item gets a HeaderID, and some also get a condition type, a category type or range
		/// limits.
		/// </summary>
		private void PopulateRuleItems(ArrayList arrlist)
		{
			EmailDomainsCLID EMDOMCL = new EmailDomainsCLID(@"Received from %%addresses or domains%%");
			EMDOMCL.CondType = WDBCondType.WDB_COND_IS;
			EMDOMCL.HeaderID = @"::MAIL FROM::";
			arrlist.Add(EMDOMCL);

			EMDOMCL = new EmailDomainsCLID(@"Sent to recipient %%addresses or domains%%");
			EMDOMCL.CondType = WDBCondType.WDB_COND_IS;
			EMDOMCL.HeaderID = @"::RCPT TO::";
			arrlist.Add(EMDOMCL);

			// Text options
			WordsCLID WORDSCL = new WordsCLID(@"Subject contains %%words%%");
			// Subject is the one text item keyed by a real header name, while the other text items
			// use ::...:: tokens.
			WORDSCL.HeaderID = "Subject";

			arrlist.Add(WORDSCL);
            
			WORDSCL = new WordsCLID(@"Body contains %%words%%");
			WORDSCL.HeaderID = @"::BDY::";
			arrlist.Add(WORDSCL);

			WORDSCL = new WordsCLID(@"Body or Subject contains %%words%%");
			WORDSCL.HeaderID = @"::BDYSBJ::";
			arrlist.Add(WORDSCL);

			// Header List
			HeaderListCLID STDHDRCL = new HeaderListCLID(@"%%Standard header(s)%% are present and not empty");
			STDHDRCL.CondType = WDBCondType.WDB_COND_EQUAL_NOCASE;
			STDHDRCL.HeaderID = @"::HDRLIST::";
			STDHDRCL.UIID = RecordUIType.StandardHeader;
			// Get and this are the same object, because the private constructor runs only once, in
			// the static initializer.
			STDHDRCL.SelectionItems = Get.StandardHeaderList;
			STDHDRCL.SetLabelText("Select standard header from list below:");
			arrlist.Add(STDHDRCL);

			HeaderListWordsCLID HDRWORDSCL = new HeaderListWordsCLID(@"%%Standard header(s)%% contain words");
			HDRWORDSCL.ValidationHeaderID = @"::HDRLIST::";
			HDRWORDSCL.UIID = RecordUIType.StandardHeaderList;
			HDRWORDSCL.FormFormat = @"{0} contains %%words%%";
			HDRWORDSCL.SelectionItems = Get.SelectionHeaderList;
			HDRWORDSCL.SetLabelText("Select standard header from list below:");
			arrlist.Add(HDRWORDSCL);

			STDHDRCL = new HeaderListCLID(@"%%Custom header(s)%% are present and not empty");
			STDHDRCL.CondType = WDBCondType.WDB_COND_EQUAL_NOCASE;
			STDHDRCL.HeaderID = @"::HDRLIST::";
			STDHDRCL.UIID = RecordUIType.CustomHeader;
			STDHDRCL.SelectionItems = Get.ManualHeaderList;
			STDHDRCL.SetLabelText("Enter custom header in the field below:");
			// TextMaxLen caps typed custom header names at 256 characters.
			STDHDRCL.TextMaxLen = 256;
			arrlist.Add(STDHDRCL);

			HDRWORDSCL = new HeaderListWordsCLID(@"%%Custom header(s)%% contain words");
			HDRWORDSCL.ValidationHeaderID = @"::HDRLIST::";
			HDRWORDSCL.UIID = RecordUIType.CustomHeaderList;
			HDRWORDSCL.FormFormat = @"{0} contains %%words%%";
			HDRWORDSCL.SelectionItems = Get.ManualHeaderList;
			HDRWORDSCL.SetLabelText("Enter custom header in the field below:");
			HDRWORDSCL.TextMaxLen = 256;
			arrlist.Add(HDRWORDSCL);

			NoPropCLID NPROPCL = new NoPropCLID(@"Email has NO body text");
			NPROPCL.HeaderID = @"::NOBDYTXT::";
			// Each of these three presence checks stores the fixed value "true".
			NPROPCL.StringValue = "true";
			arrlist.Add(NPROPCL);

			NPROPCL = new NoPropCLID(@"Email contains HTML body");
			NPROPCL.HeaderID = @"::HASHTML::";
			NPROPCL.StringValue = "true";
			arrlist.Add(NPROPCL);

			NPROPCL = new NoPropCLID(@"Email contains attachments");
			NPROPCL.HeaderID = @"::HASATT::";
			NPROPCL.StringValue = "true";
			arrlist.Add(NPROPCL);

			WORDSCL = new WordsCLID(@"Attachment name contains %%words%%");
			WORDSCL.HeaderID = @"::ATTNAME::";
			arrlist.Add(WORDSCL);

			WORDSCL = new WordsCLID(@"Body character set matches %%words%%");
			WORDSCL.HeaderID = @"::CHARSET::";
			arrlist.Add(WORDSCL);

			WORDSCL = new WordsCLID(@"Content media type matches %%words%%");
			WORDSCL.HeaderID = @"::MEDIA::";
			arrlist.Add(WORDSCL);

			// The IP item is the only one here given the HOST_IP_SUBNET category.
			IPSubnetCLID IPSCL = new IPSubnetCLID(@"Sending host matches %%IPs or subnets%%");
			IPSCL.HeaderID = @"::IP::";
			IPSCL.CategoryType = WDBCategoryType.HOST_IP_SUBNET;
			arrlist.Add(IPSCL);

			NumericRangeCLID NRNGCL = new NumericRangeCLID(@"Email size is %%within range%%");
			NRNGCL.HeaderID = @"::EMLSIZE::";
			// The size range spans 0 to int.MaxValue, labelled in KB with a multiplier of 1024.
			NRNGCL.RangeData.Minimum = 0;
			NRNGCL.RangeData.Maximum = int.MaxValue;
			NRNGCL.SetLabelText("Specify the Email size in KB:");
			NRNGCL.RangeData.SizeEntityLabel = @"KB";
			NRNGCL.RangeData.Multiplier = 1024;
			arrlist.Add(NRNGCL);

			// No range is set here, because the DateTimeRangeCLID constructor already defaults to
			// today's full day.
			DateTimeRangeCLID DTRNGCL = new DateTimeRangeCLID(@"Received time is %%within range%%");
			DTRNGCL.HeaderID = @"::RCVTIME::";
			DTRNGCL.SetLabelText("Specify the condition for the received time:");
			arrlist.Add(DTRNGCL);

			NRNGCL = new NumericRangeCLID(@"Spam Confidence Level (SCL) is %%within range%%");
			NRNGCL.HeaderID = @"::SCL::";
			NRNGCL.CategoryType = WDBCategoryType.HOST_SCL;
			// These are the same 0 to 9 limits used by the Set SCL action in PopulateRules.
			NRNGCL.RangeData.Minimum = 0;
			NRNGCL.RangeData.Maximum = 9;
			NRNGCL.SetLabelText("Specify the Spam Confidence Level (SCL) range:");
			arrlist.Add(NRNGCL);

			// The three SMTP command items share the NSDA_SMTP category.
			WORDSCL = new WordsCLID(@"SMTP protocol HELO/EHLO command contains %%words%%");
			WORDSCL.HeaderID = @"::HELO::";
			WORDSCL.CategoryType = WDBCategoryType.NSDA_SMTP;
			arrlist.Add(WORDSCL);

			WORDSCL = new WordsCLID(@"SMTP protocol MAIL FROM command contains %%words%%");
			WORDSCL.HeaderID = @"::SMTPFROM::";
			WORDSCL.CategoryType = WDBCategoryType.NSDA_SMTP;
			arrlist.Add(WORDSCL);

			WORDSCL = new WordsCLID(@"SMTP protocol RCPT TO command contains %%words%%");
			WORDSCL.HeaderID = @"::SMTPRCPT::";
			WORDSCL.CategoryType = WDBCategoryType.NSDA_SMTP;
			arrlist.Add(WORDSCL);
		}

		/// <summary>
		/// Clearing first makes repeated calls rebuild the lists instead of appending to them, and
		/// items handed out earlier are dropped from the lists.
		/// </summary>
		public void PopulateRules()
		{
			Conditions.Clear();
			Exceptions.Clear();
			Actions.Clear();

			PopulateRuleItems(Conditions);
			PopulateRuleItems(Exceptions);

			NoPropCLID NOPROPCL = new NoPropCLID(@"Whitelist");
			// Whitelist and Blacklist differ only in the wdbdefs constant their set operation
			// carries.
			NOPROPCL.CustomObj = new ActionData(WDBOperationType.WDB_OP_SET,wdbdefs.CFGDAT_SCL_WHITE);
			Actions.Add(NOPROPCL);

			NOPROPCL = new NoPropCLID(@"Blacklist");
			NOPROPCL.CustomObj = new ActionData(WDBOperationType.WDB_OP_SET,wdbdefs.CFGDAT_SCL_BLACK);
			Actions.Add(NOPROPCL);

			// Set allows 0 to 9, while increment and decrement start at 1, which rules out a step
			// of zero; all three pass 0 as the ActionData value.
			NumericValueCLID NVALUECL = new NumericValueCLID(@"Set Spam Confidence Level (SCL) to %%value%%");
			NVALUECL.ValueData.Minimum = 0;
			NVALUECL.ValueData.Maximum = 9;
			NVALUECL.CustomObj = new ActionData(WDBOperationType.WDB_OP_SET,0);
			Actions.Add(NVALUECL);

			NVALUECL = new NumericValueCLID(@"Increment Spam Confidence Level (SCL) by %%value%%");
			NVALUECL.ValueData.Minimum = 1;
			NVALUECL.ValueData.Maximum = 9;
			NVALUECL.CustomObj = new ActionData(WDBOperationType.WDB_OP_PLUS,0);
			Actions.Add(NVALUECL);

			NVALUECL = new NumericValueCLID(@"Decrement Spam Confidence Level (SCL) by %%value%%");
			NVALUECL.ValueData.Minimum = 1;
			NVALUECL.ValueData.Maximum = 9;
			NVALUECL.CustomObj = new ActionData(WDBOperationType.WDB_OP_MINUS,0);
			Actions.Add(NVALUECL);
		}

		/// <summary>
		/// Declared last, but it is initialized before Get first reads it, as static field
		/// initializers run before any static field is accessed.
		/// </summary>
		private static Globals s_global = new Globals();
	}
}
