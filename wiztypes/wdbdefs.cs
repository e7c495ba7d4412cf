using System;
using System.Text;
using System.Runtime.InteropServices;
using wdbnet11;

namespace wiztypes
{
    /// <summary>
    /// Holds the shared keys, flag strings, internal SCL levels and ValiDat.dll result codes, so
    /// every part of the filter uses the same values.
    /// </summary>
    public class wdbdefs
    {
        // Модуль ValiDat.dll
        public const string WDBVAL_SMTP_HELO = "::HELO::";                              // Строка приветствия при SMTP-обмене
        /// <summary>
        /// The SMTP keys here and the header keys below are distinct strings, so "::SMTPFROM::" and
        /// "::MAIL FROM::" never match the same field.
        /// </summary>
        public const string WDBVAL_SMTP_MAILFROM = "::SMTPFROM::";                      // Адрес при SMTP-обмене MAIL FROM
        public const string WDBVAL_SMTP_RCPTTO = "::SMTPRCPT::";                        // Адрес при SMTP-обмене RCPT TO
        public const string WDBVAL_HEADER_IP = "::IP::";
        public const string WDBVAL_HEADER_SENDER = "::MAIL FROM::";
        public const string WDBVAL_HEADER_RECIPIENT = "::RCPT TO::";
        public const string WDBVAL_HEADER_BODY = "::BDY::";
        public const string WDBVAL_HEADER_BODYSBJ = "::BDYSBJ::";
        public const string WDBVAL_HEADER_HDRLIST = "::HDRLIST::";
        /// <summary>
        /// The size is held as text with a unit suffix, so it cannot be compared as a plain number.
        /// </summary>
        public const string WDBVAL_HEADER_EMLSIZE = "::EMLSIZE::";                      // Размер сообщения (формат: КБ,MБ,ГБ)
        public const string WDBVAL_HEADER_HASATT = "::HASATT::";                        // Есть attachment или нет
        public const string WDBVAL_HEADER_ATTNAME = "::ATTNAME::";                      // Имя attachment (для MIME values)
        public const string WDBVAL_HEADER_RCVTIME = "::RCVTIME::";                      // Время получения сообщения (для MIME values)
        public const string WDBVAL_HEADER_SCL = "::SCL::";
        public const string WDBVAL_HEADER_PCL = "::PCL::";
        public const string WDBVAL_HEADER_HASHTML = "::HASHTML::";
        public const string WDBVAL_HEADER_NOBDYTXT = "::NOBDYTXT::";
        public const string WDBVAL_HEADER_MEDIA = "::MEDIA::"; 
        public const string WDBVAL_HEADER_CHARSET = "::CHARSET::";                      // Кодировка сообщения   

        // Элементы упр.списков различных типов
        public const string WDBVAL_BOOLTRUE = "true";
        /// <summary>
        /// Flag values are matched as these exact lowercase strings.
        /// </summary>
        public const string WDBVAL_BOOLFALSE = "false";

        // SCL классификация для внутреннего использования
        public const int CFGDAT_SCL_BLACK = 999;
        /// <summary>
        /// The blocked level (999) and the trusted level (-1) lie far outside each other, so a
        /// blocked or trusted sender can be told apart from any ordinary score.
        /// </summary>
        public const int CFGDAT_SCL_WHITE = -1;
        
        // Rule item record header: which list item wrote the record, its UI type, condition and
        // category. WDBID_Hdr_strRecordID is the same id as WDBID.HEADER_ID.
        public const WDBID WDBID_Hdr_strRecordID = (WDBID)0x00010101;
        public const WDBID WDBID_Hdr_iRecordUI = (WDBID)0x00020102;
        public const WDBID WDBID_Hdr_iCond = (WDBID)0x00020103;
        public const WDBID WDBID_Hdr_iCategory = (WDBID)0x00020104;

        // Коды возврата валидации и нормализации данных
        public const int VALID_OK = 0;
        /// <summary>
        /// Result codes rise with severity from OK (0) to UNEXPECTED (3), so comparing with "&gt;="
        /// against a code also covers every worse result.
        /// </summary>
        public const int VALID_WARNING = 1;
        public const int VALID_ERROR = 2;
        public const int VALID_UNEXPECTED = 3;

        // Нормализация/Валидация данных и перевод в UTF8
        [DllImport("ValiDat.dll", ExactSpelling = true)]
        public static extern uint ValidateTextData([In][MarshalAs(UnmanagedType.LPStr)] string sHeader, [In][MarshalAs(UnmanagedType.LPStr)] string sValue, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder sValueOut, Int32 iMaxV, [Out][MarshalAs(UnmanagedType.LPStr)] StringBuilder sReport, Int32 iMaxR);

        // Валидация числовых данных, хранящихся в формате ulong (64 бита)
        [DllImport("ValiDat.dll", ExactSpelling = true)]
        public static extern uint ReadQWORD([In][MarshalAs(UnmanagedType.Interface)]object Collection, uint uIdx, out ulong uVal);

        // Валидация числовых данных, хранящихся в формате ulong (64 бита)
        [DllImport("ValiDat.dll", ExactSpelling = true)]
        public static extern uint ReadRecQWORD([In][MarshalAs(UnmanagedType.Interface)]object Rec, WDBID Prop, out ulong uVal);
    }

    /// <summary>
    /// Properties of the main rule record: the action sub-record and the collections of condition
    /// and exception records.
    /// </summary>
    public class wizMainRecord
    {
        public const int wizMAIN_DBACTION = 0x00100201;
        public const int wizMAIN_DBCONDITION = 0x00110202;
        public const int wizMAIN_DBEXCEPTION = 0x00110203;
    }

    /// <summary>
    /// Properties of the action record: the action flag, its operation (WDBOperationType) and its
    /// SCL level (the value that is set, added or taken away).
    /// </summary>
    public class wizRecdef
    {
        public const int wizACTRECDEF_ACTION = 0x00030301;
        public const int wizACTRECDEF_OPERATION = 0x00020302;
        public const int wizACTRECDEF_SCL = 0x00020303;
    }
}
