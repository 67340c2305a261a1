/*
 * Builds descriptions of three database tables: Daten, Eingabe and Emission. A table is described
 * in one of two forms. One is a DsTable column list made of RecordProperty entries. The other is a
 * TableDescription, which either carries a column list as its SqlGenerator or has hand-written
 * SELECT, INSERT, UPDATE and DELETE text plus a typed parameter list. Eingabe and Emission each
 * have four builders: a plain one, a DbInfo overload that first runs the column list through
 * TableFactoryLegacy.ConvertTable, a "Fix" one with hand-written SQL, and a "Fix" DbInfo overload
 * that converts the plain description. Every method builds new objects on each call, and nothing
 * is shared between them.
 */
using System;
using DbType = System.Data.DbType;
using QuaneNo.Base.TablesEnhanced;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public partial class TableFactory
    {
		#region  DsTable

		/// <summary>
		/// Returns a new column list named "Daten" with eight RecordProperty entries. Each entry
		/// passes a column name, an SQL type name, a size, a W$ string and two flags.
		/// </summary>
		public static DsTable GetDsTableDaten()
		{
			DsTable table = new DsTable("Daten");

			// ID is the only entry in this list whose first flag is true. Its second flag is
			// false.
			table.Properties.Add(new RecordProperty("ID", "integer", 4, "W$ID", true, false));
			table.Properties.Add(new RecordProperty("OBJEKT", "varchar", 10,"W$OBJNR", false, true));
			table.Properties.Add(new RecordProperty("DATUM", "varchar", 80, "W$DATUM_NOW", false, true));
			// BLOBTYP, NAME, DATA and STEUER are the entries that pass an empty string where the
			// others pass a W$ name.
			table.Properties.Add(new RecordProperty("BLOBTYP", "integer", 4, "", false, false));
			table.Properties.Add(new RecordProperty("NAME", "varchar", 255, "", false, true));
			table.Properties.Add(new RecordProperty("EXTENSION", "varchar", 10, "W$EXTENSION", false, true));
			// DATA and STEUER are typed "blob" and take Int32.MaxValue (2147483647) as their size
			// instead of a fixed width such as 255.
			table.Properties.Add(new RecordProperty("DATA", "blob", Int32.MaxValue, "", false, true));
			table.Properties.Add(new RecordProperty("STEUER", "blob", Int32.MaxValue, "", false, true));

			return table;
		}
		/// <summary>
		/// SqlGenerator receives the result of TableFactoryLegacy.ConvertTable, applied to a fresh
		/// GetDsTableEingabe() list for the given DbInfo. The description is named "Eingabe", while
		/// the column list inside it is named "EINGABE".
		/// </summary>
		public static TableDescription GetTableEingabe(DbInfo dbVersion)
		{
			TableDescription table = new TableDescription("Eingabe")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableEingabe())
				, AutoGenerateChangeSql = true
			};
			return table;
		}

		/// <summary>
		/// Does the same as the DbInfo overload, but stores the column list unconverted, so this
		/// method does no database-specific conversion.
		/// </summary>
		public static TableDescription GetTableEingabe()
		{
			TableDescription table = new TableDescription("Eingabe") { SqlGenerator = GetDsTableEingabe(), AutoGenerateChangeSql = true };
			return table;
		}

		/// <summary>
		/// Passes the generator-based description from GetTableEingabe() to ConvertTable, not the
		/// hand-written one from the parameterless GetTableEingabeFix(). This overload hands
		/// ConvertTable a TableDescription, whereas GetTableEingabe(DbInfo) hands it a DsTable.
		/// </summary>
		public static TableDescription GetTableEingabeFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableEingabe());
		}

		/// <summary>
		/// Builds the EINGABE description by hand. The four SQL statements and their parameters are
		/// set directly, and SqlGenerator is left unset.
		/// </summary>
		public static TableDescription GetTableEingabeFix()
		{
			TableDescription table = new TableDescription("Eingabe");

			// Lists ID, WERT, TYP and KENNUNG in the same order as the INSERT column list and
			// GetDsTableEingabe.
			table.SqlSelect = @"SELECT ID, WERT, TYP, KENNUNG
							FROM EINGABE";

			// The INSERT placeholders are upper case (@ID, @WERT). The Parameters list below
			// follows the mixed-case spelling of UPDATE and DELETE (@Id, @Wert).
			table.SqlInsert = @"INSERT INTO EINGABE (
							ID, WERT, TYP, KENNUNG)
							VALUES (
							@ID, @WERT, @TYP, @KENNUNG)";

			// Sets every column, including ID, and selects the row with WHERE ID=@Id. The one @Id
			// value therefore both finds the row and writes the same ID back.
			table.SqlUpdate = @"UPDATE EINGABE SET
							ID=@Id, WERT=@Wert, TYP=@Typ, KENNUNG=@Kennung
							WHERE ID=@Id";

			// DELETE needs only @Id, so it shares that parameter with the UPDATE statement's WHERE
			// clause.
			table.SqlDelete = @"DELETE FROM EINGABE WHERE ID=@Id";

			// Set to true even though all four statements are already written out above, just as
			// the generator-based builders set it.
			table.AutoGenerateChangeSql = true;

			// The parameter types mirror GetDsTableEingabe. @Id is Int32 for integer size 4, @Wert
			// is String 255 for varchar 255, @Typ is Int16 for smallint size 2, and @Kennung is
			// String 10 for varchar 10.
			table.Parameters.Add(new SqlParameterData("@Id", DbType.Int32));
			table.Parameters.Add(new SqlParameterData("@Wert", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Typ", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Kennung", DbType.String, 10));

			// Set only after all four parameters have been added, so the flag is raised on a
			// complete list.
			table.ParameterCreated = true;

			return table;
		}

		/// <summary>
		/// Column list for EINGABE. Its four entries match the hand-written SQL in
		/// GetTableEingabeFix column by column.
		/// </summary>
		public static DsTable GetDsTableEingabe()
		{
			DsTable table = new DsTable("EINGABE");

			table.Properties.Add(new RecordProperty("ID", "integer", 4, "W$ID", true, false));
			table.Properties.Add(new RecordProperty("WERT", "varchar", 255, "W$EINGABE", false, true));
			// TYP is smallint with size 2, which is the width the hand-written @Typ parameter uses
			// as Int16.
			table.Properties.Add(new RecordProperty("TYP", "smallint", 2, "W$SHORTNUM", false, false));
			table.Properties.Add(new RecordProperty("KENNUNG", "varchar", 10, "W$OBJNR_N", false, true));

			return table;
		}
		/// <summary>
		/// SqlGenerator receives the result of TableFactoryLegacy.ConvertTable on a fresh EMISSION
		/// column list for the given DbInfo. Note that GetDsTableEmission has no definition in this
		/// partial class.
		/// </summary>
		public static TableDescription GetTableEmission(DbInfo dbVersion)
		{
			TableDescription table = new TableDescription("Emission")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableEmission())
				, AutoGenerateChangeSql = true
			};
			return table;
		}

		/// <summary>
		/// Does the same as the DbInfo overload, but keeps the column list from GetDsTableEmission
		/// unconverted.
		/// </summary>
		public static TableDescription GetTableEmission()
		{
			return new TableDescription("Emission") { SqlGenerator = GetDsTableEmission(), AutoGenerateChangeSql = true };
		}

		/// <summary>
		/// Converts the generator-based description from GetTableEmission(), not the hand-written
		/// one from the parameterless GetTableEmissionFix().
		/// </summary>
		public static TableDescription GetTableEmissionFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableEmission());
		}


		/// <summary>
		/// Builds the EMISSION description by hand. It sets one SELECT, INSERT, UPDATE and DELETE,
		/// then a Parameters list whose order follows the UPDATE SET clause.
		/// </summary>
		public static TableDescription GetTableEmissionFix()
		{
			TableDescription table = new TableDescription("Emission");

			// When a column is added or removed, the SELECT list, the INSERT column list, the
			// INSERT VALUES list, the UPDATE SET clause and the Parameters list all have to change
			// together. FS_ZUG appears in this SELECT after PDFID, while INSERT and UPDATE go
			// straight from PDFID to B01.
			table.SqlSelect = @"SELECT ID, OBJEKT, FEUERSTAETTE, DATUM, PRUEFER, BELASTUNG, ART, EM_ABGASTEMP, EM_HEIZRAUMTEMP, EM_CO2, EM_RUSSZAHL, EM_STAUBGEHALT, EM_O2, OELFREIHEIT, NOTIZ, EM_H2OTEMP, EM_DRUCK, EM_CO, EM_NOX, EM_COUNVERD, EM_NOUNVERD, OK, FREI1, FREI2, FREI3, FREI4, FREI5, FREI6, FREI7, FREI8, FREI9, ANLASS, KESSELDICHT, REGELUNG, HEIZFLAECHE, ZUENDVORGANG, RAUCHGASKLAPPE, EXPLKLAPPE, RUSSBELAG, STROEMUNG, SCHIKANE, BELUEFTUNG, ENTLUEFTUNG, ROST, BRENNSTOFFOK, LRG, PROGRAMM, ZUSATZEINR, MESSGERAET1, MESSGERAET2, MESSGERAET3, VERLUST, VERLUSTMANUELL, VERBRAUCH, STRAHLUNG_JN, O2_BEZUG, RUSS1, RUSS2, RUSS3, EINHEIT, LASTCHANGEID, STRINGFELD, FRIST, TL_ABGASTEMP, TL_HEIZRAUMTEMP, TL_CO2, TL_O2, TL_DRUCK, TL_CO, TL_NOX, TL_COUNVERD, TL_NOUNVERD, TL_VERLUST, TL_H2OTEMP, SICHERHEITOK, VERBINDUNGSSTKOK, ARCHIVID, PDFID, FS_ZUG, B01, B02, B03, B04, B05, B06, B07, B08, B09, B10, B11, B12, B13, B14, B15, Z01, Z02, Z03, Z04, Z05, Z06, Z07, Z08, Z09, Z10, Z11, Z12, Z13, Z14, Z15, FREI10, FREI11, FREI12, FREI13, FREI14, FREI15, HDBDATUM, HDBSTATUS, HDBERRMESS
							FROM EMISSION";

			// The INSERT column list and its VALUES list are positional: the n-th column takes the
			// n-th placeholder, for example EM_ABGASTEMP takes @EM_ABGASTEMP. The two lists must
			// therefore be edited in step.
			table.SqlInsert = @"INSERT INTO EMISSION (
							ID, OBJEKT, FEUERSTAETTE, DATUM, PRUEFER, BELASTUNG, ART, EM_ABGASTEMP, EM_HEIZRAUMTEMP, EM_CO2, EM_RUSSZAHL, EM_STAUBGEHALT, EM_O2, OELFREIHEIT, NOTIZ, EM_H2OTEMP, EM_DRUCK, EM_CO, EM_NOX, EM_COUNVERD, EM_NOUNVERD, OK, FREI1, FREI2, FREI3, FREI4, FREI5, FREI6, FREI7, FREI8, FREI9, ANLASS, KESSELDICHT, REGELUNG, HEIZFLAECHE, ZUENDVORGANG, RAUCHGASKLAPPE, EXPLKLAPPE, RUSSBELAG, STROEMUNG, SCHIKANE, BELUEFTUNG, ENTLUEFTUNG, ROST, BRENNSTOFFOK, LRG, PROGRAMM, ZUSATZEINR, MESSGERAET1, MESSGERAET2, MESSGERAET3, VERLUST, VERLUSTMANUELL, VERBRAUCH, STRAHLUNG_JN, O2_BEZUG, RUSS1, RUSS2, RUSS3, EINHEIT, LASTCHANGEID, STRINGFELD, FRIST, TL_ABGASTEMP, TL_HEIZRAUMTEMP, TL_CO2, TL_O2, TL_DRUCK, TL_CO, TL_NOX, TL_COUNVERD, TL_NOUNVERD, TL_VERLUST, TL_H2OTEMP, SICHERHEITOK, VERBINDUNGSSTKOK, ARCHIVID, PDFID, B01, B02, B03, B04, B05, B06, B07, B08, B09, B10, B11, B12, B13, B14, B15, Z01, Z02, Z03, Z04, Z05, Z06, Z07, Z08, Z09, Z10, Z11, Z12, Z13, Z14, Z15, FREI10, FREI11, FREI12, FREI13, FREI14, FREI15, HDBDATUM, HDBSTATUS, HDBERRMESS)
							VALUES (
							@ID, @OBJEKT, @FEUERSTAETTE, @DATUM, @PRUEFER, @BELASTUNG, @ART, @EM_ABGASTEMP, @EM_HEIZRAUMTEMP, @EM_CO2, @EM_RUSSZAHL, @EM_STAUBGEHALT, @EM_O2, @OELFREIHEIT, @NOTIZ, @EM_H2OTEMP, @EM_DRUCK, @EM_CO, @EM_NOX, @EM_COUNVERD, @EM_NOUNVERD, @OK, @FREI1, @FREI2, @FREI3, @FREI4, @FREI5, @FREI6, @FREI7, @FREI8, @FREI9, @ANLASS, @KESSELDICHT, @REGELUNG, @HEIZFLAECHE, @ZUENDVORGANG, @RAUCHGASKLAPPE, @EXPLKLAPPE, @RUSSBELAG, @STROEMUNG, @SCHIKANE, @BELUEFTUNG, @ENTLUEFTUNG, @ROST, @BRENNSTOFFOK, @LRG, @PROGRAMM, @ZUSATZEINR, @MESSGERAET1, @MESSGERAET2, @MESSGERAET3, @VERLUST, @VERLUSTMANUELL, @VERBRAUCH, @STRAHLUNG_JN, @O2_BEZUG, @RUSS1, @RUSS2, @RUSS3, @EINHEIT, @LASTCHANGEID, @STRINGFELD, @FRIST, @TL_ABGASTEMP, @TL_HEIZRAUMTEMP, @TL_CO2, @TL_O2, @TL_DRUCK, @TL_CO, @TL_NOX, @TL_COUNVERD, @TL_NOUNVERD, @TL_VERLUST, @TL_H2OTEMP, @SICHERHEITOK, @VERBINDUNGSSTKOK, @ARCHIVID, @PDFID, @B01, @B02, @B03, @B04, @B05, @B06, @B07, @B08, @B09, @B10, @B11, @B12, @B13, @B14, @B15, @Z01, @Z02, @Z03, @Z04, @Z05, @Z06, @Z07, @Z08, @Z09, @Z10, @Z11, @Z12, @Z13, @Z14, @Z15, @FREI10, @FREI11, @FREI12, @FREI13, @FREI14, @FREI15, @HDBDATUM, @HDBSTATUS, @HDBERRMESS)";

			// Uses mixed-case placeholders that match the Parameters names, for example
			// EM_ABGASTEMP=@Em_abgastemp. ID is rewritten with @Id, the same value that selects
			// the row in the WHERE clause.
			table.SqlUpdate = @"UPDATE EMISSION SET
							ID=@Id, OBJEKT=@Objekt, FEUERSTAETTE=@Feuerstaette, DATUM=@Datum, PRUEFER=@Pruefer, BELASTUNG=@Belastung, ART=@Art, EM_ABGASTEMP=@Em_abgastemp, EM_HEIZRAUMTEMP=@Em_heizraumtemp, EM_CO2=@Em_co2, EM_RUSSZAHL=@Em_russzahl, EM_STAUBGEHALT=@Em_staubgehalt, EM_O2=@Em_o2, OELFREIHEIT=@Oelfreiheit, NOTIZ=@Notiz, EM_H2OTEMP=@Em_h2otemp, EM_DRUCK=@Em_druck, EM_CO=@Em_co, EM_NOX=@Em_nox, EM_COUNVERD=@Em_counverd, EM_NOUNVERD=@Em_nounverd, OK=@Ok, FREI1=@Frei1, FREI2=@Frei2, FREI3=@Frei3, FREI4=@Frei4, FREI5=@Frei5, FREI6=@Frei6, FREI7=@Frei7, FREI8=@Frei8, FREI9=@Frei9, ANLASS=@Anlass, KESSELDICHT=@Kesseldicht, REGELUNG=@Regelung, HEIZFLAECHE=@Heizflaeche, ZUENDVORGANG=@Zuendvorgang, RAUCHGASKLAPPE=@Rauchgasklappe, EXPLKLAPPE=@Explklappe, RUSSBELAG=@Russbelag, STROEMUNG=@Stroemung, SCHIKANE=@Schikane, BELUEFTUNG=@Belueftung, ENTLUEFTUNG=@Entlueftung, ROST=@Rost, BRENNSTOFFOK=@Brennstoffok, LRG=@Lrg, PROGRAMM=@Programm, ZUSATZEINR=@Zusatzeinr, MESSGERAET1=@Messgeraet1, MESSGERAET2=@Messgeraet2, MESSGERAET3=@Messgeraet3, VERLUST=@Verlust, VERLUSTMANUELL=@Verlustmanuell, VERBRAUCH=@Verbrauch, STRAHLUNG_JN=@Strahlung_jn, O2_BEZUG=@O2_bezug, RUSS1=@Russ1, RUSS2=@Russ2, RUSS3=@Russ3, EINHEIT=@Einheit, LASTCHANGEID=@Lastchangeid, STRINGFELD=@Stringfeld, FRIST=@Frist, TL_ABGASTEMP=@Tl_abgastemp, TL_HEIZRAUMTEMP=@Tl_heizraumtemp, TL_CO2=@Tl_co2, TL_O2=@Tl_o2, TL_DRUCK=@Tl_druck, TL_CO=@Tl_co, TL_NOX=@Tl_nox, TL_COUNVERD=@Tl_counverd, TL_NOUNVERD=@Tl_nounverd, TL_VERLUST=@Tl_verlust, TL_H2OTEMP=@Tl_h2otemp, SICHERHEITOK=@Sicherheitok, VERBINDUNGSSTKOK=@Verbindungsstkok, ARCHIVID=@Archivid, PDFID=@Pdfid, B01=@B01, B02=@B02, B03=@B03, B04=@B04, B05=@B05, B06=@B06, B07=@B07, B08=@B08, B09=@B09, B10=@B10, B11=@B11, B12=@B12, B13=@B13, B14=@B14, B15=@B15, Z01=@Z01, Z02=@Z02, Z03=@Z03, Z04=@Z04, Z05=@Z05, Z06=@Z06, Z07=@Z07, Z08=@Z08, Z09=@Z09, Z10=@Z10, Z11=@Z11, Z12=@Z12, Z13=@Z13, Z14=@Z14, Z15=@Z15, FREI10=@Frei10, FREI11=@Frei11, FREI12=@Frei12, FREI13=@Frei13, FREI14=@Frei14, FREI15=@Frei15, HDBDATUM=@Hdbdatum, HDBSTATUS=@Hdbstatus, HDBERRMESS=@Hdberrmess
							WHERE ID=@Id";

			// Removes exactly the row whose ID equals @Id.
			table.SqlDelete = @"DELETE FROM EMISSION WHERE ID=@Id";

			table.AutoGenerateChangeSql = true;

			// @Id is Int32, the same as in the Eingabe parameter list.
			table.Parameters.Add(new SqlParameterData("@Id", DbType.Int32));
			table.Parameters.Add(new SqlParameterData("@Objekt", DbType.String, 10));
			table.Parameters.Add(new SqlParameterData("@Feuerstaette", DbType.String, 10));
			// The Datum and Frist parameters use DateTime, and Hdbdatum near the end of the list
			// does too.
			table.Parameters.Add(new SqlParameterData("@Datum", DbType.DateTime));
			table.Parameters.Add(new SqlParameterData("@Pruefer", DbType.Int32));
			// Measured and limit values such as Belastung, the EM_ columns, the TL_ columns,
			// Verlust and Verbrauch are all Single.
			table.Parameters.Add(new SqlParameterData("@Belastung", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Art", DbType.String, 40));
			table.Parameters.Add(new SqlParameterData("@Em_abgastemp", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_heizraumtemp", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_co2", DbType.Single));
			// The soot values Em_russzahl and Russ1 to Russ3 are Int16 rather than Single.
			table.Parameters.Add(new SqlParameterData("@Em_russzahl", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Em_staubgehalt", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_o2", DbType.Single));
			// The single-character String parameters with size 1 include Oelfreiheit, Ok,
			// Kesseldicht through Zusatzeinr, B01 to B15 and Hdbstatus.
			table.Parameters.Add(new SqlParameterData("@Oelfreiheit", DbType.String, 1));
			// Notiz and Stringfeld are added without a size, unlike the other String parameters.
			table.Parameters.Add(new SqlParameterData("@Notiz", DbType.String));
			table.Parameters.Add(new SqlParameterData("@Em_h2otemp", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_druck", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_co", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_nox", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_counverd", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Em_nounverd", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Ok", DbType.String, 1));
			// FREI1 to FREI9, Anlass, FREI10 to FREI15 and Hdberrmess all have size 255.
			table.Parameters.Add(new SqlParameterData("@Frei1", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei2", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei3", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei4", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei5", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei6", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei7", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei8", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei9", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Anlass", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Kesseldicht", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Regelung", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Heizflaeche", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Zuendvorgang", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Rauchgasklappe", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Explklappe", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Russbelag", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Stroemung", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Schikane", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Belueftung", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Entlueftung", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Rost", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Brennstoffok", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Lrg", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Programm", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Zusatzeinr", DbType.String, 1));
			// Messgeraet1 to Messgeraet3, Pruefer, Lastchangeid and Pdfid are Int32.
			table.Parameters.Add(new SqlParameterData("@Messgeraet1", DbType.Int32));
			table.Parameters.Add(new SqlParameterData("@Messgeraet2", DbType.Int32));
			table.Parameters.Add(new SqlParameterData("@Messgeraet3", DbType.Int32));
			table.Parameters.Add(new SqlParameterData("@Verlust", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Verlustmanuell", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Verbrauch", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Strahlung_jn", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@O2_bezug", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Russ1", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Russ2", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Russ3", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Einheit", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Lastchangeid", DbType.Int32));
			table.Parameters.Add(new SqlParameterData("@Stringfeld", DbType.String));
			table.Parameters.Add(new SqlParameterData("@Frist", DbType.DateTime));
			table.Parameters.Add(new SqlParameterData("@Tl_abgastemp", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_heizraumtemp", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_co2", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_o2", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_druck", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_co", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_nox", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_counverd", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_nounverd", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_verlust", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Tl_h2otemp", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Sicherheitok", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Verbindungsstkok", DbType.String, 1));
			// Archivid is Int16, while Pdfid on the next line is Int32.
			table.Parameters.Add(new SqlParameterData("@Archivid", DbType.Int16));
			table.Parameters.Add(new SqlParameterData("@Pdfid", DbType.Int32));
			// @Fs_zug is the only Double parameter in this list. The INSERT and UPDATE text above
			// has no FS_ZUG placeholder.
			table.Parameters.Add(new SqlParameterData("@Fs_zug", DbType.Double));
			table.Parameters.Add(new SqlParameterData("@B01", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B02", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B03", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B04", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B05", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B06", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B07", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B08", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B09", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B10", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B11", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B12", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B13", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B14", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@B15", DbType.String, 1));
			// Z01 to Z15 are Single, while the matching B01 to B15 are single-character strings.
			table.Parameters.Add(new SqlParameterData("@Z01", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z02", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z03", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z04", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z05", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z06", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z07", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z08", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z09", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z10", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z11", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z12", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z13", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z14", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Z15", DbType.Single));
			table.Parameters.Add(new SqlParameterData("@Frei10", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei11", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei12", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei13", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei14", DbType.String, 255));
			table.Parameters.Add(new SqlParameterData("@Frei15", DbType.String, 255));
			// Hdbdatum, Hdbstatus and Hdberrmess close the list in the same order in which they
			// end the SQL column lists.
			table.Parameters.Add(new SqlParameterData("@Hdbdatum", DbType.DateTime));
			table.Parameters.Add(new SqlParameterData("@Hdbstatus", DbType.String, 1));
			table.Parameters.Add(new SqlParameterData("@Hdberrmess", DbType.String, 255));

			// Set only after every parameter has been added, the same ordering GetTableEingabeFix
			// uses.
			table.ParameterCreated = true;

			// Each call returns a freshly built description, so a caller that changes it does not
			// affect later calls.
			return table;
		}

		#endregion

	}
}
