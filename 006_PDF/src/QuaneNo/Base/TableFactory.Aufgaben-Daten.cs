/*
 * Builds the schema descriptions that the data layer uses for the AUFGABEN, AUFTRAG, BEFUND,
 * BRENNSTOFF and Daten tables, as one part of the partial TableFactory class. A table can appear
 * in two shapes. One is a TableDescription whose SELECT, INSERT, UPDATE and DELETE text and typed
 * parameter list are written out by hand (the parameterless Fix methods). The other is a DsTable
 * listing each column as a RecordProperty, which becomes the SqlGenerator of a TableDescription.
 * The DbInfo overloads route either the DsTable or the whole generated TableDescription through
 * TableFactoryLegacy.ConvertTable for that database version. Each method creates new objects on
 * every call, so a caller may change its result without affecting later calls.
 */
using System.Data;
using MeldaVex.DBConnection;
using System;
using QuaneNo.Base.TablesEnhanced;

namespace QuaneNo.Base
{
	public partial class TableFactory
	{
		public static TableDescription GetTableAufgabenFix()
		{
			// The UPDATE writes ID back from the same @Id it filters on, so this statement cannot
			// change a row's key, and an @Id that matches no row leaves the table untouched.
			// ABGESCHLOSSEN is read by the SELECT but is not in the INSERT or UPDATE column lists.
			return new TableDescription("Aufgaben")
			{
				SqlSelect = 
					@"SELECT ID, OBJEKT, MITARBEITER, DATUM, BEZEICHNUNG, TEXT, PERIODE, TERMINTYP, PARTEIID, REFERENZID, REFERENZ, LETZTEDURCHFUEHRUNG, NAECHSTERTERMIN, FAELLIGBIS, LASTCHANGEID, BASISDATUM, ABGESCHLOSSEN, STRINGFELD
							FROM AUFGABEN",
				SqlInsert =
					@"INSERT INTO AUFGABEN (
							ID, OBJEKT, MITARBEITER, DATUM, BEZEICHNUNG, TEXT, PERIODE, TERMINTYP, PARTEIID, REFERENZID, REFERENZ, LETZTEDURCHFUEHRUNG, NAECHSTERTERMIN, FAELLIGBIS, LASTCHANGEID, BASISDATUM, STRINGFELD)
							VALUES (
							@ID, @OBJEKT, @MITARBEITER, @DATUM, @BEZEICHNUNG, @TEXT, @PERIODE, @TERMINTYP, @PARTEIID, @REFERENZID, @REFERENZ, @LETZTEDURCHFUEHRUNG, @NAECHSTERTERMIN, @FAELLIGBIS, @LASTCHANGEID, @BASISDATUM, @STRINGFELD)",
				SqlUpdate =
					@"UPDATE AUFGABEN SET
							ID=@Id, OBJEKT=@Objekt, MITARBEITER=@Mitarbeiter, DATUM=@Datum, BEZEICHNUNG=@Bezeichnung, TEXT=@Text, PERIODE=@Periode, TERMINTYP=@Termintyp, PARTEIID=@Parteiid, REFERENZID=@Referenzid, REFERENZ=@Referenz, LETZTEDURCHFUEHRUNG=@Letztedurchfuehrung, NAECHSTERTERMIN=@Naechstertermin, FAELLIGBIS=@Faelligbis, LASTCHANGEID=@Lastchangeid, BASISDATUM=@Basisdatum, STRINGFELD=@Stringfeld
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM AUFGABEN WHERE ID=@Id",

				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Objekt", DbType.String, 10),
					new SqlParameterData("@Mitarbeiter", DbType.String, 1),
					new SqlParameterData("@Datum", DbType.DateTime),
					new SqlParameterData("@Bezeichnung", DbType.String, 255),
					new SqlParameterData("@Text", DbType.String),
					new SqlParameterData("@Periode", DbType.Int16),
					new SqlParameterData("@Termintyp", DbType.Int16),
					new SqlParameterData("@Parteiid", DbType.Int32),
					new SqlParameterData("@Referenzid", DbType.Int32),
					new SqlParameterData("@Referenz", DbType.String, 10),
					new SqlParameterData("@Letztedurchfuehrung", DbType.DateTime),
					new SqlParameterData("@Naechstertermin", DbType.DateTime),
					new SqlParameterData("@Faelligbis", DbType.DateTime),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Basisdatum", DbType.DateTime),
					new SqlParameterData("@Abgeschlossen", DbType.String, 0),
					new SqlParameterData("@Stringfeld", DbType.String),
				},
				ParameterCreated = true
			};
		}

		/// <summary>
		/// Column metadata for AUFGABEN, one RecordProperty per column in the same order as the
		/// fixed SELECT. The arguments are column name, SQL type, size, a W$ type name or empty
		/// string, and three flags. The first flag is set only on ID, the column the fixed UPDATE
		/// and DELETE filter on. Blob columns use int.MaxValue as their size, while fixed-width
		/// types use their byte width: integer 4, smallint 2, timestamp 8.
		/// </summary>
		public static DsTable GetDsTableAufgaben()
		{
			// Properties is filled by a collection initializer, which calls Add on the collection
			// DsTable already exposes rather than assigning a new one. ABGESCHLOSSEN is the only
			// column here with the last flag true and a size of 0, matching the String, 0
			// parameter in GetTableAufgabenFix.
			return new DsTable("AUFGABEN")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false),
					new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR_N", false, true, false),
					new RecordProperty("MITARBEITER", "char", 1, "W$GESELLE_N", false, true, false),
					new RecordProperty("DATUM", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("BEZEICHNUNG", "varchar", 255, "W$TEXTLARGE", false, true, false),
					new RecordProperty("TEXT", "blob sub_type 1", int.MaxValue, "", false, true, false),
					new RecordProperty("PERIODE", "smallint", 2, "W$SHORTNUM", false, false, false),
					new RecordProperty("TERMINTYP", "smallint", 2, "", false, false, false),
					new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("REFERENZID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("REFERENZ", "varchar", 10, "W$OBJNR_N", false, true, false),
					new RecordProperty("LETZTEDURCHFUEHRUNG", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("NAECHSTERTERMIN", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("FAELLIGBIS", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("BASISDATUM", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("ABGESCHLOSSEN", "char", 0, "", false, true, true),
					new RecordProperty("STRINGFELD", "blob sub_type 1", int.MaxValue, "", false, true, false),
				}
			};
		}

		/// <summary>
		/// The DsTable is converted for the given database version before it is stored as
		/// SqlGenerator, so this description carries no hand-written SQL text.
		/// </summary>
		public static TableDescription GetTableAuftrag(DbInfo dbVersion)
		{
			return new TableDescription("Auftrag") {SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableAuftrag()), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Same as the DbInfo overload but stores the DsTable unconverted, with no version-specific
		/// step.
		/// </summary>
		public static TableDescription GetTableAuftrag()
		{
			return new TableDescription("Auftrag") {SqlGenerator = GetDsTableAuftrag(), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Converts at the level of the whole TableDescription: the parameterless GetTableAuftrag
		/// runs first, and its unconverted DsTable generator is handed to ConvertTable together
		/// with the description.
		/// </summary>
		public static TableDescription GetTableAuftragFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableAuftrag());
		}

		/// <summary>
		/// Hand-written description for all 25 AUFTRAG columns, in SELECT order. Besides the usual
		/// mappings, SKONTO (numeric, size 4) becomes Single, BEZAHLT (decimal, size 8) becomes
		/// Double, and AUFTRAGSNR and BELEGNR (varchar 40) become String, 40. The three text blobs
		/// TEXT, FUSSTEXT and BEITEXT become String with no size.
		/// </summary>
		public static TableDescription GetTableAuftragFix()
		{
			// As with AUFGABEN, ID is both set from and filtered by @Id, so an UPDATE here never
			// moves a row to another key.
			return new TableDescription("Auftrag")
			{
				SqlSelect = 
					@"SELECT ID, OBJEKT, JAHR, PARTEIID, FIRMA, KUNDE, STATUS, TERMINID, ERLEDIGTID, RECHNUNGID, TEXT, FUSSTEXT, BEITEXT, SKONTO, ERTRAGSGRUPPE, AUFTRAGSNR, BELEGNR, TERMINTYP, ISBRUTTO, VONMONAT, BISMONAT, OBJGEBMONAT, BEZAHLT, KASSAKONTO, LASTCHANGEID
							FROM AUFTRAG",
				SqlInsert =
					@"INSERT INTO AUFTRAG (
							ID, OBJEKT, JAHR, PARTEIID, FIRMA, KUNDE, STATUS, TERMINID, ERLEDIGTID, RECHNUNGID, TEXT, FUSSTEXT, BEITEXT, SKONTO, ERTRAGSGRUPPE, AUFTRAGSNR, BELEGNR, TERMINTYP, ISBRUTTO, VONMONAT, BISMONAT, OBJGEBMONAT, BEZAHLT, KASSAKONTO, LASTCHANGEID)
							VALUES (
							@ID, @OBJEKT, @JAHR, @PARTEIID, @FIRMA, @KUNDE, @STATUS, @TERMINID, @ERLEDIGTID, @RECHNUNGID, @TEXT, @FUSSTEXT, @BEITEXT, @SKONTO, @ERTRAGSGRUPPE, @AUFTRAGSNR, @BELEGNR, @TERMINTYP, @ISBRUTTO, @VONMONAT, @BISMONAT, @OBJGEBMONAT, @BEZAHLT, @KASSAKONTO, @LASTCHANGEID)",
				SqlUpdate =
					@"UPDATE AUFTRAG SET
							ID=@Id, OBJEKT=@Objekt, JAHR=@Jahr, PARTEIID=@Parteiid, FIRMA=@Firma, KUNDE=@Kunde, STATUS=@Status, TERMINID=@Terminid, ERLEDIGTID=@Erledigtid, RECHNUNGID=@Rechnungid, TEXT=@Text, FUSSTEXT=@Fusstext, BEITEXT=@Beitext, SKONTO=@Skonto, ERTRAGSGRUPPE=@Ertragsgruppe, AUFTRAGSNR=@Auftragsnr, BELEGNR=@Belegnr, TERMINTYP=@Termintyp, ISBRUTTO=@Isbrutto, VONMONAT=@Vonmonat, BISMONAT=@Bismonat, OBJGEBMONAT=@Objgebmonat, BEZAHLT=@Bezahlt, KASSAKONTO=@Kassakonto, LASTCHANGEID=@Lastchangeid
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM AUFTRAG WHERE ID=@Id",

				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Objekt", DbType.String, 10),
					new SqlParameterData("@Jahr", DbType.Int16),
					new SqlParameterData("@Parteiid", DbType.Int32),
					new SqlParameterData("@Firma", DbType.Int16),
					new SqlParameterData("@Kunde", DbType.String, 10),
					new SqlParameterData("@Status", DbType.Int16),
					new SqlParameterData("@Terminid", DbType.Int32),
					new SqlParameterData("@Erledigtid", DbType.Int32),
					new SqlParameterData("@Rechnungid", DbType.Int32),
					new SqlParameterData("@Text", DbType.String),
					new SqlParameterData("@Fusstext", DbType.String),
					new SqlParameterData("@Beitext", DbType.String),
					new SqlParameterData("@Skonto", DbType.Single),
					new SqlParameterData("@Ertragsgruppe", DbType.Int32),
					new SqlParameterData("@Auftragsnr", DbType.String, 40),
					new SqlParameterData("@Belegnr", DbType.String, 40),
					new SqlParameterData("@Termintyp", DbType.Int16),
					new SqlParameterData("@Isbrutto", DbType.Int16),
					new SqlParameterData("@Vonmonat", DbType.Int16),
					new SqlParameterData("@Bismonat", DbType.Int16),
					new SqlParameterData("@Objgebmonat", DbType.Int16),
					new SqlParameterData("@Bezahlt", DbType.Double),
					new SqlParameterData("@Kassakonto", DbType.Int32),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
				},
				ParameterCreated = true
			};
		}

		/// <summary>
		/// Column metadata for AUFTRAG with the first flag only on ID. OBJEKT and KUNDE use W$OBJNR
		/// with the sixth flag false, whereas OBJEKT in AUFGABEN uses W$OBJNR_N with that flag
		/// true. VONMONAT, BISMONAT, OBJGEBMONAT and TERMINTYP have no W$ name.
		/// </summary>
		public static DsTable GetDsTableAuftrag()
		{
			// Column order matches the fixed SELECT, so the nth RecordProperty and the nth
			// SqlParameterData describe the same column.
			return new DsTable("AUFTRAG")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false),
					new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", false, false, false),
					new RecordProperty("JAHR", "smallint", 2, "W$JAHR", false, false, false),
					new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("FIRMA", "smallint", 2, "W$SHORTNUM", false, false, false),
					new RecordProperty("KUNDE", "varchar", 10, "W$OBJNR", false, false, false),
					new RecordProperty("STATUS", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("TERMINID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("ERLEDIGTID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("RECHNUNGID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("TEXT", "blob sub_type 1", int.MaxValue, "", false, true, false),
					new RecordProperty("FUSSTEXT", "blob sub_type 1", int.MaxValue, "", false, true, false),
					new RecordProperty("BEITEXT", "blob sub_type 1", int.MaxValue, "", false, true, false),
					new RecordProperty("SKONTO", "numeric", 4, "", false, true, false),
					new RecordProperty("ERTRAGSGRUPPE", "integer", 4, "W$EINGABEREF_N", false, true, false),
					new RecordProperty("AUFTRAGSNR", "varchar", 40, "W$TEXT40", false, true, false),
					new RecordProperty("BELEGNR", "varchar", 40, "W$TEXT40", false, true, false),
					new RecordProperty("TERMINTYP", "smallint", 2, "", false, false, false),
					new RecordProperty("ISBRUTTO", "smallint", 2, "W$ISBRUTTO", false, false, false),
					new RecordProperty("VONMONAT", "smallint", 2, "", false, true, false),
					new RecordProperty("BISMONAT", "smallint", 2, "", false, true, false),
					new RecordProperty("OBJGEBMONAT", "smallint", 2, "", false, true, false),
					new RecordProperty("BEZAHLT", "decimal", 8, "W$CURRENCY_N", false, true, false),
					new RecordProperty("KASSAKONTO", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false),
				}
			};
		}

		/// <summary>
		/// Converts the BEFUND DsTable for the given database version and uses it as the generator.
		/// </summary>
		public static TableDescription GetTableBefund(DbInfo dbVersion)
		{
			return new TableDescription("Befund") {SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableBefund()), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Unconverted counterpart of the DbInfo overload above.
		/// </summary>
		public static TableDescription GetTableBefund()
		{
			return new TableDescription("Befund") {SqlGenerator = GetDsTableBefund(), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Converts the whole generated BEFUND description rather than only its DsTable.
		/// </summary>
		public static TableDescription GetTableBefundFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableBefund());
		}

		public static TableDescription GetTableBefundFix()
		{
			// ID is again both the UPDATE target and its filter, and DELETE removes at most the
			// rows whose ID equals @Id.
			return new TableDescription("Befund")
			{
				SqlSelect = 
					@"SELECT ID, OBJEKT, NAME, ART, DATUM, INHALT, NR, JAHR, REFERENZID, LETZTEAENDERUNG, LASTCHANGEID, STRINGFELD, ARCHIVID, FORMULARTYP, PARTEIID, DATEINAME, GRUPPE, SYNCDATUM, SYNCSTATUS, ZUORDNUNG, NOTIZ
							FROM BEFUND",
				SqlInsert =
					@"INSERT INTO BEFUND (
							ID, OBJEKT, NAME, ART, DATUM, INHALT, NR, JAHR, REFERENZID, LETZTEAENDERUNG, LASTCHANGEID, STRINGFELD, ARCHIVID, FORMULARTYP, PARTEIID, DATEINAME, GRUPPE, SYNCDATUM, SYNCSTATUS, ZUORDNUNG, NOTIZ)
							VALUES (
							@ID, @OBJEKT, @NAME, @ART, @DATUM, @INHALT, @NR, @JAHR, @REFERENZID, @LETZTEAENDERUNG, @LASTCHANGEID, @STRINGFELD, @ARCHIVID, @FORMULARTYP, @PARTEIID, @DATEINAME, @GRUPPE, @SYNCDATUM, @SYNCSTATUS, @ZUORDNUNG, @NOTIZ)",
				SqlUpdate =
					@"UPDATE BEFUND SET
							ID=@Id, OBJEKT=@Objekt, NAME=@Name, ART=@Art, DATUM=@Datum, INHALT=@Inhalt, NR=@Nr, JAHR=@Jahr, REFERENZID=@Referenzid, LETZTEAENDERUNG=@Letzteaenderung, LASTCHANGEID=@Lastchangeid, STRINGFELD=@Stringfeld, ARCHIVID=@Archivid, FORMULARTYP=@Formulartyp, PARTEIID=@Parteiid, DATEINAME=@Dateiname, GRUPPE=@Gruppe, SYNCDATUM=@Syncdatum, SYNCSTATUS=@Syncstatus, ZUORDNUNG=@Zuordnung, NOTIZ=@Notiz
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM BEFUND WHERE ID=@Id",

				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Objekt", DbType.String, 10),
					new SqlParameterData("@Name", DbType.String, 80),
					new SqlParameterData("@Art", DbType.String, 40),
					new SqlParameterData("@Datum", DbType.DateTime),
					new SqlParameterData("@Inhalt", DbType.Binary),
					new SqlParameterData("@Nr", DbType.Int16),
					new SqlParameterData("@Jahr", DbType.Int16),
					new SqlParameterData("@Referenzid", DbType.Int32),
					new SqlParameterData("@Letzteaenderung", DbType.DateTime),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Stringfeld", DbType.String),
					new SqlParameterData("@Archivid", DbType.Int16),
					new SqlParameterData("@Formulartyp", DbType.Int16),
					new SqlParameterData("@Parteiid", DbType.Int32),
					new SqlParameterData("@Dateiname", DbType.String, 255),
					new SqlParameterData("@Gruppe", DbType.String, 255),
					new SqlParameterData("@Syncdatum", DbType.DateTime),
					new SqlParameterData("@Syncstatus", DbType.Int16),
					new SqlParameterData("@Zuordnung", DbType.Int16),
					new SqlParameterData("@Notiz", DbType.String),
				},
				ParameterCreated = true
			};
		}

		/// <summary>
		/// Column metadata for BEFUND, keyed on ID through the first flag. Every other column has
		/// the sixth flag true, unlike AUFTRAG, where several columns have it false.
		/// </summary>
		public static DsTable GetDsTableBefund()
		{
			// The two 255-wide varchar columns DATEINAME and GRUPPE both use W$TEXTLARGE, as
			// BEZEICHNUNG does in AUFGABEN.
			return new DsTable("BEFUND")
			{
				Properties =
				{
					new RecordProperty("ID", "integer", 4, "W$ID", true, false, false),
					new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR_N", false, true, false),
					new RecordProperty("NAME", "varchar", 80, "W$TEXT80", false, true, false),
					new RecordProperty("ART", "varchar", 40, "W$TEXT40", false, true, false),
					new RecordProperty("DATUM", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("INHALT", "blob", int.MaxValue, "", false, true, false),
					new RecordProperty("NR", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("JAHR", "smallint", 2, "W$JAHR_N", false, true, false),
					new RecordProperty("REFERENZID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("LETZTEAENDERUNG", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("STRINGFELD", "blob sub_type 1", int.MaxValue, "", false, true, false),
					new RecordProperty("ARCHIVID", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("FORMULARTYP", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("DATEINAME", "varchar", 255, "W$TEXTLARGE", false, true, false),
					new RecordProperty("GRUPPE", "varchar", 255, "W$TEXTLARGE", false, true, false),
					new RecordProperty("SYNCDATUM", "timestamp", 8, "W$DATUM", false, true, false),
					new RecordProperty("SYNCSTATUS", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("ZUORDNUNG", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("NOTIZ", "blob sub_type 1", int.MaxValue, "", false, true, false),
				}
			};
		}

		/// <summary>
		/// Converts the BRENNSTOFF DsTable for the given database version and uses it as the
		/// generator.
		/// </summary>
		public static TableDescription GetTableBrennstoff(DbInfo dbVersion)
		{
			return new TableDescription("Brennstoff") {SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableBrennstoff()), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Unconverted counterpart of the DbInfo overload above.
		/// </summary>
		public static TableDescription GetTableBrennstoff()
		{
			return new TableDescription("Brennstoff") {SqlGenerator = GetDsTableBrennstoff(), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Converts the whole generated BRENNSTOFF description rather than only its DsTable.
		/// </summary>
		public static TableDescription GetTableBrennstoffFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableBrennstoff());
		}

		public static TableDescription GetTableBrennstoffFix()
		{
			// The parameter list follows the SELECT order, so @Kennung comes first here, while in
			// the other tables @Id comes first.
			return new TableDescription("Brennstoff")
			{
				SqlSelect = 
					@"SELECT KENNUNG, TEXT, ANZAHLKEHRUNGEN, LASTCHANGEID, ID, BRENNSTOFFART, KOEFFIZIENTEN
							FROM BRENNSTOFF",
				SqlInsert =
					@"INSERT INTO BRENNSTOFF (
							KENNUNG, TEXT, ANZAHLKEHRUNGEN, LASTCHANGEID, ID, BRENNSTOFFART, KOEFFIZIENTEN)
							VALUES (
							@KENNUNG, @TEXT, @ANZAHLKEHRUNGEN, @LASTCHANGEID, @ID, @BRENNSTOFFART, @KOEFFIZIENTEN)",
				SqlUpdate =
					@"UPDATE BRENNSTOFF SET
							KENNUNG=@Kennung, TEXT=@Text, ANZAHLKEHRUNGEN=@Anzahlkehrungen, LASTCHANGEID=@Lastchangeid, ID=@Id, BRENNSTOFFART=@Brennstoffart, KOEFFIZIENTEN=@Koeffizienten
							WHERE KENNUNG=@Kennung",
				SqlDelete = @"DELETE FROM BRENNSTOFF WHERE KENNUNG=@Kennung",

				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Kennung", DbType.String, 2),
					new SqlParameterData("@Text", DbType.String, 40),
					new SqlParameterData("@Anzahlkehrungen", DbType.Int16),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Brennstoffart", DbType.String, 1),
					new SqlParameterData("@Koeffizienten", DbType.String),
				},
				ParameterCreated = true
			};
		}

		/// <summary>
		/// The first flag is set on KENNUNG (varchar 2, no W$ name) and not on ID, matching the key
		/// the fixed SQL uses. ID carries W$INTEGER here instead of the W$ID that the ID key
		/// columns of the other tables use.
		/// </summary>
		public static DsTable GetDsTableBrennstoff()
		{
			// BRENNSTOFFART is char 1 with its own W$BRENNSTOFFART name, and it maps to String, 1
			// in the fixed parameters. KOEFFIZIENTEN is a text blob and maps to String without
			// size.
			return new DsTable("BRENNSTOFF")
			{
				Properties =
				{
					new RecordProperty("KENNUNG", "varchar", 2, "", true, false, false),
					new RecordProperty("TEXT", "varchar", 40, "W$TEXT40", false, true, false),
					new RecordProperty("ANZAHLKEHRUNGEN", "smallint", 2, "W$SHORTNUM_N", false, true, false),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false),
					new RecordProperty("ID", "integer", 4, "W$INTEGER", false, false, false),
					new RecordProperty("BRENNSTOFFART", "char", 1, "W$BRENNSTOFFART", false, true, false),
					new RecordProperty("KOEFFIZIENTEN", "blob sub_type 1", int.MaxValue, "", false, true, false),
				}
			};
		}

		/// <summary>
		/// Converts the DsTable from GetDsTableDaten for the given database version and uses it as
		/// the generator.
		/// </summary>
		public static TableDescription GetTableDaten(DbInfo dbVersion)
		{
			return new TableDescription("Daten") {SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableDaten()), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Unconverted counterpart of the DbInfo overload above.
		/// </summary>
		public static TableDescription GetTableDaten()
		{
			return new TableDescription("Daten") {SqlGenerator = GetDsTableDaten(), AutoGenerateChangeSql = true};
		}

		/// <summary>
		/// Converts the whole generated Daten description rather than only its DsTable.
		/// </summary>
		public static TableDescription GetTableDatenFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableDaten());
		}

		/// <summary>
		/// Hand-written description for the eight Daten columns. Unlike the other tables, the
		/// UPDATE leaves ID out of its SET list and writes only the other seven columns, filtering
		/// on ID. DATA and STEUER are both Binary, and NAME is String with size 256.
		/// </summary>
		public static TableDescription GetTableDatenFix()
		{
			// The table name is written as Daten in all four statements, while the other tables in
			// this part are written in upper case.
			return new TableDescription("Daten")
			{
				SqlSelect = 
					@"SELECT ID, OBJEKT, DATUM, BLOBTYP, NAME, EXTENSION, DATA, STEUER
							FROM Daten",
				SqlInsert =
					@"INSERT INTO Daten (ID, OBJEKT, DATUM, BLOBTYP, NAME, EXTENSION, DATA, STEUER)
							VALUES (
							@ID, @OBJEKT, @DATUM, @BLOBTYP, @NAME, @EXTENSION, @DATA, @STEUER)",
				SqlUpdate =
					@"UPDATE Daten SET
							OBJEKT=@OBJEKT, DATUM=@DATUM, BLOBTYP=@BLOBTYP, NAME=@NAME, EXTENSION=@EXTENSION, DATA=@DATA, STEUER=@STEUER
							WHERE ID=@ID",
				SqlDelete = @"DELETE FROM Daten WHERE ID=@Id",

				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Objekt", DbType.String, 10),
					new SqlParameterData("@Datum", DbType.DateTime),
					new SqlParameterData("@Blobtyp", DbType.Int32),
					new SqlParameterData("@Name", DbType.String, 256),
					new SqlParameterData("@Extension", DbType.String, 10),
					new SqlParameterData("@Data", DbType.Binary),
					new SqlParameterData("@Steuer", DbType.Binary),
				},
				ParameterCreated = true
			};
		}
	}
}
