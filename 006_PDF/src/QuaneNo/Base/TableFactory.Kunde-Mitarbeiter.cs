/*
 * Describes the columns of several database tables and wraps them in TableDescription objects.
 * Each column list is a DsTable of RecordProperty entries, each giving a name, an SQL type, a
 * size, a W$ domain name, three flags and a trailing null. Most tables get four builders. Two
 * store the DsTable as SqlGenerator, either as built or after TableFactoryLegacy.ConvertTable
 * adapts it to a DbInfo. A "Fix" pair either carries literal SELECT, INSERT, UPDATE and DELETE
 * text with typed parameters, or converts the generator-based description. The builders keep no
 * fields, and each call constructs its own DsTable or TableDescription before any conversion.
 */
using System.Data;
using QuaneNo.Base.TablesEnhanced;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public partial class TableFactory
    {
        #region DsTable

        /// <summary>
        /// Builds the KUNDE column list on its own, with no TableDescription builder beside it.
        /// NUMMER, a varchar(10) in the W$OBJNR domain, is the only column with the first flag set,
        /// whereas the tables below set that flag on ID. Here ID and PERSON are ordinary integer
        /// columns in the W$ID domain.
        /// </summary>
        public static DsTable GetDsTableKunde()
        {
            // The size argument is the storage width for numeric types (integer 4, smallint 2,
            // decimal 8, numeric 4, timestamp 8) and the character length for char and varchar.
            // RECHTEXT is a Firebird-style text blob ("blob sub_type 1"), which has no declared
            // length, so its size is int.MaxValue.
            return new DsTable("KUNDE")
            {
                Properties =
                {
                    new RecordProperty("NUMMER", "varchar", 10, "W$OBJNR", true, false, false, null),
                    new RecordProperty("ID", "integer", 4, "W$ID", false, false, false, null),
                    new RecordProperty("PERSON", "integer", 4, "W$ID", false, false, false, null),
                    new RecordProperty("ZAHLUNGSART", "char", 1, "W$ZAHLUNGSART", false, false, false, null),
                    new RecordProperty("AKONTO", "decimal", 8, "W$CURRENCY_N", false, true, false, null),
                    new RecordProperty("RECHTEXT", "blob sub_type 1", int.MaxValue, "", false, true, false, null),
                    new RecordProperty("FORMULARART", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("DETAILLIERT", "char", 1, "W$BOOL_T", false, false, false, null),
                    new RecordProperty("BANK", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("MAHNTYP", "char", 1, "W$MAHNTYP", false, false, false, null),
                    new RecordProperty("RABATT", "numeric", 4, "W$PROZENT_N", false, true, false, null),
                    new RecordProperty("VERZUGSZINSEN", "numeric", 4, "W$PROZENT_N", false, true, false, null),
                    new RecordProperty("MAHNSPESEN", "decimal", 8, "W$CURRENCY_N", false, true, false, null),
                    new RecordProperty("DRUCKRECHNUNG", "char", 1, "W$BOOL_T", false, false, false, null),
                    new RecordProperty("UIDNR", "varchar", 15, "W$UIDNR", false, true, false, null),
                    new RecordProperty("MAHNUNG", "timestamp", 8, "W$DATUM", false, true, false, null),
                    new RecordProperty("SKONTO", "numeric", 4, "W$PROZENT_N", false, true, false, null),
                    new RecordProperty("KTMAIL", "char", 1, "W$BOOL_F", false, false, false, null),
                    new RecordProperty("REMAIL", "char", 1, "W$BOOL_F", false, false, false, null),
                    new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("SUCHCODE", "varchar", 40, "W$TEXT40", false, true, false, null),
                    new RecordProperty("VERRECHNUNGSART", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("MANDATID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("SALDO", "decimal", 8, "W$CURRENCY", false, false, false, null),
                    new RecordProperty("AUFTRAGSREFERENZ", "varchar", 40, "W$TEXT40", false, true, false, null),
                    new RecordProperty("EMAILSYNTAX", "varchar", 255, "", false, true, false, null),
                    new RecordProperty("STEUERNR", "varchar", 40, "W$TEXT40", false, true, false, null),
                    new RecordProperty("ERECHNUNG", "char", 1, "W$BOOL_F", false, false, false, null),
                }
            };
        }

        /// <summary>
        /// Converts the MANGEL column list for the given database and stores the result as
        /// SqlGenerator. This uses the DsTable overload of TableFactoryLegacy.ConvertTable. No
        /// SqlSelect or other literal SQL is set on this description.
        /// </summary>
        public static TableDescription GetTableMangel(DbInfo dbVersion)
        {
            // All four Mangel builders pass the same mixed-case name "Mangel", whichever form of
            // SQL they carry, while the DsTable itself is named "MANGEL".
            return new TableDescription("Mangel")
            {
                SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableMangel()),AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Same as the DbInfo overload but without conversion: the freshly built DsTable becomes
        /// SqlGenerator exactly as GetDsTableMangel returns it.
        /// </summary>
        public static TableDescription GetTableMangel()
        {
            return new TableDescription("Mangel")
            {
                SqlGenerator = GetDsTableMangel(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Despite its name, this converts the generator-based description from GetTableMangel(),
        /// not the literal SQL of the parameterless GetTableMangelFix. It uses the TableDescription
        /// overload of ConvertTable.
        /// </summary>
        public static TableDescription GetTableMangelFix(DbInfo dbVersion)
        {
            // The caller receives whatever ConvertTable returns; no property is set on it here.
            return TableFactoryLegacy.ConvertTable(dbVersion, GetTableMangel());
        }

        /// <summary>
        /// Hand-written SQL for MANGEL. The SELECT and INSERT column lists, the UPDATE SET list and
        /// the Parameters list all follow the 21-column order of GetDsTableMangel, with ID first
        /// and STATUS last. Adding or removing a column means changing all four lists and the
        /// DsTable, or the variants drift apart.
        /// </summary>
        public static TableDescription GetTableMangelFix()
        {
            // UPDATE and DELETE find the row by ID. UPDATE also assigns ID=@Id, which under that
            // WHERE clause writes back the value it matched. Parameter types mirror the column
            // types: integer to Int32, smallint to Int16, timestamp to DateTime, and varchar or
            // char to String with their length (OBJEKT and NUMMER 10, the one-character flags 1).
            // The text blobs ZUSATZ, TEXT and STRINGFELD become String without a length.
            return new TableDescription("Mangel") {SqlSelect = "SELECT ID, DATENSATZ, OBJEKT, ERSTELLDATUM, WARNDATUM, BEHEBUNGSDATUM, BEANSTANDUNG, TABELLE, ZUSATZ, NUMMER, TEXT, LEBENSGEFAHR, TERMINID, PARTEIID, LASTCHANGEID, STRINGFELD, LFDNR, MANGELID, ERLEDIGTID, ERFASSUNG, STATUS\r\n\t\t\t\t\t\t\tFROM MANGEL",SqlInsert = "INSERT INTO MANGEL (\r\n\t\t\t\t\t\t\tID, DATENSATZ, OBJEKT, ERSTELLDATUM, WARNDATUM, BEHEBUNGSDATUM, BEANSTANDUNG, TABELLE, ZUSATZ, NUMMER, TEXT, LEBENSGEFAHR, TERMINID, PARTEIID, LASTCHANGEID, STRINGFELD, LFDNR, MANGELID, ERLEDIGTID, ERFASSUNG, STATUS)\r\n\t\t\t\t\t\t\tVALUES (\r\n\t\t\t\t\t\t\t@ID, @DATENSATZ, @OBJEKT, @ERSTELLDATUM, @WARNDATUM, @BEHEBUNGSDATUM, @BEANSTANDUNG, @TABELLE, @ZUSATZ, @NUMMER, @TEXT, @LEBENSGEFAHR, @TERMINID, @PARTEIID, @LASTCHANGEID, @STRINGFELD, @LFDNR, @MANGELID, @ERLEDIGTID, @ERFASSUNG, @STATUS)",SqlUpdate = "UPDATE MANGEL SET\r\n\t\t\t\t\t\t\tID=@Id, DATENSATZ=@Datensatz, OBJEKT=@Objekt, ERSTELLDATUM=@Erstelldatum, WARNDATUM=@Warndatum, BEHEBUNGSDATUM=@Behebungsdatum, BEANSTANDUNG=@Beanstandung, TABELLE=@Tabelle, ZUSATZ=@Zusatz, NUMMER=@Nummer, TEXT=@Text, LEBENSGEFAHR=@Lebensgefahr, TERMINID=@Terminid, PARTEIID=@Parteiid, LASTCHANGEID=@Lastchangeid, STRINGFELD=@Stringfeld, LFDNR=@Lfdnr, MANGELID=@Mangelid, ERLEDIGTID=@Erledigtid, ERFASSUNG=@Erfassung, STATUS=@Status\r\n\t\t\t\t\t\t\tWHERE ID=@Id",SqlDelete = "DELETE FROM MANGEL WHERE ID=@Id",AutoGenerateChangeSql = true,Parameters = {new SqlParameterData("@Id", DbType.Int32),new SqlParameterData("@Datensatz", DbType.Int32),new SqlParameterData("@Objekt", DbType.String, 10),new SqlParameterData("@Erstelldatum", DbType.DateTime),new SqlParameterData("@Warndatum", DbType.DateTime),new SqlParameterData("@Behebungsdatum", DbType.DateTime),new SqlParameterData("@Beanstandung", DbType.String, 1),new SqlParameterData("@Tabelle", DbType.Int32),new SqlParameterData("@Zusatz", DbType.String),new SqlParameterData("@Nummer", DbType.String, 10),new SqlParameterData("@Text", DbType.String),new SqlParameterData("@Lebensgefahr", DbType.String, 1),new SqlParameterData("@Terminid", DbType.Int32),new SqlParameterData("@Parteiid", DbType.Int32),new SqlParameterData("@Lastchangeid", DbType.Int32),new SqlParameterData("@Stringfeld", DbType.String),new SqlParameterData("@Lfdnr", DbType.Int16),new SqlParameterData("@Mangelid", DbType.Int32),new SqlParameterData("@Erledigtid", DbType.Int32),new SqlParameterData("@Erfassung", DbType.Int16),new SqlParameterData("@Status", DbType.Int16),},ParameterCreated = true};
        }

        /// <summary>
        /// MANGEL columns, in the order the Fix SQL repeats. ID is the only column with the first
        /// flag set. ERSTELLDATUM uses domain W$DATUM_NOW, while WARNDATUM and BEHEBUNGSDATUM use
        /// W$DATUM. OBJEKT and NUMMER are both varchar(10) in W$OBJNR.
        /// </summary>
        public static DsTable GetDsTableMangel()
        {
            // The upper-case DsTable name matches the table named in the literal SQL of
            // GetTableMangelFix, not the mixed-case TableDescription name.
            return new DsTable("MANGEL")
            {
                Properties =
                {
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null), 
					new RecordProperty("DATENSATZ", "integer", 4, "W$ID", false, false, false, null), 
					new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", false, false, false, null), 
					new RecordProperty("ERSTELLDATUM", "timestamp", 8, "W$DATUM_NOW", false, false, false, null), 
					new RecordProperty("WARNDATUM", "timestamp", 8, "W$DATUM", false, true, false, null), 
					new RecordProperty("BEHEBUNGSDATUM", "timestamp", 8, "W$DATUM", false, true, false, null), 
					new RecordProperty("BEANSTANDUNG", "char", 1, "W$BOOL_T", false, false, false, null), 
					new RecordProperty("TABELLE", "integer", 4, "W$FIXWERT", false, false, false, null), 
					new RecordProperty("ZUSATZ", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("NUMMER", "varchar", 10, "W$OBJNR", false, false, false, null), 
					new RecordProperty("TEXT", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("LEBENSGEFAHR", "char", 1, "W$BOOL_F", false, false, false, null), 
					new RecordProperty("TERMINID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("STRINGFELD", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("LFDNR", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("MANGELID", "integer", 4, "W$ID", false, false, false, null), 
					new RecordProperty("ERLEDIGTID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("ERFASSUNG", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("STATUS", "smallint", 2, "", false, true, false, null),
                }
            };
        }

        /// <summary>
        /// Mangelinhalt counterpart of GetTableMangel(DbInfo): converts the MANGELINHALT columns
        /// for the given DbInfo through the DsTable overload of ConvertTable and stores the result
        /// as SqlGenerator.
        /// </summary>
        public static TableDescription GetTableMangelinhalt(DbInfo dbVersion)
        {
            return new TableDescription("Mangelinhalt")
            {
                SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableMangelinhalt()),AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Unconverted variant: the DsTable from GetDsTableMangelinhalt becomes SqlGenerator as
        /// built.
        /// </summary>
        public static TableDescription GetTableMangelinhalt()
        {
            return new TableDescription("Mangelinhalt")
            {
                SqlGenerator = GetDsTableMangelinhalt(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Converts GetTableMangelinhalt(), the generator-based description, rather than the
        /// literal SQL of the parameterless Fix builder, and returns the converted object
        /// unchanged.
        /// </summary>
        public static TableDescription GetTableMangelinhaltFix(DbInfo dbVersion)
        {
            return TableFactoryLegacy.ConvertTable(dbVersion, GetTableMangelinhalt());
        }

        /// <summary>
        /// Literal SQL for MANGELINHALT over 21 columns in the DsTable's order. ID sits eleventh,
        /// after GESETZ, yet UPDATE and DELETE still locate the row by ID, and UPDATE rewrites ID
        /// with the value it matched on.
        /// </summary>
        public static TableDescription GetTableMangelinhaltFix()
        {
            // Lengths on String parameters copy the varchar and char sizes from
            // GetDsTableMangelinhalt: NUMMER, SORTNR and ZUORDNUNG 10, TITEL and KATEGORIE 255,
            // TEXTCHKLISTE 1024, FILTERCHKLISTE 20, and 1 for each char flag. INHALT, VORSCHLAG
            // and GESETZ are text blobs and get no length. GRUPPE and FRIST, as smallint, map to
            // Int16.
            return new TableDescription("Mangelinhalt") {SqlSelect = "SELECT NUMMER, TITEL, INHALT, VORSCHLAG, GRUPPE, FRIST, FEUERBESCHAU, LASTCHANGEID, SORTNR, GESETZ, ID, MOBILE, KATALOGID, BEFUND, KATEGORIE, HINWEIS, ZUORDNUNG, TEXTCHKLISTE, FILTERCHKLISTE, SORTIERUNG, AKTIV\r\n\t\t\t\t\t\t\tFROM MANGELINHALT",SqlInsert = "INSERT INTO MANGELINHALT (\r\n\t\t\t\t\t\t\tNUMMER, TITEL, INHALT, VORSCHLAG, GRUPPE, FRIST, FEUERBESCHAU, LASTCHANGEID, SORTNR, GESETZ, ID, MOBILE, KATALOGID, BEFUND, KATEGORIE, HINWEIS, ZUORDNUNG, TEXTCHKLISTE, FILTERCHKLISTE, SORTIERUNG, AKTIV)\r\n\t\t\t\t\t\t\tVALUES (\r\n\t\t\t\t\t\t\t@NUMMER, @TITEL, @INHALT, @VORSCHLAG, @GRUPPE, @FRIST, @FEUERBESCHAU, @LASTCHANGEID, @SORTNR, @GESETZ, @ID, @MOBILE, @KATALOGID, @BEFUND, @KATEGORIE, @HINWEIS, @ZUORDNUNG, @TEXTCHKLISTE, @FILTERCHKLISTE, @SORTIERUNG, @AKTIV)",SqlUpdate = "UPDATE MANGELINHALT SET\r\n\t\t\t\t\t\t\tNUMMER=@Nummer, TITEL=@Titel, INHALT=@Inhalt, VORSCHLAG=@Vorschlag, GRUPPE=@Gruppe, FRIST=@Frist, FEUERBESCHAU=@Feuerbeschau, LASTCHANGEID=@Lastchangeid, SORTNR=@Sortnr, GESETZ=@Gesetz, ID=@Id, MOBILE=@Mobile, KATALOGID=@Katalogid, BEFUND=@Befund, KATEGORIE=@Kategorie, HINWEIS=@Hinweis, ZUORDNUNG=@Zuordnung, TEXTCHKLISTE=@Textchkliste, FILTERCHKLISTE=@Filterchkliste, SORTIERUNG=@Sortierung, AKTIV=@Aktiv\r\n\t\t\t\t\t\t\tWHERE ID=@Id",SqlDelete = "DELETE FROM MANGELINHALT WHERE ID=@Id",AutoGenerateChangeSql = true,Parameters = {new SqlParameterData("@Nummer", DbType.String, 10),new SqlParameterData("@Titel", DbType.String, 255),new SqlParameterData("@Inhalt", DbType.String),new SqlParameterData("@Vorschlag", DbType.String),new SqlParameterData("@Gruppe", DbType.Int16),new SqlParameterData("@Frist", DbType.Int16),new SqlParameterData("@Feuerbeschau", DbType.String, 1),new SqlParameterData("@Lastchangeid", DbType.Int32),new SqlParameterData("@Sortnr", DbType.String, 10),new SqlParameterData("@Gesetz", DbType.String),new SqlParameterData("@Id", DbType.Int32),new SqlParameterData("@Mobile", DbType.String, 1),new SqlParameterData("@Katalogid", DbType.Int32),new SqlParameterData("@Befund", DbType.String, 1),new SqlParameterData("@Kategorie", DbType.String, 255),new SqlParameterData("@Hinweis", DbType.String, 1),new SqlParameterData("@Zuordnung", DbType.String, 10),new SqlParameterData("@Textchkliste", DbType.String, 1024),new SqlParameterData("@Filterchkliste", DbType.String, 20),new SqlParameterData("@Sortierung", DbType.Int32),new SqlParameterData("@Aktiv", DbType.String, 1),},ParameterCreated = true};
        }

        /// <summary>
        /// MANGELINHALT columns. The flagged column ID is declared in the middle of the list and
        /// uses domain W$INTEGER instead of W$ID. NUMMER is not flagged here, although it shares
        /// W$OBJNR with the flagged KUNDE.NUMMER.
        /// </summary>
        public static DsTable GetDsTableMangelinhalt()
        {
            // Each property's position is the order the Fix SQL and its Parameters repeat, so a
            // property inserted here must be inserted at the same place there.
            return new DsTable("MANGELINHALT")
            {
                Properties =
                {
					new RecordProperty("NUMMER", "varchar", 10, "W$OBJNR", false, false, false, null), 
					new RecordProperty("TITEL", "varchar", 255, "W$TEXTLARGE", false, true, false, null), 
					new RecordProperty("INHALT", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("VORSCHLAG", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("GRUPPE", "smallint", 2, "W$SHORTNUM", false, false, false, null), 
					new RecordProperty("FRIST", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("FEUERBESCHAU", "char", 1, "W$BOOL_F", false, false, false, null), 
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("SORTNR", "varchar", 10, "W$OBJNR_N", false, true, false, null), 
					new RecordProperty("GESETZ", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("ID", "integer", 4, "W$INTEGER", true, false, false, null),
					new RecordProperty("MOBILE", "char", 1, "W$BOOL_T", false, false, false, null),
					new RecordProperty("KATALOGID", "integer", 4, "W$ID", false, false, false, null),
					new RecordProperty("BEFUND", "char", 1, "W$BOOL_T", false, false, false, null),
					new RecordProperty("KATEGORIE", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
					new RecordProperty("HINWEIS", "char", 1, "W$BOOL_F", false, false, false, null),
					new RecordProperty("ZUORDNUNG", "varchar", 10, "W$SHORTNAME_N", false, true, false, null),
					new RecordProperty("TEXTCHKLISTE", "varchar", 1024, "", false, true, false, null),
					new RecordProperty("FILTERCHKLISTE", "varchar", 20, "", false, true, false, null),
					new RecordProperty("SORTIERUNG", "integer", 4, "", false, true, false, null),
					new RecordProperty("AKTIV", "char", 1, "W$BOOL_T", false, false, false, null),
                }
            };
        }

        /// <summary>
        /// Converts the MESSGERAET column list for the given DbInfo and stores it as SqlGenerator,
        /// the same way the other DbInfo overloads do.
        /// </summary>
        public static TableDescription GetTableMessgeraet(DbInfo dbVersion)
        {
            return new TableDescription("Messgeraet")
            {
                SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableMessgeraet()),AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Unconverted generator form for Messgeraet: the DsTable is stored exactly as
        /// GetDsTableMessgeraet builds it.
        /// </summary>
        public static TableDescription GetTableMessgeraet()
        {
            return new TableDescription("Messgeraet")
            {
                SqlGenerator = GetDsTableMessgeraet(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Converts the generator-based description from GetTableMessgeraet(), not the literal SQL
        /// of the parameterless Fix builder below.
        /// </summary>
        public static TableDescription GetTableMessgeraetFix(DbInfo dbVersion)
        {
            return TableFactoryLegacy.ConvertTable(dbVersion, GetTableMessgeraet());
        }

        /// <summary>
        /// Literal SQL for MESSGERAET over its 12 columns in DsTable order, with ID first. UPDATE
        /// and DELETE locate the row by ID.
        /// </summary>
        public static TableDescription GetTableMessgeraetFix()
        {
            // ZWECK and NAME bind as String(40); PRUEFSTELLE, TYPE and SERNO as String(255). The
            // text blob KONSTANTEN binds as String without a length, PRUEFER and LASTCHANGEID as
            // Int32, NR as Int16, and PRUEFDATUM as DateTime. Each length equals the varchar size
            // in GetDsTableMessgeraet, so change the two together.
            return new TableDescription("Messgeraet") {SqlSelect = "SELECT ID, ZWECK, NAME, PRUEFSTELLE, PRUEFDATUM, PRUEFER, LASTCHANGEID, KONSTANTEN, NR, AKTIV, TYPE, SERNO\r\n\t\t\t\t\t\t\tFROM MESSGERAET",SqlInsert = "INSERT INTO MESSGERAET (\r\n\t\t\t\t\t\t\tID, ZWECK, NAME, PRUEFSTELLE, PRUEFDATUM, PRUEFER, LASTCHANGEID, KONSTANTEN, NR, AKTIV, TYPE, SERNO)\r\n\t\t\t\t\t\t\tVALUES (\r\n\t\t\t\t\t\t\t@ID, @ZWECK, @NAME, @PRUEFSTELLE, @PRUEFDATUM, @PRUEFER, @LASTCHANGEID, @KONSTANTEN, @NR, @AKTIV, @TYPE, @SERNO)",SqlUpdate = "UPDATE MESSGERAET SET\r\n\t\t\t\t\t\t\tID=@Id, ZWECK=@Zweck, NAME=@Name, PRUEFSTELLE=@Pruefstelle, PRUEFDATUM=@Pruefdatum, PRUEFER=@Pruefer, LASTCHANGEID=@Lastchangeid, KONSTANTEN=@Konstanten, NR=@Nr, AKTIV=@Aktiv, TYPE=@Type, SERNO=@Serno\r\n\t\t\t\t\t\t\tWHERE ID=@Id",SqlDelete = "DELETE FROM MESSGERAET WHERE ID=@Id",AutoGenerateChangeSql = true,Parameters = {new SqlParameterData("@Id", DbType.Int32),new SqlParameterData("@Zweck", DbType.String, 40),new SqlParameterData("@Name", DbType.String, 40),new SqlParameterData("@Pruefstelle", DbType.String, 255),new SqlParameterData("@Pruefdatum", DbType.DateTime),new SqlParameterData("@Pruefer", DbType.Int32),new SqlParameterData("@Lastchangeid", DbType.Int32),new SqlParameterData("@Konstanten", DbType.String),new SqlParameterData("@Nr", DbType.Int16),new SqlParameterData("@Aktiv", DbType.String, 1),new SqlParameterData("@Type", DbType.String, 255),new SqlParameterData("@Serno", DbType.String, 255),},ParameterCreated = true};
        }

        /// <summary>
        /// MESSGERAET columns. ID is the only flagged column, and ZWECK and NAME are both
        /// varchar(40) in the W$NAME domain. KONSTANTEN is the one text blob, sized int.MaxValue.
        /// </summary>
        public static DsTable GetDsTableMessgeraet()
        {
            return new DsTable("MESSGERAET")
            {
                Properties =
                {
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null), 
					new RecordProperty("ZWECK", "varchar", 40, "W$NAME", false, false, false, null), 
					new RecordProperty("NAME", "varchar", 40, "W$NAME", false, false, false, null), 
					new RecordProperty("PRUEFSTELLE", "varchar", 255, "W$TEXTLARGE", false, true, false, null), 
					new RecordProperty("PRUEFDATUM", "timestamp", 8, "W$DATUM", false, true, false, null), 
					new RecordProperty("PRUEFER", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("KONSTANTEN", "blob sub_type 1", int.MaxValue, "", false, true, false, null), 
					new RecordProperty("NR", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("AKTIV", "char", 1, "W$BOOL_T", false, false, false, null), 
					new RecordProperty("TYPE", "varchar", 255, "", false, true, false, null), 
					new RecordProperty("SERNO", "varchar", 255, "", false, true, false, null),
                }
            };
        }

        /// <summary>
        /// Mitarbeiter counterpart of the converted generator builders: the column list from
        /// GetDsTableMitarbeiter passes through ConvertTable for the given DbInfo before becoming
        /// SqlGenerator.
        /// </summary>
        public static TableDescription GetTableMitarbeiter(DbInfo dbVersion)
        {
            return new TableDescription("Mitarbeiter")
            {
                SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableMitarbeiter()),AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Unconverted generator form for Mitarbeiter, using the DsTable as built.
        /// </summary>
        public static TableDescription GetTableMitarbeiter()
        {
            return new TableDescription("Mitarbeiter")
            {
                SqlGenerator = GetDsTableMitarbeiter(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// Converts the generator-based Mitarbeiter description, so its SQL does not come from the
        /// literal text of the parameterless Fix builder.
        /// </summary>
        public static TableDescription GetTableMitarbeiterFix(DbInfo dbVersion)
        {
            return TableFactoryLegacy.ConvertTable(dbVersion, GetTableMitarbeiter());
        }

        /// <summary>
        /// Literal SQL for 16 MITARBEITER columns. The SELECT, INSERT, SET and Parameters lists
        /// share one order, starting with BEZEICHNUNG and placing ID ninth. GEHALT binds as Double,
        /// SOZNR and WOCHENSTUNDEN as Int16, GEBDATUM and EINSTELLDATUM as DateTime, and AKTIV as
        /// String(1).
        /// </summary>
        public static TableDescription GetTableMitarbeiterFix()
        {
            // Unlike the other fixed tables, UPDATE and DELETE here find the row by BEZEICHNUNG,
            // MITARBEITER's primary key (as GetDsTableMitarbeiter marks it), not by ID. ID is
            // written like any other column.
            return new TableDescription("Mitarbeiter") {SqlSelect = "SELECT BEZEICHNUNG, PERSON, GEBDATUM, SOZNR, EINSTELLDATUM, ANSTELLUNGSTYP, WOCHENSTUNDEN, GEHALT, ID, PRUEFER, ERLOESKONTO, KASSAKONTO, LASTCHANGEID, FARBE, AKTIV, PERSONHISTORYID\r\n\t\t\t\t\t\t\tFROM MITARBEITER",SqlInsert = "INSERT INTO MITARBEITER (\r\n\t\t\t\t\t\t\tBEZEICHNUNG, PERSON, GEBDATUM, SOZNR, EINSTELLDATUM, ANSTELLUNGSTYP, WOCHENSTUNDEN, GEHALT, ID, PRUEFER, ERLOESKONTO, KASSAKONTO, LASTCHANGEID, FARBE, AKTIV, PERSONHISTORYID)\r\n\t\t\t\t\t\t\tVALUES (\r\n\t\t\t\t\t\t\t@BEZEICHNUNG, @PERSON, @GEBDATUM, @SOZNR, @EINSTELLDATUM, @ANSTELLUNGSTYP, @WOCHENSTUNDEN, @GEHALT, @ID, @PRUEFER, @ERLOESKONTO, @KASSAKONTO, @LASTCHANGEID, @FARBE, @AKTIV, @PERSONHISTORYID)",SqlUpdate = "UPDATE MITARBEITER SET\r\n\t\t\t\t\t\t\tBEZEICHNUNG=@Bezeichnung, PERSON=@Person, GEBDATUM=@Gebdatum, SOZNR=@Soznr, EINSTELLDATUM=@Einstelldatum, ANSTELLUNGSTYP=@Anstellungstyp, WOCHENSTUNDEN=@Wochenstunden, GEHALT=@Gehalt, ID=@Id, PRUEFER=@Pruefer, ERLOESKONTO=@Erloeskonto, KASSAKONTO=@Kassakonto, LASTCHANGEID=@Lastchangeid, FARBE=@Farbe, AKTIV=@Aktiv, PERSONHISTORYID=@Personhistoryid\r\n\t\t\t\t\t\t\tWHERE BEZEICHNUNG=@Bezeichnung",SqlDelete = "DELETE FROM MITARBEITER WHERE BEZEICHNUNG=@Bezeichnung",AutoGenerateChangeSql = true,Parameters = {new SqlParameterData("@Bezeichnung", DbType.String, 1),new SqlParameterData("@Person", DbType.Int32),new SqlParameterData("@Gebdatum", DbType.DateTime),new SqlParameterData("@Soznr", DbType.Int16),new SqlParameterData("@Einstelldatum", DbType.DateTime),new SqlParameterData("@Anstellungstyp", DbType.Int32),new SqlParameterData("@Wochenstunden", DbType.Int16),new SqlParameterData("@Gehalt", DbType.Double),new SqlParameterData("@Id", DbType.Int32),new SqlParameterData("@Pruefer", DbType.Int32),new SqlParameterData("@Erloeskonto", DbType.Int32),new SqlParameterData("@Kassakonto", DbType.Int32),new SqlParameterData("@Lastchangeid", DbType.Int32),new SqlParameterData("@Farbe", DbType.Int32),new SqlParameterData("@Aktiv", DbType.String, 1),new SqlParameterData("@Personhistoryid", DbType.Int32),},ParameterCreated = true};
        }

        #endregion
    }
}
