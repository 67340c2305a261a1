/*
 * Builds column lists and SQL descriptions for several database tables, one region per table,
 * inside a partial class. For each table, GetDsTableX lists the columns with a SQL type, a size, a
 * domain tag and three flags. The parameterless GetTableX uses that DsTable directly as the
 * SqlGenerator, while the DbInfo overload first runs it through
 * TablesEnhanced.TableFactoryLegacy.ConvertTable. The parameterless Fix variant instead holds
 * hand-written select, insert, update and delete statements with a typed parameter list. The Fix
 * overload taking DbInfo converts the TableDescription returned by the plain GetTableX. The class
 * keeps no fields, so there is no shared state and no required call order.
 */
using MeldaVex.DBConnection;
using System.Data;
namespace QuaneNo.Base
{
	public partial class TableFactory
	{
		#region Adressbuch 
		  /// <summary>
		  /// Produces the Adressbuch description for one database version. The DsTable from
		  /// GetDsTableAdressbuch is passed with dbVersion to ConvertTable, and the converted
		  /// result becomes the SqlGenerator. AutoGenerateChangeSql is set true here, as it is in
		  /// every TableDescription built in this file.
		  /// </summary>
		  public static TableDescription GetTableAdressbuch(DbInfo dbVersion)
		{
			return new TableDescription("Adressbuch")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableAdressbuch()),
                AutoGenerateChangeSql=true
			};
		}
		
		  /// <summary>
		  /// Version-independent form: the DsTable itself is assigned as SqlGenerator without
		  /// conversion, so the column types stay exactly as written in GetDsTableAdressbuch.
		  /// </summary>
		  public static TableDescription GetTableAdressbuch()
		{
			return new TableDescription("Adressbuch")
			{
				SqlGenerator = GetDsTableAdressbuch(),
                AutoGenerateChangeSql=true
			};
		}
		
		
		  /// <summary>
		  /// Passes the whole TableDescription from GetTableAdressbuch(), including its unconverted
		  /// DsTable generator, to ConvertTable together with dbVersion, and returns whatever that
		  /// call produces. The hand-written SQL of the parameterless Fix overload plays no part in
		  /// this path.
		  /// </summary>
		  public static TableDescription GetTableAdressbuchFix(DbInfo dbVersion)
		{
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableAdressbuch());
		}  
		
		  public static TableDescription GetTableAdressbuchFix()
		{
			return new TableDescription("Adressbuch")
			{
				SqlSelect=@"SELECT ID, BEZEICHNUNG, PERSON, EINTRAGSTYP, LASTCHANGEID, PERSONHISTORYID, VERWENDUNG, AKTIVIERT
							FROM ADRESSBUCH",
				SqlInsert=@"INSERT INTO ADRESSBUCH (
							ID, BEZEICHNUNG, PERSON, EINTRAGSTYP, LASTCHANGEID, PERSONHISTORYID, VERWENDUNG, AKTIVIERT)
							VALUES (
							@ID, @BEZEICHNUNG, @PERSON, @EINTRAGSTYP, @LASTCHANGEID, @PERSONHISTORYID, @VERWENDUNG, @AKTIVIERT)",
				SqlUpdate=@"UPDATE ADRESSBUCH SET
							ID=@Id, BEZEICHNUNG=@Bezeichnung, PERSON=@Person, EINTRAGSTYP=@Eintragstyp, LASTCHANGEID=@Lastchangeid, PERSONHISTORYID=@Personhistoryid, VERWENDUNG=@Verwendung, AKTIVIERT=@Aktiviert
							WHERE ID=@Id",
				SqlDelete=@"DELETE FROM ADRESSBUCH WHERE ID=@Id",
				AutoGenerateChangeSql=true,
				Parameters = { 
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Bezeichnung", DbType.String, 40),
					new SqlParameterData("@Person", DbType.Int32),
					new SqlParameterData("@Eintragstyp", DbType.String, 40),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Personhistoryid", DbType.Int32),
					new SqlParameterData("@Verwendung", DbType.Int32),
					new SqlParameterData("@Aktiviert", DbType.String, 1), },
				ParameterCreated=true
            };
		}
		
		  /// <summary>
		  /// Each RecordProperty gives the column name, SQL type, size (4 for integer columns, the
		  /// character length for varchar and char), a domain tag, three flags and a trailing null.
		  /// Only ID has the first flag set. Only EINTRAGSTYP and LASTCHANGEID have the second flag
		  /// set. The DsTable name is the upper-case table name used in the hand-written SQL.
		  /// </summary>
		  public static DsTable GetDsTableAdressbuch()
		{
			return new DsTable("ADRESSBUCH")
				{
				Properties = { 
					new RecordProperty("ID", "integer", 4, "W$ID",true, false, false, null),
					new RecordProperty("BEZEICHNUNG", "varchar", 40, "W$NAME",false, false, false, null),
					new RecordProperty("PERSON", "integer", 4, "W$ID",false, false, false, null),
					new RecordProperty("EINTRAGSTYP", "varchar", 40, "W$TEXT40",false, true, false, null),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID",false, true, false, null),
					new RecordProperty("PERSONHISTORYID", "integer", 4, "W$ID",false, false, false, null),
					new RecordProperty("VERWENDUNG", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKTIVIERT", "char", 1, "W$BOOL_T",false, false, false, null), },
		};
		}

		#endregion 

		#region Adresse 
		  /// <summary>
		  /// Adresse version of the converted builder: GetDsTableAdresse goes through ConvertTable
		  /// with dbVersion before it becomes the SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableAdresse(DbInfo dbVersion)
		{
			return new TableDescription("Adresse")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableAdresse()),
                AutoGenerateChangeSql=true
			};
		}
		
		  /// <summary>
		  /// Uses the Adresse DsTable unconverted as the SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableAdresse()
		{
			return new TableDescription("Adresse")
			{
				SqlGenerator = GetDsTableAdresse(),
                AutoGenerateChangeSql=true
			};
		}
		
		
		  /// <summary>
		  /// Converts the unconverted GetTableAdresse() description for dbVersion, not the
		  /// hand-written SQL below.
		  /// </summary>
		  public static TableDescription GetTableAdresseFix(DbInfo dbVersion)
		{
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableAdresse());
		}  
		
		  public static TableDescription GetTableAdresseFix()
		{
			return new TableDescription("Adresse")
			{
				SqlSelect=@"SELECT ID, STRASSE, ORT, GEBIET, LASTCHANGEID, GEMEINDENR, STRASSENKENNZIFFER
							FROM ADRESSE",
				SqlInsert=@"INSERT INTO ADRESSE (
							ID, STRASSE, ORT, GEBIET, LASTCHANGEID, GEMEINDENR, STRASSENKENNZIFFER)
							VALUES (
							@ID, @STRASSE, @ORT, @GEBIET, @LASTCHANGEID, @GEMEINDENR, @STRASSENKENNZIFFER)",
				SqlUpdate=@"UPDATE ADRESSE SET
							ID=@Id, STRASSE=@Strasse, ORT=@Ort, GEBIET=@Gebiet, LASTCHANGEID=@Lastchangeid, GEMEINDENR=@Gemeindenr, STRASSENKENNZIFFER=@Strassenkennziffer
							WHERE ID=@Id",
				SqlDelete=@"DELETE FROM ADRESSE WHERE ID=@Id",
				AutoGenerateChangeSql=true,
				Parameters = { 
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Strasse", DbType.String, 40),
					new SqlParameterData("@Ort", DbType.Int32),
					new SqlParameterData("@Gebiet", DbType.String, 255),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Gemeindenr", DbType.Int32),
					new SqlParameterData("@Strassenkennziffer", DbType.Int32), },
				ParameterCreated=true
            };
		}
		
		  /// <summary>
		  /// ID is the only column with the first flag set, matching the key used by the
		  /// hand-written update and delete. GEBIET, LASTCHANGEID, GEMEINDENR and
		  /// STRASSENKENNZIFFER carry the second flag. GEBIET is the only wide text column here, at
		  /// 255 characters.
		  /// </summary>
		  public static DsTable GetDsTableAdresse()
		{
			return new DsTable("ADRESSE")
				{
				Properties = { 
					new RecordProperty("ID", "integer", 4, "W$ID",true, false, false, null),
					new RecordProperty("STRASSE", "varchar", 40, "W$NAME",false, false, false, null),
					new RecordProperty("ORT", "integer", 4, "W$ID",false, false, false, null),
					new RecordProperty("GEBIET", "varchar", 255, "W$EINGABE",false, true, false, null),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID",false, true, false, null),
					new RecordProperty("GEMEINDENR", "integer", 4, "W$GEMEINDE",false, true, false, null),
					new RecordProperty("STRASSENKENNZIFFER", "integer", 4, "W$GWZ1",false, true, false, null), },
		};
		}

		#endregion 

		#region Anwender 
		  /// <summary>
		  /// Anwender description for one database version, with the converted GetDsTableAnwender
		  /// as its SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableAnwender(DbInfo dbVersion)
		{
			return new TableDescription("Anwender")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableAnwender()),
                AutoGenerateChangeSql=true
			};
		}
		
		  /// <summary>
		  /// Uses the Anwender DsTable unconverted as the SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableAnwender()
		{
			return new TableDescription("Anwender")
			{
				SqlGenerator = GetDsTableAnwender(),
                AutoGenerateChangeSql=true
			};
		}
		
		
		  /// <summary>
		  /// Converts GetTableAnwender() for dbVersion and returns the result of ConvertTable
		  /// unchanged.
		  /// </summary>
		  public static TableDescription GetTableAnwenderFix(DbInfo dbVersion)
		{
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableAnwender());
		}  
		
		  /// <summary>
		  /// Unlike the other tables in this file, update and delete key on NAME rather than ID.
		  /// This matches GetDsTableAnwender, where NAME, not ID, carries the first flag. All 29
		  /// columns appear in select, insert and update, in the same order as the DsTable. Type
		  /// mapping by example: LASTSYNC timestamp becomes DateTime, IDRANGE, JAHR and NR smallint
		  /// become Int16, and the single-character columns AKTIV, TYP, CHANGED and MITARBEITER
		  /// become String with length 1.
		  /// </summary>
		  public static TableDescription GetTableAnwenderFix()
		{
			return new TableDescription("Anwender")
			{
				SqlSelect=@"SELECT NAME, AKTIV, LASTSYNC, IDRANGE, AKT_B, AKT_CHANGE, AKT_E, AKT_G, AKT_K, AKT_LOG, AKT_REP, AKT_SYS, AKT_U, AKT_UPD, TYP, EXCHANGEPATH, JAHR, ID, DBVERSION, DEVICEID, KASSAKONTO, AUFTRAGLFDNR, NR, CHANGED, MITARBEITER, FARBE, OPTIONS, ARCHIVPFAD, INFO
							FROM ANWENDER",
				SqlInsert=@"INSERT INTO ANWENDER (
							NAME, AKTIV, LASTSYNC, IDRANGE, AKT_B, AKT_CHANGE, AKT_E, AKT_G, AKT_K, AKT_LOG, AKT_REP, AKT_SYS, AKT_U, AKT_UPD, TYP, EXCHANGEPATH, JAHR, ID, DBVERSION, DEVICEID, KASSAKONTO, AUFTRAGLFDNR, NR, CHANGED, MITARBEITER, FARBE, OPTIONS, ARCHIVPFAD, INFO)
							VALUES (
							@NAME, @AKTIV, @LASTSYNC, @IDRANGE, @AKT_B, @AKT_CHANGE, @AKT_E, @AKT_G, @AKT_K, @AKT_LOG, @AKT_REP, @AKT_SYS, @AKT_U, @AKT_UPD, @TYP, @EXCHANGEPATH, @JAHR, @ID, @DBVERSION, @DEVICEID, @KASSAKONTO, @AUFTRAGLFDNR, @NR, @CHANGED, @MITARBEITER, @FARBE, @OPTIONS, @ARCHIVPFAD, @INFO)",
				SqlUpdate=@"UPDATE ANWENDER SET
							NAME=@Name, AKTIV=@Aktiv, LASTSYNC=@Lastsync, IDRANGE=@Idrange, AKT_B=@Akt_b, AKT_CHANGE=@Akt_change, AKT_E=@Akt_e, AKT_G=@Akt_g, AKT_K=@Akt_k, AKT_LOG=@Akt_log, AKT_REP=@Akt_rep, AKT_SYS=@Akt_sys, AKT_U=@Akt_u, AKT_UPD=@Akt_upd, TYP=@Typ, EXCHANGEPATH=@Exchangepath, JAHR=@Jahr, ID=@Id, DBVERSION=@Dbversion, DEVICEID=@Deviceid, KASSAKONTO=@Kassakonto, AUFTRAGLFDNR=@Auftraglfdnr, NR=@Nr, CHANGED=@Changed, MITARBEITER=@Mitarbeiter, FARBE=@Farbe, OPTIONS=@Options, ARCHIVPFAD=@Archivpfad, INFO=@Info
							WHERE NAME=@Name",
				SqlDelete=@"DELETE FROM ANWENDER WHERE NAME=@Name",
				AutoGenerateChangeSql=true,
				Parameters = { 
					new SqlParameterData("@Name", DbType.String, 40),
					new SqlParameterData("@Aktiv", DbType.String, 1),
					new SqlParameterData("@Lastsync", DbType.DateTime),
					new SqlParameterData("@Idrange", DbType.Int16),
					new SqlParameterData("@Akt_b", DbType.Int32),
					new SqlParameterData("@Akt_change", DbType.Int32),
					new SqlParameterData("@Akt_e", DbType.Int32),
					new SqlParameterData("@Akt_g", DbType.Int32),
					new SqlParameterData("@Akt_k", DbType.Int32),
					new SqlParameterData("@Akt_log", DbType.Int32),
					new SqlParameterData("@Akt_rep", DbType.Int32),
					new SqlParameterData("@Akt_sys", DbType.Int32),
					new SqlParameterData("@Akt_u", DbType.Int32),
					new SqlParameterData("@Akt_upd", DbType.Int32),
					new SqlParameterData("@Typ", DbType.String, 1),
					new SqlParameterData("@Exchangepath", DbType.String, 255),
					new SqlParameterData("@Jahr", DbType.Int16),
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Dbversion", DbType.String, 20),
					new SqlParameterData("@Deviceid", DbType.String, 40),
					new SqlParameterData("@Kassakonto", DbType.Int32),
					new SqlParameterData("@Auftraglfdnr", DbType.Int32),
					new SqlParameterData("@Nr", DbType.Int16),
					new SqlParameterData("@Changed", DbType.String, 1),
					new SqlParameterData("@Mitarbeiter", DbType.String, 1),
					new SqlParameterData("@Farbe", DbType.Int32),
					new SqlParameterData("@Options", DbType.String, 255),
					new SqlParameterData("@Archivpfad", DbType.String, 255),
					new SqlParameterData("@Info", DbType.String, 255), },
				ParameterCreated=true
            };
		}
		
		  /// <summary>
		  /// NAME varchar 40 is the first-flag column here, while ID is an ordinary integer with
		  /// the W$INTEGER tag. Sizes follow the SQL type: timestamp 8, integer 4, smallint 2, and
		  /// char or varchar their character length.
		  /// </summary>
		  public static DsTable GetDsTableAnwender()
		{
			return new DsTable("ANWENDER")
				{
				Properties = { 
					new RecordProperty("NAME", "varchar", 40, "W$NAME",true, false, false, null),
					new RecordProperty("AKTIV", "char", 1, "W$BOOL_F",false, false, false, null),
					new RecordProperty("LASTSYNC", "timestamp", 8, "W$DATUM",false, true, false, null),
					new RecordProperty("IDRANGE", "smallint", 2, "W$SHORTID",false, false, false, null),
					new RecordProperty("AKT_B", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_CHANGE", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_E", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_G", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_K", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_LOG", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_REP", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_SYS", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_U", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("AKT_UPD", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("TYP", "char", 1, "W$ANWENDERTYP",false, false, false, null),
					new RecordProperty("EXCHANGEPATH", "varchar", 255, "W$TEXTLARGE",false, true, false, null),
					new RecordProperty("JAHR", "smallint", 2, "W$JAHR",false, false, false, null),
					new RecordProperty("ID", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("DBVERSION", "varchar", 20, "W$TEXT20",false, true, false, null),
					new RecordProperty("DEVICEID", "varchar", 40, "W$TEXT40",false, true, false, null),
					new RecordProperty("KASSAKONTO", "integer", 4, "W$REFID",false, true, false, null),
					new RecordProperty("AUFTRAGLFDNR", "integer", 4, "W$INTEGER",false, false, false, null),
					new RecordProperty("NR", "smallint", 2, "W$SHORTNUM",false, false, false, null),
					new RecordProperty("CHANGED", "char", 1, "W$BOOLX",false, true, false, null),
					new RecordProperty("MITARBEITER", "char", 1, "W$GESELLE_N",false, true, false, null),
					new RecordProperty("FARBE", "integer", 4, "W$FARBE",false, true, false, null),
					new RecordProperty("OPTIONS", "varchar", 255, "W$TEXTLARGE",false, true, false, null),
					new RecordProperty("ARCHIVPFAD", "varchar", 255, "W$TEXTLARGE",false, true, false, null),
					new RecordProperty("INFO", "varchar", 255, "W$TEXTLARGE",false, true, false, null), },
		};
		}

		#endregion 

		#region Arbeit 
		  /// <summary>
		  /// Arbeit description for one database version: GetDsTableArbeit converted through
		  /// ConvertTable becomes the SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableArbeit(DbInfo dbVersion)
		{
			return new TableDescription("Arbeit")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableArbeit()),
                AutoGenerateChangeSql=true
			};
		}
		
		  /// <summary>
		  /// Uses the Arbeit DsTable unconverted as the SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableArbeit()
		{
			return new TableDescription("Arbeit")
			{
				SqlGenerator = GetDsTableArbeit(),
                AutoGenerateChangeSql=true
			};
		}
		
		
		  /// <summary>
		  /// Converts the unconverted GetTableArbeit() description for dbVersion.
		  /// </summary>
		  public static TableDescription GetTableArbeitFix(DbInfo dbVersion)
		{
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableArbeit());
		}  
		
		  /// <summary>
		  /// Uses fixed SQL over 25 columns keyed on ID. Parameter types trace from the DsTable as
		  /// follows. STK, GM, ANZAHL and ZUSCHLAG are numeric with size 4, so they bind as Single.
		  /// The four price columns are decimal with size 8, so they bind as Double. DETAILTEXT,
		  /// the text blob, binds as String with no length, while the other string parameters carry
		  /// their varchar or char length, for example BEZEICHNUNG 80 and KEHRTAG 60.
		  /// </summary>
		  public static TableDescription GetTableArbeitFix()
		{
			return new TableDescription("Arbeit")
			{
				SqlSelect=@"SELECT ID, AUFTRAGID, LFDNR, TARIFTYP, TARIF, KBID, KEHRMONAT, EXTRA, EINHEITHL, BEZEICHNUNG, DETAILTEXT, RECHNUNGSTEXT, STK, GM, ANZAHL, HLPREIS, NLPREIS, EKPREIS, EKNEBENPREIS, ZUSCHLAG, KEHRTAG, MITARBEITER, KONTONAME, LASTCHANGEID, ZEIT
							FROM ARBEIT",
				SqlInsert=@"INSERT INTO ARBEIT (
							ID, AUFTRAGID, LFDNR, TARIFTYP, TARIF, KBID, KEHRMONAT, EXTRA, EINHEITHL, BEZEICHNUNG, DETAILTEXT, RECHNUNGSTEXT, STK, GM, ANZAHL, HLPREIS, NLPREIS, EKPREIS, EKNEBENPREIS, ZUSCHLAG, KEHRTAG, MITARBEITER, KONTONAME, LASTCHANGEID, ZEIT)
							VALUES (
							@ID, @AUFTRAGID, @LFDNR, @TARIFTYP, @TARIF, @KBID, @KEHRMONAT, @EXTRA, @EINHEITHL, @BEZEICHNUNG, @DETAILTEXT, @RECHNUNGSTEXT, @STK, @GM, @ANZAHL, @HLPREIS, @NLPREIS, @EKPREIS, @EKNEBENPREIS, @ZUSCHLAG, @KEHRTAG, @MITARBEITER, @KONTONAME, @LASTCHANGEID, @ZEIT)",
				SqlUpdate=@"UPDATE ARBEIT SET
							ID=@Id, AUFTRAGID=@Auftragid, LFDNR=@Lfdnr, TARIFTYP=@Tariftyp, TARIF=@Tarif, KBID=@Kbid, KEHRMONAT=@Kehrmonat, EXTRA=@Extra, EINHEITHL=@Einheithl, BEZEICHNUNG=@Bezeichnung, DETAILTEXT=@Detailtext, RECHNUNGSTEXT=@Rechnungstext, STK=@Stk, GM=@Gm, ANZAHL=@Anzahl, HLPREIS=@Hlpreis, NLPREIS=@Nlpreis, EKPREIS=@Ekpreis, EKNEBENPREIS=@Eknebenpreis, ZUSCHLAG=@Zuschlag, KEHRTAG=@Kehrtag, MITARBEITER=@Mitarbeiter, KONTONAME=@Kontoname, LASTCHANGEID=@Lastchangeid, ZEIT=@Zeit
							WHERE ID=@Id",
				SqlDelete=@"DELETE FROM ARBEIT WHERE ID=@Id",
				AutoGenerateChangeSql=true,
				Parameters = { 
					new SqlParameterData("@Id", DbType.Int32),
					new SqlParameterData("@Auftragid", DbType.Int32),
					new SqlParameterData("@Lfdnr", DbType.Int16),
					new SqlParameterData("@Tariftyp", DbType.Int16),
					new SqlParameterData("@Tarif", DbType.String, 20),
					new SqlParameterData("@Kbid", DbType.Int32),
					new SqlParameterData("@Kehrmonat", DbType.Int16),
					new SqlParameterData("@Extra", DbType.String, 1),
					new SqlParameterData("@Einheithl", DbType.String, 10),
					new SqlParameterData("@Bezeichnung", DbType.String, 80),
					new SqlParameterData("@Detailtext", DbType.String),
					new SqlParameterData("@Rechnungstext", DbType.String, 255),
					new SqlParameterData("@Stk", DbType.Single),
					new SqlParameterData("@Gm", DbType.Single),
					new SqlParameterData("@Anzahl", DbType.Single),
					new SqlParameterData("@Hlpreis", DbType.Double),
					new SqlParameterData("@Nlpreis", DbType.Double),
					new SqlParameterData("@Ekpreis", DbType.Double),
					new SqlParameterData("@Eknebenpreis", DbType.Double),
					new SqlParameterData("@Zuschlag", DbType.Single),
					new SqlParameterData("@Kehrtag", DbType.String, 60),
					new SqlParameterData("@Mitarbeiter", DbType.String, 12),
					new SqlParameterData("@Kontoname", DbType.Int32),
					new SqlParameterData("@Lastchangeid", DbType.Int32),
					new SqlParameterData("@Zeit", DbType.Int16), },
				ParameterCreated=true
            };
		}
		
		  /// <summary>
		  /// DETAILTEXT is declared as a text blob with size int.MaxValue and an empty domain tag.
		  /// KEHRTAG also has an empty tag. Every other column names a W$ domain. Only ID carries
		  /// the first flag, matching the WHERE key of the hand-written update and delete.
		  /// </summary>
		  public static DsTable GetDsTableArbeit()
		{
			return new DsTable("ARBEIT")
				{
				Properties = { 
					new RecordProperty("ID", "integer", 4, "W$ID",true, false, false, null),
					new RecordProperty("AUFTRAGID", "integer", 4, "W$ID",false, false, false, null),
					new RecordProperty("LFDNR", "smallint", 2, "W$LFDNR",false, false, false, null),
					new RecordProperty("TARIFTYP", "smallint", 2, "W$SHORTNUM",false, false, false, null),
					new RecordProperty("TARIF", "varchar", 20, "W$TARNR_N",false, true, false, null),
					new RecordProperty("KBID", "integer", 4, "W$REFID",false, true, false, null),
					new RecordProperty("KEHRMONAT", "smallint", 2, "W$MONAT",false, false, false, null),
					new RecordProperty("EXTRA", "char", 1, "W$BOOL_F",false, false, false, null),
					new RecordProperty("EINHEITHL", "varchar", 10, "W$EINHEIT",false, true, false, null),
					new RecordProperty("BEZEICHNUNG", "varchar", 80, "W$TEXT80",false, true, false, null),
					new RecordProperty("DETAILTEXT", "blob sub_type 1", int.MaxValue, "",false, true, false, null),
					new RecordProperty("RECHNUNGSTEXT", "varchar", 255, "W$TEXTLARGE",false, true, false, null),
					new RecordProperty("STK", "numeric", 4, "W$STK",false, false, false, null),
					new RecordProperty("GM", "numeric", 4, "W$STK",false, false, false, null),
					new RecordProperty("ANZAHL", "numeric", 4, "W$STK",false, false, false, null),
					new RecordProperty("HLPREIS", "decimal", 8, "W$CURRENCY",false, false, false, null),
					new RecordProperty("NLPREIS", "decimal", 8, "W$CURRENCY",false, false, false, null),
					new RecordProperty("EKPREIS", "decimal", 8, "W$CURRENCY",false, false, false, null),
					new RecordProperty("EKNEBENPREIS", "decimal", 8, "W$CURRENCY",false, false, false, null),
					new RecordProperty("ZUSCHLAG", "numeric", 4, "W$PROZENT",false, false, false, null),
					new RecordProperty("KEHRTAG", "varchar", 60, "",false, true, false, null),
					new RecordProperty("MITARBEITER", "varchar", 12, "W$GESELLE_12",false, true, false, null),
					new RecordProperty("KONTONAME", "integer", 4, "W$ID",false, false, false, null),
					new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID",false, true, false, null),
					new RecordProperty("ZEIT", "smallint", 2, "W$SHORTNUM_N",false, true, false, null), },
		};
		}

		#endregion 

		#region Aufgaben 
		  /// <summary>
		  /// Aufgaben description for one database version, built the same way as the other tables:
		  /// the Aufgaben DsTable is converted through ConvertTable with dbVersion and used as the
		  /// SqlGenerator.
		  /// </summary>
		  public static TableDescription GetTableAufgaben(DbInfo dbVersion)
		{
			return new TableDescription("Aufgaben")
			{
				SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableAufgaben()),
                AutoGenerateChangeSql=true
			};
		}
		
		  /// <summary>
		  /// Uses GetDsTableAufgaben unconverted as the SqlGenerator, with AutoGenerateChangeSql
		  /// set true.
		  /// </summary>
		  public static TableDescription GetTableAufgaben()
		{
			return new TableDescription("Aufgaben")
			{
				SqlGenerator = GetDsTableAufgaben(),
                AutoGenerateChangeSql=true
			};
		}
		
		
		  /// <summary>
		  /// Converts the unconverted GetTableAufgaben() description for dbVersion and returns what
		  /// ConvertTable yields.
		  /// </summary>
		  public static TableDescription GetTableAufgabenFix(DbInfo dbVersion)
		{
			return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableAufgaben());
		}  
		#endregion 
	}
}
