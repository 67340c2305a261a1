/*
 * Builds column schemas and table descriptions for the OBJEKT, OPTIONS, ORT and PARTEI tables,
 * plus description wrappers for Person. Each GetDsTable* method lists the columns in order as
 * RecordProperty entries on a new DsTable. For Options, Ort and Partei there are four description
 * factories. The DbInfo overload runs the DsTable through TableFactoryLegacy.ConvertTable before
 * making it the SqlGenerator. The parameterless overload uses the DsTable as it is, and the
 * Fix(DbInfo) overload converts the parameterless generator-based description. The parameterless
 * Fix overload instead carries hand-written SELECT/INSERT/UPDATE/DELETE text and an explicit
 * parameter list. No state is shared, and every GetDsTable* call builds fresh objects.
 */
using System;
using QuaneNo.Base.TablesEnhanced;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public partial class TableFactory
	{
		#region Tabellendefinition

		/// <summary>
		/// Returns the full column layout of OBJEKT. Nothing else in this part of the class wraps
		/// it in a TableDescription, so callers use the DsTable directly. The arguments to each
		/// RecordProperty are the column name, the SQL type, the size in bytes or characters, a W$
		/// domain name, three flags and a trailing null. Sizes follow the type: integer 4, smallint
		/// 2, timestamp 8, char and varchar their length, and blobs Int32.MaxValue.
		/// </summary>
		public static DsTable GetDsTableObjekt()
		{
			// The string passed here is the physical table name. The Properties order below is the
			// column order any SQL built from this DsTable will follow.
			DsTable table = new DsTable("OBJEKT");
			// NUMMER is the only column of this table with the first flag set. In OPTIONS, ORT and
			// PARTEI that flag sits on NAME or ID, which are exactly the columns the hand-written
			// UPDATE and DELETE statements filter on.
			table.Properties.Add(new RecordProperty("NUMMER", "varchar", 10, "W$OBJNR", true, false, false, null));
			// ID shares the W$ID domain with BEWOHNER and is not flagged here, unlike the ID
			// columns of ORT and PARTEI.
			table.Properties.Add(new RecordProperty("ID", "integer", 4, "W$ID", false, false, false, null));
			table.Properties.Add(new RecordProperty("BEWOHNER", "integer", 4, "W$ID", false, false, false, null));
			table.Properties.Add(new RecordProperty("KUNDE", "varchar", 10, "W$OBJNR", false, false, false, null));
			table.Properties.Add(new RecordProperty("PREISKLASSE", "smallint", 2, "W$SHORTID", false, false, false, null));
			// BEARBEITUNG uses the W$DATUM_NOW domain, while every other timestamp column in this
			// table uses W$DATUM.
			table.Properties.Add(new RecordProperty("BEARBEITUNG", "timestamp", 8, "W$DATUM_NOW", false, false, false, null));
			// Char(1) columns with a W$BOOL_T or W$BOOL_F domain appear throughout this file, and
			// each of them has the second flag false.
			table.Properties.Add(new RecordProperty("ALIQUOT", "char", 1, "W$BOOL_F", false, false, false, null));
			table.Properties.Add(new RecordProperty("FIRMA", "smallint", 2, "W$SHORTNUM", false, false, false, null));
			table.Properties.Add(new RecordProperty("MODUS", "smallint", 2, "W$MODUS", false, false, false, null));
			// The second flag is true here, as it is on every blob column and every column whose
			// domain ends in _N in this file. Compare KUNDE, which uses W$OBJNR with the flag
			// false in OBJEKT, but W$OBJNR_N with the flag true in PARTEI.
			table.Properties.Add(new RecordProperty("KEHRBUCH", "varchar", 10, "W$KEHRBUCH", false, true, false, null));
			table.Properties.Add(new RecordProperty("MITARBEITER", "char", 1, "W$GESELLE", false, false, false, null));
			// WEGZEIT is declared numeric with size 4 and the W$KOMMA domain, the same shape as
			// the Z01 to Z15 series further down.
			table.Properties.Add(new RecordProperty("WEGZEIT", "numeric", 4, "W$KOMMA", false, true, false, null));
			// PAUSCHALBETRAG is the only decimal column here, at size 8 with the W$CURRENCY_N
			// domain.
			table.Properties.Add(new RecordProperty("PAUSCHALBETRAG", "decimal", 8, "W$CURRENCY_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("ABRECHNEN", "char", 1, "W$BOOL_T", false, false, false, null));
			table.Properties.Add(new RecordProperty("SUCHCODE", "varchar", 40, "W$TEXT40", false, true, false, null));
			// Text blobs use the type string "blob sub_type 1", the size Int32.MaxValue and an
			// empty domain. FREITEXT, TEXT, VEREINBARUNG, STRINGFELD, KEHRPLANTEXT and
			// MITARBEITERNOTIZ all follow this pattern.
			table.Properties.Add(new RecordProperty("FREITEXT", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			// BAUJAHR has an empty domain even though it is a plain integer, unlike the other
			// integer columns, which name one.
			table.Properties.Add(new RecordProperty("BAUJAHR", "integer", 4, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("GEOHOEHE", "smallint", 2, "W$SHORTNUM_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("OBJEKTTYP", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("BESITZER", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("OBJGEB", "numeric", 4, "W$PROZENT_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("KEHRKARTE", "char", 1, "W$BOOL_T", false, false, false, null));
			table.Properties.Add(new RecordProperty("TEXT", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("AUFNAHME", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("JAHRESABSCHLUSS", "char", 1, "W$BOOL_T", false, false, false, null));
			table.Properties.Add(new RecordProperty("ROUTE", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("QUITTIERUNG", "char", 1, "W$BOOL_F", false, false, false, null));
			table.Properties.Add(new RecordProperty("GEMEINDENR", "integer", 4, "W$GEMEINDE", false, true, false, null));
			table.Properties.Add(new RecordProperty("DRUCKTERMINE", "char", 1, "W$BOOL_F", false, false, false, null));
			table.Properties.Add(new RecordProperty("FEUERBESCHAU", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("MESSUNG", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("VEREINBARUNG", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("DRUCKKEHRTERMINE", "char", 1, "W$BOOL_F", false, false, false, null));
			table.Properties.Add(new RecordProperty("HK", "smallint", 2, "W$SHORTNUM_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("AKTIVIERT", "char", 1, "W$BOOL_T", false, false, false, null));
			table.Properties.Add(new RecordProperty("JAHR", "smallint", 2, "W$JAHR", false, false, false, null));
			table.Properties.Add(new RecordProperty("SAMMELNR", "varchar", 10, "W$SAMMELNR", false, false, false, null));
			table.Properties.Add(new RecordProperty("KEHRKUNDE", "char", 1, "W$BOOL_T", false, false, false, null));
			table.Properties.Add(new RecordProperty("VONZEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("BISZEIT", "smallint", 2, "W$SHORTNUM_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("OUTLOOKID", "varchar", 255, "W$OUTLOOKID", false, true, false, null));
			table.Properties.Add(new RecordProperty("OBJEKTART", "varchar", 40, "W$TEXT40", false, true, false, null));
			table.Properties.Add(new RecordProperty("PERADRESSE", "char", 1, "W$BOOL_F", false, false, false, null));
			table.Properties.Add(new RecordProperty("INTERNEBEZEICHNUNG", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("KTMAIL", "char", 1, "W$BOOL_F", false, false, false, null));
			// LASTCHANGEID has the same definition in OBJEKT, ORT and PARTEI (integer, W$REFID,
			// second flag true), so a change to one should be mirrored in the others.
			table.Properties.Add(new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("STRINGFELD", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTEKEHRUNG", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("STATUSID", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("ROUTE2", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("ROUTE3", "integer", 4, "W$REFID", false, true, false, null));
			// MITARBEITER2 and MITARBEITER3 use W$GESELLE_N with the second flag true, while
			// MITARBEITER above uses W$GESELLE with the flag false.
			table.Properties.Add(new RecordProperty("MITARBEITER2", "char", 1, "W$GESELLE_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("MITARBEITER3", "char", 1, "W$GESELLE_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("KENNFARBE", "integer", 4, "W$FARBE_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("FBJAHR", "smallint", 2, "W$JAHR_N", false, true, false, null));
			// FBART is varchar(1) with no domain, unlike the char(1) columns, which all name one.
			table.Properties.Add(new RecordProperty("FBART", "varchar", 1, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("FBINTERVALL", "smallint", 2, "W$FBINTERVALL", false, false, false, null));
			// GWZ1 to GWZ3 each use a domain of their own name, and PARTEI defines the same three
			// columns identically.
			table.Properties.Add(new RecordProperty("GWZ1", "integer", 4, "W$GWZ1", false, true, false, null));
			table.Properties.Add(new RecordProperty("GWZ2", "integer", 4, "W$GWZ2", false, true, false, null));
			table.Properties.Add(new RecordProperty("GWZ3", "integer", 4, "W$GWZ3", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN1", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN2", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN3", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN4", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN5", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN6", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("LETZTERTERMIN7", "timestamp", 8, "W$DATUM", false, true, false, null));
			// SELEKTION at 1024 characters is the widest bounded column in this table.
			table.Properties.Add(new RecordProperty("SELEKTION", "varchar", 1024, "", false, true, false, null));
			// The B01 to B15 and Z01 to Z15 series use zero-padded two-digit suffixes. Code that
			// builds these names from a counter has to format 1 as "01".
			table.Properties.Add(new RecordProperty("B01", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B02", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B03", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B04", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B05", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B06", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B07", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B08", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B09", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B10", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B11", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B12", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B13", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B14", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("B15", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z01", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z02", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z03", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z04", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z05", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z06", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z07", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z08", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z09", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z10", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z11", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z12", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z13", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z14", "numeric", 4, "W$KOMMA", false, true, false, null));
			table.Properties.Add(new RecordProperty("Z15", "numeric", 4, "W$KOMMA", false, true, false, null));
			// FREI1 to FREI15 are numbered without padding, so the ninth is FREI9 and the tenth
			// FREI10, unlike the B and Z series.
			table.Properties.Add(new RecordProperty("FREI1", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI2", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI3", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI4", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI5", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI6", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI7", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI8", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI9", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI10", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI11", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI12", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI13", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI14", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREI15", "varchar", 255, "W$EINGABE", false, true, false, null));
			table.Properties.Add(new RecordProperty("SUBDIR", "varchar", 20, "W$SUBDIR", false, true, false, null));
			table.Properties.Add(new RecordProperty("SUBDIRCREATED", "char", 1, "W$CHAR", false, true, false, null));
			table.Properties.Add(new RecordProperty("KEHRPLANANKUNDE", "char", 1, "W$BOOL_F", false, false, false, null));
			table.Properties.Add(new RecordProperty("TERMINANMERKUNG", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("KEHRPLANTEXT", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("WUNSCHTAG", "smallint", 2, "W$SHORTNUM_N", false, true, false, null));
			// BEZIRKSKENNZIFFER reuses the W$GWZ1 domain, as ORTKENNZIFFER does in ORT.
			table.Properties.Add(new RecordProperty("BEZIRKSKENNZIFFER", "integer", 4, "W$GWZ1", false, true, false, null));
			table.Properties.Add(new RecordProperty("GWRCODE", "varchar", 40, "W$TEXT40", false, true, false, null));
			table.Properties.Add(new RecordProperty("MITARBEITERNOTIZ", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("BESTELLDATUM", "timestamp", 8, "W$DATUM", false, true, false, null));
			table.Properties.Add(new RecordProperty("BESTELLUNG1", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("BESTELLUNG2", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("BESTELLUNG3", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("BESTELLUNG4", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			// AGWROBJNR and AGWRSUBCODE carry an empty domain, like the blob columns and BAUJAHR.
			table.Properties.Add(new RecordProperty("AGWROBJNR", "varchar", 10, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("AGWRSUBCODE", "varchar", 4, "", false, true, false, null));
			// A new DsTable is built on every call, so callers may change the returned instance
			// without affecting later calls.
			return table;
		}

		/// <summary>
		/// Builds the Options description for a given database version. The generated DsTable is
		/// passed through TableFactoryLegacy.ConvertTable together with dbVersion, and the
		/// converted result becomes the SqlGenerator.
		/// </summary>
		public static TableDescription GetTableOptions(DbInfo dbVersion)
		{
			TableDescription tableDescription = new TableDescription("Options");
			tableDescription.SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableOptions());
			// This is set in every description factory in this file, including those that also
			// carry hand-written SQL.
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Same as the DbInfo overload, but the DsTable is used as the SqlGenerator without version
		/// conversion.
		/// </summary>
		public static TableDescription GetTableOptions()
		{
			TableDescription tableDescription = new TableDescription("Options");
			tableDescription.SqlGenerator = GetDsTableOptions();
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Starts from the generator-based GetTableOptions(), not from the hand-written
		/// GetTableOptionsFix(). It then applies the ConvertTable overload that takes a whole
		/// TableDescription, and returns that method's result.
		/// </summary>
		public static TableDescription GetTableOptionsFix(DbInfo dbVersion)
		{
			TableDescription retVal = GetTableOptions();
			return TableFactoryLegacy.ConvertTable(dbVersion, retVal);
		}

		/// <summary>
		/// Builds the Options description from fixed SQL text instead of a DsTable. The parameter
		/// list is filled by hand and marked as created.
		/// </summary>
		public static TableDescription GetTableOptionsFix()
		{
			TableDescription retVal = new TableDescription("Options");
			// The column order of the SELECT matches the order in GetDsTableOptions: NAME, WERT,
			// ID.
			retVal.SqlSelect = @"SELECT NAME, WERT, ID
							FROM OPTIONS";
			retVal.SqlInsert = @"INSERT INTO OPTIONS (
							NAME, WERT, ID)
							VALUES (
							@NAME, @WERT, @ID)";
			// The row is located by NAME, and NAME is also written back from the same @Name value.
			// An update therefore cannot rename an option and only rewrites WERT and ID.
			retVal.SqlUpdate = @"UPDATE OPTIONS SET
							NAME=@Name, WERT=@Wert, ID=@Id
							WHERE NAME=@Name";
			// The row to delete is found by NAME, the column flagged in the first RecordProperty
			// flag of the DsTable.
			retVal.SqlDelete = @"DELETE FROM OPTIONS WHERE NAME=@Name";
			retVal.AutoGenerateChangeSql = true;
			// The parameter sizes of 40 and 255 repeat the varchar lengths in GetDsTableOptions.
			// Both places must change together if a column is widened.
			retVal.Parameters.Add(new SqlParameterData("@Name", System.Data.DbType.String, 40));
			retVal.Parameters.Add(new SqlParameterData("@Wert", System.Data.DbType.String, 255));
			retVal.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.Int32));
			// Set only after all parameters have been added, marking the list as complete.
			retVal.ParameterCreated = true;
			return retVal;
		}

		/// <summary>
		/// Defines the three OPTIONS columns. NAME carries the first flag, and it is the column the
		/// hand-written statements use to find a row.
		/// </summary>
		public static DsTable GetDsTableOptions()
		{
			DsTable table = new DsTable("OPTIONS");
			table.Properties.Add(new RecordProperty("NAME", "varchar", 40, "W$NAME", true, false, false, null));
			table.Properties.Add(new RecordProperty("WERT", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			// ID here uses the W$LOGID domain and is not flagged, unlike the W$ID columns flagged
			// in ORT and PARTEI.
			table.Properties.Add(new RecordProperty("ID", "integer", 4, "W$LOGID", false, false, false, null));
			return table;
		}

		/// <summary>
		/// Builds the Ort description for a database version by converting GetDsTableOrt through
		/// TableFactoryLegacy.ConvertTable, in the same way as GetTableOptions(DbInfo).
		/// </summary>
		public static TableDescription GetTableOrt(DbInfo dbVersion)
		{
			TableDescription tableDescription = new TableDescription("Ort");
			tableDescription.SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableOrt());
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Builds the Ort description with the unconverted DsTable as its generator.
		/// </summary>
		public static TableDescription GetTableOrt()
		{
			TableDescription tableDescription = new TableDescription("Ort");
			tableDescription.SqlGenerator = GetDsTableOrt();
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Converts the generator-based GetTableOrt() with the TableDescription overload of
		/// ConvertTable. The hand-written GetTableOrtFix() is not involved.
		/// </summary>
		public static TableDescription GetTableOrtFix(DbInfo dbVersion)
		{
			TableDescription retVal = GetTableOrt();
			return TableFactoryLegacy.ConvertTable(dbVersion, retVal);
		}

		/// <summary>
		/// Builds the Ort description from fixed SQL covering the nine ORT columns in DsTable
		/// order.
		/// </summary>
		public static TableDescription GetTableOrtFix()
		{
			TableDescription retVal = new TableDescription("Ort");
			// The SELECT, INSERT and UPDATE statements all list the same nine columns in the order
			// GetDsTableOrt defines them.
			retVal.SqlSelect = @"SELECT ID, PLZ, STAAT, ORT, GEMEINDENR, LASTCHANGEID, VORWAHL, ORTKENNZIFFER, BEZIRK
							FROM ORT";
			retVal.SqlInsert = @"INSERT INTO ORT (
							ID, PLZ, STAAT, ORT, GEMEINDENR, LASTCHANGEID, VORWAHL, ORTKENNZIFFER, BEZIRK)
							VALUES (
							@ID, @PLZ, @STAAT, @ORT, @GEMEINDENR, @LASTCHANGEID, @VORWAHL, @ORTKENNZIFFER, @BEZIRK)";
			// The row is found by ID, and ID is also set from @Id. An update therefore keeps the
			// key and rewrites the other eight columns.
			retVal.SqlUpdate = @"UPDATE ORT SET
							ID=@Id, PLZ=@Plz, STAAT=@Staat, ORT=@Ort, GEMEINDENR=@Gemeindenr, LASTCHANGEID=@Lastchangeid, VORWAHL=@Vorwahl, ORTKENNZIFFER=@Ortkennziffer, BEZIRK=@Bezirk
							WHERE ID=@Id";
			retVal.SqlDelete = @"DELETE FROM ORT WHERE ID=@Id";
			retVal.AutoGenerateChangeSql = true;
			// Parameters follow the DsTable order, with the string sizes copied from it: PLZ 6,
			// STAAT 3, ORT 40, VORWAHL 20, BEZIRK 40.
			retVal.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Plz", System.Data.DbType.String, 6));
			retVal.Parameters.Add(new SqlParameterData("@Staat", System.Data.DbType.String, 3));
			retVal.Parameters.Add(new SqlParameterData("@Ort", System.Data.DbType.String, 40));
			retVal.Parameters.Add(new SqlParameterData("@Gemeindenr", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Lastchangeid", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Vorwahl", System.Data.DbType.String, 20));
			retVal.Parameters.Add(new SqlParameterData("@Ortkennziffer", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Bezirk", System.Data.DbType.String, 40));
			retVal.ParameterCreated = true;
			return retVal;
		}

		/// <summary>
		/// Defines the ORT columns. ID carries the first flag and is the column the hand-written
		/// UPDATE and DELETE filter on.
		/// </summary>
		public static DsTable GetDsTableOrt()
		{
			DsTable table = new DsTable("ORT");
			table.Properties.Add(new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null));
			table.Properties.Add(new RecordProperty("PLZ", "varchar", 6, "W$PLZ", false, false, false, null));
			table.Properties.Add(new RecordProperty("STAAT", "varchar", 3, "W$STAAT", false, false, false, null));
			table.Properties.Add(new RecordProperty("ORT", "varchar", 40, "W$NAME", false, false, false, null));
			// GEMEINDENR uses the W$GEMEINDE domain, as GEMEINDENR does in OBJEKT.
			table.Properties.Add(new RecordProperty("GEMEINDENR", "integer", 4, "W$GEMEINDE", false, true, false, null));
			table.Properties.Add(new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("VORWAHL", "varchar", 20, "W$TEXT20", false, true, false, null));
			table.Properties.Add(new RecordProperty("ORTKENNZIFFER", "integer", 4, "W$GWZ1", false, true, false, null));
			table.Properties.Add(new RecordProperty("BEZIRK", "varchar", 40, "W$TEXT40", false, true, false, null));
			return table;
		}

		/// <summary>
		/// Builds the Partei description for a database version by converting GetDsTablePartei
		/// through TableFactoryLegacy.ConvertTable.
		/// </summary>
		public static TableDescription GetTablePartei(DbInfo dbVersion)
		{
			TableDescription tableDescription = new TableDescription("Partei");
			tableDescription.SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTablePartei());
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Builds the Partei description with the unconverted DsTable as its generator.
		/// </summary>
		public static TableDescription GetTablePartei()
		{
			TableDescription tableDescription = new TableDescription("Partei");
			tableDescription.SqlGenerator = GetDsTablePartei();
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Converts the generator-based GetTablePartei() with the TableDescription overload of
		/// ConvertTable, leaving the hand-written GetTableParteiFix() unused.
		/// </summary>
		public static TableDescription GetTableParteiFix(DbInfo dbVersion)
		{
			TableDescription retVal = GetTablePartei();
			return TableFactoryLegacy.ConvertTable(dbVersion, retVal);
		}

		/// <summary>
		/// Builds the Partei description from fixed SQL. The SELECT reads 18 columns, while the
		/// INSERT and UPDATE write 17, because SORTWGSNR is read but never written.
		/// </summary>
		public static TableDescription GetTableParteiFix()
		{
			TableDescription retVal = new TableDescription("Partei");
			retVal.SqlSelect = @"SELECT OBJEKT, WGSNR, PERSON, KUNDE, STIEGE, GESCHOSS, SORTWGSNR, ID, OUTLOOKID, LFDNR, KEHRKARTE, LASTCHANGEID, OBJEKTTYP, FREITEXT, GWZ1, GWZ2, GWZ3, PARTEINAMEAUFRECHNUNG
							FROM PARTEI";
			// Compared with the SELECT, the column list here leaves out SORTWGSNR. That is the one
			// column whose third RecordProperty flag is set in GetDsTablePartei.
			retVal.SqlInsert = @"INSERT INTO PARTEI (
							OBJEKT, WGSNR, PERSON, KUNDE, STIEGE, GESCHOSS, ID, OUTLOOKID, LFDNR, KEHRKARTE, LASTCHANGEID, OBJEKTTYP, FREITEXT, GWZ1, GWZ2, GWZ3, PARTEINAMEAUFRECHNUNG)
							VALUES (
							@OBJEKT, @WGSNR, @PERSON, @KUNDE, @STIEGE, @GESCHOSS, @ID, @OUTLOOKID, @LFDNR, @KEHRKARTE, @LASTCHANGEID, @OBJEKTTYP, @FREITEXT, @GWZ1, @GWZ2, @GWZ3, @PARTEINAMEAUFRECHNUNG)";
			// The row is found by ID, which is also written from @Id. All other written columns
			// are overwritten from their parameters.
			retVal.SqlUpdate = @"UPDATE PARTEI SET
							OBJEKT=@Objekt, WGSNR=@Wgsnr, PERSON=@Person, KUNDE=@Kunde, STIEGE=@Stiege, GESCHOSS=@Geschoss, ID=@Id, OUTLOOKID=@Outlookid, LFDNR=@Lfdnr, KEHRKARTE=@Kehrkarte, LASTCHANGEID=@Lastchangeid, OBJEKTTYP=@Objekttyp, FREITEXT=@Freitext, GWZ1=@Gwz1, GWZ2=@Gwz2, GWZ3=@Gwz3, PARTEINAMEAUFRECHNUNG=@Parteinameaufrechnung
							WHERE ID=@Id";
			retVal.SqlDelete = @"DELETE FROM PARTEI WHERE ID=@Id";
			retVal.AutoGenerateChangeSql = true;
			retVal.Parameters.Add(new SqlParameterData("@Objekt", System.Data.DbType.String, 10));
			retVal.Parameters.Add(new SqlParameterData("@Wgsnr", System.Data.DbType.String, 10));
			retVal.Parameters.Add(new SqlParameterData("@Person", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Kunde", System.Data.DbType.String, 10));
			retVal.Parameters.Add(new SqlParameterData("@Stiege", System.Data.DbType.String, 10));
			retVal.Parameters.Add(new SqlParameterData("@Geschoss", System.Data.DbType.String, 10));
			// @Sortwgsnr is still registered, with size 0 matching the DsTable, even though none
			// of the statements here reference it.
			retVal.Parameters.Add(new SqlParameterData("@Sortwgsnr", System.Data.DbType.String, 0));
			retVal.Parameters.Add(new SqlParameterData("@Id", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Outlookid", System.Data.DbType.String, 255));
			// LFDNR is smallint in the DsTable, so it is bound as Int16. The other numeric
			// parameters are Int32 integers.
			retVal.Parameters.Add(new SqlParameterData("@Lfdnr", System.Data.DbType.Int16));
			retVal.Parameters.Add(new SqlParameterData("@Kehrkarte", System.Data.DbType.String, 1));
			retVal.Parameters.Add(new SqlParameterData("@Lastchangeid", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Objekttyp", System.Data.DbType.String, 255));
			// No size is given for the blob column FREITEXT, matching its Int32.MaxValue size in
			// the DsTable.
			retVal.Parameters.Add(new SqlParameterData("@Freitext", System.Data.DbType.String));
			retVal.Parameters.Add(new SqlParameterData("@Gwz1", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Gwz2", System.Data.DbType.Int32));
			retVal.Parameters.Add(new SqlParameterData("@Gwz3", System.Data.DbType.Int32));
			// PARTEINAMEAUFRECHNUNG is a char(1) W$BOOL_F column, so it is bound as a
			// one-character string.
			retVal.Parameters.Add(new SqlParameterData("@Parteinameaufrechnung", System.Data.DbType.String, 1));
			retVal.ParameterCreated = true;
			return retVal;
		}

		/// <summary>
		/// Defines the PARTEI columns. ID carries the first flag even though it is the eighth
		/// column, so code looking for the key must check the flag rather than take the first
		/// column.
		/// </summary>
		public static DsTable GetDsTablePartei()
		{
			DsTable table = new DsTable("PARTEI");
			// OBJEKT has the same varchar(10) W$OBJNR shape as NUMMER in the OBJEKT table.
			table.Properties.Add(new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", false, false, false, null));
			table.Properties.Add(new RecordProperty("WGSNR", "varchar", 10, "W$SHORTNAME", false, false, false, null));
			table.Properties.Add(new RecordProperty("PERSON", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("KUNDE", "varchar", 10, "W$OBJNR_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("STIEGE", "varchar", 10, "W$SHORTNAME_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("GESCHOSS", "varchar", 10, "W$SHORTNAME_N", false, true, false, null));
			// SORTWGSNR is the only column in this file with the third flag set. It is declared
			// char with size 0 and no domain, and it is the column the hand-written SQL reads but
			// does not insert or update.
			table.Properties.Add(new RecordProperty("SORTWGSNR", "char", 0, "", false, true, true, null));
			// ID is the flagged column of PARTEI, which the hand-written UPDATE and DELETE
			// statements use in their WHERE clause.
			table.Properties.Add(new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null));
			table.Properties.Add(new RecordProperty("OUTLOOKID", "varchar", 255, "W$OUTLOOKID", false, true, false, null));
			table.Properties.Add(new RecordProperty("LFDNR", "smallint", 2, "W$SHORTNUM_N", false, true, false, null));
			table.Properties.Add(new RecordProperty("KEHRKARTE", "char", 1, "W$BOOL_T", false, false, false, null));
			table.Properties.Add(new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null));
			table.Properties.Add(new RecordProperty("OBJEKTTYP", "varchar", 255, "W$TEXTLARGE", false, true, false, null));
			table.Properties.Add(new RecordProperty("FREITEXT", "blob sub_type 1", Int32.MaxValue, "", false, true, false, null));
			table.Properties.Add(new RecordProperty("GWZ1", "integer", 4, "W$GWZ1", false, true, false, null));
			table.Properties.Add(new RecordProperty("GWZ2", "integer", 4, "W$GWZ2", false, true, false, null));
			table.Properties.Add(new RecordProperty("GWZ3", "integer", 4, "W$GWZ3", false, true, false, null));
			table.Properties.Add(new RecordProperty("PARTEINAMEAUFRECHNUNG", "char", 1, "W$BOOL_F", false, false, false, null));
			return table;
		}

		/// <summary>
		/// Builds the Person description for a database version by converting GetDsTablePerson
		/// through TableFactoryLegacy.ConvertTable before using it as the SqlGenerator.
		/// </summary>
		public static TableDescription GetTablePerson(DbInfo dbVersion)
		{
			TableDescription tableDescription = new TableDescription("Person");
			tableDescription.SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTablePerson());
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Builds the Person description with the unconverted GetDsTablePerson result as its
		/// generator.
		/// </summary>
		public static TableDescription GetTablePerson()
		{
			TableDescription tableDescription = new TableDescription("Person");
			tableDescription.SqlGenerator = GetDsTablePerson();
			tableDescription.AutoGenerateChangeSql = true;
			return tableDescription;
		}

		/// <summary>
		/// Converts the generator-based GetTablePerson() with the TableDescription overload of
		/// ConvertTable, following the same pattern as the Fix(DbInfo) methods above.
		/// </summary>
		public static TableDescription GetTablePersonFix(DbInfo dbVersion)
		{
			TableDescription retVal = GetTablePerson();
			return TableFactoryLegacy.ConvertTable(dbVersion, retVal);
		}
		#endregion  Tabellendefinitionen
	}
}
