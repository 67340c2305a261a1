/*
 * Builds table schema descriptions as static factory methods on the partial TableFactory class.
 * One is a column list for JAHRESOBJEKTE, returned as a DsTable. The others are TableDescription
 * variants for the KUNDE table. Those variants either take their SQL generator from
 * GetDsTableKunde, passed through as is or routed through TableFactoryLegacy.ConvertTable with a
 * DbInfo, or carry hand-written SELECT, INSERT, UPDATE and DELETE text with a matching parameter
 * list. None of the methods shown reads or writes a field, so they can be called in any order, and
 * every TableDescription and DsTable they construct is new on each call.
 */
using System;
using MeldaVex.DBConnection;
using QuaneNo.Base.TablesEnhanced;

namespace QuaneNo.Base {
    public partial class TableFactory {
        /// <summary>
        /// Returns the column layout of JAHRESOBJEKTE as a DsTable and adds no SQL text of its own.
        /// Each RecordProperty row holds eight values: a name, an SQL type name, a size, a W$ name
        /// or null, three booleans and a trailing null. For example, IBAN is varchar of size 34
        /// with W$IBAN, and BEARBEITUNG is timestamp of size 8 with W$DATUM_NOW. This method takes
        /// no DbInfo and never calls TableFactoryLegacy.ConvertTable, so the caller gets the layout
        /// exactly as written here. The Kunde methods below differ: one of them converts its
        /// DsTable for a given database version.
        /// </summary>
        public static DsTable GetDsTableJahresobjekte() {
            // Checked row by row, the fifth and seventh arguments are false and the eighth is null
            // in every entry, so the sixth argument is the only flag that varies. It is false for
            // every row whose fourth argument starts with W$BOOL, for NUMMER, ID, JAHR and the
            // W$MONAT rows, and true for every "blob sub_type 1" row and for most text, date and
            // amount rows. The text blobs also all use Int32.MaxValue as their size and null as
            // their fourth argument. Because Properties is filled by a collection initializer,
            // these rows are added to the collection that already exists after construction; it is
            // not replaced.
            DsTable t = new DsTable("JAHRESOBJEKTE")
            {
                Properties = {
                    new RecordProperty("NUMMER",                "varchar",          10,             "W$OBJNR",          false,  false,  false,  null),
                    new RecordProperty("OBJEKT",                "varchar",          10,             "W$OBJNR",          false,  false,  false,  null),
                    new RecordProperty("KUNDE",                 "varchar",          10,             "W$OBJNR",          false,  false,  false,  null),
                    new RecordProperty("ID",                    "integer",          4,              "W$ID",             false,  false,  false,  null),
                    new RecordProperty("OJ_ID",                 "integer",          4,              "W$ID",             false,  false,  false,  null),
                    new RecordProperty("AID",                   "integer",          4,              "W$ID",             false,  false,  false,  null),
                    new RecordProperty("BEWOHNER",              "integer",          4,              "W$ID",             false,  false,  false,  null),
                    new RecordProperty("PREISKLASSE",           "smallint",         2,              "W$SHORTID",        false,  false,  false,  null),
                    new RecordProperty("BEARBEITUNG",           "timestamp",        8,              "W$DATUM_NOW",      false,  false,  false,  null),
                    new RecordProperty("ALIQUOT",               "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("FIRMA",                 "smallint",         2,              "W$SHORTNUM",       false,  false,  false,  null),
                    new RecordProperty("MODUS",                 "smallint",         2,              "W$MODUS",          false,  false,  false,  null),
                    new RecordProperty("KEHRBUCH",              "varchar",          10,             "W$KEHRBUCH",       false,  true,   false,  null),
                    new RecordProperty("MITARBEITER",           "char",             1,              "W$GESELLE_N",      false,  true,   false,  null),
                    new RecordProperty("MITARBEITER2",          "char",             1,              "W$GESELLE_N",      false,  true,   false,  null),
                    new RecordProperty("MITARBEITER3",          "char",             1,              "W$GESELLE_N",      false,  true,   false,  null),
                    new RecordProperty("WEGZEIT",               "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("PAUSCHALBETRAG",        "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("ABRECHNEN",             "char",             1,              "W$BOOL_T",         false,  false,  false,  null),
                    new RecordProperty("SUCHCODE",              "varchar",          40,             "W$TEXT40",         false,  true,   false,  null),
                    new RecordProperty("FREITEXT",              "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("JAHRESTEXT",            "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("BAUJAHR",               "integer",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("GEOHOEHE",              "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("OBJEKTTYP",             "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("BESITZER",              "integer",          4,              "W$REFID",          false,  true,   false,  null),
                    new RecordProperty("OBJGEB",                "numeric",          4,              "W$PROZENT_N",      false,  true,   false,  null),
                    new RecordProperty("KEHRKARTE",             "char",             1,              "W$BOOL_T",         false,  false,  false,  null),
                    new RecordProperty("TEXT",                  "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("AUFNAHME",              "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("JAHRESABSCHLUSS",       "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("ROUTE",                 "integer",          4,              "W$REFID",          false,  true,   false,  null),
                    new RecordProperty("ROUTE2",                "integer",          4,              "W$REFID",          false,  true,   false,  null),
                    new RecordProperty("ROUTE3",                "integer",          4,              "W$REFID",          false,  true,   false,  null),
                    new RecordProperty("QUITTIERUNG",           "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("GEMEINDENR",            "integer",          4,              "W$GEMEINDE",       false,  true,   false,  null),
                    new RecordProperty("DRUCKTERMINE",          "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("FEUERBESCHAU",          "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("MESSUNG",               "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("VEREINBARUNG",          "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("DRUCKKEHRTERMINE",      "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("KTMAIL",                "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("HK",                    "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("AKTIVIERT",             "char",             1,              "W$BOOL_T",         false,  false,  false,  null),
                    new RecordProperty("JAHR",                  "smallint",         2,              "W$JAHR",           false,  false,  false,  null),
                    new RecordProperty("SAMMELNR",              "varchar",          10,             "W$SAMMELNR",       false,  false,  false,  null),
                    new RecordProperty("OBJEKTART",             "varchar",          40,             "W$TEXT40",         false,  true,   false,  null),
                    new RecordProperty("INTERNEBEZEICHNUNG",    "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("PERADRESSE",            "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("KEHRKUNDE",             "char",             1,              "W$BOOL_T",         false,  false,  false,  null),
                    new RecordProperty("VONZEIT",               "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("BISZEIT",               "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("GWZ1",                  "integer",          4,              "W$GWZ1",           false,  true,   false,  null),
                    new RecordProperty("GWZ2",                  "integer",          4,              "W$GWZ2",           false,  true,   false,  null),
                    new RecordProperty("GWZ3",                  "integer",          4,              "W$GWZ3",           false,  true,   false,  null),
                    new RecordProperty("STRINGFELD",            "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("KEHRBUCHTEXT",          "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("VONMONAT",              "smallint",         2,              "W$MONAT",          false,  false,  false,  null),
                    new RecordProperty("ABRMONAT",              "smallint",         2,              "W$MONAT",          false,  false,  false,  null),
                    new RecordProperty("ABRMONATMAX",           "smallint",         2,              "W$MONAT",          false,  false,  false,  null),
                    new RecordProperty("OBJGEBMONAT",           "smallint",         2,              "W$MONAT",          false,  false,  false,  null),
                    new RecordProperty("TITELNAME",             "varchar",          254,            null,               false,  true,   false,  null),
                    new RecordProperty("NAME1",                 "varchar",          40,             "W$NAME",           false,  false,  false,  null),
                    new RecordProperty("NAME2",                 "varchar",          80,             "W$TEXT80",         false,  true,   false,  null),
                    new RecordProperty("NAME3",                 "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("VORNAME",               "varchar",          40,             "W$TEXT40",         false,  true,   false,  null),
                    new RecordProperty("TITEL",                 "varchar",          40,             "W$TEXT40",         false,  true,   false,  null),
                    new RecordProperty("ANREDE",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("ADRESSEID",             "integer",          4,              "W$ID",             false,  false,  false,  null),
                    new RecordProperty("VORWAHL",               "varchar",          20,             "W$TEXT20",         false,  true,   false,  null),
                    new RecordProperty("TEL1",                  "varchar",          80,             "W$TELNR",          false,  true,   false,  null),
                    new RecordProperty("TEL2",                  "varchar",          80,             "W$TELNR",          false,  true,   false,  null),
                    new RecordProperty("TEL3",                  "varchar",          80,             "W$TELNR",          false,  true,   false,  null),
                    new RecordProperty("WWW",                   "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("SMSINDEX",              "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("EMAIL",                 "varchar",          80,             "W$TEXT80",         false,  true,   false,  null),
                    new RecordProperty("EMAIL2",                "varchar",          80,             "W$TEXT80",         false,  true,   false,  null),
                    new RecordProperty("EMAILPERMISSION",       "smallint",         2,              "W$EMAILPERMISSION", false, true,   false,  null),
                    new RecordProperty("BLZ",                   "integer",          4,              "W$BLZ_N",          false,  true,   false,  null),
                    new RecordProperty("KTONR",                 "varchar",          15,             "W$KTONR",          false,  true,   false,  null),
                    new RecordProperty("IBAN",                  "varchar",          34,             "W$IBAN",           false,  true,   false,  null),
                    new RecordProperty("FAX",                   "varchar",          80,             "W$TELNR",          false,  true,   false,  null),
                    new RecordProperty("STRASSE",               "varchar",          40,             "W$NAME",           false,  false,  false,  null),
                    new RecordProperty("HNR",                   "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("HNRTXT",                "varchar",          40,             "W$TEXT40",         false,  true,   false,  null),
                    new RecordProperty("ADRESSE",               "varchar",          255,            null,               false,  true,   false,  null),
                    new RecordProperty("GEBIET",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("ORTID",                 "integer",          4,              "W$ID",             false,  false,  false,  null),
                    new RecordProperty("PLZ",                   "varchar",          6,              "W$PLZ",            false,  false,  false,  null),
                    new RecordProperty("ORT",                   "varchar",          40,             "W$NAME",           false,  false,  false,  null),
                    new RecordProperty("STAAT",                 "varchar",          3,              "W$STAAT",          false,  false,  false,  null),
                    new RecordProperty("ORTGEMEINDENR",         "integer",          4,              "W$GEMEINDE",       false,  true,   false,  null),
                    new RecordProperty("BEZIRK",                "varchar",          40,             "W$TEXT40",         false,  true,   false,  null),
                    new RecordProperty("FBJAHR",                "smallint",         2,              "W$JAHR_N",         false,  true,   false,  null),
                    new RecordProperty("FBART",                 "varchar",          1,              null,               false,  true,   false,  null),
                    new RecordProperty("FBINTERVALL",           "smallint",         2,              "W$FBINTERVALL",    false,  false,  false,  null),
                    new RecordProperty("KENNFARBE",             "integer",          4,              "W$FARBE_N",        false,  true,   false,  null),
                    new RecordProperty("LETZTEKEHRUNG",         "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("ARBEITSSTATUS",         "varchar",          12,             null,               false,  true,   false,  null),
                    new RecordProperty("TERMINSTATUS",          "varchar",          7,              null,               false,  true,   false,  null),
                    new RecordProperty("TERMINFIXIERUNG",       "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("KONTROLLEKEHRUNG",      "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("SELEKTION",             "varchar",          1024,           null,               false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN1",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN2",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN3",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN4",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN5",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN6",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LETZTERTERMIN7",        "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("LASTCHANGED",           "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("STATUSID",              "integer",          4,              "W$REFID",          false,  true,   false,  null),
                    new RecordProperty("FREI1",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI2",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI3",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI4",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI5",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI6",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI7",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI8",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI9",                 "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI10",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI11",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI12",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI13",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI14",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("FREI15",                "varchar",          255,            "W$EINGABE",        false,  true,   false,  null),
                    new RecordProperty("Z01",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z02",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z03",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z04",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z05",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z06",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z07",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z08",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z09",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z10",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z11",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z12",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z13",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z14",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("Z15",                   "numeric",          4,              "W$KOMMA",          false,  true,   false,  null),
                    new RecordProperty("B01",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B02",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B03",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B04",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B05",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B06",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B07",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B08",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B09",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B10",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B11",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B12",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B13",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B14",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("B15",                   "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("BESTELLDATUM",          "timestamp",        8,              "W$DATUM",          false,  true,   false,  null),
                    new RecordProperty("BESTELLUNG1",           "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("BESTELLUNG2",           "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("BESTELLUNG3",           "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("BESTELLUNG4",           "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("BETRAG0",               "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("BETRAG1",               "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("BETRAG2",               "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("BETRAG3",               "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("BETRAG4",               "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("BETRAG5",               "decimal",          8,              "W$CURRENCY_N",     false,  true,   false,  null),
                    new RecordProperty("ANZ0",                  "numeric",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("ANZ1",                  "numeric",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("ANZ2",                  "numeric",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("ANZ3",                  "numeric",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("ANZ4",                  "numeric",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("ANZ5",                  "numeric",          4,              null,               false,  true,   false,  null),
                    new RecordProperty("SUBDIR",                "varchar",          20,             "W$SUBDIR",         false,  true,   false,  null),
                    new RecordProperty("SUBDIRCREATED",         "char",             1,              "W$CHAR",           false,  true,   false,  null),
                    new RecordProperty("KEHRPLANANKUNDE",       "char",             1,              "W$BOOL_F",         false,  false,  false,  null),
                    new RecordProperty("TERMINANMERKUNG",       "varchar",          255,            "W$TEXTLARGE",      false,  true,   false,  null),
                    new RecordProperty("KEHRPLANTEXT",          "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null),
                    new RecordProperty("WUNSCHTAG",             "smallint",         2,              "W$SHORTNUM_N",     false,  true,   false,  null),
                    new RecordProperty("MITARBEITERNOTIZ",      "blob sub_type 1",  Int32.MaxValue, null,               false,  true,   false,  null)
                }
            };
            // The DsTable and every RecordProperty in it are created by this call. A caller can
            // therefore add, drop or alter entries on the returned table without changing what the
            // next call to GetDsTableJahresobjekte returns. Entries sit in the collection in the
            // order listed above, because the collection initializer adds them one after another
            // in source order. Any new column must be given all eight arguments in the same
            // positions as its neighbours, since the rows above are positional and carry no
            // argument names.
            return t;
        }

        /// <summary>
        /// Builds the KUNDE description for a specific database version. GetDsTableKunde supplies
        /// the layout, TableFactoryLegacy.ConvertTable adapts it using dbVersion, and the converted
        /// value becomes the SqlGenerator. The parameterless overload below does the same work
        /// without the ConvertTable step, so a change made in GetDsTableKunde reaches both
        /// overloads at once. Every Kunde variant in this file passes "Kunde" to the
        /// TableDescription constructor, while the hand-written SQL in GetTableKundeFix names the
        /// table KUNDE. dbVersion is handed to ConvertTable unchanged and is not checked for null
        /// here.
        /// </summary>
        public static TableDescription GetTableKunde(DbInfo dbVersion) {
            // The object initializer runs after the TableDescription constructor, so the
            // SqlGenerator and AutoGenerateChangeSql values set here replace whatever the
            // constructor left in them. GetDsTableKunde and ConvertTable are both called again on
            // every invocation, and nothing here caches the result. Two calls with the same
            // dbVersion therefore run the conversion twice and yield two separate TableDescription
            // objects. The ConvertTable overload used here takes a DbInfo and a DsTable. Its
            // return value is assigned to SqlGenerator, the same property that receives an
            // unconverted DsTable in the parameterless overload.
            return new TableDescription("Kunde") {
                SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, TableFactory.GetDsTableKunde()),
                AutoGenerateChangeSql = true
            };
        }
        /// <summary>
        /// Parameterless KUNDE description. The value from GetDsTableKunde goes to SqlGenerator
        /// unchanged, with no database-version conversion. GetTableKundeFix(DbInfo) builds on this
        /// overload, not on the one taking DbInfo. Its conversion therefore happens at the
        /// TableDescription level through a different ConvertTable overload, rather than at the
        /// DsTable level as in GetTableKunde(DbInfo). Because this method creates a new
        /// TableDescription each time, handing its result to ConvertTable there leaves nothing
        /// shared with other callers of GetTableKunde().
        /// </summary>
        public static TableDescription GetTableKunde() {
            // SqlGenerator accepts a DsTable directly: this assignment needs no conversion or
            // wrapper, so the property's type is compatible with what GetDsTableKunde returns.
            // AutoGenerateChangeSql is set to true here, as it is in every Kunde variant in this
            // file. Switching a caller between the generator-based and the hand-written variant
            // therefore does not change that flag. What the flag does is decided inside
            // TableDescription and the code that consumes it.
            return new TableDescription("Kunde") {
                SqlGenerator = TableFactory.GetDsTableKunde(),       
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Converts a KUNDE description for dbVersion using the ConvertTable overload that accepts
        /// a TableDescription and returns one. The input comes from the parameterless
        /// GetTableKunde, so what reaches ConvertTable carries the generator-based SqlGenerator and
        /// no SQL strings or parameter list of its own. The hand-written statements of
        /// GetTableKundeFix() are not used on this path. Changes to the KUNDE layout made in
        /// GetDsTableKunde therefore show up here as well, after conversion.
        /// </summary>
        public static TableDescription GetTableKundeFix(DbInfo dbVersion) {
            // This file uses two ConvertTable overloads. GetTableKunde(DbInfo) passes a DsTable
            // and stores the result in SqlGenerator, while this line passes a whole
            // TableDescription and returns ConvertTable's result directly to the caller. The
            // TableDescription built by GetTableKunde() is fresh on each call, so no other caller
            // holds the object being converted. Whether ConvertTable returns that same instance or
            // a new one, and what it does with a null dbVersion, is decided inside ConvertTable.
            return TableFactoryLegacy.ConvertTable(dbVersion, TableFactory.GetTableKunde());
        }
        public static TableDescription GetTableKundeFix() {
            // Verbatim strings keep their line breaks and leading tabs inside the SQL text. SQL
            // treats that whitespace like ordinary spaces, so the indentation affects only
            // readability. Each string is a single literal with no concatenation or formatting,
            // and values reach the database only through the named parameters. The UPDATE and
            // DELETE name their values in mixed case, like @Nummer, matching the names declared in
            // Parameters below. The INSERT values list keeps the same order as its column list:
            // the first value fills NUMMER and the last fills ERECHNUNG.
            TableDescription t = new TableDescription("Kunde") {
                SqlSelect = @"SELECT NUMMER, ID, PERSON, ZAHLUNGSART, AKONTO, RECHTEXT, FORMULARART, DETAILLIERT, BANK, MAHNTYP, RABATT, VERZUGSZINSEN, MAHNSPESEN, DRUCKRECHNUNG, UIDNR, MAHNUNG, SKONTO, KTMAIL, REMAIL, LASTCHANGEID, SUCHCODE, VERRECHNUNGSART, MANDATID, SALDO, AUFTRAGSREFERENZ, EMAILSYNTAX, STEUERNR, ERECHNUNG
							FROM KUNDE",
                SqlInsert = @"INSERT INTO KUNDE (
							NUMMER, ID, PERSON, ZAHLUNGSART, AKONTO, RECHTEXT, FORMULARART, DETAILLIERT, BANK, MAHNTYP, RABATT, VERZUGSZINSEN, MAHNSPESEN, DRUCKRECHNUNG, UIDNR, MAHNUNG, SKONTO, KTMAIL, REMAIL, LASTCHANGEID, SUCHCODE, VERRECHNUNGSART, MANDATID, SALDO, AUFTRAGSREFERENZ, EMAILSYNTAX, STEUERNR, ERECHNUNG)
							VALUES (
							@NUMMER, @ID, @PERSON, @ZAHLUNGSART, @AKONTO, @RECHTEXT, @FORMULARART, @DETAILLIERT, @BANK, @MAHNTYP, @RABATT, @VERZUGSZINSEN, @MAHNSPESEN, @DRUCKRECHNUNG, @UIDNR, @MAHNUNG, @SKONTO, @KTMAIL, @REMAIL, @LASTCHANGEID, @SUCHCODE, @VERRECHNUNGSART, @MANDATID, @SALDO, @AUFTRAGSREFERENZ, @EMAILSYNTAX, @STEUERNR, @ERECHNUNG)",
                SqlUpdate = @"UPDATE KUNDE SET
							NUMMER=@Nummer, ID=@Id, PERSON=@Person, ZAHLUNGSART=@Zahlungsart, AKONTO=@Akonto, RECHTEXT=@Rechtext, FORMULARART=@Formularart, DETAILLIERT=@Detailliert, BANK=@Bank, MAHNTYP=@Mahntyp, RABATT=@Rabatt, VERZUGSZINSEN=@Verzugszinsen, MAHNSPESEN=@Mahnspesen, DRUCKRECHNUNG=@Druckrechnung, UIDNR=@Uidnr, MAHNUNG=@Mahnung, SKONTO=@Skonto, KTMAIL=@Ktmail, REMAIL=@Remail, LASTCHANGEID=@Lastchangeid, SUCHCODE=@Suchcode, VERRECHNUNGSART=@Verrechnungsart, MANDATID=@Mandatid, SALDO=@Saldo, AUFTRAGSREFERENZ=@Auftragsreferenz, EMAILSYNTAX=@Emailsyntax, STEUERNR=@Steuernr, ERECHNUNG=@Erechnung
							WHERE NUMMER=@Nummer",
                SqlDelete = @"DELETE FROM KUNDE WHERE NUMMER=@Nummer",
                AutoGenerateChangeSql = true,
                Parameters = {
                    new SqlParameterData("@Nummer",                 System.Data.DbType.String,     10),
                    new SqlParameterData("@Id",                     System.Data.DbType.Int32),
                    new SqlParameterData("@Person",                 System.Data.DbType.Int32),
                    new SqlParameterData("@Zahlungsart",            System.Data.DbType.String,      1),
                    new SqlParameterData("@Akonto",                 System.Data.DbType.Double),
                    new SqlParameterData("@Rechtext",               System.Data.DbType.String),
                    new SqlParameterData("@Formularart",            System.Data.DbType.Int16),
                    new SqlParameterData("@Detailliert",            System.Data.DbType.String,      1),
                    new SqlParameterData("@Bank",                   System.Data.DbType.Int32),
                    new SqlParameterData("@Mahntyp",                System.Data.DbType.String,      1),
                    new SqlParameterData("@Rabatt",                 System.Data.DbType.Single),
                    new SqlParameterData("@Verzugszinsen",          System.Data.DbType.Single),
                    new SqlParameterData("@Mahnspesen",             System.Data.DbType.Double),
                    new SqlParameterData("@Druckrechnung",          System.Data.DbType.String,      1),
                    new SqlParameterData("@Uidnr",                  System.Data.DbType.String,      15),
                    new SqlParameterData("@Mahnung",                System.Data.DbType.DateTime),
                    new SqlParameterData("@Skonto",                 System.Data.DbType.Single),
                    new SqlParameterData("@Ktmail",                 System.Data.DbType.String,      1),
                    new SqlParameterData("@Remail",                 System.Data.DbType.String,      1),
                    new SqlParameterData("@Lastchangeid",           System.Data.DbType.Int32),
                    new SqlParameterData("@Suchcode",               System.Data.DbType.String,      40),
                    new SqlParameterData("@Verrechnungsart",        System.Data.DbType.Int16),
                    new SqlParameterData("@Mandatid",               System.Data.DbType.Int32),
                    new SqlParameterData("@Saldo",                  System.Data.DbType.Double),
                    new SqlParameterData("@Auftragsreferenz",       System.Data.DbType.String,      40),
                    new SqlParameterData("@Emailsyntax",            System.Data.DbType.String,      255),
                    new SqlParameterData("@Steuernr",               System.Data.DbType.String,      40),
                    new SqlParameterData("@Erechnung",              System.Data.DbType.String,      1)
                },
                ParameterCreated = true
            };
            // Every call returns a new TableDescription filled with new SqlParameterData objects.
            // A caller can edit the SQL or the parameter entries on it without affecting later
            // calls. Types follow the columns: @Nummer is a String of size 10. Akonto, Mahnspesen
            // and Saldo are Double, while Rabatt, Verzugszinsen and Skonto are Single. Mahnung is
            // DateTime, and Zahlungsart, Detailliert, Mahntyp and Erechnung are single-character
            // Strings. @Rechtext is the only String parameter without a size. ParameterCreated is
            // set to true in the same initializer, after Parameters has been filled.
            return t;
        }
    }
}
