/*
 * Defines the database tables RAUCHFANG, RAUCHFANGGRUPPE, SKETCH, STOCKWERK and TERMIN for
 * TableFactory, as column lists or as hand-written SQL. Rauchfanggruppe, Sketch, Stockwerk and
 * Termin each get four TableDescription builders. One uses a DsTable column list directly as the
 * SqlGenerator, and another passes that list through TableFactoryLegacy.ConvertTable for a DbInfo
 * first. A third converts the whole generator-based description for a DbInfo, and the fourth
 * spells out SELECT, INSERT, UPDATE and DELETE with a typed parameter list. RAUCHFANG has only its
 * column list here, and every builder returns a new object on each call with no shared state.
 */
using System.Data;
using MeldaVex.DBConnection;
using QuaneNo.Base.TablesEnhanced;

namespace QuaneNo.Base
{
	public partial class TableFactory
	{

		/// <summary>
		/// Each RecordProperty gives a column name, SQL type, size, a W$ tag (sometimes empty),
		/// three flags and null. The size follows the type: integer and numeric are 4, smallint 2,
		/// char 1, and the text blobs int.MaxValue. Unlike the three small tables below, the first
		/// flag is set on OBJEKT and BEZEICHNUNG rather than on ID. SORTFANG is the one column with
		/// size 0 and the only one with the third flag set.
		/// </summary>
		public static DsTable GetDsTableRauchfang()
		{
			// The second flag is false only on OBJEKT, BEZEICHNUNG, ID and every char column
			// tagged W$BOOL_T or W$BOOL_F, while the W$BOOLX columns keep it true. Tags ending in
			// _N (W$SHORTNAME_N, W$SHORTNUM_N, W$PROZENT_N, W$JAHR_N) occur only with the flag
			// true, and plain W$SHORTNAME on BEZEICHNUNG occurs with it false. Keep this pairing
			// when adding columns. The FREI, B and Z series are spread over the list, so the list
			// order is not alphabetical or grouped by number.
			return new DsTable($"RAUCHFANG")
			{
				Properties =
				{
					new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", true, false, false, null), 
					new RecordProperty("BEZEICHNUNG", "varchar", 10, "W$SHORTNAME", true, false, false, null), 
					new RecordProperty("ID", "integer", 4, "W$ID", false, false, false, null), 
					new RecordProperty("TYPBEZEICHNUNG", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("DURCHMESSER1", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("DURCHMESSER2", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("FANGHOEHE", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("FANGART", "varchar", 10, "W$SHORTNAME_N", false, true, false, null), 
					new RecordProperty("WAERMESCHUTZ", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("BEFEUERUNG", "char", 1, "W$BOOL_T", false, false, false, null), 
					new RecordProperty("KEHRTUER", "char", 1, "W$BOOL_T", false, false, false, null), 
					new RecordProperty("PUTZTUER", "char", 1, "W$BOOL_T", false, false, false, null), 
					new RecordProperty("ZUGANG", "char", 1, "W$BOOL_F", false, false, false, null), 
					new RecordProperty("NOTIZ", "blob sub_type 1", int.MaxValue, @"", false, true, false, null), 
					new RecordProperty("LAGE", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FANGART_DRUCK", "varchar", 10, "W$SHORTNAME_N", false, true, false, null), 
					new RecordProperty("NEBENLUFT", "char", 1, "W$BOOLX", false, true, false, null), 
					new RecordProperty("EXPLOSION", "char", 1, "W$BOOLX", false, true, false, null), 
					new RecordProperty("BAUSTOFF", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("KONDENSATABLAUF", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("KOPFAUSBILDUNG", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("KLAPPEIMFANG", "char", 1, "W$BOOLX", false, true, false, null), 
					new RecordProperty("LAGEPUTZTUER", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("LAGEKEHRTUER", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("KEHRUNGVON", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("ANSCHLUSS", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("ANZAHL", "smallint", 2, @"", false, true, false, null), 
					new RecordProperty("WIRKFANGHOEHE", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("FREI1", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI2", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI3", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI4", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI5", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI6", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI7", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI8", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI9", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("GRUPPE", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("FANGSYSTEM", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("SORTFANG", "char", 0, @"", false, true, true, null), 
					new RecordProperty("CEZEICHENVORH", "char", 1, "W$BOOL_F", false, false, false, null), 
					new RecordProperty("CEZEICHEN", "varchar", 40, "W$TEXT40", false, true, false, null), 
					new RecordProperty("ANRGESCHOSSE", "varchar", 12, @"", false, true, false, null),
					new RecordProperty("LECKRATESOLL", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("LECKRATEIST", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("UAZEICHENVORH", "char", 1, "W$BOOL_F", false, false, false, null), 
					new RecordProperty("UAZEICHEN", "varchar", 40, "W$TEXT40", false, true, false, null), 
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("STRINGFELD", "blob sub_type 1", int.MaxValue, @"", false, true, false, null), 
					new RecordProperty("FTYP", "smallint", 2, "W$SHORTNUM_N", false, true, false, null), 
					new RecordProperty("LAENGE", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("HOEHEKALT", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("HOEHEDACH", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("RINGSPALT", "numeric", 4, "W$PROZENT_N", false, true, false, null), 
					new RecordProperty("B01", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B02", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B03", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B04", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B05", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B06", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B07", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B08", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B09", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B10", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B11", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B12", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B13", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B14", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("B15", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("Z01", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z02", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z03", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z04", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z05", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z06", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z07", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z08", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z09", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z10", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z11", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z12", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z13", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z14", "numeric", 4, "W$KOMMA", false, true, false, null), 
					new RecordProperty("Z15", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("FREI10", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI11", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI12", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI13", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI14", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FREI15", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("BEZ1", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("BEZ2", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("BEZ3", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("BAUJAHR", "smallint", 2, "W$JAHR_N", false, true, false, null), 
					new RecordProperty("FABRIKAT", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("FANGTYPE", "varchar", 255, "W$EINGABE", false, true, false, null), 
					new RecordProperty("TEMPERATURKLASSE", "varchar", 10, "W$SHORTNAME_N", false, true, false, null), 
					new RecordProperty("RUSSBRANDKLASSE", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("KONDENSATKLASSE", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("CHKRUSSBRAND", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("CHKFEUCHTE", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("CHKLUFT", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("CHKRUECKSTROM", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("CHKPRUEFOEFFNUNG", "char", 1, "W$CHAR", false, true, false, null), 
					new RecordProperty("KESAHERSTELLERID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("KESATYPID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("HERSTELLERID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("STOCKWERKID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("RAUCHFANGGRUPPEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("AUSSEN", "char", 1, "W$BOOL_F", false, false, false, null), 
				}
			};
		}

		/// <summary>
		/// Builds the column list first and stores whatever TableFactoryLegacy.ConvertTable returns
		/// for dbVersion as the SqlGenerator, so the SQL source depends on the DbInfo passed in.
		/// The parameterless overload below skips this conversion and assigns the DsTable itself,
		/// which shows SqlGenerator accepts both the DsTable and the converted result.
		/// </summary>
		public static TableDescription GetTableRauchfanggruppe(DbInfo dbVersion)
			=> new TableDescription("Rauchfanggruppe")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableRauchfanggruppe()),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Same description without a DbInfo: the unconverted RAUCHFANGGRUPPE column list serves
		/// directly as the SqlGenerator.
		/// </summary>
		public static TableDescription GetTableRauchfanggruppe()
			=> new TableDescription("Rauchfanggruppe")
			{
				SqlGenerator = GetDsTableRauchfanggruppe(),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Converts the generator-based description from GetTableRauchfanggruppe(), not the
		/// hand-written one from the parameterless Fix overload. It uses the ConvertTable overload
		/// that takes a whole TableDescription and returns its result unchanged.
		/// </summary>
		public static TableDescription GetTableRauchfanggruppeFix(DbInfo dbVersion)
			=> TableFactoryLegacy.ConvertTable(dbVersion, GetTableRauchfanggruppe());

		/// <summary>
		/// Hand-written SQL mirroring the three columns of GetDsTableRauchfanggruppe. The types
		/// line up as integer ID and GEBAEUDEID becoming DbType.Int32, and varchar 40 BEZEICHNUNG
		/// becoming DbType.String with size 40. UPDATE and DELETE find the row by ID, the column
		/// whose first flag is set in the column list. Adding a column means changing the SELECT
		/// list, both INSERT lists, the UPDATE SET list, Parameters and the DsTable together, or
		/// the statements and parameters fall out of step.
		/// </summary>
		public static TableDescription GetTableRauchfanggruppeFix()
			=> new TableDescription("Rauchfanggruppe")
			{
				SqlSelect = @"SELECT ID, GEBAEUDEID, BEZEICHNUNG
							FROM RAUCHFANGGRUPPE",
				SqlInsert = @"INSERT INTO RAUCHFANGGRUPPE (
							ID, GEBAEUDEID, BEZEICHNUNG)
							VALUES (
							@ID, @GEBAEUDEID, @BEZEICHNUNG)",
				SqlUpdate = @"UPDATE RAUCHFANGGRUPPE SET
							ID=@Id, GEBAEUDEID=@Gebaeudeid, BEZEICHNUNG=@Bezeichnung
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM RAUCHFANGGRUPPE WHERE ID=@Id",
				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Gebaeudeid", DbType.Int32),
					new SqlParameterData("@Bezeichnung", DbType.String, 40),
				},
				ParameterCreated = true
			};

		public static DsTable GetDsTableRauchfanggruppe()
		{
			return new DsTable($"RAUCHFANGGRUPPE")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null), 
					new RecordProperty("GEBAEUDEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("BEZEICHNUNG", "varchar", 40, @"", false, false, false, null), 
				}
			};
		}
		/// <summary>
		/// Same conversion pattern as GetTableRauchfanggruppe(DbInfo): the SKETCH column list goes
		/// through ConvertTable for dbVersion before it becomes the SqlGenerator.
		/// </summary>
		public static TableDescription GetTableSketch(DbInfo dbVersion)
			=> new TableDescription("Sketch")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableSketch()),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Uses the SKETCH column list directly as the SqlGenerator, with no DbInfo conversion.
		/// </summary>
		public static TableDescription GetTableSketch()
			=> new TableDescription("Sketch")
			{
				SqlGenerator = GetDsTableSketch(),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Converts the generator-based Sketch description for dbVersion, not the hand-written SQL
		/// of the parameterless Fix overload.
		/// </summary>
		public static TableDescription GetTableSketchFix(DbInfo dbVersion)
			=> TableFactoryLegacy.ConvertTable(dbVersion, GetTableSketch());

		/// <summary>
		/// The parameter types follow the column types of GetDsTableSketch. Plain blob GRUNDRISS
		/// and AUFRISS become DbType.Binary, text blob NOTIZ ("blob sub_type 1") becomes
		/// DbType.String, and varchar 10 OBJEKTNR becomes String with size 10. The blob parameters
		/// carry no size, matching the int.MaxValue size in the column list. Columns must be kept
		/// in step across SELECT, INSERT, UPDATE, Parameters and the DsTable.
		/// </summary>
		public static TableDescription GetTableSketchFix()
			=> new TableDescription("Sketch")
			{
				SqlSelect = @"SELECT ID, OBJEKTNR, GRUNDRISS, AUFRISS, NOTIZ
							FROM SKETCH",
				SqlInsert = @"INSERT INTO SKETCH (
							ID, OBJEKTNR, GRUNDRISS, AUFRISS, NOTIZ)
							VALUES (
							@ID, @OBJEKTNR, @GRUNDRISS, @AUFRISS, @NOTIZ)",
				SqlUpdate = @"UPDATE SKETCH SET
							ID=@Id, OBJEKTNR=@Objektnr, GRUNDRISS=@Grundriss, AUFRISS=@Aufriss, NOTIZ=@Notiz
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM SKETCH WHERE ID=@Id",
				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Objektnr", DbType.String, 10),
					new SqlParameterData("@Grundriss", DbType.Binary),
					new SqlParameterData("@Aufriss", DbType.Binary),
					new SqlParameterData("@Notiz", DbType.String),
				},
				ParameterCreated = true
			};

		/// <summary>
		/// OBJEKTNR is varchar 10 with the W$OBJNR tag, the same type, size and tag as
		/// RAUCHFANG.OBJEKT. Only ID and OBJEKTNR have the second flag false, and the three blob
		/// columns have it true.
		/// </summary>
		public static DsTable GetDsTableSketch()
		{
			// The two plain "blob" columns differ from NOTIZ's "blob sub_type 1", and the Fix
			// overload maps that difference to Binary versus String parameters.
			return new DsTable($"SKETCH")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null), 
					new RecordProperty("OBJEKTNR", "varchar", 10, "W$OBJNR", false, false, false, null), 
					new RecordProperty("GRUNDRISS", "blob", int.MaxValue, @"", false, true, false, null), 
					new RecordProperty("AUFRISS", "blob", int.MaxValue, @"", false, true, false, null), 
					new RecordProperty("NOTIZ", "blob sub_type 1", int.MaxValue, @"", false, true, false, null), 
				}
			};
		}
		/// <summary>
		/// Same conversion pattern as the other DbInfo overloads: the STOCKWERK column list goes
		/// through ConvertTable for dbVersion before it becomes the SqlGenerator.
		/// </summary>
		public static TableDescription GetTableStockwerk(DbInfo dbVersion)
			=> new TableDescription("Stockwerk")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableStockwerk()),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Uses the STOCKWERK column list directly as the SqlGenerator, with no DbInfo conversion.
		/// </summary>
		public static TableDescription GetTableStockwerk()
			=> new TableDescription("Stockwerk")
			{
				SqlGenerator = GetDsTableStockwerk(),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Converts the generator-based Stockwerk description for dbVersion, not the hand-written
		/// SQL of the parameterless Fix overload.
		/// </summary>
		public static TableDescription GetTableStockwerkFix(DbInfo dbVersion)
			=> TableFactoryLegacy.ConvertTable(dbVersion, GetTableStockwerk());

		/// <summary>
		/// The five columns match GetDsTableStockwerk in name and order. Integer ID and GEBAEUDEID
		/// become Int32, varchar 40 BEZEICHNUNG becomes String 40, varchar 255 TYP becomes String
		/// 255, and smallint LFDNR becomes DbType.Int16. UPDATE and DELETE select the row by ID,
		/// the column carrying the first flag.
		/// </summary>
		public static TableDescription GetTableStockwerkFix()
			=> new TableDescription("Stockwerk")
			{
				SqlSelect = @"SELECT ID, GEBAEUDEID, BEZEICHNUNG, TYP, LFDNR
							FROM STOCKWERK",
				SqlInsert = @"INSERT INTO STOCKWERK (
							ID, GEBAEUDEID, BEZEICHNUNG, TYP, LFDNR)
							VALUES (
							@ID, @GEBAEUDEID, @BEZEICHNUNG, @TYP, @LFDNR)",
				SqlUpdate = @"UPDATE STOCKWERK SET
							ID=@Id, GEBAEUDEID=@Gebaeudeid, BEZEICHNUNG=@Bezeichnung, TYP=@Typ, LFDNR=@Lfdnr
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM STOCKWERK WHERE ID=@Id",
				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Gebaeudeid", DbType.Int32),
					new SqlParameterData("@Bezeichnung", DbType.String, 40),
					new SqlParameterData("@Typ", DbType.String, 255),
					new SqlParameterData("@Lfdnr", DbType.Int16),
				},
				ParameterCreated = true
			};

		/// <summary>
		/// LFDNR uses the tag W$SHORTNUM without _N and has the second flag false, like ID and
		/// BEZEICHNUNG. This fits the RAUCHFANG pattern where the _N tag variants appear only with
		/// the flag true. GEBAEUDEID and TYP are the only columns with the second flag true.
		/// </summary>
		public static DsTable GetDsTableStockwerk()
		{
			return new DsTable($"STOCKWERK")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null), 
					new RecordProperty("GEBAEUDEID", "integer", 4, "W$REFID", false, true, false, null), 
					new RecordProperty("BEZEICHNUNG", "varchar", 40, @"", false, false, false, null), 
					new RecordProperty("TYP", "varchar", 255, @"", false, true, false, null), 
					new RecordProperty("LFDNR", "smallint", 2, "W$SHORTNUM", false, false, false, null), 
				}
			};
		}
		/// <summary>
		/// Same conversion pattern as the other DbInfo overloads, applied to the TERMIN column list
		/// from GetDsTableTermin.
		/// </summary>
		public static TableDescription GetTableTermin(DbInfo dbVersion)
			=> new TableDescription("Termin")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableTermin()),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Uses the column list from GetDsTableTermin directly as the SqlGenerator, with no DbInfo
		/// conversion.
		/// </summary>
		public static TableDescription GetTableTermin()
			=> new TableDescription("Termin")
			{
				SqlGenerator = GetDsTableTermin(),
				AutoGenerateChangeSql = true
			};

		/// <summary>
		/// Converts the generator-based Termin description for dbVersion, not the hand-written SQL
		/// of the parameterless Fix overload below.
		/// </summary>
		public static TableDescription GetTableTerminFix(DbInfo dbVersion)
			=> TableFactoryLegacy.ConvertTable(dbVersion, GetTableTermin());

		public static TableDescription GetTableTerminFix()
			=> new TableDescription("Termin")
			{
				SqlSelect = @"SELECT ID, DATUM, OBJEKT, HK, MITARBEITER, MONAT, STERN, TERMINTYP, PFLICHTTERMIN, BEZEICHNUNG, TEXT, BASISDATUM, PERIODE, ZEIT, REFERENZID, VONZEIT, BISZEIT, ERLEDIGTID, JAHR, DRINGLICHKEIT, PARTEIID, LASTCHANGEID, STRINGFELD, RECHID, REMINDER, RECHSTAT, ARCHIVID, PDFID, REFERENZ, AUFGABENID, DATUMALT
							FROM TERMIN",
				SqlInsert = @"INSERT INTO TERMIN (
							ID, DATUM, OBJEKT, HK, MITARBEITER, MONAT, STERN, TERMINTYP, PFLICHTTERMIN, BEZEICHNUNG, TEXT, BASISDATUM, PERIODE, ZEIT, REFERENZID, VONZEIT, BISZEIT, ERLEDIGTID, JAHR, DRINGLICHKEIT, PARTEIID, LASTCHANGEID, STRINGFELD, RECHID, REMINDER, RECHSTAT, ARCHIVID, PDFID, REFERENZ, AUFGABENID, DATUMALT)
							VALUES (
							@ID, @DATUM, @OBJEKT, @HK, @MITARBEITER, @MONAT, @STERN, @TERMINTYP, @PFLICHTTERMIN, @BEZEICHNUNG, @TEXT, @BASISDATUM, @PERIODE, @ZEIT, @REFERENZID, @VONZEIT, @BISZEIT, @ERLEDIGTID, @JAHR, @DRINGLICHKEIT, @PARTEIID, @LASTCHANGEID, @STRINGFELD, @RECHID, @REMINDER, @RECHSTAT, @ARCHIVID, @PDFID, @REFERENZ, @AUFGABENID, @DATUMALT)",
				SqlUpdate = @"UPDATE TERMIN SET
							ID=@Id, DATUM=@Datum, OBJEKT=@Objekt, HK=@Hk, MITARBEITER=@Mitarbeiter, MONAT=@Monat, STERN=@Stern, TERMINTYP=@Termintyp, PFLICHTTERMIN=@Pflichttermin, BEZEICHNUNG=@Bezeichnung, TEXT=@Text, BASISDATUM=@Basisdatum, PERIODE=@Periode, ZEIT=@Zeit, REFERENZID=@Referenzid, VONZEIT=@Vonzeit, BISZEIT=@Biszeit, ERLEDIGTID=@Erledigtid, JAHR=@Jahr, DRINGLICHKEIT=@Dringlichkeit, PARTEIID=@Parteiid, LASTCHANGEID=@Lastchangeid, STRINGFELD=@Stringfeld, RECHID=@Rechid, REMINDER=@Reminder, RECHSTAT=@Rechstat, ARCHIVID=@Archivid, PDFID=@Pdfid, REFERENZ=@Referenz, AUFGABENID=@Aufgabenid, DATUMALT=@Datumalt
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM TERMIN WHERE ID=@Id",
				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Datum", DbType.DateTime),
					new SqlParameterData("@Objekt", DbType.String, 10),
					new SqlParameterData("@Hk", DbType.String, 1),
					new SqlParameterData("@Mitarbeiter", DbType.String, 1),
					new SqlParameterData("@Monat", DbType.Int16),
					new SqlParameterData("@Stern", DbType.String, 1),
					new SqlParameterData("@Termintyp", DbType.Int16),
					new SqlParameterData("@Pflichttermin", DbType.String, 1),
					new SqlParameterData("@Bezeichnung", DbType.String, 255),
					new SqlParameterData("@Text", DbType.String),
					new SqlParameterData("@Basisdatum", DbType.DateTime),
					new SqlParameterData("@Periode", DbType.Int16),
					new SqlParameterData("@Zeit", DbType.Int16),
					new SqlParameterData("@Referenzid", DbType.Int32),
					new SqlParameterData("@Vonzeit", DbType.Int16),
					new SqlParameterData("@Biszeit", DbType.Int16),
					new SqlParameterData("@Erledigtid", DbType.Int32),
					new SqlParameterData("@Jahr", DbType.Int16),
					new SqlParameterData("@Dringlichkeit", DbType.Int16),
					new SqlParameterData("@Parteiid", DbType.Int32),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Stringfeld", DbType.String),
					new SqlParameterData("@Rechid", DbType.Int32),
					new SqlParameterData("@Reminder", DbType.Int16),
					new SqlParameterData("@Rechstat", DbType.String, 1),
					new SqlParameterData("@Archivid", DbType.Int16),
					new SqlParameterData("@Pdfid", DbType.Int32),
					new SqlParameterData("@Referenz", DbType.String, 10),
					new SqlParameterData("@Aufgabenid", DbType.Int32),
					new SqlParameterData("@Datumalt", DbType.DateTime),
				},
				ParameterCreated = true
			};
	}
}
