/*
 * Holds the shared id constants, lookup arrays and enums that controller, views and status code
 * pass around as plain ints and enum values, plus one extension method that maps an
 * ErledigungsStatus to a numeric status id. The int constants are grouped in numbered bands by
 * prefix (AID, VIEW, SRV, START, DCID, TAB, ACTFORRESULT, FRM, BEARBSTATUS), but the bands are not
 * strictly apart: several AID constants sit inside VIEW ranges, and some groups reuse small
 * values. Because ControllerBase.HandleAction, GetViewModel and NotifyChangeEventArgs take bare
 * ints, nothing stops a value from one band reaching a handler meant for another, so a new
 * constant needs a value that is not already used in the space it travels through.
 */
namespace LorleVel
{
   public static class UnitTypeDefs
   {
      /// <summary>
      /// The lowest action ids, 1 to 4, which lie below every VIEW value.
      /// </summary>
      public const int AID_NOTIFYARBEITSLISTECHANGED = 1;
      public const int AID_RELOAD_ARBEITSLISTE = 2;
      public const int AID_SHOWMESSAGE = 3;
      public const int AID_STATUSMESSAGE = 4;

      /// <summary>
      /// Both arrays hold eleven entries, so an index that is valid in one is valid in the other;
      /// they are static readonly, which fixes the array reference but not its elements.
      /// </summary>
      public static readonly string[] LI_TYPEN = { "Kehren mit Nachkehrungen", "Kehren OHNE Nachkehrungen", "Diverse Aufgaben (Me,Übpr,Fb, etc.)", "Überprüfungen", "Messungen", "Feuerbeschau", "Sonderarbeiten", "Aufträge", "Sonstige Termine", "Ausgewählte Tarifkategorie", "Alle Termine außer Messung" };
      public static readonly string[] LI_TYPEN_SHORT = { "NK", "Monatskehrungen", "Aufgaben", "Überprüfungen", "Messungen", "Feuerbeschau", "Sonderarbeiten", "Aufträge", "Termine", "Tarifkategorie", "Keine Messung" };

      /// <summary>
      /// Enum members take their values by position, Ok being 0, so adding a member anywhere but at
      /// the end changes the values stored or compared elsewhere.
      /// </summary>
      public enum DlgResult { Ok, Cancel, Yes, No, None };
      // Views

      public const int VIEW_MAIN = 10;

      /// <summary>
      /// The view ids from 10 to 22 run without gaps; these values reach GetViewModel and
      /// CreateView as plain ints.
      /// </summary>
      public const int VIEW_LISTTYPAUSWAHL = 11;
      public const int VIEW_LISTENAUSWAHL_ROUTE = 12;
      public const int VIEW_LISTENAUSWAHL_TERMIN = 13;
      public const int VIEW_LISTENAUSWAHL_OBJEKT = 14;
      public const int VIEW_LISTENAUSWAHL_KEHRBUCH = 15;
      public const int VIEW_LISTENAUSWAHL_OBJEKTPOOL = 16;
      public const int VIEW_OPTIONEN = 17;
      public const int VIEW_SETTINGS = 18;
      public const int VIEW_LISTENAUSWAHL_STRASSE = 19;
      public const int VIEW_AUSWAHL_ROUTE = 20;
      public const int VIEW_CHIMSERVICE = 21;
      public const int VIEW_LISTENAUSWAHL_ERLEDIGT = 22;

      /// <summary>
      /// A second run of view ids, 30 to 33.
      /// </summary>
      public const int VIEW_ARBEITSLISTE = 30;
      public const int VIEW_SUCHE = 31;
      public const int VIEW_SMS = 32;
      public const int VIEW_STATISTIK = 33;

      /// <summary>
      /// Consecutive view ids from 50 to 81.
      /// </summary>
      public const int VIEW_OBJEKT = 50;
      public const int VIEW_FANG = 51;
      public const int VIEW_FEUER = 52;
      public const int VIEW_PARTEI = 53;
      public const int VIEW_TERMIN = 54;
      public const int VIEW_INFO = 55;
      public const int VIEW_UNTERSCHRIFT = 56;
      public const int VIEW_MANGEL = 57;
      public const int VIEW_NEUEMANGEL = 58;
      public const int VIEW_UEBERPRUEFUNG = 59;
      public const int VIEW_BANKEINZUG = 60;
      public const int VIEW_OBJEKTCLOSE = 61;
      public const int VIEW_KEHRUNG = 62;
      public const int VIEW_AUFGABEN = 63;
      public const int VIEW_ERLEDIGT = 64;
      public const int VIEW_ABSCHLUSS = 65;
      public const int VIEW_MANGELUEBERPR = 66;
      public const int VIEW_UNTERSCHRIFTUEBERPR = 67;
      public const int VIEW_SONDERARBEITEN = 68;
      public const int VIEW_MESSUNG = 69;
      public const int VIEW_MESSWERTE = 70;
      public const int VIEW_FOTOS = 71;
      public const int VIEW_BEFUND = 72;
      public const int VIEW_BEFUNDDETAIL = 73;
      public const int VIEW_OBJEKTDETAILS = 74;
      public const int VIEW_PREISE = 75;
      public const int VIEW_KASSANDRO = 76;
      public const int VIEW_EMPTY = 77;
      public const int VIEW_NEUES_FEUER = 78;
      public const int VIEW_FRMLAUNCHER = 79;
      public const int VIEW_NOTIZ = 80;
      public const int VIEW_NEUER_FANG = 81;

      /// <summary>
      /// View ids from 101 to 114; 101 to 103 have the same values as BEARBSTATUS_OK, KV and NZ
      /// below, so the two groups must not be compared with each other.
      /// </summary>
      public const int VIEW_EDITTERMIN = 101;
      public const int VIEW_EDITMANGEL = 102;
      public const int VIEW_EDITWUNSCHZEIT = 103;
      public const int VIEW_EDITTELEFON = 104;
      public const int VIEW_EDITFEUER = 105;
      public const int VIEW_EDITFANG = 106;
      public const int VIEW_EDITINFO = 107;
      public const int VIEW_EDITLEISTUNG = 108;
      public const int VIEW_EDITPARTEI = 109;
      public const int VIEW_EDITPERSON = 110;
      public const int VIEW_EDITPREIS = 111;
      public const int VIEW_GOOGLEMAPS = 112;
      public const int VIEW_SKETCHCHIM = 113;
      public const int VIEW_EDITNOTIZ = 114;

      /// <summary>
      /// View ids from 150 upward, mixed with action ids in the same range.
      /// </summary>
      public const int VIEW_MANGELKATALOG = 150;
      public const int VIEW_MANGELDETAIL = 151;
      public const int VIEW_TARIFKATALOG = 152;
      public const int VIEW_STOREPOOL = 153;
      public const int VIEW_OBJEKTSUCHE = 154;
      public const int VIEW_TELEFON = 155;
      public const int VIEW_UNTERSCHRIFTNOTIZ = 156;
      /// <summary>
      /// An AID constant takes 157 inside the VIEW block; code compares values, not prefixes, so
      /// this number counts as taken for views as well.
      /// </summary>
      public const int AID_ONPAUSE = 157;

      public const int VIEW_SQL = 159;
      public const int VIEW_SHOWDEVICEID = 160;
      public const int VIEW_SHOWANWENDER = 161;
      public const int VIEW_ANWENDERSELECTED = 162;
      /// <summary>
      /// Another AID constant placed inside the VIEW range, at 163.
      /// </summary>
      public const int AID_GOTOLEISTUNG = 163;
      public const int VIEW_BEFUNDAUSWAHL = 164;
      public const int VIEW_PDFMASTERAUSWAHL = 165;
      public const int VIEW_FOTODETAILS = 166;
      /// <summary>
      /// AID ids 167 to 171 in a row, followed by a view id at 172.
      /// </summary>
      public const int AID_PARTEIENZUOBJEKT = 167;
      public const int AID_ARBEITSLISTENEXT = 168;
      public const int AID_OBJEKTZUPOOL = 169;
      public const int AID_OBJEKTAUSPOOL = 170;
      public const int AID_OBJEKTAUSLISTEENTFERNEN = 171;
      public const int VIEW_BACKUPGENERATOR = 172;

      /// <summary>
      /// Apart from the view id at 200, this block from 201 to 218 holds action ids only.
      /// </summary>
      public const int VIEW_NACHKEHRTERMIN = 200;
      public const int AID_POSTUNTERSCHRIFT = 201;
      public const int AID_STOREOBJEKTPOOL = 202;
      public const int AID_INSERTNEWTERMIN = 203;
      public const int AID_TERMINDLG = 204;
      public const int AID_MASTERVIEW_CHANGED = 205;
      public const int AID_DETAILVIEW_CHANGED = 206;
      public const int AID_FOCUSCHANGED = 207;
      public const int AID_REBUILD_LOG = 208;
      public const int AID_INVOKESMS = 209;
      public const int AID_INVOKETELEFON = 210;
      public const int AID_MOVE_ALLEFT = 211;
      public const int AID_MOVE_ALRIGHT = 212;
      public const int AID_STATISTIK = 213;
      public const int AID_SWITCHTERMINTYP = 214;
      public const int AID_SETFORMULARTERMIN = 215;
      public const int AID_FINISHFORMULAR = 216;
      public const int AID_LOAD_CURRENT_RECORD = 217;
      public const int AID_CLEAR_POOL = 218;
      /// <summary>
      /// SRV ids begin at 300; this one comes before the comment below but belongs to the same SRV
      /// range.
      /// </summary>
      public const int SRV_STARTINSTALLUPDATES = 300;
      // external Actions
      public const int SRV_TAGLADEN_DLG = 301;
      public const int SRV_TAGLADEN_OK = 302;
      public const int SRV_MENUITEMCLICK = 303;
      public const int SRV_NEUESJAHR_DLG = 304;
      public const int SRV_NEUESJAHR_OK = 305;
      public const int SRV_NEUESDEVICE_DLG = 306;
      public const int SRV_CHANGEDEVICENAME_DLG = 307;
      public const int SRV_DEVICEDELETE_DLG = 308;

      /// <summary>
      /// SRV ids 310 to 319 run without gaps.
      /// </summary>
      public const int SRV_CLOSE = 310;
      public const int SRV_RESENDCHANGES = 311;
      public const int SRV_SYNC = 312;
      public const int SRV_RESET = 313;
      public const int SRV_SYNC_MANUELL = 314;
      public const int SRV_CANCEL = 315;
      public const int SRV_SQLCOMMAND = 316;
      public const int SRV_CANCELSYNC = 317;
      public const int SRV_REQUESTDB = 318;
      public const int SRV_SWITCHDEMO = 319;


      /// <summary>
      /// A separate SRV band from 350, with a jump to 360 for the message ids.
      /// </summary>
      public const int SRV_BIND = 350;
      public const int SRV_UNBIND = 351;
      public const int SRV_MESSAGETOSYNC = 360;
      public const int SRV_NOTIFY = 361;
      public const int SRV_NOTIFYDBCHANGEREQUEST = 362;

      /// <summary>
      /// Enum values follow declaration order from Termin at 0, so new members belong at the end if
      /// stored values must stay valid.
      /// </summary>
      public enum ListenTyp { Termin, Tagesarbeit, ObjektNr, Kehrbuch, Route, Objektpool, Strasse, Objektauswahl, Suche, Reste, Erledigt };
      public enum Doctype { PDF, FRM, EXTRA, SC }

      /// <summary>
      /// Ids 401 to 408 for starting external functions; the names are used as they stand.
      /// </summary>
      public const int START_MRU4U = 401;
      public const int START_TESTO = 402;
      public const int START_AFRISO = 403;
      public const int START_WOEHLER = 404;
      public const int START_FOTO = 405;
      public const int SEARCH_IMAGE = 406;
      public const int START_WOEHLER450 = 407;
      public const int START_ECOM = 408;

      /// <summary>
      /// DCID change ids from 501 to 527; 513, 514 and 515 carry MSG and CTR prefixes but lie
      /// inside the same run.
      /// </summary>
      public const int DCID_LISTENAUSWAHL = 501;
      public const int DCID_FINISHOBJEKT = 502;
      public const int DCID_MANGELCHANGED = 503;
      public const int DCID_NOTIZCHANGED = 504;
      public const int DCID_FANGCHANGED = 505;
      public const int DCID_PARTEICHANGED = 506;
      public const int DCID_LEISTUNGCHANGED = 507;
      public const int DCID_FEUERCHANGED = 508;
      public const int DCID_EVIDENZCHANGED = 509;
      public const int DCID_INFOCHANGED = 510;
      public const int DCID_PERSONCHANGED = 511;
      public const int DCID_TARIFCHANGED = 512;
      public const int MSG_STARTCHIMSERVICE = 513;

      public const int CTR_NOTIFY_KEHRMODUS = 514;
      public const int CTR_NOTIFYTELEFONLIST = 515;
      public const int DCID_TERMINAUSWAHL_CHANGED = 516;
      public const int DCID_KUNDEPERSON = 517;
      public const int DCID_KUNDENEUEPERSON = 518;
      public const int DCID_LASTSCHRIFT_DELETED = 519;
      public const int DCID_BEFUNDCHANGED = 520;
      public const int DCID_REQUESTBEFUND = 521;
      public const int DCID_OPENBEFUND = 522;
      public const int DCID_GETSERVICECONTROLLER = 523;
      public const int DCID_SMSCHANGED = 524;
      public const int DCID_TELCHANGED = 525;
      public const int DCID_PREISCHANGED = 526;
      public const int DCID_CLEARPREISE = 527;

      /// <summary>
      /// Two AID ids at 702 and 703, just below the ACTFORRESULT values from 704.
      /// </summary>
      public const int AID_MESSUNG = 702;
      public const int AID_FEUERUNGSANLAGEDETAILS = 703;

      /// <summary>
      /// Tab indices start again at 0, unlike the id bands above; SAVE_CHANGES continues the
      /// sequence at 6.
      /// </summary>
      public const int TAB_ALLGEMEIN = 0;
      public const int TAB_KESSEL = 1;
      public const int TAB_BRENNER = 2;
      public const int TAB_SONSTIGES = 3;
      public const int TAB_KONTAKTE = 4;
      public const int TAB_MESSUNGEN = 5;
      public const int SAVE_CHANGES = 6;

      /// <summary>
      /// A second 0-based tab sequence that overlaps the one above, so its values only have meaning
      /// within this group.
      /// </summary>
      public const int TAB_PRUEFUNG_MESSUNG = 0;
      public const int TAB_EMISSION_MESSUNG = 1;
      public const int TAB_BERECHNET_MESSUNG = 2;
      public const int TAB_VISUELL_MESSUNG = 3;
      public const int TAB_SAVE_MESSUNG = 4;

      /// <summary>
      /// ACTFORRESULT ids 704 to 716, with a view id and AID ids placed between them.
      /// </summary>
      public const int ACTFORRESULT_BLUETOOTH = 704;
      public const int ACTFORRESULT_PDFPARAM = 705;
      public const int ACTFORRESULT_UNTERSCHRIFT = 706;
      public const int ACTFORRESULT_MRUAPP = 707;
      public const int VIEW_PDFVORSCHAU = 708;
      public const int ACTFORRESULT_FOTO = 709;
      public const int AID_PIPEMESSAGE = 710;
      public const int AID_SELECTFIELD_FRM_CONFIG = 711;
      public const int AID_REFRESHFIELDS_FRM_CONFIG = 712;
      public const int AID_REFRESHLISTS = 713;
      public const int AID_SELECTFIELD_CONFIG_FRM = 714;
      public const int ACTFORRESULT_ECOM = 715;

      public const int ACTFORRESULT_SKETCHCHIM = 716;

      /// <summary>
      /// Single ids at 800 and 801.
      /// </summary>
      public const int AID_FRMDETAILS = 800;

      public const int AID_BARCODESCANNER = 801;

      /// <summary>
      /// FRM-related ids from 900 to 913 run without gaps.
      /// </summary>
      public const int EMPTY_FRM = 900;
      public const int SHOW_FRM = 901;
      public const int SHOW_FRMLISTADD = 902;
      public const int FRMADDMANGEL = 903;
      public const int FRMEDITMANGEL = 904;
      public const int FRMDELETEMANGEL = 905;
      public const int FRMSEARCHIMAGE = 906;
      public const int IMPORT_MESSGERAETEDATA = 907;
      public const int FRMMESSUNG = 908;
      public const int FRM_ADRESSBUCH = 909;
      public const int FRM_PARTEI = 910;
      public const int FRM_COMBOSUCHE = 911;
      public const int FRM_KESA = 912;
      public const int FRM_PERSON = 913;

      /// <summary>
      /// A const string, so its value is built into each caller at compile time; changing it needs
      /// those callers recompiled.
      /// </summary>
      public const string KO_BUCKETNAME = "Appchim";

      /// <summary>
      /// Status ids 100 to 103 returned by ToStatusId; they are stored as int but returned there as
      /// short, which works because each value fits.
      /// </summary>
      public const int BEARBSTATUS_KK = 100;
      public const int BEARBSTATUS_OK = 101;
      public const int BEARBSTATUS_KV = 102;
      public const int BEARBSTATUS_NZ = 103;

      /// <summary>
      /// Extension method mapping a completion state to one of the BEARBSTATUS ids, e.g.
      /// Unterschrift gives 101 and Verweigerung gives 102.
      /// </summary>
      public static short ToStatusId(this ErledigungsStatus erlStatus)
      {

         switch (erlStatus)
         {

            // Unterschrift and ArbeitDurchgefuehrt share one branch and both map to
            // BEARBSTATUS_OK.
            case ErledigungsStatus.Unterschrift:
            case ErledigungsStatus.ArbeitDurchgefuehrt:
               return BEARBSTATUS_OK;
            // Kehrversuch, KehrversuchMitNachtermin and Nachkehrtermin all map to BEARBSTATUS_NZ
            // through separate cases.
            case ErledigungsStatus.Kehrversuch:
               return BEARBSTATUS_NZ;
            case ErledigungsStatus.KehrversuchMitNachtermin:
               return BEARBSTATUS_NZ;
            case ErledigungsStatus.Nachkehrtermin:
               return BEARBSTATUS_NZ;
            case ErledigungsStatus.Abschliessen:
               return BEARBSTATUS_KK;
            case ErledigungsStatus.Verweigerung:
               return BEARBSTATUS_KV;
            // Unbekannt and any value outside the enum fall here and get BEARBSTATUS_KK, the same
            // result as Abschliessen.
            default:
               return BEARBSTATUS_KK;
         }
      }

      public enum ObjektStatus { NichtBearbeitet, TerminErledigt, TerminNichtErledigt };

      /// <summary>
      /// ToStatusId switches on these members; adding one without a case sends it to the
      /// BEARBSTATUS_KK default.
      /// </summary>
      public enum ErledigungsStatus { Unterschrift, ArbeitDurchgefuehrt, Kehrversuch, KehrversuchMitNachtermin, Nachkehrtermin, Abschliessen, Verweigerung, Unbekannt };

      public enum Bearbeitungsart { Kehren, Ueberpruefen, Messen, Mangel, Sepa, Fotos, Befund, Evidenz, Formular, Notiz };

      /// <summary>
      /// The values do not match ErledigungsStatus by position: Kehrversuch is 1 here but 2 there,
      /// so casting between the two enums gives the wrong member.
      /// </summary>
      public enum UnterschriftAdapterIndices { Unterschrift, Kehrversuch, KehrversuchMitNachtermin, Nachkehrtermin, Abschliessen, Verweigerung, UnterschriftPDF };

      public enum StartingOption { StartIfNotRunning, ShowRunningProcess, StartOrShowProcess, KillProcess, DoNothing };
      /// <summary>
      /// The type passed to ControllerBase.DisplayMessage and on to ViewGeneratorBase.ShowMessage.
      /// </summary>
      public enum MessageTyp { Error, Warning, Info, Question };
      public enum LoadNextObjektStatus { None, GotoNext, GotoPrev};

      public enum MessungsParser { Default, QRCode, TestoFormat};

      /// <summary>
      /// A const string holding a fully qualified activity class name.
      /// </summary>
      public const string SKETCHCHIM_ACTIVITY = "beldadex.SketchChim.SketchChim.Droid.MainActivity";

      /// <summary>
      /// Unlike the const above it, this is a writable static field, so any code can replace its
      /// value at run time.
      /// </summary>
      public static string URL_SKETCHCHIM = "beldadex.SketchChim";
   }
}
