/*
 * Builds column and SQL descriptions for the EMISSION, ERSCHWERNIS and Feuerstaette tables.
 * GetDsTableEmission and GetDsTableErschwernis each return a new DsTable that lists its columns as
 * RecordProperty entries: name, SQL type, size, a string that is empty or starts with W$, three
 * flags and null. The GetTable methods wrap a DsTable in a TableDescription with
 * AutoGenerateChangeSql set. They use the DsTable either directly as the SqlGenerator or after
 * passing it, with a DbInfo, through TablesEnhanced.TableFactoryLegacy.ConvertTable. The
 * parameterless GetTableErschwernisFix instead carries hand-written select, insert, update and
 * delete SQL with a fixed parameter list.
 */
using System;
using System.Data;

using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public partial class TableFactory
    {
		//EMISSION
		public static DsTable GetDsTableEmission()
		{
			// A new DsTable is built on every call, so callers never share one column list. ID is
			// the only entry whose first flag is true. ID, OBJEKT, FEUERSTAETTE, DATUM and EINHEIT
			// are the only ones whose second flag is false, and FS_ZUG is the only one whose third
			// flag is true. NOTIZ and STRINGFELD are text blobs with int.MaxValue as their size.
			// Most single-character columns use W$BOOLCHECK, and B01 to B15 use W$CHAR. Z01 to Z15
			// are numeric with W$KOMMA. FREI1 to FREI15 are varchar 255, listed in two runs with
			// other columns between them.
			return new DsTable("EMISSION")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null),
					new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", false, false, false, null),
					new RecordProperty("FEUERSTAETTE", "varchar", 10, "W$SHORTNAME", false, false, false, null),
					new RecordProperty("DATUM", "timestamp", 8, "W$DATUM_NOW", false, false, false, null),
					new RecordProperty("PRUEFER", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("BELASTUNG", "numeric", 4, "W$PROZ100", false, true, false, null),
					new RecordProperty("ART", "varchar", 40, "W$TEXT40", false, true, false, null),
					new RecordProperty("EM_ABGASTEMP", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("EM_HEIZRAUMTEMP", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("EM_CO2", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("EM_RUSSZAHL", "smallint", 2, "W$RUSSZAHL", false, true, false, null),
					new RecordProperty("EM_STAUBGEHALT", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("EM_O2", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("OELFREIHEIT", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("NOTIZ", "blob sub_type 1", int.MaxValue, "", false, true, false, null),
					new RecordProperty("EM_H2OTEMP", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("EM_DRUCK", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("EM_CO", "numeric", 4, "", false, true, false, null),
					new RecordProperty("EM_NOX", "numeric", 4, "", false, true, false, null),
					new RecordProperty("EM_COUNVERD", "numeric", 4, "", false, true, false, null),
					new RecordProperty("EM_NOUNVERD", "numeric", 4, "", false, true, false, null),
					new RecordProperty("OK", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("FREI1", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI2", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI3", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI4", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI5", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI6", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI7", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI8", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("FREI9", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("ANLASS", "varchar", 255, "W$EINGABE", false, true, false, null),
					new RecordProperty("KESSELDICHT", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("REGELUNG", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("HEIZFLAECHE", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("ZUENDVORGANG", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("RAUCHGASKLAPPE", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("EXPLKLAPPE", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("RUSSBELAG", "char", 1, "", false, true, false, null),
					new RecordProperty("STROEMUNG", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("SCHIKANE", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("BELUEFTUNG", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("ENTLUEFTUNG", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("ROST", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("BRENNSTOFFOK", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("LRG", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("PROGRAMM", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("ZUSATZEINR", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("MESSGERAET1", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("MESSGERAET2", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("MESSGERAET3", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("VERLUST", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("VERLUSTMANUELL", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("VERBRAUCH", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("STRAHLUNG_JN", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("O2_BEZUG", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("RUSS1", "smallint", 2, "W$RUSSZAHL", false, true, false, null),
					new RecordProperty("RUSS2", "smallint", 2, "W$RUSSZAHL", false, true, false, null),
					new RecordProperty("RUSS3", "smallint", 2, "W$RUSSZAHL", false, true, false, null),
					new RecordProperty("EINHEIT", "smallint", 2, "", false, false, false, null),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("STRINGFELD", "blob sub_type 1", int.MaxValue, "", false, true, false, null),
					new RecordProperty("FRIST", "timestamp", 8, "W$DATUM", false, true, false, null),
					new RecordProperty("TL_ABGASTEMP", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("TL_HEIZRAUMTEMP", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("TL_CO2", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("TL_O2", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("TL_DRUCK", "numeric", 4, "W$KOMMA", false, true, false, null),
					new RecordProperty("TL_CO", "numeric", 4, "", false, true, false, null),
					new RecordProperty("TL_NOX", "numeric", 4, "", false, true, false, null),
					new RecordProperty("TL_COUNVERD", "numeric", 4, "", false, true, false, null),
					new RecordProperty("TL_NOUNVERD", "numeric", 4, "", false, true, false, null),
					new RecordProperty("TL_VERLUST", "numeric", 4, "", false, true, false, null),
					new RecordProperty("TL_H2OTEMP", "numeric", 4, "", false, true, false, null),
					new RecordProperty("SICHERHEITOK", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("VERBINDUNGSSTKOK", "char", 1, "W$BOOLCHECK", false, true, false, null),
					new RecordProperty("ARCHIVID", "smallint", 2, "W$SHORTNUM_N", false, true, false, null),
					new RecordProperty("PDFID", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("FS_ZUG", "decimal", 4, "", false, true, true, null),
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
					new RecordProperty("HDBDATUM", "timestamp", 8, "W$DATUM", false, true, false, null),
					new RecordProperty("HDBSTATUS", "char", 1, "W$HDBSTATUS", false, true, false, null),
					new RecordProperty("HDBERRMESS", "char", 255, "W$ERRMESS", false, true, false, null)
				}
			};
		}

		//Erschwernis
		public static TableDescription GetTableErschwernis(DbInfo dbVersion)
		{
			// Pairs the description name "Erschwernis" with the DsTable named "ERSCHWERNIS". The
			// DsTable is converted for the given dbVersion, and that result, not the raw DsTable,
			// becomes the SqlGenerator.
			return new TableDescription("Erschwernis")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableErschwernis()),
				AutoGenerateChangeSql = true
			};
		}

		/// <summary>
		/// Gives the same description as the DbInfo overload, but with no version-specific
		/// conversion: the DsTable from GetDsTableErschwernis is used as the SqlGenerator just as
		/// it is built.
		/// </summary>
		public static TableDescription GetTableErschwernis()
		{
			// Each call builds a new TableDescription around a new DsTable, so changing one
			// returned description leaves later calls unaffected.
			return new TableDescription("Erschwernis")
			{
				SqlGenerator = GetDsTableErschwernis(),
				AutoGenerateChangeSql = true
			};
		}

		/// <summary>
		/// Converts the generator-based description from the parameterless GetTableErschwernis, not
		/// the hand-written SQL of the parameterless GetTableErschwernisFix. Despite the shared
		/// name, the two Fix overloads therefore start from different descriptions.
		/// </summary>
		public static TableDescription GetTableErschwernisFix(DbInfo dbVersion)
		{
			// Here ConvertTable receives a whole TableDescription, and its result is returned
			// unchanged. The non-Fix overload instead passes it a DsTable and stores the result as
			// SqlGenerator.
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableErschwernis());
		}

		/// <summary>
		/// Holds fixed SQL text and a parameter list instead of a generator, and still sets
		/// AutoGenerateChangeSql and ParameterCreated. The columns in the SELECT and the INSERT
		/// follow the order of GetDsTableErschwernis: KENNUNG, TEXT, BETRAG, ZUSCHLAG,
		/// LASTCHANGEID, ID.
		/// </summary>
		public static TableDescription GetTableErschwernisFix()
		{
			// The \r\n and \t sequences inside the strings only lay out the SQL text. The UPDATE
			// writes @Kennung into KENNUNG and also uses it in its WHERE clause, so a row is found
			// by KENNUNG and this statement cannot change that value. The DELETE finds rows by
			// KENNUNG in the same way. The parameter sizes match the DsTable columns: @Kennung is
			// 2 and @Text is 40, like the varchar 2 and varchar 40 columns. @Betrag is Double (8
			// bytes) for BETRAG of size 8, and @Zuschlag is Single (4 bytes) for ZUSCHLAG of size
			// 4.
			return new TableDescription("Erschwernis")
			{
				SqlSelect = "SELECT KENNUNG, TEXT, BETRAG, ZUSCHLAG, LASTCHANGEID, ID\r\n\t\t\t\t\t\t\tFROM ERSCHWERNIS",
				SqlInsert = "INSERT INTO ERSCHWERNIS (\r\n\t\t\t\t\t\t\tKENNUNG, TEXT, BETRAG, ZUSCHLAG, LASTCHANGEID, ID)\r\n\t\t\t\t\t\t\tVALUES (\r\n\t\t\t\t\t\t\t@KENNUNG, @TEXT, @BETRAG, @ZUSCHLAG, @LASTCHANGEID, @ID)",
				SqlUpdate = "UPDATE ERSCHWERNIS SET\r\n\t\t\t\t\t\t\tKENNUNG=@Kennung, TEXT=@Text, BETRAG=@Betrag, ZUSCHLAG=@Zuschlag, LASTCHANGEID=@Lastchangeid, ID=@Id\r\n\t\t\t\t\t\t\tWHERE KENNUNG=@Kennung",
				SqlDelete = "DELETE FROM ERSCHWERNIS WHERE KENNUNG=@Kennung",
				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Kennung", DbType.String, 2),
					new SqlParameterData("@Text", DbType.String, 40),
					new SqlParameterData("@Betrag", DbType.Double),
					new SqlParameterData("@Zuschlag", DbType.Single),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Id", DbType.Int32)
				},
				ParameterCreated = true
			};
		}

		/// <summary>
		/// Used by both GetTableErschwernis overloads, so any column change here reaches both the
		/// direct and the converted descriptions. The hand-written SQL in GetTableErschwernisFix()
		/// does not follow such changes and must be edited separately.
		/// </summary>
		public static DsTable GetDsTableErschwernis()
		{
			// KENNUNG is the only entry whose first flag is true, and it is also the column that
			// the fixed UPDATE and DELETE filter on. KENNUNG, BETRAG, ZUSCHLAG and ID have their
			// second flag false, while TEXT and LASTCHANGEID have it true. KENNUNG, BETRAG and
			// ZUSCHLAG carry an empty W$ string.
			return new DsTable("ERSCHWERNIS")
			{
				Properties =
				{
					new RecordProperty("KENNUNG", "varchar", 2, "", true, false, false, null),
					new RecordProperty("TEXT", "varchar", 40, "W$TEXT40", false, true, false, null),
					new RecordProperty("BETRAG", "decimal", 8, "", false, false, false, null),
					new RecordProperty("ZUSCHLAG", "numeric", 4, "", false, false, false, null),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null),
					new RecordProperty("ID", "integer", 4, "W$INTEGER", false, false, false, null)
				}
			};
		}

		
		//Feuerstaette
		public static TableDescription GetTableFeuerstaette(DbInfo dbVersion)
		{
			// Follows the same pattern as GetTableErschwernis(DbInfo): a new DsTable from
			// GetDsTableFeuerstaette is converted for dbVersion and stored as the SqlGenerator,
			// with change SQL left to automatic generation.
			return new TableDescription("Feuerstaette")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableFeuerstaette()),
				AutoGenerateChangeSql = true
			};
		}

		/// <summary>
		/// The version-independent form: the DsTable from GetDsTableFeuerstaette is used as built.
		/// It is also the input that GetTableFeuerstaetteFix(DbInfo) converts.
		/// </summary>
		public static TableDescription GetTableFeuerstaette()
		{
			// The description name "Feuerstaette" is set here, separately from whatever name the
			// DsTable itself carries.
			return new TableDescription("Feuerstaette")
			{
				SqlGenerator = GetDsTableFeuerstaette(),
				AutoGenerateChangeSql = true
			};
		}

		/// <summary>
		/// Like GetTableErschwernisFix(DbInfo), this converts a complete TableDescription rather
		/// than a DsTable. The conversion therefore also sees the AutoGenerateChangeSql setting
		/// made in GetTableFeuerstaette.
		/// </summary>
		public static TableDescription GetTableFeuerstaetteFix(DbInfo dbVersion)
		{
			// A new description is built before every conversion, so each call returns a result
			// that does not depend on earlier calls.
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableFeuerstaette());
		}
    }
}
