/*
 * Holds the program-wide constants: version and file-name strings, integer IDs for statuses, views
 * and UI actions, option-name keys, lookup tables of selectable codes, and two dictionaries
 * linking manufacturer IDs to device IDs and display names. No logic runs here. Other code
 * compares against these values, so the numbers and strings themselves are the contract. The
 * integer IDs are grouped by prefix and range rather than kept unique across groups, so a value
 * only has meaning within the group its prefix names.
 */
using System;
using System.Collections.Generic;

namespace ElreFen
{
	/// <summary>
	/// Each const is copied into calling code when that code is compiled, so changing a value
	/// reaches only the assemblies that are rebuilt; the static fields further down are read at run
	/// time instead.
	/// </summary>
	public class UnitGlobals
	{
		public const String KO_VERSION = "3.2.17";
		public const Boolean KO_BEFUNDEAUFCLIENTS = false;
		/// <summary>
		/// These hold bare file names with no directory part, so any full path has to be combined
		/// by the code that uses them.
		/// </summary>
		public const String KO_UPDATEINFO = "FrmList.xml";
		public const String KO_VERSIONINFO = "FrmInstalled.xml";

		public const Boolean KO_ENCRYPT_ZIP = false;
		public const String KO_ZIPKEY = "ZIP_KEY_PLACEHOLDER";
		/// <summary>
		/// Compared as literal strings, so editing one changes every lookup made through the
		/// constant.
		/// </summary>
		public const string HDB_LICENCEKEY = "Heizungsdatenbank";
		public const string EIB_LICENCEKEY = "eRechnung";
		public const string KO_PDFPIPENAME = "FillPDF";
		public const string KO_BEFUNDCHANGES = "BefundChanges.xml";

		/// <summary>
		/// Status and error IDs with gaps between them; a new ID must not reuse a number already
		/// taken by another STATUSID_, STATUSERR_, UI_, VIEWID_ or DE_ constant it might be
		/// compared with.
		/// </summary>
		public const int STATUSID_ACTIVE = 1;
		public const int STATUSID_INACTIVE = 2;
		public const int STATUSID_CONNECT = 3;
		public const int STATUSERR_NOAPPLICATION = 4;
		public const int STATUSID_DISCONNECT = 5;
		public const int STATUSID_LOGERSTELLT = 6;
		public const int STATUSID_SEND = 7;
		public const int STATUSID_RECEIVE = 8;
		public const int STATUSERR_NODATAPATH = 9;
		public const int STATUSID_IDENT = 14;
		public const int STATUSID_LOGTOTABLE = 15;
		public const int STATUSID_XMLDESERIALIZE = 16;
		public const int STATUSID_MSGFILE = 18;
		public const int STATUSID_ACCFILE = 19;
		public const int STATUSID_LOGFILE = 20;
		public const int STATUSID_CHIMINSTALLER = 21;
		public const int STATUSID_STARTUPDATES = 22;
		public const int STATUSID_INSTALLUPDATES = 23;
		public const int STATUSID_APPLYREC = 40;
		public const int STATUSID_MAXCHANGESEXCEEDED = 41;
		public const int STATUSID_OBJEKT = 101;
        /// <summary>
        /// Shares the value 500 with ETYP_BEMERKUNG, so one switch over both groups could not tell
        /// them apart.
        /// </summary>
        public const int UI_NOTLICENCED = 500;
		public const int STATUSID_FILETRANSFER = 1000;
		public const int STATUSID_DATABASE_OK = 1002;
		public const int STATUSID_SHOWMESSAGE = 1003;
		public const int STATUSID_FTP_CONNECTED = 1040;
		public const int STATUSID_FTP_NOTCONNECTED = 1041;
		public const int STATUSID_DOWNLOAD_DATABASE = 1042;
		public const int STATUSID_WORK_START = 1043;
		public const int STATUSID_DEVICEID_SENT = 1044;
		public const int STATUSID_DEVICEID_NOTSENT = 1045;
		public const int STATUSID_FTPCHANGED = 1046;
		public const int STATUSID_FTP_CLOSED = 1048;
		public const int STATUSID_FULLSYNC = 1049;
		public const int STATUSID_DEMANDPENDINGCHANGES = 1050;
		public const int STATUSID_FTP_STATE = 1051;
		public const int STATUSID_OBJEKTCHANGED = 1052;
		public const int STATUSID_SYNCMODUS = 1053;
		public const int STATUSID_OBJEKTNEU = 1054;
		public const int STATUSID_NEW_UPDATE = 1100;
		public const int STATUSID_PREPAREFULLSYNC = 1101;
		public const int STATUSID_STATUSCHANGED = 1102;
		public const int STATUSID_BEFUND_AVAILABLE = 1103;
		public const int STATUSID_DEVICEDELETED = 1104;
		public const int STATUSID_DELETELOGFILES = 1105;
		public const int STATUSID_REFRESHFRM = 1106;
		public const int STATUSID_SETOBJEKTNR = 1107;
		public const int STATUSID_WORK_FINISHED = 2001;
		public const int STATUSID_WORK_PROGRESS = 2002;
		public const int STATUSID_WORK_DBRUNNING = 2003;
		public const int STATUSID_WORK_DBREADY = 2004;
		/// <summary>
		/// The 5000 block mixes VIEWID_ and UI_ prefixes in one numbering sequence.
		/// </summary>
		public const int VIEWID_SETTINGS = 5000;
		public const int UI_SETTINGSCHANGED = 5001;
		public const int VIEWID_DEVICESETTINGS = 5002;
		public const int VIEWID_PDFVORLAGEN = 5003;
		public const int VIEWID_DEVICEDELETE = 5004;
		public const int VIEWID_WORDVORLAGEN = 5005;
		public const int VIEWID_PDFVERWALTEN = 5006;

		public const int UI_REFRESHVIEW = 10001;
		public const int UI_LADEOBJEKT = 10002;
		public const int UI_SHOWVIEWS = 10003;
		public const int DE_PDFLOADED = 10005;
		public const int VIEWID_PDFMANAGER = 10006;
		public const int VIEWID_CONFIGSTRUCTURE = 10007;
		public const int VIEWID_PDFOBJEKT = 10008;
		public const int VIEWID_PARSERDATAOBJEKT = 10009;
		public const int VIEWID_PDFSELECTOR = 10010;
		public const int VIEWID_PDFFILL = 10011;
		public const int VIEWID_FIREINSPECTION = 10012;
		public const int VIEWID_PDFLOGOIMPORT = 10013;
		public const int VIEWID_FRMSTRUCTURE = 10014;
		public const int VIEWID_FRMMAENGEL = 10015;
		public const int DE_SCLOADED = 10016;
		public const int VIEWID_FRMADRESSBUCH = 10017;
		public const int VIEWID_FRMPARTEI = 10018;
		public const int VIEWID_FRMSUCHE = 10019;
		public const int VIEWID_FRMKESA = 10020;
		public const int VIEWID_FRMPERSON = 10021;

		public const int VIEWID_GOOGLEEVENTS = 20001;
		public const int VIEWID_GOOGLESETTINGS = 20002;
		public const int UI_REFRESHGOOGLEEVENTS = 20004;
		public const int UI_REFRESHBELDADEXEVENTS = 20005;
		public const int UI_STARTGOOGLESYNC = 20006;
		public const int UI_STARTFILLPDF = 20007;
		public const int UI_REFRESHGOOGLECONNECTION = 20008;
		public const int DE_EVENTSLOADED = 20101;
		public const int DE_CALENDARLOADED = 20102;

		/// <summary>
		/// The only negative constant here, so it cannot equal any of the positive IDs above.
		/// </summary>
		public const int ERROR_SAVE = -1;

		/// <summary>
		/// A separate numbering space: ETYP_SACHVERST and ID_FREMDMESSUNG are both 11.
		/// </summary>
		public const int ETYP_BEMERKUNG = 500;
		public const int ETYP_SACHVERST = 11;

		public const int VIEWID_HDBSYNC = 30001;
		public const int STATUSID_HDBMESSAGE = 30002;
		public const int STATUSID_HDBSTART =30003;
		public const int STATUSID_HDBSTOP = 30004;
		public const int STATUSID_HDBRECORD = 30005;
		public const int STATUSID_HDBNOLICENCE = 30006;
		public const int STATUSID_HDBCHANGE = 30007;
		public const int STATUSID_HDBREFRESHCHANGES = 30008;
		public const int STATUSID_HDBGISCHECK = 30009;

		public const int VIEWID_EIBSYNC = 40001;
		public const int STATUSID_EIBMESSAGE = 40002;
		public const int STATUSID_EIBSTART = 40003;
		public const int STATUSID_EIBSTOP = 40004;
		public const int STATUSID_EIBRECORD = 40005;
		public const int STATUSID_EIBNOLICENCE = 40006;

		public const int STATUSID_KESASTATUS = 50001;
		public const int STATUSID_KESAFINISH = 50002;

		/// <summary>
		/// Option names are string keys whose values sometimes carry RD_ or DB_ prefixes that the
		/// constant names lack, so search by value as well as by name when tracing an option.
		/// </summary>
		public const string OPTNAM_BETRIEB_NR = "RD_BETRIEB_NR";
		public const string OPTNAM_UPD_VERSION = "UPD_VERSION";
		public const string OPTNAM_DB_VERSION = "DB_VERSION";
		public const string OPTNAM_HDBUSER = "HDB_USER";
		public const string OPTNAM_HDBPASSWORT = "HDB_PASSWORT";
		public const string OPTNAM_SKONTOTAGE = "SKONTO_TAGE";
		public const string OPTNAM_JAHR = "JAHR";
		public const string OPTNAM_LAND = "DB_LAND";

		public const int ID_FREMDMESSUNG = 11;

		/// <summary>
		/// Each table is a jagged array whose inner arrays hold one code, so entry i is read as
		/// TABLE[i][0]; for example BOOLJN[1][0] is "N".
		/// </summary>
		public static String[][] BRENNSTOFFARTEN = new String[][] { new String[] { "F" }, new String[] { "G" }, new String[] { "Ö" }, new String[] { "-" }, new String[] { "" } };
		public static int[][] MESSINTERVALL = new int[][] { new int[] { 12 }, new int[] { 24 }, new int[] { 36 }, new int[] { 0 } };
		public static String[][] BRENNERTYPEN = new String[][] { new String[] { "G" }, new String[] { "A" }, new String[] { "B" } };
		public static String[][] BOOLX = new String[][] { new String[] { "J" }, new String[] { "N" }, new String[] { "-" } };
		public static String[][] BOOLJN = new String[][] { new String[] { "J" }, new String[] { "N" } };
		public static String[][] BESCHICKUNGSARTEN = new String[][] { new String[] { "M" }, new String[] { "A" } };
        public static readonly String[][] BRENNERBETRIEBSWEISE = new String[][] { new String[] { "1" }, new String[] { "2" }, new String[] { "3" } };
        /// <summary>
        /// Here each inner array is a pair, with the code at [i][0] and display text at [i][1];
        /// ANLAGENSTATUS[2] gives code "4". Codes include the letters A and B, so compare them as
        /// text and do not parse them as numbers.
        /// </summary>
        public static String[][] ANLAGENSTATUS = new String[][] { new String[] { "1", "Aktiv" }, new String[] { "2", "Reserveanlage" }, new String[] { "4", "wurde abgebaut" }, new String[] { "5", "Inkorrekte Anlagendaten" }, new String[] { "6", "Fernwärme, Wärmepumpe, etc." }, new String[] { "7", "Andere Feuerungsanlage" }, new String[] { "9", "Kein Ersatz" }, new String[] { "A", "Keine Messpflicht" }, new String[] { "B", "derzeit nicht bewohnt" } };

		/// <summary>
		/// Manufacturer IDs (1-5) and device IDs (1-8) are separate, overlapping number spaces; 3
		/// is both a manufacturer ID and a device ID.
		/// </summary>
		public const int MGHERSTELLER_MRU = 1;
		public const int MGHERSTELLER_TESTO = 2;
		public const int MGHERSTELLER_AFRISO = 3;
		public const int MGHERSTELLER_WOEHLER = 4;
        public const int MGHERSTELLER_ECOM = 5;

        public const int MESSGERAET_MRU = 1;
		public const int MESSGERAET_TESTO330I = 2;
		public const int MESSGERAET_TESTO = 3;
		public const int MESSGERAET_AFRISO = 4;
		public const int MESSGERAET_WOEHLERA550 = 5;
		public const int MESSGERAET_WOEHLERA450 = 6;
		public const int MESSGERAET_TESTO300 = 7;
        public const int MESSGERAET_ECOM = 8;

        /// <summary>
        /// Maps each manufacturer ID to its name strings, and one entry holds two spellings. A
        /// duplicate key in this initializer would throw during type initialization, surfacing as a
        /// TypeInitializationException on first access to a static field.
        /// </summary>
        public static readonly Dictionary<int, List<String>> MESSGERAETEHERSTELLER = new Dictionary<int, List<string>>{
			{MGHERSTELLER_MRU, new List<string> {"MRU"}},
            {MGHERSTELLER_ECOM, new List<string> {"ECOM"}},
            {MGHERSTELLER_TESTO, new List<string> {"Testo"}},
			{MGHERSTELLER_AFRISO, new List<string> {"Afriso"}},
			{MGHERSTELLER_WOEHLER, new List<string> {"Woehler", "Wöhler"}},
		};

		/// <summary>
		/// Two-level lookup: the outer key is a manufacturer ID and the inner dictionary maps that
		/// manufacturer's device IDs to display names; key 2 yields three devices keyed 7, 2 and 3.
		/// </summary>
		public static readonly Dictionary<int, Dictionary<int, String>> VERFUEGBAREMESSGERAETE = new Dictionary<int, Dictionary<int, String>>{
			{MGHERSTELLER_MRU, new Dictionary<int, string> {{MESSGERAET_MRU, "MRU"}}},
            {MGHERSTELLER_ECOM, new Dictionary<int, string> {{MESSGERAET_ECOM, "EN3-F"}}},
            {MGHERSTELLER_TESTO, new Dictionary<int, string> {{MESSGERAET_TESTO300, "300"}, {MESSGERAET_TESTO330I, "330i"}, {MESSGERAET_TESTO, "Testo"}}},
			{MGHERSTELLER_AFRISO, new Dictionary<int, string> {{MESSGERAET_AFRISO, "Afriso"}}},
			{MGHERSTELLER_WOEHLER, new Dictionary<int, string> {{MESSGERAET_WOEHLERA450, "A450"}, {MESSGERAET_WOEHLERA550, "A550"}}},
		};

		public const int SC_MAINSKETCHCHIM = 60000;
		public const int SC_SETTINGS = 60001;
		public const int SC_PROPSETTINGS = 60002;
		public const int SC_OVSKETCHCHIM = 60003;
		public const int SC_FULLSCREEN = 60004;
		public const int SC_DROPBOXKEY = 60005;
		public const int SC_OBJEKTLIST = 60006;
		public const int SC_SPLASHPAGE = 60007;
		public const int SC_OPENCLOUDVIEW = 60008;

		/// <summary>
		/// Unlike the constants these are assignable static ints, and their values 5-7 coincide
		/// with STATUSID_DISCONNECT, STATUSID_LOGERSTELLT and STATUSID_SEND.
		/// </summary>
		public static int FILEMANAGERREQUEST = 5;
		public static int FILEMANAGERPICKER = 6;
		public static int FILEMANAGEROPENZIP = 7;

		public const String SKETCHCHIM_BACKUP = "beldadex.SketchChim.BACKUP";
		public const String SKETCHCHIM_DELETE = "beldadex.SketchChim.DELETE";
		public const String APPCHIM_DELETE = "beldadex.appchim.DELETE";
		public const String APPCHIM_BACKUP = "beldadex.appchim.BACKUP";

		public const String ResultError = "RESULT_ERROR";
		public const String STARTSERVICES = "beldadex.appchim.STARTSERVICES";

		public const int PROGRESSTIMEOUT = 40;

	}
}
