/*
 * Defines the database layout of the TERMIN, TERMINERLEDIGT and TERMINTYPEN tables, plus accessors
 * for VwLeistung, as column metadata and table descriptions for the data layer. Each GetDsTableX
 * method lists a table's columns as RecordProperty entries. GetTableX() wraps that list unchanged
 * as the SqlGenerator of a TableDescription. GetTableX(DbInfo) first passes the list through
 * TableFactoryLegacy.ConvertTable for the given database version, and GetTableXFix(DbInfo)
 * converts the whole description from GetTableX() instead. The parameterless Fix methods carry
 * hand-written SELECT, INSERT, UPDATE and DELETE text with a typed parameter list. The methods
 * keep no state, and the objects they create with new are built fresh on each call.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Defines the <see cref="TableFactory" />
    /// </summary>
    public partial class TableFactory
    {
        /// <summary>
        /// The GetDsTableTermin
        /// </summary>
        /// <returns>The <see cref="DsTable"/></returns>
        public static DsTable GetDsTableTermin()
        {
            // Column list of TERMIN in declaration order, 31 entries. The fifth constructor
            // argument is true only for ID, and the sixth is false only for ID, DATUM, HK,
            // TERMINTYP, PERIODE and JAHR; keep both as given, since whatever consumes
            // RecordProperty reads them per column. The size argument follows the SQL type:
            // integer 4, smallint 2, timestamp 8, char 1, varchar its declared length (OBJEKT 10,
            // BEZEICHNUNG 255). The text blob columns TEXT and STRINGFELD record 2147483647, which
            // is int.MaxValue. The fourth argument is an empty string for MONAT, TERMINTYP, TEXT,
            // ZEIT, STRINGFELD, REMINDER and RECHSTAT.
            return new DsTable("TERMIN")
            {
                Properties =
                {
                    new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null),
                    new RecordProperty("DATUM", "timestamp", 8, "W$DATUM_NOW", false, false, false, null),
                    new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR_N", false, true, false, null),
                    new RecordProperty("HK", "char", 1, "W$BOOL_F", false, false, false, null),
                    new RecordProperty("MITARBEITER", "char", 1, "W$GESELLE_N", false, true, false, null),
                    new RecordProperty("MONAT", "smallint", 2, "", false, true, false, null),
                    new RecordProperty("STERN", "char", 1, "W$BOOLX", false, true, false, null),
                    new RecordProperty("TERMINTYP", "smallint", 2, "", false, false, false, null),
                    new RecordProperty("PFLICHTTERMIN", "char", 1, "W$BOOLX", false, true, false, null),
                    new RecordProperty("BEZEICHNUNG", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                    new RecordProperty("TEXT", "blob sub_type 1", 2147483647, "", false, true, false, null),
                    new RecordProperty("BASISDATUM", "timestamp", 8, "W$DATUM", false, true, false, null),
                    new RecordProperty("PERIODE", "smallint", 2, "W$SHORTNUM", false, false, false, null),
                    new RecordProperty("ZEIT", "smallint", 2, "", false, true, false, null),
                    new RecordProperty("REFERENZID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("VONZEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("BISZEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("ERLEDIGTID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("JAHR", "smallint", 2, "W$JAHR", false, false, false, null),
                    new RecordProperty("DRINGLICHKEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("STRINGFELD", "blob sub_type 1", 2147483647, "", false, true, false, null),
                    new RecordProperty("RECHID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("REMINDER", "smallint", 2, "", false, true, false, null),
                    new RecordProperty("RECHSTAT", "char", 1, "", false, true, false, null),
                    new RecordProperty("ARCHIVID", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("PDFID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("REFERENZ", "varchar", 10, "W$OBJNR_N", false, true, false, null),
                    new RecordProperty("AUFGABENID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("DATUMALT", "timestamp", 8, "W$DATUM", false, true, false, null),
                }
            };
        }

        /// <summary>
        /// The GetTableTerminerledigt
        /// </summary>
        /// <param name="dbVersion">The dbVersion<see cref="DbInfo"/></param>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTerminerledigt(DbInfo dbVersion)
        {
            // Version-aware variant. The DsTable is adapted by ConvertTable for dbVersion before
            // it is stored as SqlGenerator, so the generator reflects that database version and
            // not the raw column list. Like every TableDescription created in this file, it sets
            // AutoGenerateChangeSql to true. Both this path and the parameterless one take their
            // columns from GetDsTableTerminerledigt, so a column change belongs there.
            return new TableDescription("Terminerledigt")
            {
                SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableTerminerledigt()),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// The GetTableTerminerledigt
        /// </summary>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTerminerledigt()
        {
            // Same description as the DbInfo overload but with the unconverted DsTable as
            // SqlGenerator, so no database version is needed. GetTableTerminerledigtFix(DbInfo)
            // takes its input from this method.
            return new TableDescription("Terminerledigt")
            {
                SqlGenerator = GetDsTableTerminerledigt(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// The GetTableTerminerledigtFix
        /// </summary>
        /// <param name="dbVersion">The dbVersion<see cref="DbInfo"/></param>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTerminerledigtFix(DbInfo dbVersion)
        {
            // Converts the description returned by the parameterless GetTableTerminerledigt, whose
            // SqlGenerator is the raw DsTable. It does not start from the hand-written SQL of the
            // parameterless GetTableTerminerledigtFix. Edits to those SQL strings therefore do not
            // reach this path; its columns come from GetDsTableTerminerledigt.
            return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableTerminerledigt());
        }

        /// <summary>
        /// The GetTableTerminerledigtFix
        /// </summary>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTerminerledigtFix()
        {
            // Hand-written statements for TERMINERLEDIGT. The same 30 columns appear in the same
            // order in the SELECT list, the INSERT column list, the VALUES list, the UPDATE SET
            // clause and the Parameters collection, matching GetDsTableTerminerledigt. Adding or
            // removing a column means editing all five places and the DsTable. UPDATE and DELETE
            // both select the row by ID=@Id, and the UPDATE also assigns ID=@Id, so the key keeps
            // the value it was found by. The parameter types follow the column types: integer to
            // Int32, smallint to Int16, timestamp to DateTime, char and varchar to String with
            // their length (OBJEKT 10, BEMERKUNG 255), plain blob to Binary (the three
            // UNTERSCHRIFT columns), and blob sub_type 1 to String without a length (UTEXT,
            // STRINGFELD). LONGITUDE and LATITUDE are decimal in the DsTable and are bound as
            // Double. ParameterCreated is set together with the filled Parameters list.
            return new TableDescription("Terminerledigt")
            {
                SqlSelect = @"SELECT ID, OBJEKT, DATUM, JAHR, MITARBEITER, ZEIT, TERMINTYP, STATUSID, MONAT, LASTCHANGEID, UNTERSCHRIFT, BEMERKUNG, REFERENZID, LOCKED, UTEXT, AUFGABENID, PARTEIID, STRINGFELD, BEZEICHNUNG, ZTEXT, RECHID, RECHSTAT, ARCHIVID, PDFID, UNTERSCHRIFT2, UNTERSCHRIFT3, LONGITUDE, LATITUDE, BEGINZEIT, ENDZEIT
							FROM TERMINERLEDIGT",
                SqlInsert = @"INSERT INTO TERMINERLEDIGT (
							ID, OBJEKT, DATUM, JAHR, MITARBEITER, ZEIT, TERMINTYP, STATUSID, MONAT, LASTCHANGEID, UNTERSCHRIFT, BEMERKUNG, REFERENZID, LOCKED, UTEXT, AUFGABENID, PARTEIID, STRINGFELD, BEZEICHNUNG, ZTEXT, RECHID, RECHSTAT, ARCHIVID, PDFID, UNTERSCHRIFT2, UNTERSCHRIFT3, LONGITUDE, LATITUDE, BEGINZEIT, ENDZEIT)
							VALUES (
							@ID, @OBJEKT, @DATUM, @JAHR, @MITARBEITER, @ZEIT, @TERMINTYP, @STATUSID, @MONAT, @LASTCHANGEID, @UNTERSCHRIFT, @BEMERKUNG, @REFERENZID, @LOCKED, @UTEXT, @AUFGABENID, @PARTEIID, @STRINGFELD, @BEZEICHNUNG, @ZTEXT, @RECHID, @RECHSTAT, @ARCHIVID, @PDFID, @UNTERSCHRIFT2, @UNTERSCHRIFT3, @LONGITUDE, @LATITUDE, @BEGINZEIT, @ENDZEIT)",
                SqlUpdate = @"UPDATE TERMINERLEDIGT SET
							ID=@Id, OBJEKT=@Objekt, DATUM=@Datum, JAHR=@Jahr, MITARBEITER=@Mitarbeiter, ZEIT=@Zeit, TERMINTYP=@Termintyp, STATUSID=@Statusid, MONAT=@Monat, LASTCHANGEID=@Lastchangeid, UNTERSCHRIFT=@Unterschrift, BEMERKUNG=@Bemerkung, REFERENZID=@Referenzid, LOCKED=@Locked, UTEXT=@Utext, AUFGABENID=@Aufgabenid, PARTEIID=@Parteiid, STRINGFELD=@Stringfeld, BEZEICHNUNG=@Bezeichnung, ZTEXT=@Ztext, RECHID=@Rechid, RECHSTAT=@Rechstat, ARCHIVID=@Archivid, PDFID=@Pdfid, UNTERSCHRIFT2=@Unterschrift2, UNTERSCHRIFT3=@Unterschrift3, LONGITUDE=@Longitude, LATITUDE=@Latitude, BEGINZEIT=@Beginzeit, ENDZEIT=@Endzeit
							WHERE ID=@Id",
                SqlDelete = @"DELETE FROM TERMINERLEDIGT WHERE ID=@Id",
                AutoGenerateChangeSql = true,
                Parameters = {
                    new SqlParameterData("@Id", System.Data.DbType.Int32),
                    new SqlParameterData("@Objekt", System.Data.DbType.String, 10),
                    new SqlParameterData("@Datum", System.Data.DbType.DateTime),
                    new SqlParameterData("@Jahr", System.Data.DbType.Int16),
                    new SqlParameterData("@Mitarbeiter", System.Data.DbType.String, 1),
                    new SqlParameterData("@Zeit", System.Data.DbType.Int16),
                    new SqlParameterData("@Termintyp", System.Data.DbType.Int16),
                    new SqlParameterData("@Statusid", System.Data.DbType.Int32),
                    new SqlParameterData("@Monat", System.Data.DbType.Int16),
                    new SqlParameterData("@Lastchangeid", System.Data.DbType.Int32),
                    new SqlParameterData("@Unterschrift", System.Data.DbType.Binary),
                    new SqlParameterData("@Bemerkung", System.Data.DbType.String, 255),
                    new SqlParameterData("@Referenzid", System.Data.DbType.Int32),
                    new SqlParameterData("@Locked", System.Data.DbType.String, 1),
                    new SqlParameterData("@Utext", System.Data.DbType.String),
                    new SqlParameterData("@Aufgabenid", System.Data.DbType.Int32),
                    new SqlParameterData("@Parteiid", System.Data.DbType.Int32),
                    new SqlParameterData("@Stringfeld", System.Data.DbType.String),
                    new SqlParameterData("@Bezeichnung", System.Data.DbType.String, 255),
                    new SqlParameterData("@Ztext", System.Data.DbType.String, 255),
                    new SqlParameterData("@Rechid", System.Data.DbType.Int32),
                    new SqlParameterData("@Rechstat", System.Data.DbType.String, 1),
                    new SqlParameterData("@Archivid", System.Data.DbType.Int16),
                    new SqlParameterData("@Pdfid", System.Data.DbType.Int32),
                    new SqlParameterData("@Unterschrift2", System.Data.DbType.Binary),
                    new SqlParameterData("@Unterschrift3", System.Data.DbType.Binary),
                    new SqlParameterData("@Longitude", System.Data.DbType.Double),
                    new SqlParameterData("@Latitude", System.Data.DbType.Double),
                    new SqlParameterData("@Beginzeit", System.Data.DbType.Int16),
                    new SqlParameterData("@Endzeit", System.Data.DbType.Int16)
                },
                ParameterCreated = true
            };
        }

        /// <summary>
        /// The GetDsTableTerminerledigt
        /// </summary>
        /// <returns>The <see cref="DsTable"/></returns>
        public static DsTable GetDsTableTerminerledigt()
        {
            // Column list of TERMINERLEDIGT, 30 entries. It is the single source for both
            // generator-based accessors, and its order matches the hand-written SQL in
            // GetTableTerminerledigtFix(). It shares many column names with TERMIN, but some
            // settings differ. OBJEKT here uses W$OBJNR with the sixth argument false, while
            // TERMIN uses W$OBJNR_N with true. The table also adds columns TERMIN lacks: STATUSID,
            // the UNTERSCHRIFT blobs, LOCKED, UTEXT, ZTEXT, LONGITUDE, LATITUDE, BEGINZEIT and
            // ENDZEIT. The decimal GPS columns record size 8, the same as timestamp.
            return new DsTable("TERMINERLEDIGT")
            {
                Properties =
                {
                    new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null),
                    new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", false, false, false, null),
                    new RecordProperty("DATUM", "timestamp", 8, "W$DATUM_NOW", false, false, false, null),
                    new RecordProperty("JAHR", "smallint", 2, "W$JAHR", false, false, false, null),
                    new RecordProperty("MITARBEITER", "char", 1, "W$GESELLE_N", false, true, false, null),
                    new RecordProperty("ZEIT", "smallint", 2, "", false, true, false, null),
                    new RecordProperty("TERMINTYP", "smallint", 2, "", false, false, false, null),
                    new RecordProperty("STATUSID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("MONAT", "smallint", 2, "", false, true, false, null),
                    new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("UNTERSCHRIFT", "blob", 2147483647, "", false, true, false, null),
                    new RecordProperty("BEMERKUNG", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                    new RecordProperty("REFERENZID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("LOCKED", "char", 1, "W$BOOLX", false, true, false, null),
                    new RecordProperty("UTEXT", "blob sub_type 1", 2147483647, "", false, true, false, null),
                    new RecordProperty("AUFGABENID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("STRINGFELD", "blob sub_type 1", 2147483647, "", false, true, false, null),
                    new RecordProperty("BEZEICHNUNG", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                    new RecordProperty("ZTEXT", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                    new RecordProperty("RECHID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("RECHSTAT", "char", 1, "", false, true, false, null),
                    new RecordProperty("ARCHIVID", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("PDFID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("UNTERSCHRIFT2", "blob", 2147483647, "", false, true, false, null),
                    new RecordProperty("UNTERSCHRIFT3", "blob", 2147483647, "", false, true, false, null),
                    new RecordProperty("LONGITUDE", "decimal", 8, "W$GPS", false, true, false, null),
                    new RecordProperty("LATITUDE", "decimal", 8, "W$GPS", false, true, false, null),
                    new RecordProperty("BEGINZEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("ENDZEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                }
            };
        }

        /// <summary>
        /// The GetTableTermintypen
        /// </summary>
        /// <param name="dbVersion">The dbVersion<see cref="DbInfo"/></param>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTermintypen(DbInfo dbVersion)
        {
            // Version-aware description of TERMINTYPEN. It follows the same pattern as the
            // Terminerledigt overload: the DsTable from GetDsTableTermintypen is run through
            // ConvertTable for dbVersion and becomes the SqlGenerator.
            return new TableDescription("Termintypen")
            {
                SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableTermintypen()),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// The GetTableTermintypen
        /// </summary>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTermintypen()
        {
            // Unconverted description of TERMINTYPEN. It wraps GetDsTableTermintypen directly and
            // serves as the input to GetTableTermintypenFix(DbInfo).
            return new TableDescription("Termintypen")
            {
                SqlGenerator = GetDsTableTermintypen(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// The GetTableTermintypenFix
        /// </summary>
        /// <param name="dbVersion">The dbVersion<see cref="DbInfo"/></param>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTermintypenFix(DbInfo dbVersion)
        {
            // Converts the generator-based description from GetTableTermintypen(), not the
            // hand-written statements of GetTableTermintypenFix(). Column changes for this path go
            // into GetDsTableTermintypen.
            return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableTermintypen());
        }

        /// <summary>
        /// The GetTableTermintypenFix
        /// </summary>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableTermintypenFix()
        {
            // Hand-written statements for TERMINTYPEN. The 13 columns keep one order across
            // SELECT, INSERT columns, VALUES, UPDATE SET, Parameters and GetDsTableTermintypen, so
            // a new column has to be added in all of them. The key is smallint here, so @Id is
            // Int16, unlike the Int32 keys of the two appointment tables. KATEGORIE (varchar 40),
            // TARIF (varchar 20), DEFAULTTEXT and FORMULAR (varchar 255) carry their lengths on
            // the String parameters, and the one-character flags DOSYNC and SCHMUTZARBEIT are
            // Strings of length 1. FARBE, FARBEERLEDIGT and MUSTERRECHNUNGID are integer columns
            // bound as Int32.
            return new TableDescription("Termintypen")
            {
                SqlSelect = @"SELECT ID, KATEGORIE, FARBE, FARBEERLEDIGT, MUSTERRECHNUNGID, DOSYNC, SORTNR, TARIF, DEFAULTPERIODE, DEFAULTTEXT, OPTIONS, FORMULAR, SCHMUTZARBEIT
							FROM TERMINTYPEN",
                SqlInsert = @"INSERT INTO TERMINTYPEN (
							ID, KATEGORIE, FARBE, FARBEERLEDIGT, MUSTERRECHNUNGID, DOSYNC, SORTNR, TARIF, DEFAULTPERIODE, DEFAULTTEXT, OPTIONS, FORMULAR, SCHMUTZARBEIT)
							VALUES (
							@ID, @KATEGORIE, @FARBE, @FARBEERLEDIGT, @MUSTERRECHNUNGID, @DOSYNC, @SORTNR, @TARIF, @DEFAULTPERIODE, @DEFAULTTEXT, @OPTIONS, @FORMULAR, @SCHMUTZARBEIT)",
                SqlUpdate = @"UPDATE TERMINTYPEN SET
							ID=@Id, KATEGORIE=@Kategorie, FARBE=@Farbe, FARBEERLEDIGT=@Farbeerledigt, MUSTERRECHNUNGID=@Musterrechnungid, DOSYNC=@Dosync, SORTNR=@Sortnr, TARIF=@Tarif, DEFAULTPERIODE=@Defaultperiode, DEFAULTTEXT=@Defaulttext, OPTIONS=@Options, FORMULAR=@Formular, SCHMUTZARBEIT=@Schmutzarbeit
							WHERE ID=@Id",
                SqlDelete = @"DELETE FROM TERMINTYPEN WHERE ID=@Id",
                AutoGenerateChangeSql = true,
                Parameters = {
                    new SqlParameterData("@Id", System.Data.DbType.Int16),
                    new SqlParameterData("@Kategorie", System.Data.DbType.String, 40),
                    new SqlParameterData("@Farbe", System.Data.DbType.Int32),
                    new SqlParameterData("@Farbeerledigt", System.Data.DbType.Int32),
                    new SqlParameterData("@Musterrechnungid", System.Data.DbType.Int32),
                    new SqlParameterData("@Dosync", System.Data.DbType.String, 1),
                    new SqlParameterData("@Sortnr", System.Data.DbType.Int16),
                    new SqlParameterData("@Tarif", System.Data.DbType.String, 20),
                    new SqlParameterData("@Defaultperiode", System.Data.DbType.Int16),
                    new SqlParameterData("@Defaulttext", System.Data.DbType.String, 255),
                    new SqlParameterData("@Options", System.Data.DbType.Int16),
                    new SqlParameterData("@Formular", System.Data.DbType.String, 255),
                    new SqlParameterData("@Schmutzarbeit", System.Data.DbType.String, 1)
                },
                ParameterCreated = true
            };
        }

        /// <summary>
        /// The GetDsTableTermintypen
        /// </summary>
        /// <returns>The <see cref="DsTable"/></returns>
        public static DsTable GetDsTableTermintypen()
        {
            // Column list of TERMINTYPEN. ID is the only entry with the fifth argument true, and
            // here it is a 2-byte smallint with W$SHORTID rather than the 4-byte integer W$ID of
            // the other tables. KATEGORIE, DOSYNC, SORTNR, DEFAULTPERIODE and SCHMUTZARBEIT have
            // the sixth argument false, like ID. The other seven columns have it true.
            return new DsTable("TERMINTYPEN")
            {
                Properties =
                {
                    new RecordProperty("ID", "smallint", 2, "W$SHORTID", true, false, false, null),
                    new RecordProperty("KATEGORIE", "varchar", 40, "W$NAME", false, false, false, null),
                    new RecordProperty("FARBE", "integer", 4, "W$FARBE", false, true, false, null),
                    new RecordProperty("FARBEERLEDIGT", "integer", 4, "W$FARBE", false, true, false, null),
                    new RecordProperty("MUSTERRECHNUNGID", "integer", 4, "W$REFID", false, true, false, null),
                    new RecordProperty("DOSYNC", "char", 1, "W$BOOL_T", false, false, false, null),
                    new RecordProperty("SORTNR", "smallint", 2, "W$SHORTNUM", false, false, false, null),
                    new RecordProperty("TARIF", "varchar", 20, "W$TARNR_N", false, true, false, null),
                    new RecordProperty("DEFAULTPERIODE", "smallint", 2, "W$SHORTNUM", false, false, false, null),
                    new RecordProperty("DEFAULTTEXT", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                    new RecordProperty("OPTIONS", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
                    new RecordProperty("FORMULAR", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                    new RecordProperty("SCHMUTZARBEIT", "char", 1, "W$BOOL_F", false, false, false, null),
                }
            };
        }

        /// <summary>
        /// The GetTableVwLeistung
        /// </summary>
        /// <param name="dbVersion">The dbVersion<see cref="DbInfo"/></param>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableVwLeistung(DbInfo dbVersion)
        {
            // Version-aware description of VwLeistung. It takes the DsTable returned by
            // GetDsTableVwLeistung, converts it with ConvertTable for dbVersion, and stores it as
            // SqlGenerator, following the same pattern as the other tables here.
            return new TableDescription("VwLeistung")
            {
                SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableVwLeistung()),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// The GetTableVwLeistung
        /// </summary>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableVwLeistung()
        {
            // Unconverted VwLeistung description built from GetDsTableVwLeistung.
            // GetTableVwLeistungFix(DbInfo) uses it as its input.
            return new TableDescription("VwLeistung")
            {
                SqlGenerator = GetDsTableVwLeistung(),
                AutoGenerateChangeSql = true
            };
        }

        /// <summary>
        /// The GetTableVwLeistungFix
        /// </summary>
        /// <param name="dbVersion">The dbVersion<see cref="DbInfo"/></param>
        /// <returns>The <see cref="TableDescription"/></returns>
        public static TableDescription GetTableVwLeistungFix(DbInfo dbVersion)
        {
            // Converts the whole generator-based VwLeistung description from GetTableVwLeistung()
            // for dbVersion. Column changes therefore belong in GetDsTableVwLeistung.
            return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableVwLeistung());
        }
    }
}
