/*
 * Builds in-code table definitions for two tables: a column list for the FEUERSTAETTE table and
 * TableDescription wrappers for the Firma table. GetDsTableFeuerstaette fills a DsTable's
 * Properties collection with RecordProperty entries, each giving a column name, an SQL type
 * string, a size and, for most columns, a W$-prefixed string. The Firma methods take the DsTable
 * from GetDsTableFirma and set it as a TableDescription's SqlGenerator. They either use it
 * directly or first pass it through TableFactoryLegacy.ConvertTable with a DbInfo.
 * GetTableFirmaFix instead converts the whole TableDescription built by the parameterless
 * GetTableFirma, and none of these methods keeps fields of its own between calls.
 */
using MeldaVex.DBConnection;
using QuaneNo.Base.TablesEnhanced;

namespace QuaneNo.Base
{
    public partial class TableFactory
    {

        /// <summary>
        /// Returns a new DsTable named FEUERSTAETTE on every call, so a caller may change the
        /// returned column list without touching what later callers get; it takes no DbInfo and
        /// applies no TableFactoryLegacy.ConvertTable step itself. Entries pass three, four, six or
        /// seven positional arguments. OBJEKT and BEZEICHNUNG add true,false, while ID,
        /// EIGENPRUEFUNG, VBFIXVERLEGT and ALTANLAGE add false,false. SORTFEUER, BRENNWERT and
        /// AGGREGATSZUSTAND are the only seven-argument entries, with size 0, an empty fourth
        /// string and false,true,true. Because RecordProperty receives all of these by position, an
        /// edited entry must keep each value in its slot.
        /// </summary>
        public static DsTable GetDsTableFeuerstaette()
        {
            // The collection initializer calls Add once per entry in the order written, so the
            // Properties collection ends up in exactly this column order. The type strings use SQL
            // type names such as varchar, integer, smallint, numeric, char, timestamp and the text
            // blob form "blob sub_type 1". For char and varchar the size is the declared length,
            // for example 10 for OBJEKT, 255 for TYPBEZEICHNUNG and HDBERRMESS, and 2 for
            // BRENNSTOFFTYP. For the rest the size follows the type: 4 for integer and numeric, 2
            // for smallint, 8 for timestamp, and int.MaxValue for the three blob columns NOTIZ,
            // RUECKBRANDSICH and STRINGFELD. The fourth string is left out for columns such as
            // LUFTZUFUHR, ANLAGENNUMMER, KOORDINATEN1 to KOORDINATEN3 and AGWRLFDNR through
            // AGWRLAGE.
            return new DsTable("FEUERSTAETTE")
            {
                Properties =
                {
                    new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", true, false),
                    new RecordProperty("BEZEICHNUNG", "varchar", 10, "W$SHORTNAME", true, false),
                    new RecordProperty("ID", "integer", 4, "W$ID", false, false),
                    new RecordProperty("INSTALLATIONSFIRMA", "integer", 4, "W$REFID"),
                    new RecordProperty("TYPBEZEICHNUNG", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("RAUCHFANG", "varchar", 10, "W$SHORTNAME_N"),
                    new RecordProperty("PARTEIID", "integer", 4, "W$REFID"),
                    new RecordProperty("BETRIEB", "smallint", 2, "W$SHORTNUM_N"),
                    new RecordProperty("NOTIZ", "blob sub_type 1", int.MaxValue),
                    new RecordProperty("W_BAUJAHR", "smallint", 2, "W$JAHR_N"),
                    new RecordProperty("RUECKBRANDSICH", "blob sub_type 1", int.MaxValue),
                    new RecordProperty("WASSERGEHALT", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("LUFTQUERSCHNITT", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("GERAETETYP", "varchar", 10, "W$SHORTNAME_N"),
                    new RecordProperty("V_BAUJAHR", "smallint", 2, "W$JAHR_N"),
                    new RecordProperty("V_DURCHSATZ", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("T_NUMMER", "varchar", 255, "W$TEXTLARGE"),
                    new RecordProperty("T_BAUJAHR", "smallint", 2, "W$JAHR_N"),
                    new RecordProperty("T_GEFAESSE", "smallint", 2, "W$SHORTNUM_N"),
                    new RecordProperty("T_VOLUMEN", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("T_TEMPWAECHTER", "char", 1, "W$BOOLX"),
                    new RecordProperty("T_TAGESBEHAELTER", "char", 1, "W$BOOLX"),
                    new RecordProperty("VB_INNENLICHTE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("VB_ROHRGESAMT", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("VB_ANSCHLUSSHOEHE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("VB_BOGEN", "varchar", 255, "W$TEXTLARGE"),
                    new RecordProperty("T_BEHAELTERART", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("T_LAGERUNG", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("RAUCHGASUEBERW", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("W_LAGE", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BESCHICKUNG", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("LUFTZUFUHR", "char", 4),
                    new RecordProperty("WARMWASSER", "char", 1, "W$BOOLX"),
                    new RecordProperty("HEIZUNG", "char", 1, "W$BOOLX"),
                    new RecordProperty("VB_WAERMEDAEMMUNG", "char", 1, "W$BOOLX"),
                    new RecordProperty("VB_PRUEFOEFFNUNG", "char", 1, "W$BOOLX"),
                    new RecordProperty("VB_WAERMEERF", "char", 1, "W$BOOLX"),
                    new RecordProperty("VB_PRUEFERF", "char", 1, "W$BOOLX"),
                    new RecordProperty("ABSPERR", "char", 1, "W$BOOLX"),
                    new RecordProperty("V_TYPE", "varchar", 40, "W$TEXT40"),
                    new RecordProperty("W_TYPE", "varchar", 40, "W$TEXT40"),
                    new RecordProperty("W_BAUART", "varchar", 10, "W$SHORTNAME_N"),
                    new RecordProperty("NENNLEISTUNG_MIN", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("NENNLEISTUNG_MAX", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("NENNBELASTUNG_MIN", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("NENNBELASTUNG_MAX", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("DIMENSIONIERUNG", "varchar", 10, "W$SHORTNAME_N"),
                    new RecordProperty("AUFSTELLUNG", "varchar", 10, "W$SHORTNAME_N"),
                    new RecordProperty("LASTAUSGLEICH", "char", 1, "W$BOOLX"),
                    new RecordProperty("V_DUESENGROESSE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("V_DUESENWINKEL", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("WAERMEDAEMMUNG", "char", 1),
                    new RecordProperty("WAERMESANIERT", "char", 1),
                    new RecordProperty("REGELUNG_AUTO", "char", 1),
                    new RecordProperty("KONDENSATABLAUF", "char", 1, "W$BOOLX"),
                    new RecordProperty("REGELUNG_MAN", "char", 1, "W$BOOLX"),
                    new RecordProperty("TEMPERATURGEFUEHRT", "char", 1, "W$BOOLX"),
                    new RecordProperty("SOMMERWASSER", "char", 1, "W$BOOLX"),
                    new RecordProperty("PRUEFBAR", "char", 1, "W$BOOLX"),
                    new RecordProperty("PRUEFPFLICHT", "char", 1, "W$BOOLX"),
                    new RecordProperty("BESCHICKUNGSART", "char", 1),
                    new RecordProperty("ABZUG", "char", 1),
                    new RecordProperty("LUFTVERBUND", "varchar", 10, "W$SHORTNAME_N"),
                    new RecordProperty("VB_EINBAUTEN", "varchar", 255, "W$TEXTLARGE"),
                    new RecordProperty("RAUMGROESSE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("LETZTEPRUEFUNG", "timestamp", 8, "W$DATUM"),
                    new RecordProperty("NAECHSTEPRUEFUNG", "timestamp", 8, "W$DATUM"),
                    new RecordProperty("BRENNSTOFF", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("KESSELART", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BRENNERART", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI1", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI2", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI3", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI4", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI5", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI6", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI7", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI8", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI9", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("ANLAGENNUMMER", "varchar", 15),
                    new RecordProperty("PRUEFINTERVALL", "smallint", 2, "W$SHORTNUM_N"),
                    new RecordProperty("DUESENFABR", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("EIGENPRUEFUNG", "char", 1, "W$BOOL_T", false, false),
                    new RecordProperty("STRAHLUNG", "numeric", 4, "W$PROZENT_N"),
                    new RecordProperty("V_DUESE", "varchar", 40, "W$TEXT40"),
                    new RecordProperty("VB_ABGASSTUTZEN", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("VB_BAUART", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("VB_TYPE", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("VB_BAUSTOFF", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BASISDATUM", "timestamp", 8, "W$DATUM"),
                    new RecordProperty("KOORDINATEN1", "smallint", 2),
                    new RecordProperty("KOORDINATEN2", "smallint", 2),
                    new RecordProperty("KOORDINATEN3", "smallint", 2),
                    new RecordProperty("MESSUNGPERIODISCH", "char", 1, "W$BOOLX"),
                    new RecordProperty("TERMINID", "integer", 4, "W$REFID"),
                    new RecordProperty("KESSELHERSTELLER", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BRENNERHERSTELLER", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("VBFIXVERLEGT", "char", 1, "W$BOOL_F", false, false),
                    new RecordProperty("SORTFEUER", "char", 0, "", false, true, true),
                    new RecordProperty("ALTANLAGE", "char", 1, "W$BOOL_F", false, false),
                    new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID"),
                    new RecordProperty("STRINGFELD", "blob sub_type 1", int.MaxValue),
                    new RecordProperty("OLDID", "integer", 4, "W$REFID"),
                    new RecordProperty("BRENNSTOFFART", "char", 1, "W$BRENNSTOFFART"),
                    new RecordProperty("BRENNSTOFFTYP", "char", 2, "W$KENNUNG"),
                    new RecordProperty("BRENNERTYP", "char", 1, "W$BRENNERTYP"),
                    new RecordProperty("CEZEICHEN", "varchar", 40, "W$TEXT40"),
                    new RecordProperty("HERSTELLERNR", "varchar", 40, "W$TEXT40"),
                    new RecordProperty("BRENNWERT", "char", 0, "", false, true, true),
                    new RecordProperty("AGGREGATSZUSTAND", "char", 0, "", false, true, true),
                    new RecordProperty("PRUEFERNAME", "varchar", 40, "W$TEXT40"),
                    new RecordProperty("FAV", "char", 1, "W$BOOLX"),
                    new RecordProperty("B01", "char", 1, "W$CHAR"),
                    new RecordProperty("B02", "char", 1, "W$CHAR"),
                    new RecordProperty("B03", "char", 1, "W$CHAR"),
                    new RecordProperty("B04", "char", 1, "W$CHAR"),
                    new RecordProperty("B05", "char", 1, "W$CHAR"),
                    new RecordProperty("B06", "char", 1, "W$CHAR"),
                    new RecordProperty("B07", "char", 1, "W$CHAR"),
                    new RecordProperty("B08", "char", 1, "W$CHAR"),
                    new RecordProperty("B09", "char", 1, "W$CHAR"),
                    new RecordProperty("B10", "char", 1, "W$CHAR"),
                    new RecordProperty("B11", "char", 1, "W$CHAR"),
                    new RecordProperty("B12", "char", 1, "W$CHAR"),
                    new RecordProperty("B13", "char", 1, "W$CHAR"),
                    new RecordProperty("B14", "char", 1, "W$CHAR"),
                    new RecordProperty("B15", "char", 1, "W$CHAR"),
                    new RecordProperty("Z01", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z02", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z03", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z04", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z05", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z06", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z07", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z08", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z09", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z10", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z11", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z12", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z13", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z14", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("Z15", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("FREI10", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI11", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI12", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI13", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI14", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI15", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI16", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI17", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI18", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI19", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FREI20", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BEZ1", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BEZ2", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("BEZ3", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("AENDERUNGID", "integer", 4, "W$REFID"),
                    new RecordProperty("RRDURCHMESSER", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("RRLAENGE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("VBFEUCHTEEMPF", "char", 1, "W$CHAR"),
                    new RecordProperty("VBDRUCKKLASSE", "char", 2, "W$KENNUNG"),
                    new RecordProperty("T_BAUSTOFF", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("AW_BEZEICHNUNG", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("AW_BAUSTOFF", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("AW_GROESSE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("LT_BEZEICHNUNG", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("LT_BAUSTOFF", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FD_BEZEICHNUNG", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("FD_FABRIKAT", "varchar", 255, "W$EINGABE"),
                    new RecordProperty("ANLAGENSTATUS", "char", 1, "W$CHAR"),
                    new RecordProperty("ANLNR", "varchar", 20, "W$TEXT20"),
                    new RecordProperty("HDBDATUM", "timestamp", 8, "W$DATUM"),
                    new RecordProperty("HDBSTATUS", "char", 1, "W$HDBSTATUS"),
                    new RecordProperty("HDBERRMESS", "char", 255, "W$ERRMESS"),
                    new RecordProperty("VB_ROHRLAENGEWAAGRECHT", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("VERBRENNUNGSLUFT", "varchar", 255, "W$TEXTLARGE"),
                    new RecordProperty("KESAHERSTELLERID", "integer", 4, "W$REFID"),
                    new RecordProperty("KESATYPID", "integer", 4, "W$REFID"),
                    new RecordProperty("STOCKWERK", "smallint", 2),
                    new RecordProperty("HDBBETRIEB", "varchar", 3),
                    new RecordProperty("GWZ1", "integer", 4, "W$GWZ1"),
                    new RecordProperty("GWZ2", "integer", 4, "W$GWZ2"),
                    new RecordProperty("GWZ3", "integer", 4, "W$GWZ3"),
                    new RecordProperty("OBJEKTKZ", "smallint", 2, "W$SHORTNUM_N"),
                    new RecordProperty("EIGENTUEMERID", "integer", 4, "W$REFID"),
                    new RecordProperty("AGWRLFDNR", "varchar", 5),
                    new RecordProperty("AGWRTUER", "varchar", 20),
                    new RecordProperty("AGWRTOP", "varchar", 20),
                    new RecordProperty("AGWRSTOCK", "varchar", 3),
                    new RecordProperty("AGWRLAGE", "varchar", 40),
                    new RecordProperty("AGWRNUTZUNGSART", "varchar", 255, "W$TEXTLARGE"),
                    new RecordProperty("AGWRNUTZFLAECHE", "numeric", 4, "W$KOMMA"),
                    new RecordProperty("STOCKWERKID", "integer", 4, "W$REFID")
                }
            };            
        }

        /// <summary>
        /// Builds the Firma description for a given database version. The DsTable from
        /// GetDsTableFirma is first passed with dbVersion through TableFactoryLegacy.ConvertTable,
        /// and the converted result becomes the SqlGenerator. Use this overload when a DbInfo is at
        /// hand and that conversion should be applied; the parameterless GetTableFirma skips the
        /// step and keeps the DsTable unchanged.
        /// </summary>
        public static TableDescription GetTableFirma(DbInfo dbVersion)
        {
            
            // The name is passed as written, "Firma" in mixed case, whereas the FEUERSTAETTE
            // DsTable above uses upper case. AutoGenerateChangeSql is set to true just as in the
            // parameterless overload, so the two overloads differ only in the value given to
            // SqlGenerator.
            return new TableDescription("Firma")
            {
                SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableFirma()),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Builds the Firma description without any version conversion: the DsTable from
        /// GetDsTableFirma is assigned to SqlGenerator as it is. This compiles only because a
        /// DsTable can be assigned to the SqlGenerator property, the same property that in the
        /// overload above receives the result of ConvertTable. It is also the starting point for
        /// GetTableFirmaFix, which converts this description afterwards.
        /// </summary>
        public static TableDescription GetTableFirma()
        {

            // Same name and AutoGenerateChangeSql value as GetTableFirma(DbInfo). Switching a
            // caller between the two overloads therefore only changes whether
            // TableFactoryLegacy.ConvertTable has been applied to the DsTable before it is stored.
            return new TableDescription("Firma")
            {
                SqlGenerator = GetDsTableFirma(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Returns a Firma description converted as a whole, rather than converting only the
        /// DsTable as GetTableFirma(DbInfo) does. It first builds a fresh unconverted description
        /// through GetTableFirma(). It then hands that entire TableDescription, together with
        /// dbVersion, to TableFactoryLegacy.ConvertTable and returns whatever comes back.
        /// </summary>
        public static TableDescription GetTableFirmaFix(DbInfo dbVersion)
        {
            // ConvertTable is called here with a TableDescription instead of a DsTable, and its
            // result is returned as a TableDescription, so TableFactoryLegacy must offer a
            // ConvertTable form that accepts this argument type and yields that return type.
            // Whether the converted result keeps the Firma name and the AutoGenerateChangeSql
            // value set in GetTableFirma() is decided inside ConvertTable, not in this method, so
            // a change there can alter what callers of GetTableFirmaFix receive.
            return TableFactoryLegacy.ConvertTable(dbVersion, GetTableFirma());
        }


    }
}
