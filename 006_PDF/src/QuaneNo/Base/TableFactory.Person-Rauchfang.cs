/*
 * Builds database table descriptions for the PERSON and RAUCHFANG tables within the partial
 * TableFactory class. A table can be described in two forms. One is a TableDescription with
 * hand-written SELECT, INSERT, UPDATE and DELETE text and a typed parameter list. The other is a
 * DsTable of column metadata, which can serve as a TableDescription's SqlGenerator. The overloads
 * that take a DbInfo pass one of these forms through
 * TablesEnhanced.TableFactoryLegacy.ConvertTable to fit it to that database version. None of the
 * methods keeps state between calls.
 */
using System.Data;

using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
  public partial class TableFactory
  {
    #region Tabellen-Struktur

    public static TableDescription GetTablePersonFix()
    {
      // The UPDATE filters on ID and also assigns ID from the same @Id, so it cannot change a
      // row's key. Updating with @Id = 7 leaves ID at 7 and replaces only the other columns. The
      // DELETE uses the same single-column key.
      return new TableDescription("Person")
      {
        SqlSelect =
        @"SELECT ID, NAME1, NAME2, NAME3, ADRESSE, TEL1, TEL2, EMAIL, BLZ, KTONR, FAX, TITEL, ANREDE, VORNAME, HNR, HNRTXT, WWW, KENNWORT, LASTCHANGEID, TEL3, SMSINDEX, EMAIL2, EMAILPERMISSION
							FROM PERSON",
        SqlInsert =
        @"INSERT INTO PERSON (
							ID, NAME1, NAME2, NAME3, ADRESSE, TEL1, TEL2, EMAIL, BLZ, KTONR, FAX, TITEL, ANREDE, VORNAME, HNR, HNRTXT, WWW, KENNWORT, LASTCHANGEID, TEL3, SMSINDEX, EMAIL2, EMAILPERMISSION)
							VALUES (
							@ID, @NAME1, @NAME2, @NAME3, @ADRESSE, @TEL1, @TEL2, @EMAIL, @BLZ, @KTONR, @FAX, @TITEL, @ANREDE, @VORNAME, @HNR, @HNRTXT, @WWW, @KENNWORT, @LASTCHANGEID, @TEL3, @SMSINDEX, @EMAIL2, @EMAILPERMISSION)",
        SqlUpdate =
        @"UPDATE PERSON SET
							ID=@Id, NAME1=@Name1, NAME2=@Name2, NAME3=@Name3, ADRESSE=@Adresse, TEL1=@Tel1, TEL2=@Tel2, EMAIL=@Email, BLZ=@Blz, KTONR=@Ktonr, FAX=@Fax, TITEL=@Titel, ANREDE=@Anrede, VORNAME=@Vorname, HNR=@Hnr, HNRTXT=@Hnrtxt, WWW=@Www, KENNWORT=@Kennwort, LASTCHANGEID=@Lastchangeid, TEL3=@Tel3, SMSINDEX=@Smsindex, EMAIL2=@Email2, EMAILPERMISSION=@Emailpermission
							WHERE ID=@Id",
        SqlDelete =
        @"DELETE FROM PERSON WHERE ID=@Id",
        AutoGenerateChangeSql = true,
        Parameters =
        {
          new SqlParameterData("@Id", DbType.Int32),
          new SqlParameterData("@Name1", DbType.String, 40),
          new SqlParameterData("@Name2", DbType.String, 80),
          new SqlParameterData("@Name3", DbType.String, 255),
          new SqlParameterData("@Adresse", DbType.Int32),
          new SqlParameterData("@Tel1", DbType.String, 80),
          new SqlParameterData("@Tel2", DbType.String, 80),
          new SqlParameterData("@Email", DbType.String, 80),
          new SqlParameterData("@Blz", DbType.Int32),
          new SqlParameterData("@Ktonr", DbType.String, 15),
          new SqlParameterData("@Fax", DbType.String, 80),
          new SqlParameterData("@Titel", DbType.String, 40),
          new SqlParameterData("@Anrede", DbType.String, 255),
          new SqlParameterData("@Vorname", DbType.String, 40),
          new SqlParameterData("@Hnr", DbType.Int16),
          new SqlParameterData("@Hnrtxt", DbType.String, 40),
          new SqlParameterData("@Www", DbType.String, 255),
          new SqlParameterData("@Kennwort", DbType.String, 20),
          new SqlParameterData("@Lastchangeid", DbType.Int32),
          new SqlParameterData("@Tel3", DbType.String, 80),
          new SqlParameterData("@Smsindex", DbType.Int16),
          new SqlParameterData("@Email2", DbType.String, 80),
          new SqlParameterData("@Emailpermission", DbType.Int16)},
        ParameterCreated = true
      };
    }

    /// <summary>
    /// Returns PERSON's column metadata as a DsTable. Each RecordProperty gives the column name,
    /// its SQL type, a size, a W$ type name and two flags. The size is 4 for integer, 2 for
    /// smallint and the character length for varchar. The first flag is set only on ID, and the
    /// second flag is cleared only on ID and NAME1. Columns follow the same order as the SELECT in
    /// GetTablePersonFix.
    /// </summary>
    public static DsTable GetDsTablePerson()
    {
      // W$ names are shared between columns rather than being unique to one. For example, TEL1,
      // TEL2, TEL3 and FAX all use W$TELNR, and ADRESSE and LASTCHANGEID both use W$REFID.
      // Changing one of these entries therefore does not affect the others that share the name.
      return new DsTable("PERSON")
      {
        Properties =
        {
          new RecordProperty("ID", "integer", 4, "W$ID", true, false),
          new RecordProperty("NAME1", "varchar", 40, "W$NAME", false, false),
          new RecordProperty("NAME2", "varchar", 80, "W$TEXT80", false, true),
          new RecordProperty("NAME3", "varchar", 255, "W$TEXTLARGE", false, true),
          new RecordProperty("ADRESSE", "integer", 4, "W$REFID", false, true),
          new RecordProperty("TEL1", "varchar", 80, "W$TELNR", false, true),
          new RecordProperty("TEL2", "varchar", 80, "W$TELNR", false, true),
          new RecordProperty("EMAIL", "varchar", 80, "W$TEXT80", false, true),
          new RecordProperty("BLZ", "integer", 4, "W$BLZ_N", false, true),
          new RecordProperty("KTONR", "varchar", 15, "W$KTONR", false, true),
          new RecordProperty("FAX", "varchar", 80, "W$TELNR", false, true),
          new RecordProperty("TITEL", "varchar", 40, "W$TEXT40", false, true),
          new RecordProperty("ANREDE", "varchar", 255, "W$EINGABE", false, true),
          new RecordProperty("VORNAME", "varchar", 40, "W$TEXT40", false, true),
          new RecordProperty("HNR", "smallint", 2, "W$SHORTNUM_N", false, true),
          new RecordProperty("HNRTXT", "varchar", 40, "W$TEXT40", false, true),
          new RecordProperty("WWW", "varchar", 255, "W$TEXTLARGE", false, true),
          new RecordProperty("KENNWORT", "varchar", 20, "W$TEXT20", false, true),
          new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true),
          new RecordProperty("TEL3", "varchar", 80, "W$TELNR", false, true),
          new RecordProperty("SMSINDEX", "smallint", 2, "W$SHORTNUM_N", false, true),
          new RecordProperty("EMAIL2", "varchar", 80, "W$TEXT80", false, true),
          new RecordProperty("EMAILPERMISSION", "smallint", 2, "W$EMAILPERMISSION", false, true)}
      };
    }
    #endregion
    #region RAUCHFANG

    /// <summary>
    /// Builds a generator-based RAUCHFANG description for a given database version. The DsTable
    /// from GetDsTableRauchfang goes through ConvertTable with dbVersion, and the converted result
    /// becomes the SqlGenerator. Unlike the parameterless GetTableRauchfangFix, this description
    /// carries no SQL text or parameter list of its own.
    /// </summary>
    public static TableDescription GetTableRauchfang(DbInfo dbVersion)
    {
      return new TableDescription("Rauchfang")
      {
        SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableRauchfang()),
        AutoGenerateChangeSql = true
      };
    }

    /// <summary>
    /// Same generator-based description, but with no database version: the DsTable from
    /// GetDsTableRauchfang is assigned as SqlGenerator unconverted. GetTableRauchfangFix(DbInfo)
    /// starts from this overload and converts its result afterwards.
    /// </summary>
    public static TableDescription GetTableRauchfang()
    {
      return new TableDescription("Rauchfang")
      {
        SqlGenerator = GetDsTableRauchfang(),
        AutoGenerateChangeSql = true
      };
    }

    /// <summary>
    /// Builds a version-specific RAUCHFANG description starting from GetTableRauchfang(). It does
    /// not start from the hand-written SQL of the parameterless GetTableRauchfangFix. It differs
    /// from GetTableRauchfang(DbInfo) in what gets converted: here the whole TableDescription,
    /// there only the DsTable that becomes its SqlGenerator.
    /// </summary>
    public static TableDescription GetTableRauchfangFix(DbInfo dbVersion)
    {
      var table = GetTableRauchfang();
      // The argument type decides which ConvertTable overload is used. Here it receives a
      // TableDescription and returns one; GetTableRauchfang(DbInfo) passes a DsTable and uses the
      // result as a generator.
      return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, table);
    }

    public static TableDescription GetTableRauchfangFix()
    {
      // SORTFANG appears only in the SELECT. INSERT and UPDATE leave that column out, so an insert
      // gets the column's default and an update keeps its current value. The Parameters list
      // follows the SELECT column order. Single-character flags such as B01 to B15 and the CHK
      // columns are Strings of size 1, Z01 to Z15 are Single, and @Notiz and @Stringfeld have no
      // size.
      return new TableDescription("Rauchfang")
      {
        SqlSelect = @"SELECT OBJEKT, BEZEICHNUNG, ID, TYPBEZEICHNUNG, DURCHMESSER1, DURCHMESSER2, FANGHOEHE, FANGART, WAERMESCHUTZ, BEFEUERUNG, KEHRTUER, PUTZTUER, ZUGANG, NOTIZ, LAGE, FANGART_DRUCK, NEBENLUFT, EXPLOSION, BAUSTOFF, KONDENSATABLAUF, KOPFAUSBILDUNG, KLAPPEIMFANG, LAGEPUTZTUER, LAGEKEHRTUER, KEHRUNGVON, ANSCHLUSS, ANZAHL, WIRKFANGHOEHE, FREI1, FREI2, FREI3, FREI4, FREI5, FREI6, FREI7, FREI8, FREI9, GRUPPE, FANGSYSTEM, SORTFANG, CEZEICHENVORH, CEZEICHEN, ANRGESCHOSSE, LECKRATESOLL, LECKRATEIST, UAZEICHENVORH, UAZEICHEN, LASTCHANGEID, STRINGFELD, FTYP, LAENGE, HOEHEKALT, HOEHEDACH, RINGSPALT, B01, B02, B03, B04, B05, B06, B07, B08, B09, B10, B11, B12, B13, B14, B15, Z01, Z02, Z03, Z04, Z05, Z06, Z07, Z08, Z09, Z10, Z11, Z12, Z13, Z14, Z15, FREI10, FREI11, FREI12, FREI13, FREI14, FREI15, BEZ1, BEZ2, BEZ3, BAUJAHR, FABRIKAT, FANGTYPE, TEMPERATURKLASSE, RUSSBRANDKLASSE, KONDENSATKLASSE, CHKRUSSBRAND, CHKFEUCHTE, CHKLUFT, CHKRUECKSTROM, CHKPRUEFOEFFNUNG, KESAHERSTELLERID, KESATYPID, HERSTELLERID, PARTEIID, STOCKWERKID, RAUCHFANGGRUPPEID, AUSSEN
							FROM RAUCHFANG",
        SqlInsert = @"INSERT INTO RAUCHFANG (
							OBJEKT, BEZEICHNUNG, ID, TYPBEZEICHNUNG, DURCHMESSER1, DURCHMESSER2, FANGHOEHE, FANGART, WAERMESCHUTZ, BEFEUERUNG, KEHRTUER, PUTZTUER, ZUGANG, NOTIZ, LAGE, FANGART_DRUCK, NEBENLUFT, EXPLOSION, BAUSTOFF, KONDENSATABLAUF, KOPFAUSBILDUNG, KLAPPEIMFANG, LAGEPUTZTUER, LAGEKEHRTUER, KEHRUNGVON, ANSCHLUSS, ANZAHL, WIRKFANGHOEHE, FREI1, FREI2, FREI3, FREI4, FREI5, FREI6, FREI7, FREI8, FREI9, GRUPPE, FANGSYSTEM, CEZEICHENVORH, CEZEICHEN, ANRGESCHOSSE, LECKRATESOLL, LECKRATEIST, UAZEICHENVORH, UAZEICHEN, LASTCHANGEID, STRINGFELD, FTYP, LAENGE, HOEHEKALT, HOEHEDACH, RINGSPALT, B01, B02, B03, B04, B05, B06, B07, B08, B09, B10, B11, B12, B13, B14, B15, Z01, Z02, Z03, Z04, Z05, Z06, Z07, Z08, Z09, Z10, Z11, Z12, Z13, Z14, Z15, FREI10, FREI11, FREI12, FREI13, FREI14, FREI15, BEZ1, BEZ2, BEZ3, BAUJAHR, FABRIKAT, FANGTYPE, TEMPERATURKLASSE, RUSSBRANDKLASSE, KONDENSATKLASSE, CHKRUSSBRAND, CHKFEUCHTE, CHKLUFT, CHKRUECKSTROM, CHKPRUEFOEFFNUNG, KESAHERSTELLERID, KESATYPID, HERSTELLERID, PARTEIID, STOCKWERKID, RAUCHFANGGRUPPEID, AUSSEN)
							VALUES (
							@OBJEKT, @BEZEICHNUNG, @ID, @TYPBEZEICHNUNG, @DURCHMESSER1, @DURCHMESSER2, @FANGHOEHE, @FANGART, @WAERMESCHUTZ, @BEFEUERUNG, @KEHRTUER, @PUTZTUER, @ZUGANG, @NOTIZ, @LAGE, @FANGART_DRUCK, @NEBENLUFT, @EXPLOSION, @BAUSTOFF, @KONDENSATABLAUF, @KOPFAUSBILDUNG, @KLAPPEIMFANG, @LAGEPUTZTUER, @LAGEKEHRTUER, @KEHRUNGVON, @ANSCHLUSS, @ANZAHL, @WIRKFANGHOEHE, @FREI1, @FREI2, @FREI3, @FREI4, @FREI5, @FREI6, @FREI7, @FREI8, @FREI9, @GRUPPE, @FANGSYSTEM, @CEZEICHENVORH, @CEZEICHEN, @ANRGESCHOSSE, @LECKRATESOLL, @LECKRATEIST, @UAZEICHENVORH, @UAZEICHEN, @LASTCHANGEID, @STRINGFELD, @FTYP, @LAENGE, @HOEHEKALT, @HOEHEDACH, @RINGSPALT, @B01, @B02, @B03, @B04, @B05, @B06, @B07, @B08, @B09, @B10, @B11, @B12, @B13, @B14, @B15, @Z01, @Z02, @Z03, @Z04, @Z05, @Z06, @Z07, @Z08, @Z09, @Z10, @Z11, @Z12, @Z13, @Z14, @Z15, @FREI10, @FREI11, @FREI12, @FREI13, @FREI14, @FREI15, @BEZ1, @BEZ2, @BEZ3, @BAUJAHR, @FABRIKAT, @FANGTYPE, @TEMPERATURKLASSE, @RUSSBRANDKLASSE, @KONDENSATKLASSE, @CHKRUSSBRAND, @CHKFEUCHTE, @CHKLUFT, @CHKRUECKSTROM, @CHKPRUEFOEFFNUNG, @KESAHERSTELLERID, @KESATYPID, @HERSTELLERID, @PARTEIID, @STOCKWERKID, @RAUCHFANGGRUPPEID, @AUSSEN)",
        SqlUpdate = @"UPDATE RAUCHFANG SET
							OBJEKT=@Objekt, BEZEICHNUNG=@Bezeichnung, ID=@Id, TYPBEZEICHNUNG=@Typbezeichnung, DURCHMESSER1=@Durchmesser1, DURCHMESSER2=@Durchmesser2, FANGHOEHE=@Fanghoehe, FANGART=@Fangart, WAERMESCHUTZ=@Waermeschutz, BEFEUERUNG=@Befeuerung, KEHRTUER=@Kehrtuer, PUTZTUER=@Putztuer, ZUGANG=@Zugang, NOTIZ=@Notiz, LAGE=@Lage, FANGART_DRUCK=@Fangart_druck, NEBENLUFT=@Nebenluft, EXPLOSION=@Explosion, BAUSTOFF=@Baustoff, KONDENSATABLAUF=@Kondensatablauf, KOPFAUSBILDUNG=@Kopfausbildung, KLAPPEIMFANG=@Klappeimfang, LAGEPUTZTUER=@Lageputztuer, LAGEKEHRTUER=@Lagekehrtuer, KEHRUNGVON=@Kehrungvon, ANSCHLUSS=@Anschluss, ANZAHL=@Anzahl, WIRKFANGHOEHE=@Wirkfanghoehe, FREI1=@Frei1, FREI2=@Frei2, FREI3=@Frei3, FREI4=@Frei4, FREI5=@Frei5, FREI6=@Frei6, FREI7=@Frei7, FREI8=@Frei8, FREI9=@Frei9, GRUPPE=@Gruppe, FANGSYSTEM=@Fangsystem, CEZEICHENVORH=@Cezeichenvorh, CEZEICHEN=@Cezeichen, ANRGESCHOSSE=@Anrgeschosse, LECKRATESOLL=@Leckratesoll, LECKRATEIST=@Leckrateist, UAZEICHENVORH=@Uazeichenvorh, UAZEICHEN=@Uazeichen, LASTCHANGEID=@Lastchangeid, STRINGFELD=@Stringfeld, FTYP=@Ftyp, LAENGE=@Laenge, HOEHEKALT=@Hoehekalt, HOEHEDACH=@Hoehedach, RINGSPALT=@Ringspalt, B01=@B01, B02=@B02, B03=@B03, B04=@B04, B05=@B05, B06=@B06, B07=@B07, B08=@B08, B09=@B09, B10=@B10, B11=@B11, B12=@B12, B13=@B13, B14=@B14, B15=@B15, Z01=@Z01, Z02=@Z02, Z03=@Z03, Z04=@Z04, Z05=@Z05, Z06=@Z06, Z07=@Z07, Z08=@Z08, Z09=@Z09, Z10=@Z10, Z11=@Z11, Z12=@Z12, Z13=@Z13, Z14=@Z14, Z15=@Z15, FREI10=@Frei10, FREI11=@Frei11, FREI12=@Frei12, FREI13=@Frei13, FREI14=@Frei14, FREI15=@Frei15, BEZ1=@Bez1, BEZ2=@Bez2, BEZ3=@Bez3, BAUJAHR=@Baujahr, FABRIKAT=@Fabrikat, FANGTYPE=@Fangtype, TEMPERATURKLASSE=@Temperaturklasse, RUSSBRANDKLASSE=@Russbrandklasse, KONDENSATKLASSE=@Kondensatklasse, CHKRUSSBRAND=@Chkrussbrand, CHKFEUCHTE=@Chkfeuchte, CHKLUFT=@Chkluft, CHKRUECKSTROM=@Chkrueckstrom, CHKPRUEFOEFFNUNG=@Chkpruefoeffnung, KESAHERSTELLERID=@Kesaherstellerid, KESATYPID=@Kesatypid, HERSTELLERID=@Herstellerid, PARTEIID=@Parteiid, STOCKWERKID=@Stockwerkid, RAUCHFANGGRUPPEID=@Rauchfanggruppeid, AUSSEN=@Aussen
							WHERE OBJEKT=@Objekt AND BEZEICHNUNG=@Bezeichnung",
        SqlDelete = @"DELETE FROM RAUCHFANG WHERE OBJEKT=@Objekt AND BEZEICHNUNG=@Bezeichnung",
        AutoGenerateChangeSql = true,
        Parameters =
				{
					new SqlParameterData("@Objekt", DbType.String, 10),
					new SqlParameterData("@Bezeichnung", DbType.String, 10),
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Typbezeichnung", DbType.String, 255),
					new SqlParameterData("@Durchmesser1", DbType.Single),
					new SqlParameterData("@Durchmesser2", DbType.Single),
					new SqlParameterData("@Fanghoehe", DbType.Single),
					new SqlParameterData("@Fangart", DbType.String, 10),
					new SqlParameterData("@Waermeschutz", DbType.Int16),
					new SqlParameterData("@Befeuerung", DbType.String, 1),
					new SqlParameterData("@Kehrtuer", DbType.String, 1),
					new SqlParameterData("@Putztuer", DbType.String, 1),
					new SqlParameterData("@Zugang", DbType.String, 1),
					new SqlParameterData("@Notiz", DbType.String),
					new SqlParameterData("@Lage", DbType.String, 255),
					new SqlParameterData("@Fangart_druck", DbType.String, 10),
					new SqlParameterData("@Nebenluft", DbType.String, 1),
					new SqlParameterData("@Explosion", DbType.String, 1),
					new SqlParameterData("@Baustoff", DbType.String, 255),
					new SqlParameterData("@Kondensatablauf", DbType.String, 255),
					new SqlParameterData("@Kopfausbildung", DbType.String, 255),
					new SqlParameterData("@Klappeimfang", DbType.String, 1),
					new SqlParameterData("@Lageputztuer", DbType.String, 255),
					new SqlParameterData("@Lagekehrtuer", DbType.String, 255),
					new SqlParameterData("@Kehrungvon", DbType.String, 255),
					new SqlParameterData("@Anschluss", DbType.String, 255),
					new SqlParameterData("@Anzahl", DbType.Int16),
					new SqlParameterData("@Wirkfanghoehe", DbType.Single),
					new SqlParameterData("@Frei1", DbType.String, 255),
					new SqlParameterData("@Frei2", DbType.String, 255),
					new SqlParameterData("@Frei3", DbType.String, 255),
					new SqlParameterData("@Frei4", DbType.String, 255),
					new SqlParameterData("@Frei5", DbType.String, 255),
					new SqlParameterData("@Frei6", DbType.String, 255),
					new SqlParameterData("@Frei7", DbType.String, 255),
					new SqlParameterData("@Frei8", DbType.String, 255),
					new SqlParameterData("@Frei9", DbType.String, 255),
					new SqlParameterData("@Gruppe", DbType.Int16),
					new SqlParameterData("@Fangsystem", DbType.String, 255),
					new SqlParameterData("@Sortfang", DbType.String, 0),
					new SqlParameterData("@Cezeichenvorh", DbType.String, 1),
					new SqlParameterData("@Cezeichen", DbType.String, 40),
					new SqlParameterData("@Anrgeschosse", DbType.String, 12),
					new SqlParameterData("@Leckratesoll", DbType.Single),
					new SqlParameterData("@Leckrateist", DbType.Single),
					new SqlParameterData("@Uazeichenvorh", DbType.String, 1),
					new SqlParameterData("@Uazeichen", DbType.String, 40),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Stringfeld", DbType.String),
					new SqlParameterData("@Ftyp", DbType.Int16),
					new SqlParameterData("@Laenge", DbType.Single),
					new SqlParameterData("@Hoehekalt", DbType.Single),
					new SqlParameterData("@Hoehedach", DbType.Single),
					new SqlParameterData("@Ringspalt", DbType.Single),
					new SqlParameterData("@B01", DbType.String, 1),
					new SqlParameterData("@B02", DbType.String, 1),
					new SqlParameterData("@B03", DbType.String, 1),
					new SqlParameterData("@B04", DbType.String, 1),
					new SqlParameterData("@B05", DbType.String, 1),
					new SqlParameterData("@B06", DbType.String, 1),
					new SqlParameterData("@B07", DbType.String, 1),
					new SqlParameterData("@B08", DbType.String, 1),
					new SqlParameterData("@B09", DbType.String, 1),
					new SqlParameterData("@B10", DbType.String, 1),
					new SqlParameterData("@B11", DbType.String, 1),
					new SqlParameterData("@B12", DbType.String, 1),
					new SqlParameterData("@B13", DbType.String, 1),
					new SqlParameterData("@B14", DbType.String, 1),
					new SqlParameterData("@B15", DbType.String, 1),
					new SqlParameterData("@Z01", DbType.Single),
					new SqlParameterData("@Z02", DbType.Single),
					new SqlParameterData("@Z03", DbType.Single),
					new SqlParameterData("@Z04", DbType.Single),
					new SqlParameterData("@Z05", DbType.Single),
					new SqlParameterData("@Z06", DbType.Single),
					new SqlParameterData("@Z07", DbType.Single),
					new SqlParameterData("@Z08", DbType.Single),
					new SqlParameterData("@Z09", DbType.Single),
					new SqlParameterData("@Z10", DbType.Single),
					new SqlParameterData("@Z11", DbType.Single),
					new SqlParameterData("@Z12", DbType.Single),
					new SqlParameterData("@Z13", DbType.Single),
					new SqlParameterData("@Z14", DbType.Single),
					new SqlParameterData("@Z15", DbType.Single),
					new SqlParameterData("@Frei10", DbType.String, 255),
					new SqlParameterData("@Frei11", DbType.String, 255),
					new SqlParameterData("@Frei12", DbType.String, 255),
					new SqlParameterData("@Frei13", DbType.String, 255),
					new SqlParameterData("@Frei14", DbType.String, 255),
					new SqlParameterData("@Frei15", DbType.String, 255),
					new SqlParameterData("@Bez1", DbType.String, 255),
					new SqlParameterData("@Bez2", DbType.String, 255),
					new SqlParameterData("@Bez3", DbType.String, 255),
					new SqlParameterData("@Baujahr", DbType.Int16),
					new SqlParameterData("@Fabrikat", DbType.String, 255),
					new SqlParameterData("@Fangtype", DbType.String, 255),
					new SqlParameterData("@Temperaturklasse", DbType.String, 10),
					new SqlParameterData("@Russbrandklasse", DbType.String, 1),
					new SqlParameterData("@Kondensatklasse", DbType.String, 1),
					new SqlParameterData("@Chkrussbrand", DbType.String, 1),
					new SqlParameterData("@Chkfeuchte", DbType.String, 1),
					new SqlParameterData("@Chkluft", DbType.String, 1),
					new SqlParameterData("@Chkrueckstrom", DbType.String, 1),
					new SqlParameterData("@Chkpruefoeffnung", DbType.String, 1),
					new SqlParameterData("@Kesaherstellerid", DbType.Int32),
					new SqlParameterData("@Kesatypid", DbType.Int32),
					new SqlParameterData("@Herstellerid", DbType.Int32),
					new SqlParameterData("@Parteiid", DbType.Int32),
					new SqlParameterData("@Stockwerkid", DbType.Int32),
					new SqlParameterData("@Rauchfanggruppeid", DbType.Int32),
					new SqlParameterData("@Aussen", DbType.String, 1)
				},
        ParameterCreated = true
      };
    }
    #endregion
  }
}
