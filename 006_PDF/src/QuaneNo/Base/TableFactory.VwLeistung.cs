/*
 * Describes the VW_LEISTUNG view in two forms for the data layer: a TableDescription with ready
 * SQL text and typed parameters, and a DsTable that lists each column with its SQL type, length, a
 * W$ string and three flags. Both builders return a new object on each call and share no state.
 * Their column lists follow the same order, and every sized string parameter matches the length
 * given in the DsTable. A column added to the view therefore has to be added to the select,
 * insert, update, parameter list and property list alike.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public partial class TableFactory
	{
		/// <summary>
		/// Builds the SQL-level description. Its name is VwLeistung, without the underscore used in
		/// the SQL and in the DsTable. Upper-cased, that gives VWLEISTUNG, which matches none of
		/// the cases in TableFactoryLegacy.ConvertTable, so the description passes through that
		/// conversion unchanged.
		/// </summary>
		public static TableDescription GetTableVwLeistungFix()
		{
			// SqlSelect reads every view column, including SORTFANG and SORTFEUER, while SqlInsert
			// and SqlUpdate leave those two out, so they are read but never written through this
			// description. SqlUpdate and SqlDelete end in an open WHERE, so a condition must be
			// appended before either statement can run. Parameters hold one entry per selected
			// column in select order, so they also cover the two sorting columns. Types follow the
			// DsTable below: integer to Int32, smallint to Int16, numeric to Single, decimal to
			// Double and timestamp to DateTime. For example, TARIF is varchar 20 there and String
			// with size 20 here. ANMERKUNG gets no size because its column is a text blob.
			TableDescription table = new TableDescription("VwLeistung")
			{
				SqlSelect = @"SELECT KBID, JAHR, TARIF, KEHRUNG, MITARBEITER, PLANTAG, KEHRTAG, VERSUCHE, AKTIVIERT, KEHRINFO, ROUTE, PLANMITARBEITER, ID, OBJEKT, RAUCHFANG, FEUERSTAETTE, TARIFPLAN, KUNDE, JAHRESMODUS, JAHRNEXT, JAHRESPLANKEHRUNG, KEHRUNGPLAN, PARTEIID, LFDNR, ERSCHWERNIS, BRENNSTOFF, TEXT, STK, GM, PAUSCHALE, ZUSCHLAG, GEBZUSCHLAG, BEZEICHNUNG, SORTFANG, SORTFEUER, GELOESCHT, RECHNUNGSTEXT, EXTRA, LETZTEKEHRUNG, ABRSTATUS, GRUPPE, KURZTEXT, TEXTFELD1, TEXTFELD2, TEXTFELD3, ZUSATZINFO, ANMERKUNG, VERBERGEN
							FROM VW_LEISTUNG",

				SqlInsert = @"INSERT INTO VW_LEISTUNG (
							KBID, JAHR, TARIF, KEHRUNG, MITARBEITER, PLANTAG, KEHRTAG, VERSUCHE, AKTIVIERT, KEHRINFO, ROUTE, PLANMITARBEITER, ID, OBJEKT, RAUCHFANG, FEUERSTAETTE, TARIFPLAN, KUNDE, JAHRESMODUS, JAHRNEXT, JAHRESPLANKEHRUNG, KEHRUNGPLAN, PARTEIID, LFDNR, ERSCHWERNIS, BRENNSTOFF, TEXT, STK, GM, PAUSCHALE, ZUSCHLAG, GEBZUSCHLAG, BEZEICHNUNG, GELOESCHT, RECHNUNGSTEXT, EXTRA, LETZTEKEHRUNG, ABRSTATUS, GRUPPE, KURZTEXT, TEXTFELD1, TEXTFELD2, TEXTFELD3, ZUSATZINFO, ANMERKUNG, VERBERGEN)
							VALUES (
							@KBID, @JAHR, @TARIF, @KEHRUNG, @MITARBEITER, @PLANTAG, @KEHRTAG, @VERSUCHE, @AKTIVIERT, @KEHRINFO, @ROUTE, @PLANMITARBEITER, @ID, @OBJEKT, @RAUCHFANG, @FEUERSTAETTE, @TARIFPLAN, @KUNDE, @JAHRESMODUS, @JAHRNEXT, @JAHRESPLANKEHRUNG, @KEHRUNGPLAN, @PARTEIID, @LFDNR, @ERSCHWERNIS, @BRENNSTOFF, @TEXT, @STK, @GM, @PAUSCHALE, @ZUSCHLAG, @GEBZUSCHLAG, @BEZEICHNUNG, @GELOESCHT, @RECHNUNGSTEXT, @EXTRA, @LETZTEKEHRUNG, @ABRSTATUS, @GRUPPE, @KURZTEXT, @TEXTFELD1, @TEXTFELD2, @TEXTFELD3, @ZUSATZINFO, @ANMERKUNG, @VERBERGEN)",

				SqlUpdate = @"UPDATE VW_LEISTUNG SET
							KBID=@Kbid, JAHR=@Jahr, TARIF=@Tarif, KEHRUNG=@Kehrung, MITARBEITER=@Mitarbeiter, PLANTAG=@Plantag, KEHRTAG=@Kehrtag, VERSUCHE=@Versuche, AKTIVIERT=@Aktiviert, KEHRINFO=@Kehrinfo, ROUTE=@Route, PLANMITARBEITER=@Planmitarbeiter, ID=@Id, OBJEKT=@Objekt, RAUCHFANG=@Rauchfang, FEUERSTAETTE=@Feuerstaette, TARIFPLAN=@Tarifplan, KUNDE=@Kunde, JAHRESMODUS=@Jahresmodus, JAHRNEXT=@Jahrnext, JAHRESPLANKEHRUNG=@Jahresplankehrung, KEHRUNGPLAN=@Kehrungplan, PARTEIID=@Parteiid, LFDNR=@Lfdnr, ERSCHWERNIS=@Erschwernis, BRENNSTOFF=@Brennstoff, TEXT=@Text, STK=@Stk, GM=@Gm, PAUSCHALE=@Pauschale, ZUSCHLAG=@Zuschlag, GEBZUSCHLAG=@Gebzuschlag, BEZEICHNUNG=@Bezeichnung, GELOESCHT=@Geloescht, RECHNUNGSTEXT=@Rechnungstext, EXTRA=@Extra, LETZTEKEHRUNG=@Letztekehrung, ABRSTATUS=@Abrstatus, GRUPPE=@Gruppe, KURZTEXT=@Kurztext, TEXTFELD1=@Textfeld1, TEXTFELD2=@Textfeld2, TEXTFELD3=@Textfeld3, ZUSATZINFO=@Zusatzinfo, ANMERKUNG=@Anmerkung, VERBERGEN=@Verbergen
							WHERE ",

				SqlDelete = @"DELETE FROM VW_LEISTUNG WHERE ",

				AutoGenerateChangeSql = true,
				Parameters =
				{
					new SqlParameterData("@Kbid", DbType.Int32), new SqlParameterData("@Jahr", DbType.Int16), new SqlParameterData("@Tarif", DbType.String, 20), new SqlParameterData("@Kehrung", DbType.String, 12), new SqlParameterData("@Mitarbeiter", DbType.String, 12), new SqlParameterData("@Plantag", DbType.String, 60), new SqlParameterData("@Kehrtag", DbType.String, 60), new SqlParameterData("@Versuche", DbType.String, 36), new SqlParameterData("@Aktiviert", DbType.String, 1), new SqlParameterData("@Kehrinfo", DbType.String, 12), new SqlParameterData("@Route", DbType.Int32), new SqlParameterData("@Planmitarbeiter", DbType.String, 1), new SqlParameterData("@Id", DbType.Int32), new SqlParameterData("@Objekt", DbType.String, 10), new SqlParameterData("@Rauchfang", DbType.String, 10), new SqlParameterData("@Feuerstaette", DbType.String, 10), new SqlParameterData("@Tarifplan", DbType.String, 20), new SqlParameterData("@Kunde", DbType.String, 10), new SqlParameterData("@Jahresmodus", DbType.Int16), new SqlParameterData("@Jahrnext", DbType.Int16), new SqlParameterData("@Jahresplankehrung", DbType.String, 12), new SqlParameterData("@Kehrungplan", DbType.String, 12), new SqlParameterData("@Parteiid", DbType.Int32), new SqlParameterData("@Lfdnr", DbType.Int16), new SqlParameterData("@Erschwernis", DbType.String, 2), new SqlParameterData("@Brennstoff", DbType.String, 2), new SqlParameterData("@Text", DbType.String, 255), new SqlParameterData("@Stk", DbType.Single), new SqlParameterData("@Gm", DbType.Single), new SqlParameterData("@Pauschale", DbType.Double), new SqlParameterData("@Zuschlag", DbType.Single), new SqlParameterData("@Gebzuschlag", DbType.Single), new SqlParameterData("@Bezeichnung", DbType.String, 80), new SqlParameterData("@Sortfang", DbType.String, 0), new SqlParameterData("@Sortfeuer", DbType.String, 0), new SqlParameterData("@Geloescht", DbType.String, 1), new SqlParameterData("@Rechnungstext", DbType.String, 255), new SqlParameterData("@Extra", DbType.String, 1), new SqlParameterData("@Letztekehrung", DbType.DateTime), new SqlParameterData("@Abrstatus", DbType.Int16), new SqlParameterData("@Gruppe", DbType.String, 10), new SqlParameterData("@Kurztext", DbType.String, 10), new SqlParameterData("@Textfeld1", DbType.String, 10), new SqlParameterData("@Textfeld2", DbType.String, 10), new SqlParameterData("@Textfeld3", DbType.String, 10), new SqlParameterData("@Zusatzinfo", DbType.String, 12), new SqlParameterData("@Anmerkung", DbType.String), new SqlParameterData("@Verbergen", DbType.String, 1)
				},
				ParameterCreated = true
			};
			return table;
		}


		/// <summary>
		/// Builds the column-level description. Each RecordProperty takes the column name, the SQL
		/// type text and a length, then a W$ string (empty for some columns) and three flags. The
		/// length is a byte size for numeric types (4 for integer, 2 for smallint, 8 for timestamp
		/// and decimal) and a character count for char and varchar. Type text and length must agree
		/// with the DbType and size of the matching parameter in GetTableVwLeistungFix.
		/// </summary>
		public static DsTable GetDsTableVwLeistung()
		{

			// The name is VW_LEISTUNG, so the DsTable overload of TableFactoryLegacy.ConvertTable
			// reaches its default case; on a mobile database it only removes LASTCHANGEID, a
			// column this list does not contain. The last flag is true only for SORTFANG and
			// SORTFEUER, the zero-length columns that the insert and update SQL leave out.
			// ANMERKUNG's length 2147483647 is int.MaxValue, given for its text blob.
			return new DsTable($"VW_LEISTUNG")
			{
				Properties = {
			new RecordProperty("KBID", "integer", 4, "W$ID", false, false, false)
			,new RecordProperty("JAHR", "smallint", 2, "W$JAHR", false, false, false)
			,new RecordProperty("TARIF", "varchar", 20, "W$TARNR", false, false, false)
			,new RecordProperty("KEHRUNG", "char", 12, "W$KEHRSCHEMA", false, false, false)
			,new RecordProperty("MITARBEITER", "varchar", 12, "W$GESELLE_12", false, true, false)
			,new RecordProperty("PLANTAG", "varchar", 60, "", false, true, false)
			,new RecordProperty("KEHRTAG", "varchar", 60, "", false, true, false)
			,new RecordProperty("VERSUCHE", "varchar", 36, "", false, true, false)
			,new RecordProperty("AKTIVIERT", "char", 1, "W$BOOL_T", false, false, false)
			,new RecordProperty("KEHRINFO", "varchar", 12, "W$GESELLE_12", false, true, false)
			,new RecordProperty("ROUTE", "integer", 4, "W$REFID", false, true, false)
			,new RecordProperty("PLANMITARBEITER", "char", 1, "W$GESELLE_N", false, true, false)
			,new RecordProperty("ID", "integer", 4, "W$ID", false, false, false)
			,new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR", false, false, false)
			,new RecordProperty("RAUCHFANG", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("FEUERSTAETTE", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("TARIFPLAN", "varchar", 20, "W$TARNR_N", false, true, false)
			,new RecordProperty("KUNDE", "varchar", 10, "W$OBJNR", false, false, false)
			,new RecordProperty("JAHRESMODUS", "smallint", 2, "W$JAHRESMODUS", false, false, false)
			,new RecordProperty("JAHRNEXT", "smallint", 2, "W$JAHR", false, false, false)
			,new RecordProperty("JAHRESPLANKEHRUNG", "char", 12, "W$KEHRSCHEMA", false, false, false)
			,new RecordProperty("KEHRUNGPLAN", "char", 12, "W$KEHRSCHEMA", false, false, false)
			,new RecordProperty("PARTEIID", "integer", 4, "W$REFID", false, true, false)
			,new RecordProperty("LFDNR", "smallint", 2, "W$LFDNR", false, false, false)
			,new RecordProperty("ERSCHWERNIS", "varchar", 2, "", false, true, false)
			,new RecordProperty("BRENNSTOFF", "varchar", 2, "", false, true, false)
			,new RecordProperty("TEXT", "varchar", 255, "W$TEXTLARGE", false, true, false)
			,new RecordProperty("STK", "numeric", 4, "W$STK", false, false, false)
			,new RecordProperty("GM", "numeric", 4, "W$STK", false, false, false)
			,new RecordProperty("PAUSCHALE", "decimal", 8, "W$CURRENCY_N", false, true, false)
			,new RecordProperty("ZUSCHLAG", "numeric", 4, "W$PROZENT_N", false, true, false)
			,new RecordProperty("GEBZUSCHLAG", "numeric", 4, "W$PROZENT_N", false, true, false)
			,new RecordProperty("BEZEICHNUNG", "varchar", 80, "W$TEXT80", false, true, false)
			,new RecordProperty("SORTFANG", "char", 0, "", false, true, true)
			,new RecordProperty("SORTFEUER", "char", 0, "", false, true, true)
			,new RecordProperty("GELOESCHT", "char", 1, "W$BOOL_F", false, false, false)
			,new RecordProperty("RECHNUNGSTEXT", "varchar", 255, "W$TEXTLARGE", false, true, false)
			,new RecordProperty("EXTRA", "char", 1, "W$BOOLX", false, true, false)
			,new RecordProperty("LETZTEKEHRUNG", "timestamp", 8, "W$DATUM", false, true, false)
			,new RecordProperty("ABRSTATUS", "smallint", 2, "W$ABRSTATUS", false, false, false)
			,new RecordProperty("GRUPPE", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("KURZTEXT", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("TEXTFELD1", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("TEXTFELD2", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("TEXTFELD3", "varchar", 10, "W$SHORTNAME_N", false, true, false)
			,new RecordProperty("ZUSATZINFO", "varchar", 12, "W$GESELLE_12", false, true, false)
			,new RecordProperty("ANMERKUNG", "blob sub_type 1", 2147483647, "", false, true, false)
			,new RecordProperty("VERBERGEN", "char", 1, "W$BOOLX", false, true, false)
				}
			};
		}
	}
}
