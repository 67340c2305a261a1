/*
 * Builds the table descriptions for FIRMA, FIRMA_JAHR, GEBAEUDE and JAHRESOBJEKTE, with up to four
 * shapes per table. A DsTable lists each column's SQL type, size and domain code. A
 * TableDescription can use that DsTable directly as its SqlGenerator, or use the result of running
 * it through TableFactoryLegacy.ConvertTable for a given DbInfo. A "Fix" description carries
 * hand-written SELECT, INSERT, UPDATE and DELETE text with typed parameters. Every method creates
 * new objects on each call and shares no state, but a table's hand-written SQL and its DsTable
 * describe the same columns and must be edited together.
 */
using System;
using System.Data;
using QuaneNo.Base.TablesEnhanced;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	public partial class TableFactory
	{
		public static TableDescription GetTableFirmaFix()
		{
			// UPDATE both sets BEZEICHNUNG and filters on it through the same @Bezeichnung, so the
			// statement rewrites every other column but can never move a row to another
			// BEZEICHNUNG; that takes a delete and an insert. DELETE removes the rows whose
			// BEZEICHNUNG matches the parameter.
			TableDescription table = new TableDescription("Firma")
			{
				SqlSelect = @"SELECT BEZEICHNUNG, PERSON, MAHNGEBUEHR_1, MAHNGEBUEHR_2, MAHNGEBUEHR_3, MAHNTEXT_1, MAHNTEXT_2, MAHNTEXT_3, WERBUNG, ID, VERZUGSZINSEN, FIRMENBUCHNR, LOGO, DVRNR, UIDNR, BANK, TEXT1, TEXT2, TEXT3, TEXT4, TEXT5, VERZUGSZINSEN_2, VERZUGSZINSEN_3, LASTCHANGEID, DGNR, CREDITORID, BETRIEBNR, HDBUSER, HDBPASSWORT, EIBLIEFERID, EIBUSER, EIBPASSWORT, STRINGFELD, FREI1, FREI2, FREI3, FREI4, FREI5, STEUERNR, EIBLFDNR
							FROM FIRMA",
				SqlInsert = @"INSERT INTO FIRMA (
							BEZEICHNUNG, PERSON, MAHNGEBUEHR_1, MAHNGEBUEHR_2, MAHNGEBUEHR_3, MAHNTEXT_1, MAHNTEXT_2, MAHNTEXT_3, WERBUNG, ID, VERZUGSZINSEN, FIRMENBUCHNR, LOGO, DVRNR, UIDNR, BANK, TEXT1, TEXT2, TEXT3, TEXT4, TEXT5, VERZUGSZINSEN_2, VERZUGSZINSEN_3, LASTCHANGEID, DGNR, CREDITORID, BETRIEBNR, HDBUSER, HDBPASSWORT, EIBLIEFERID, EIBUSER, EIBPASSWORT, STRINGFELD, FREI1, FREI2, FREI3, FREI4, FREI5, STEUERNR, EIBLFDNR)
							VALUES (
							@BEZEICHNUNG, @PERSON, @MAHNGEBUEHR_1, @MAHNGEBUEHR_2, @MAHNGEBUEHR_3, @MAHNTEXT_1, @MAHNTEXT_2, @MAHNTEXT_3, @WERBUNG, @ID, @VERZUGSZINSEN, @FIRMENBUCHNR, @LOGO, @DVRNR, @UIDNR, @BANK, @TEXT1, @TEXT2, @TEXT3, @TEXT4, @TEXT5, @VERZUGSZINSEN_2, @VERZUGSZINSEN_3, @LASTCHANGEID, @DGNR, @CREDITORID, @BETRIEBNR, @HDBUSER, @HDBPASSWORT, @EIBLIEFERID, @EIBUSER, @EIBPASSWORT, @STRINGFELD, @FREI1, @FREI2, @FREI3, @FREI4, @FREI5, @STEUERNR, @EIBLFDNR)",
				SqlUpdate = @"UPDATE FIRMA SET
							BEZEICHNUNG=@Bezeichnung, PERSON=@Person, MAHNGEBUEHR_1=@Mahngebuehr_1, MAHNGEBUEHR_2=@Mahngebuehr_2, MAHNGEBUEHR_3=@Mahngebuehr_3, MAHNTEXT_1=@Mahntext_1, MAHNTEXT_2=@Mahntext_2, MAHNTEXT_3=@Mahntext_3, WERBUNG=@Werbung, ID=@Id, VERZUGSZINSEN=@Verzugszinsen, FIRMENBUCHNR=@Firmenbuchnr, LOGO=@Logo, DVRNR=@Dvrnr, UIDNR=@Uidnr, BANK=@Bank, TEXT1=@Text1, TEXT2=@Text2, TEXT3=@Text3, TEXT4=@Text4, TEXT5=@Text5, VERZUGSZINSEN_2=@Verzugszinsen_2, VERZUGSZINSEN_3=@Verzugszinsen_3, LASTCHANGEID=@Lastchangeid, DGNR=@Dgnr, CREDITORID=@Creditorid, BETRIEBNR=@Betriebnr, HDBUSER=@Hdbuser, HDBPASSWORT=@Hdbpasswort, EIBLIEFERID=@Eiblieferid, EIBUSER=@Eibuser, EIBPASSWORT=@Eibpasswort, STRINGFELD=@Stringfeld, FREI1=@Frei1, FREI2=@Frei2, FREI3=@Frei3, FREI4=@Frei4, FREI5=@Frei5, STEUERNR=@Steuernr, EIBLFDNR=@Eiblfdnr
							WHERE BEZEICHNUNG=@Bezeichnung",
				SqlDelete = @"DELETE FROM FIRMA WHERE BEZEICHNUNG=@Bezeichnung",
				AutoGenerateChangeSql = true,
				Parameters =
				{
						new SqlParameterData("@Bezeichnung", DbType.Int16),
						new SqlParameterData("@Person", DbType.Int32),
						new SqlParameterData("@Mahngebuehr_1", DbType.Double),
						new SqlParameterData("@Mahngebuehr_2", DbType.Double),
						new SqlParameterData("@Mahngebuehr_3", DbType.Double),
						new SqlParameterData("@Mahntext_1", DbType.String),
						new SqlParameterData("@Mahntext_2", DbType.String),
						new SqlParameterData("@Mahntext_3", DbType.String),
						new SqlParameterData("@Werbung", DbType.String),
						new SqlParameterData("@Id", DbType.Int32),
						new SqlParameterData("@Verzugszinsen", DbType.Single),
						new SqlParameterData("@Firmenbuchnr", DbType.String, 10),
						new SqlParameterData("@Logo", DbType.Binary),
						new SqlParameterData("@Dvrnr", DbType.String, 10),
						new SqlParameterData("@Uidnr", DbType.String, 15),
						new SqlParameterData("@Bank", DbType.Int32),
						new SqlParameterData("@Text1", DbType.String),
						new SqlParameterData("@Text2", DbType.String),
						new SqlParameterData("@Text3", DbType.String),
						new SqlParameterData("@Text4", DbType.String),
						new SqlParameterData("@Text5", DbType.String),
						new SqlParameterData("@Verzugszinsen_2", DbType.Single),
						new SqlParameterData("@Verzugszinsen_3", DbType.Single),
						new SqlParameterData("@Lastchangeid", DbType.Int32),
						new SqlParameterData("@Dgnr", DbType.String, 20),
						new SqlParameterData("@Creditorid", DbType.String, 40),
						new SqlParameterData("@Betriebnr", DbType.String, 20),
						new SqlParameterData("@Hdbuser", DbType.String, 255),
						new SqlParameterData("@Hdbpasswort", DbType.String, 255),
						new SqlParameterData("@Eiblieferid", DbType.String, 20),
						new SqlParameterData("@Eibuser", DbType.String, 20),
						new SqlParameterData("@Eibpasswort", DbType.String, 255),
						new SqlParameterData("@Stringfeld", DbType.String),
						new SqlParameterData("@Frei1", DbType.String, 255),
						new SqlParameterData("@Frei2", DbType.String, 255),
						new SqlParameterData("@Frei3", DbType.String, 255),
						new SqlParameterData("@Frei4", DbType.String, 255),
						new SqlParameterData("@Frei5", DbType.String, 255),
						new SqlParameterData("@Steuernr", DbType.String, 40),
						new SqlParameterData("@Eiblfdnr", DbType.Int32 ),
				},
				ParameterCreated = true
			};
			return table;
		}
		/// <summary>
		/// Column list for FIRMA. Each RecordProperty gets a column name, an SQL type, a byte size
		/// and a domain code. BEZEICHNUNG is the only property passed true explicitly in the fifth
		/// position, and it is the same column the hand-written UPDATE and DELETE filter on.
		/// </summary>
		public static DsTable GetDsTableFirma()
		{
			// Text blobs ("blob sub_type 1") and the binary LOGO blob take Int32.MaxValue as their
			// size instead of a fixed width. The varchar sizes here (10, 15, 20, 40, 255) must
			// stay equal to the sizes on the matching Fix parameters.
			DsTable ds = new DsTable("FIRMA")
			{
				Properties = {
					new RecordProperty("BEZEICHNUNG","smallint",2,"W$SHORTNUM",true,false,false,null),
					new RecordProperty("PERSON","integer",4,"W$ID"),
					new RecordProperty("MAHNGEBUEHR_1","decimal",8,"W$CURRENCY"),
					new RecordProperty("MAHNGEBUEHR_2","decimal",8,"W$CURRENCY"),
					new RecordProperty("MAHNGEBUEHR_3","decimal",8,"W$CURRENCY"),
					new RecordProperty("MAHNTEXT_1","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("MAHNTEXT_2","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("MAHNTEXT_3","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("WERBUNG","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("ID","integer",4,"W$ID"),
					new RecordProperty("VERZUGSZINSEN","numeric",4,"W$PROZ100",false,true),
					new RecordProperty("FIRMENBUCHNR","varchar",10,"",false,true),
					new RecordProperty("LOGO","blob",Int32.MaxValue,"",false,true),
					new RecordProperty("DVRNR","varchar",10,"",false,true),
					new RecordProperty("UIDNR","varchar",15,"W$UIDNR",false,true),
					new RecordProperty("BANK","integer",4,"W$REFID",false,true),
					new RecordProperty("TEXT1","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("TEXT2","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("TEXT3","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("TEXT4","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("TEXT5","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("VERZUGSZINSEN_2","numeric",4,"W$PROZ100",false,true),
					new RecordProperty("VERZUGSZINSEN_3","numeric",4,"W$PROZ100",false,true),
					new RecordProperty("LASTCHANGEID","integer",4,"W$REFID",false,true),
					new RecordProperty("DGNR","varchar",20,"W$TEXT20",false,true),
					new RecordProperty("CREDITORID","varchar",40,"W$TEXT40",false,true),
					new RecordProperty("BETRIEBNR","varchar",20,"W$TEXT20",false,true),
					new RecordProperty("HDBUSER","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("HDBPASSWORT","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("EIBLIEFERID","varchar",20,"W$TEXT20",false,true),
					new RecordProperty("EIBUSER","varchar",20,"W$TEXT20",false,true),
					new RecordProperty("EIBPASSWORT","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("STRINGFELD","blob sub_type 1",Int32.MaxValue,"",false,true),
					new RecordProperty("FREI1","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("FREI2","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("FREI3","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("FREI4","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("FREI5","varchar",255,"W$TEXTLARGE",false,true),
					new RecordProperty("STEUERNR","varchar",40,"W$TEXT40",false,true),
					new RecordProperty("EIBLFDNR","integer",4,"",false,true),
				}
			};
			return ds;

		}

		/// <summary>
		/// Version-aware description for FIRMA_JAHR. The DsTable is passed through
		/// TableFactoryLegacy.ConvertTable with the caller's DbInfo, and the returned object, not
		/// the raw DsTable, becomes SqlGenerator.
		/// </summary>
		public static TableDescription GetTableFirma_jahr(DbInfo dbVersion)
		{
			TableDescription table = new TableDescription("Firma_jahr")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion,GetDsTableFirma_jahr()),
				AutoGenerateChangeSql = true
			};
			return table;
		}
		/// <summary>
		/// Same description without conversion: the DsTable itself is the SqlGenerator.
		/// GetTableFirma_jahrFix(DbInfo) converts this result as a whole.
		/// </summary>
		public static TableDescription GetTableFirma_jahr()
		{
			TableDescription table = new TableDescription("Firma_jahr")
			{
				SqlGenerator = GetDsTableFirma_jahr(),
				AutoGenerateChangeSql = true
			};
			return table;
		}
		/// <summary>
		/// Passes the whole TableDescription to ConvertTable, whereas GetTableFirma_jahr(DbInfo)
		/// converts only the DsTable and then wraps it. Despite the Fix suffix, this method never
		/// touches the hand-written SQL of GetTableFirma_jahrFix().
		/// </summary>
		public static TableDescription GetTableFirma_jahrFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion,GetTableFirma_jahr());
		}

		/// <summary>
		/// Hand-written SQL for FIRMA_JAHR, keyed by the three columns FIRMA, JAHR and
		/// RECHNUNGSKREIS. UPDATE and DELETE filter on all three, so two rows that share FIRMA 1
		/// and the same JAHR but have RECHNUNGSKREIS 1 and 2 are changed or removed independently.
		/// </summary>
		public static TableDescription GetTableFirma_jahrFix()
		{
			// As with FIRMA, each key column appears in SET and WHERE through one parameter, so an
			// update rewrites only RECHNR, ABSCHLUSS and ID. The smallint columns map to Int16 and
			// the integer columns to Int32.
			TableDescription table = new TableDescription("Firma_jahr")
			{
				SqlSelect = @"SELECT FIRMA, JAHR, RECHNR, ABSCHLUSS, RECHNUNGSKREIS, ID
							FROM FIRMA_JAHR",
				SqlInsert = @"INSERT INTO FIRMA_JAHR (
							FIRMA, JAHR, RECHNR, ABSCHLUSS, RECHNUNGSKREIS, ID)
							VALUES (
							@FIRMA, @JAHR, @RECHNR, @ABSCHLUSS, @RECHNUNGSKREIS, @ID)",
				SqlUpdate = @"UPDATE FIRMA_JAHR SET
							FIRMA=@Firma, JAHR=@Jahr, RECHNR=@Rechnr, ABSCHLUSS=@Abschluss, RECHNUNGSKREIS=@Rechnungskreis, ID=@Id
							WHERE FIRMA=@Firma AND JAHR=@Jahr AND RECHNUNGSKREIS=@Rechnungskreis",
				SqlDelete = @"DELETE FROM FIRMA_JAHR WHERE FIRMA=@Firma AND JAHR=@Jahr AND RECHNUNGSKREIS=@Rechnungskreis",
				AutoGenerateChangeSql = true,
				Parameters =
				{
						new SqlParameterData("@Firma", DbType.Int16),
						new SqlParameterData("@Jahr", DbType.Int16),
						new SqlParameterData("@Rechnr", DbType.Int32),
						new SqlParameterData("@Abschluss", DbType.Int16),
						new SqlParameterData("@Rechnungskreis", DbType.Int16),
						new SqlParameterData("@Id", DbType.Int32),
				},
				ParameterCreated = true
			};
			return table;
		}
		/// <summary>
		/// FIRMA, JAHR and RECHNUNGSKREIS are the three properties passed true in the fifth
		/// position, matching the WHERE key of the hand-written UPDATE and DELETE. RECHNR and ID
		/// are integers; the other columns are smallints.
		/// </summary>
		public static DsTable GetDsTableFirma_jahr()
		{
			DsTable ds = new DsTable("FIRMA_JAHR")
			{
				Properties = {
					new RecordProperty("FIRMA","smallint",2,"W$SHORTNUM",true),
					new RecordProperty("JAHR","smallint",2,"W$JAHR",true),
					new RecordProperty("RECHNR","integer",4,"W$RECHNR"),
					new RecordProperty("ABSCHLUSS","smallint",2,"W$MONAT"),
					new RecordProperty("RECHNUNGSKREIS","smallint",2,"W$SHORTNUM",true),
					new RecordProperty("ID","integer",4,"W$LOGID"),
				}
			};
			return ds;

		}

		/// <summary>
		/// Version-aware description for GEBAEUDE. It follows the FIRMA_JAHR pattern: the DsTable
		/// is converted for the given DbInfo before it becomes SqlGenerator.
		/// </summary>
		public static TableDescription GetTableGebaeude(DbInfo dbVersion)
		{
			TableDescription table = new TableDescription("Gebaeude")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableGebaeude()),
				AutoGenerateChangeSql = true
			};
			return table;
		}
		/// <summary>
		/// Unconverted description for GEBAEUDE, using the DsTable directly as SqlGenerator.
		/// GetTableGebaeudeFix(DbInfo) starts from this result.
		/// </summary>
		public static TableDescription GetTableGebaeude()
		{
			TableDescription table = new TableDescription("Gebaeude")
			{
				SqlGenerator = GetDsTableGebaeude(),
				AutoGenerateChangeSql = true
			};
			return table;
		}
		/// <summary>
		/// Converts the whole unconverted description, as GetTableFirma_jahrFix(DbInfo) does,
		/// rather than the hand-written GetTableGebaeudeFix().
		/// </summary>
		public static TableDescription GetTableGebaeudeFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion,GetTableGebaeude());
		}

		public static TableDescription GetTableGebaeudeFix()
		{
			// UPDATE sets ID to the same @Id value it filters on, so a row's ID never changes
			// through this statement; OBJEKTNR and BEZEICHNUNG are the only columns it can alter.
			TableDescription table = new TableDescription("Gebaeude")
			{
				SqlSelect = @"SELECT ID, OBJEKTNR, BEZEICHNUNG
							FROM GEBAEUDE",
				SqlInsert = @"INSERT INTO GEBAEUDE (
							ID, OBJEKTNR, BEZEICHNUNG)
							VALUES (
							@ID, @OBJEKTNR, @BEZEICHNUNG)",
				SqlUpdate = @"UPDATE GEBAEUDE SET
							ID=@Id, OBJEKTNR=@Objektnr, BEZEICHNUNG=@Bezeichnung
							WHERE ID=@Id",
				SqlDelete = @"DELETE FROM GEBAEUDE WHERE ID=@Id",
				AutoGenerateChangeSql = true,
				Parameters =
				{
						new SqlParameterData("@Id", DbType.Int32),
						new SqlParameterData("@Objektnr", DbType.String, 10),
						new SqlParameterData("@Bezeichnung", DbType.String, 40),
				},
				ParameterCreated = true
			};
			return table;
		}
		public static DsTable GetDsTableGebaeude()
		{
			DsTable ds = new DsTable("GEBAEUDE")
			{
				Properties = {
					new RecordProperty("ID","integer",4,"W$ID",true),
					new RecordProperty("OBJEKTNR","varchar",10,"W$OBJNR"),
					new RecordProperty("BEZEICHNUNG","varchar",40,""),
				}
			};
			return ds;

		}

		/// <summary>
		/// JAHRESOBJEKTE uses the same version-aware pattern, converting the DsTable from
		/// GetDsTableJahresobjekte for the given DbInfo before it becomes SqlGenerator.
		/// </summary>
		public static TableDescription GetTableJahresobjekte(DbInfo dbVersion)
		{
			TableDescription table = new TableDescription("Jahresobjekte")
			{
				SqlGenerator = TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableJahresobjekte()),
				AutoGenerateChangeSql = true
			};
			return table;
		}
		/// <summary>
		/// Unconverted JAHRESOBJEKTE description, with the DsTable itself as SqlGenerator.
		/// </summary>
		public static TableDescription GetTableJahresobjekte()
		{
			TableDescription table = new TableDescription("Jahresobjekte")
			{
				SqlGenerator = GetDsTableJahresobjekte(),
				AutoGenerateChangeSql = true
			};
			return table;
		}
		/// <summary>
		/// Converts the whole unconverted JAHRESOBJEKTE description for the given DbInfo, mirroring
		/// GetTableGebaeudeFix(DbInfo).
		/// </summary>
		public static TableDescription GetTableJahresobjekteFix(DbInfo dbVersion)
		{
			return TableFactoryLegacy.ConvertTable(dbVersion, GetTableJahresobjekte());
		}
	}
}
