// Stand-in of the database library wdbnet11 (the .NET interop of the filter's rule database),
// which can't be had here. Only the members that this project calls, written from its callers.
//
// A property id tells its kind by bits 16 to 23 of its value (see WDBKind), so that the ids the
// project defines itself (wiztypes) fit the same scheme.
namespace wdbnet11
{
	public enum WDBID
	{
		REK_RulMan_Rule = 0x00200001,
		REK_RulMan_Rule_Class = 0x00030001,
		// The same ids as wiztypes' wdbdefs.WDBID_Hdr_strRecordID and DB_FLD.WORDS: one property
		// under two names.
		HEADER_ID = 0x00010101,
		TRACK_HEADER_LIST = 0x00110130,
	}

	public enum WDBInitFlags
	{
		WDBIO_Read = 1,
		WDBIO_Write = 2,
	}

	public enum WDBCondType
	{
		wdbCondAnd = 0,
		WDB_COND_IS,
		WDB_COND_EQUAL_NOCASE,
		wdbcondLessThan,
		wdbcondGreaterThan,
		wdbcondEqual,
		wdbcondLessOrEqual,
		wdbcondGreaterOrEqual,
		wdbcondInRangeFromTo,
		WDB_COND_MATCHES_PRIOR,
		WDB_COND_MATCHES_FOLLOWING,
		WDB_COND_MATCHES_ON,
		WDB_COND_MATCHES_NO_PAST,
		WDB_COND_MATCHES_NO_FUTURE,
		WDB_COND_IN_RANGE,
		// One condition under two names.
		condDateTime = WDB_COND_MATCHES_ON,
		condDateTimeLessOrEqu = WDB_COND_MATCHES_NO_PAST,
		condDateTimeGreaterOrEqu = WDB_COND_MATCHES_NO_FUTURE,
		condDateTimeRange = WDB_COND_IN_RANGE,
	}

	public enum WDBCategoryType
	{
		wdbCatRule = 0,
		HOST_IP_SUBNET,
		HOST_SCL,
		NSDA_SMTP,
	}

	public enum WDBOperationType
	{
		operationUnknownOperation = 0,
		WDB_OP_SET,
		WDB_OP_PLUS,
		WDB_OP_MINUS,
	}

	public enum wdbPropType
	{
		WDB_PROP_OPTIONAL = 0x00110140,
		WDB_PROP_FLAGS = 0x00020141,
	}

	public static class WDB_ID
	{
		public const WDBID PID_ATTRIBUTE = (WDBID)0x00110150;
		public const WDBID PID_RULE_CONDITION = (WDBID)0x00020151;
	}

	public static class UNITPROP
	{
		public const WDBID UNITPROP_TARGETENTRY_TARGETVALUE = (WDBID)0x00110160;
	}

	public static class DB_FLD
	{
		public const WDBID WORDS = WDBID.TRACK_HEADER_LIST;
	}

	/// <summary>
	/// The kind of a property, held in bits 16 to 23 of its id.
	/// </summary>
	internal enum WDBKind
	{
		String = 0x01,
		Int = 0x02,
		Bool = 0x03,
		Record = 0x10,
		Collection = 0x11,
	}
}
