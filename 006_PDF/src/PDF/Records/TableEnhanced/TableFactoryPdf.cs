/*
 * Builds the TableDescription objects that describe how object data (Objekt, Partei, Feuerstaette,
 * Rauchfang, Termin, Emission, Mangel and address-book entities) is read and written: each method
 * sets a SELECT, an optional WHERE condition with named parameters, an ORDER BY, the record type,
 * a table id and an SQL generator. Some methods build the description from scratch. Others take
 * one from TableFactory or TableFactoryAnlage and overwrite its properties. Several descriptions
 * attach sub tables for Person, Adresse and Ort. Each of these is located in the joined result
 * through column aliases such as BewID, BewAdrID and BewPlz, so the alias names in the SELECT and
 * the FirstFieldName and FieldPrefix values must stay in step. GetTableObjAufgaben chains into
 * GetTerminErledigt, which in turn builds on GetTableObjErledigt. DbInfo.Mobile and
 * DbInfo.DbVersion choose between query variants.
 */
using System;
using System.Data;
using QuaneNo.Base;
using QuaneNo.Records.Anlage.TableEnhanced;
using PDF.Records.EntityEnhanced;
using MeldaVex.DBConnection;

namespace PDF.Records.TableEnhanced
{
    /// <summary>
    /// Contains only static factory methods and no fields, so calls share no state held by this
    /// class; a caller receives a description and fills its named parameters before use.
    /// </summary>
    public class TableFactoryPdf
    {
        #region -- I -- GetTable.. Object --
        //--------------------------------------------------------------
        public static TableDescription GetJahresobjekteSelection(DbInfo dbInfo)
        {
          // Three columns are filtered with LIKE and Jahr with equality. A caller passing '%' for
          // @NUMMER, @TITELNAME and @ADRESSE matches every non-null value, but rows where any of
          // those columns is NULL drop out, because NULL LIKE '%' is not true. Limit = 200 is set
          // only here among the selections. The parameter list order differs from the order in the
          // SQL text; the names are what tie them together.
          return new TableDescription("JAHRESOBJEKT")
          {
            SqlSelect = @"SELECT X.Id, X.Nummer, X.Titelname, X.Adresse, X.PLZ, X.Ort FROM Jahresobjekte X",
            SqlCondition = @"WHERE X.Jahr = @JAHR and X.Nummer  like @NUMMER and X.Titelname like @TITELNAME and X.Adresse like @ADRESSE",
            AutoGenerateChangeSql = true,
            SqlOrder = @"ORDER BY X.Nummer",
            RecordType = typeof(DGObjekt),
            FirstFieldIndex = 0,
            Limit = 200,
            DbInfo = dbInfo,
            TableId = TableIds.OBJEKT,
            SqlGenerator = TableFactory.GetDsTableJahresobjekte(),
            Parameters =
            {
              new SqlParameterData("@NUMMER", DbType.String),
              new SqlParameterData("@JAHR", DbType.String),
              new SqlParameterData("@TITELNAME", DbType.String),
              new SqlParameterData("@ADRESSE", DbType.String)
            }
        };
    }


        public static TableDescription GetObjekteSelection(DbInfo dbInfo)
        {
            // The inner joins from Objekt through Person (Bewohner), Adresse and ORT drop any
            // object that lacks a resident, an address or a place. Titelname concatenates Titel,
            // Vorname and Name1 with no separator. COALESCE turns a NULL part into '' so the rest
            // survives: Titel NULL, Vorname 'X' and Name1 'Y' give 'XY'. Adresse is Strasse plus a
            // space plus Hnr, so two NULLs give ' '.
            return new TableDescription("OBJEKT")
            {
                SqlSelect = @"SELECT X.Id, X.Nummer, X.ID, COALESCE(P.Titel,'') || COALESCE(P.Vorname,'') || COALESCE(P.Name1,'') as Titelname, COALESCE(A.Strasse,'') || ' ' || COALESCE(P.Hnr,'') as Adresse, OO.PLZ Plz
                            FROM Objekt X
                            JOIN Person P ON X.Bewohner=P.ID
                            JOIN Adresse A ON P.Adresse=A.ID
                            JOIN ORT OO ON A.Ort=OO.ID",
                SqlCondition = @"WHERE X.Nummer like @NUMMER",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Nummer",
                RecordType = typeof(DGObjekt),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.OBJEKT,
                SqlGenerator = TableFactory.GetDsTableObjekt(),
                Parameters =
                {
                    new SqlParameterData("@NUMMER", DbType.String),
                }
            };
        }

        public static TableDescription GetFeuerstaetteSelectionFromPartei(DbInfo dbInfo)
        {
            // Returns the Feuerstaette rows of one Partei, matched only on PARTEIID, with an Int32
            // parameter, ordered by Bezeichnung.
            return new TableDescription("FEUERSTAETTE")
            {
                SqlSelect = @"SELECT X.* FROM Feuerstaette X",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Bezeichnung",
                SqlCondition = @"WHERE X.PARTEIID=@PARTEIID",
                RecordType = typeof(DGFeuerstaette),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.FEUERSTAETTE,
                SqlGenerator = TableFactory.GetDsTableFeuerstaette(),
                Parameters =
                {
                    new SqlParameterData("@PARTEIID", DbType.Int32)
                }
            };
        }

        public static TableDescription GetFeuerstaetteFromObjekt(DbInfo dbInfo)
        {
          // Returns only object-level Feuerstaette rows: the additional PARTEIID IS NULL test
          // excludes rows assigned to any Partei of the object. Compare GetFeuerstaetteFromAll,
          // which keeps both kinds.
          return new TableDescription("FEUERSTAETTE")
          {
            SqlSelect = @"SELECT X.* FROM Feuerstaette X",
            AutoGenerateChangeSql = true,
            SqlOrder = @"ORDER BY X.Bezeichnung",
            SqlCondition = @"WHERE X.OBJEKT=@OBJEKT and X.PARTEIID is null",
            RecordType = typeof(DGFeuerstaette),
            FirstFieldIndex = 0,
            DbInfo = dbInfo,
            TableId = TableIds.FEUERSTAETTE,
            SqlGenerator = TableFactory.GetDsTableFeuerstaette(),
            Parameters =
            {
              new SqlParameterData("@OBJEKT", DbType.String)
            }
          };
        }

        public static TableDescription GetFeuerstaetteFromAll(DbInfo dbInfo)
        {
            // Matches on OBJEKT alone, so it returns the union of the rows from
            // GetFeuerstaetteFromObjekt and those assigned to the object's Parteien.
            return new TableDescription("FEUERSTAETTE")
            {
                SqlSelect = @"SELECT X.* FROM Feuerstaette X",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Bezeichnung",
                SqlCondition = @"WHERE X.OBJEKT=@OBJEKT",
                RecordType = typeof(DGFeuerstaette),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.FEUERSTAETTE,
                SqlGenerator = TableFactory.GetDsTableFeuerstaette(),
                Parameters =
                {
                    new SqlParameterData("@OBJEKT", DbType.String)
                }
            };
        }

        public static TableDescription GetRauchfaengeFromAll(DbInfo dbInfo)
        {
            // Same pattern as GetFeuerstaetteFromAll for Rauchfang: every chimney of the object,
            // whether or not PARTEIID is set.
            return new TableDescription("RAUCHFANG")
            {
                SqlSelect = @"SELECT X.* FROM Rauchfang X",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Bezeichnung",
                SqlCondition = @"WHERE X.OBJEKT=@OBJEKT",
                RecordType = typeof(DGRauchfang),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.RAUCHFANG,
                SqlGenerator = TableFactory.GetDsTableRauchfang(),
                Parameters =
                {
                    new SqlParameterData("@OBJEKT", DbType.String)
                }
            };
        }


        public static TableDescription GetRauchfaengeFromObjekt(DbInfo dbInfo)
        {
          // Restricts the result to Rauchfang rows of the object with no Partei, using PARTEIID IS
          // NULL.
          return new TableDescription("RAUCHFANG")
          {
            SqlSelect = @"SELECT X.* FROM Rauchfang X",
            AutoGenerateChangeSql = true,
            SqlOrder = @"ORDER BY X.Bezeichnung",
            SqlCondition = @"WHERE X.OBJEKT=@OBJEKT and X.PARTEIID is null",
            RecordType = typeof(DGRauchfang),
            FirstFieldIndex = 0,
            DbInfo = dbInfo,
            TableId = TableIds.RAUCHFANG,
            SqlGenerator = TableFactory.GetDsTableRauchfang(),
            Parameters =
            {
              new SqlParameterData("@OBJEKT", DbType.String)
            }
          };
        }

        public static TableDescription GetRauchfaengeFromPartei(DbInfo dbInfo)
        {
          // Requires both @OBJEKT (string) and @PARTEIID (Int32), unlike the Feuerstaette Partei
          // variant, which filters on PARTEIID alone.
          return new TableDescription("RAUCHFANG")
          {
            SqlSelect = @"SELECT X.* FROM Rauchfang X",
            AutoGenerateChangeSql = true,
            SqlOrder = @"ORDER BY X.Bezeichnung",
            SqlCondition = @"WHERE X.OBJEKT=@OBJEKT and X.PARTEIID=@PARTEIID",
            RecordType = typeof(DGRauchfang),
            FirstFieldIndex = 0,
            DbInfo = dbInfo,
            TableId = TableIds.RAUCHFANG,
            SqlGenerator = TableFactory.GetDsTableRauchfang(),
            Parameters =
            {
              new SqlParameterData("@PARTEIID", DbType.Int32),
              new SqlParameterData("@OBJEKT", DbType.String)
            }
          };
        }

        public static TableDescription GetParteienSelection(DbInfo dbInfo)
        {
          // The LEFT JOIN keeps Parteien without a linked person; their Name column is NULL. Rows
          // are ordered by GESCHOSS. No SqlGenerator is assigned in this method.
          return new TableDescription("PARTEI")
          {
            SqlSelect = @"SELECT X.ID, X.OBJEKT, X.WGSNR, X.GESCHOSS, PE.Name1 Name FROM Partei X LEFT JOIN PERSON PE ON X.PERSON=PE.ID",
            AutoGenerateChangeSql = true,
            SqlOrder = @"ORDER BY X.GESCHOSS",
            SqlCondition = @"WHERE X.Objekt=@OBJEKT",
            RecordType = typeof(DGPartei),
            FirstFieldIndex = 0,
            DbInfo = dbInfo,
            TableId = TableIds.PARTEI,

            Parameters =
            {
              new SqlParameterData("@OBJEKT", DbType.String)
            }
          };
        }

        public static TableDescription GetLeistungenFromObjekt(DbInfo dbInfo)
        {
      // Reads the VW_Leistung view and exposes KBID under the alias ID. Although Tarif is LEFT
      // JOINed, the WHERE test on Upper(T.Formular) discards rows without a matching tariff,
      // because NULL LIKE anything is not true. Because the column is upper-cased, @FORMULAR must
      // be upper case to match, e.g. '%ABC%' rather than '%abc%'. @JAHR is declared as Int16 here.
      // FieldPrefix "X." is set only in this selection.
      return new TableDescription("LEISTUNGEN")
      {
        SqlSelect = @"SELECT  X.KBID ID, X.Objekt, X.Tarif, X.Bezeichnung, X.Kehrung, X.Stk  FROM VW_Leistung X LEFT JOIN Tarif T ON X.TARIF = T.TARIFNR",
        AutoGenerateChangeSql = true,
        SqlOrder = @"ORDER BY X.Lfdnr, X.Tarif",
        SqlCondition = @"WHERE X.Objekt=@OBJEKT and X.Jahr=@JAHR and Upper(T.Formular) like @FORMULAR",
        RecordType = typeof(DGLeistung),
        FirstFieldIndex = 0,
        DbInfo = dbInfo,
        TableId = TableIds.LEISTUNG,
        SqlGenerator = TableFactory.GetDsTableVwLeistung(),
        FieldPrefix = @"X.",
        Parameters =
            {
              new SqlParameterData("@OBJEKT", DbType.String),
              new SqlParameterData("@JAHR", DbType.Int16),
              new SqlParameterData("@FORMULAR", DbType.String)
            }
      };
    }

        public static TableDescription GetTerminErledigtFromObjekt(DbInfo dbInfo)
      {
        // Completed appointments at object level only: PARTEIID IS NULL excludes entries that
        // belong to a Partei.
        return new TableDescription("TERMINERLEDIGT")
        {
          SqlSelect = @"SELECT X.* FROM TerminErledigt X",
          AutoGenerateChangeSql = true,
          SqlOrder = @"ORDER BY X.Bezeichnung",
          SqlCondition = @"WHERE X.Objekt=@OBJEKT and X.PARTEIID is null",
          RecordType = typeof(DGTerminErledigt),
          FirstFieldIndex = 0,
          DbInfo = dbInfo,
          TableId = TableIds.TERMINERLEDIGT,
          SqlGenerator = TableFactory.GetDsTableTerminerledigt(),
          Parameters =
          {
            new SqlParameterData("@OBJEKT", DbType.String)
          }
        };
      }

        public static TableDescription GetTerminErledigtFromAll(DbInfo dbInfo)
      {
        // Matches on Objekt alone, returning object-level and Partei-level completed appointments
        // together.
        return new TableDescription("TERMINERLEDIGT")
        {
          SqlSelect = @"SELECT X.* FROM TerminErledigt X",
          AutoGenerateChangeSql = true,
          SqlOrder = @"ORDER BY X.Bezeichnung",
          SqlCondition = @"WHERE X.Objekt=@OBJEKT",
          RecordType = typeof(DGTerminErledigt),
          FirstFieldIndex = 0,
          DbInfo = dbInfo,
          TableId = TableIds.TERMINERLEDIGT,
          SqlGenerator = TableFactory.GetDsTableTerminerledigt(),
          Parameters =
          {
            new SqlParameterData("@OBJEKT", DbType.String)
          }
        };
      }

        public static TableDescription GetTerminErledigtFromPartei(DbInfo dbInfo)
      {
        // Filters on PARTEIID only, with no Objekt condition, so the result depends solely on the
        // Int32 Partei id.
        return new TableDescription("TERMINERLEDIGT")
        {
          SqlSelect = @"SELECT X.* FROM TerminErledigt X",
          AutoGenerateChangeSql = true,
          SqlOrder = @"ORDER BY X.Bezeichnung",
          SqlCondition = @"WHERE X.PARTEIID=@PARTEIID",
          RecordType = typeof(DGTerminErledigt),
          FirstFieldIndex = 0,
          DbInfo = dbInfo,
          TableId = TableIds.TERMINERLEDIGT,
          SqlGenerator = TableFactory.GetDsTableTerminerledigt(),
          Parameters =
          {
            new SqlParameterData("@PARTEIID", DbType.Int32)
          }
        };
      }
        #endregion

        //--------------------------------------------------------------
        #region -- II -- 1 Tabelle --
        public static TableDescription GetTableAdressbuch(DbInfo dbInfo)
        {
            // Lists the whole address book ordered by P.Name1; there is no SqlCondition and no
            // parameter. X.ID appears before X.*, so the id is the first column whatever X.*
            // contains. The LEFT JOINs keep entries with no Person, Adresse or Ort, and their Bew*
            // columns are NULL. Person columns carry the prefix Bew, address columns BewAdr and
            // place columns BewPlz/BewOrt/BewStaat.
            TableDescription table = new TableDescription("ADRESSBUCH")
            {
                SqlSelect = @"SELECT X.ID, X.*,
                            P.ID BewID, P.Anrede BewAnrede, P.Titel BewTitel, P.Vorname BewVorname, P.Name1 BewName1, P.Name2 BewName2, P.Name3 BewName3, 
                            P.Adresse BewAdresse, P.Hnr BewHnr, P.HnrTxt BewHnrTxt,
                            P.Tel1 BewTel1, P.Tel2 BewTel2, P.Tel3 BewTel3, P.Fax BewFax, P.SMSIndex BewSMSIndex,
                            P.Email BewEmail, P.Email2 BewEmail2, P.EmailPermission BewEmailPermission,
                            A.ID BewAdrID, A.Strasse BewAdrStrasse, A.Ort BewAdrOrt,
                            OO.PLZ BewPlz, OO.Ort BewOrt, OO.Staat BewStaat
                            FROM Adressbuch X
                            LEFT JOIN Person P ON X.ID=P.ID
                            LEFT JOIN Adresse A ON P.Adresse=A.ID
                            LEFT JOIN ORT OO ON A.Ort=OO.ID",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY P.Name1",
                RecordType = typeof(PAdressbuch),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.ADRESSBUCH,
                AutoPostSubRecords = false,
                SqlGenerator = TableFactory.GetDsTableAdressbuch()
            };

            // Maps the person part of the joined row. FirstFieldName "BEWID" and FieldPrefix "BEW"
            // refer to the aliases in SqlSelect above, so renaming an alias there requires
            // changing these values too.
            table.AddSubTable(new TableDescription("SPERSON")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EPerson),
                FirstFieldName = "BEWID",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTablePerson(),
                TableId = TableIds.PERSON
            });
            // Maps the address part, starting at the BEWADRID alias and using the BEWADR prefix
            // that the SELECT gives to A.ID and A.Strasse.
            table.AddSubTable(new TableDescription("SADRESSE")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EAdresse),
                FirstFieldName = "BEWADRID",
                FieldPrefix = "BEWADR",
                SqlGenerator = TableFactory.GetDsTableAdresse(),
                TableId = TableIds.ADRESSE
            });

            // Maps the place part. It starts at BEWPLZ (OO.PLZ) rather than an id column, and it
            // shares the BEW prefix with the person sub table.
            table.AddSubTable(new TableDescription("SORT")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EOrt),
                FirstFieldName = "BEWPLZ",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTableOrt(),
                TableId = TableIds.ORT
            });

            // The three sub tables are registered in the same order as their column groups appear
            // in the SELECT: person, address, place.
            return table;

        }

        /// <summary>
        /// Takes the base description from TableFactory.GetTableAufgaben and replaces its query.
        /// DbInfo and SqlGenerator are not reassigned, so they come from that base.
        /// </summary>
        public static TableDescription GetTableObjAufgaben( DbInfo dbInfo )
        {
            // Every property assigned below overwrites the value the base description set.
            TableDescription table = TableFactory.GetTableAufgaben( dbInfo );
            //TerminTypen
            table.SqlSelect = @"SELECT
                                X.ID, X.*,
                                TK.ID TKID, TK.Kategorie, TK.Farbe, TK.Tarif, TK.MusterrechnungID, TK.SortNr, TK.DefaultPeriode
                              FROM Aufgaben X
                              LEFT JOIN TerminTypen TK ON X.Termintyp=TK.ID";
            // Tasks of one object, newest first via FaelligBis DESC. The TerminTypen join is LEFT,
            // so tasks without a type still appear, with NULL TK columns.
            table.SqlCondition = @"WHERE X.Objekt = @Objekt";
            table.SqlOrder = @"ORDER BY X.FaelligBis DESC";
            table.AutoGenerateChangeSql = true;
            table.RecordType = typeof( PAufgaben );
            table.FirstFieldIndex = 0;
            table.TableId = TableIds.AUFGABEN;
            // Maps the appointment-type columns starting at the TKID alias. Here, unlike in the
            // Termin and TerminErledigt descriptions, the type sub table has AutoGenerateChangeSql
            // set to true.
            table.AddSubTable(new TableDescription( "TERMINTYP" )
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof( ETermintypen ),
                FirstFieldName = "TKID",
                SqlGenerator = TableFactory.GetDsTableTermintypen(),
            } );

            // Attaches completed appointments as detail rows. GetTerminErledigt narrows them by
            // @Objekt and by @Id against X.AufgabenID, linking each detail row to a task id.
            table.AddDetailTable( GetTerminErledigt( dbInfo ) );

            // Set after the sub and detail tables are added; it disables AutoPostSubRecords for
            // this description.
            table.AutoPostSubRecords = false;
            return table;
        }

        public static TableDescription GetTerminErledigt( DbInfo dbInfo )
        {
            // Starts from GetTableObjErledigt, so the Mobile-dependent SELECT, the
            // RefreshCondition, the TERMINTYP sub table and its @Objekt parameter are inherited.
            TableDescription table = GetTableObjErledigt( dbInfo );
            // Replaces the inherited object-only condition, adding AufgabenID so that only the
            // entries of one task are read, newest date first.
            table.SqlCondition = @"WHERE X.Objekt=@Objekt AND X.AufgabenID=@Id";
            table.SqlOrder = @"ORDER BY X.Datum DESC";
            // @Id is typed Int32 to match the AufgabenID comparison in the condition above.
            table.Parameters.Add( new SqlParameterData( "@Id",DbType.Int32 ) );
            table.Parameters.Add( new SqlParameterData( @"@Objekt",DbType.String ) );
            table.TableId = TableIds.TERMINERLEDIGT;

            return table;
        }
        public static TableDescription GetTableEingabe(DbInfo dbInfo)
        {
            // Reads the whole Eingabe table, sorted first by Typ and then by Wert within each Typ.
            // No condition, parameter or TableId is set.
            TableDescription table = new TableDescription("EINGABE")
            {
                SqlSelect = @"SELECT *
                              FROM Eingabe X",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Typ, X.Wert",
                RecordType = typeof(PEingabe),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlGenerator = TableFactory.GetDsTableEingabe()
                
            };
            return table;
        }


              
        public static TableDescription GetTableObjEmission(DbInfo dbInfo)
        {
            // X.ID is selected again as XID in front of X.*. The hand-written UPDATE assigns every
            // column from a parameter of the same name, including ID itself, and locates the row
            // by WHERE ID=@Id. AutoGenerateChangeSql starts as false so that this text is used,
            // unless the Mobile branch below switches it.
            TableDescription table = new TableDescription("EMISSION")
            {
                SqlSelect = @"SELECT X.ID XID, X.*
                              FROM Emission X",

                SqlUpdate = @"UPDATE EMISSION SET
							ID=@Id, OBJEKT=@Objekt, FEUERSTAETTE=@Feuerstaette, DATUM=@Datum, PRUEFER=@Pruefer, BELASTUNG=@Belastung, ART=@Art, EM_ABGASTEMP=@Em_abgastemp, EM_HEIZRAUMTEMP=@Em_heizraumtemp, EM_CO2=@Em_co2, EM_RUSSZAHL=@Em_russzahl, EM_STAUBGEHALT=@Em_staubgehalt, EM_O2=@Em_o2, OELFREIHEIT=@Oelfreiheit, NOTIZ=@Notiz, EM_H2OTEMP=@Em_h2otemp, EM_DRUCK=@Em_druck, EM_CO=@Em_co, EM_NOX=@Em_nox, EM_COUNVERD=@Em_counverd, EM_NOUNVERD=@Em_nounverd, OK=@Ok, FREI1=@Frei1, FREI2=@Frei2, FREI3=@Frei3, FREI4=@Frei4, FREI5=@Frei5, FREI6=@Frei6, FREI7=@Frei7, FREI8=@Frei8, FREI9=@Frei9, ANLASS=@Anlass, KESSELDICHT=@Kesseldicht, REGELUNG=@Regelung, HEIZFLAECHE=@Heizflaeche, ZUENDVORGANG=@Zuendvorgang, RAUCHGASKLAPPE=@Rauchgasklappe, EXPLKLAPPE=@Explklappe, RUSSBELAG=@Russbelag, STROEMUNG=@Stroemung, SCHIKANE=@Schikane, BELUEFTUNG=@Belueftung, ENTLUEFTUNG=@Entlueftung, ROST=@Rost, BRENNSTOFFOK=@Brennstoffok, LRG=@Lrg, PROGRAMM=@Programm, ZUSATZEINR=@Zusatzeinr, MESSGERAET1=@Messgeraet1, MESSGERAET2=@Messgeraet2, MESSGERAET3=@Messgeraet3, VERLUST=@Verlust, VERLUSTMANUELL=@Verlustmanuell, VERBRAUCH=@Verbrauch, STRAHLUNG_JN=@Strahlung_jn, O2_BEZUG=@O2_bezug, RUSS1=@Russ1, RUSS2=@Russ2, RUSS3=@Russ3, EINHEIT=@Einheit, LASTCHANGEID=@Lastchangeid, STRINGFELD=@Stringfeld, FRIST=@Frist, TL_ABGASTEMP=@Tl_abgastemp, TL_HEIZRAUMTEMP=@Tl_heizraumtemp, TL_CO2=@Tl_co2, TL_O2=@Tl_o2, TL_DRUCK=@Tl_druck, TL_CO=@Tl_co, TL_NOX=@Tl_nox, TL_COUNVERD=@Tl_counverd, TL_NOUNVERD=@Tl_nounverd, TL_VERLUST=@Tl_verlust, TL_H2OTEMP=@Tl_h2otemp, SICHERHEITOK=@Sicherheitok, VERBINDUNGSSTKOK=@Verbindungsstkok, ARCHIVID=@Archivid, PDFID=@Pdfid, B01=@B01, B02=@B02, B03=@B03, B04=@B04, B05=@B05, B06=@B06, B07=@B07, B08=@B08, B09=@B09, B10=@B10, B11=@B11, B12=@B12, B13=@B13, B14=@B14, B15=@B15, Z01=@Z01, Z02=@Z02, Z03=@Z03, Z04=@Z04, Z05=@Z05, Z06=@Z06, Z07=@Z07, Z08=@Z08, Z09=@Z09, Z10=@Z10, Z11=@Z11, Z12=@Z12, Z13=@Z13, Z14=@Z14, Z15=@Z15, FREI10=@Frei10, FREI11=@Frei11, FREI12=@Frei12, FREI13=@Frei13, FREI14=@Frei14, FREI15=@Frei15, HDBDATUM=@Hdbdatum, HDBSTATUS=@Hdbstatus, HDBERRMESS=@Hdberrmess
							WHERE ID=@Id",
                SqlCondition = @"WHERE X.Objekt = @Objekt",
                AutoGenerateChangeSql = false,
                SqlOrder = @"ORDER BY X.Datum DESC",
                RecordType = typeof(PEmission),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.EMISSION,
                SqlGenerator = TableFactory.GetDsTableEmission()
            };

            // The database type decides how Emission rows are written. On a mobile database,
            // change SQL is generated automatically. Otherwise the insert goes through a stored
            // procedure, and the generator gains an extra property.
            if (dbInfo.Mobile)
            {
                // The explicit SqlUpdate above stays assigned, but AutoGenerateChangeSql is true
                // from here on.
                table.AutoGenerateChangeSql = true;
            }
            else
            {
                // The stored procedure EMISSION_INS1 takes @TERMINTYP first, followed by the
                // Emission columns. The statement after this registers a TERMINTYP integer
                // property on the generator so that this extra value is part of the record. The
                // cast requires the SqlGenerator from GetDsTableEmission to be a DsTable; any
                // other type throws InvalidCastException.
                table.SqlInsert = @"EXECUTE PROCEDURE EMISSION_INS1(@TERMINTYP, @ID, @OBJEKT, @FEUERSTAETTE, @DATUM, @PRUEFER, @BELASTUNG, @ART, @EM_ABGASTEMP, @EM_HEIZRAUMTEMP, @EM_CO2, @EM_RUSSZAHL, @EM_STAUBGEHALT, @EM_O2, @OELFREIHEIT, @NOTIZ, @EM_H2OTEMP, @EM_DRUCK, @EM_CO, @EM_NOX, @EM_COUNVERD, @EM_NOUNVERD, @OK, @FREI1, @FREI2, @FREI3, @FREI4, @FREI5, @FREI6, @FREI7, @FREI8, @FREI9, @FREI10, @FREI11, @FREI12, @FREI13, @FREI14, @FREI15, @B01, @B02, @B03, @B04, @B05, @B06, @B07, @B08, @B09, @B10, @B11, @B12, @B13, @B14, @B15, @Z01, @Z02, @Z03, @Z04, @Z05, @Z06, @Z07, @Z08, @Z09, @Z10, @Z11, @Z12, @Z13, @Z14, @Z15, @ANLASS, @KESSELDICHT, @REGELUNG, @HEIZFLAECHE, @ZUENDVORGANG, @RAUCHGASKLAPPE, @EXPLKLAPPE, @RUSSBELAG, @STROEMUNG, @SCHIKANE, @BELUEFTUNG, @ENTLUEFTUNG, @ROST, @BRENNSTOFFOK, @LRG, @PROGRAMM, @ZUSATZEINR, @MESSGERAET1, @MESSGERAET2, @MESSGERAET3, @VERLUST, @VERLUSTMANUELL, @VERBRAUCH, @STRAHLUNG_JN, @O2_BEZUG, @RUSS1, @RUSS2, @RUSS3, @EINHEIT, @LASTCHANGEID, @STRINGFELD, @FRIST, @TL_ABGASTEMP, @TL_HEIZRAUMTEMP, @TL_CO2, @TL_O2, @TL_DRUCK, @TL_CO, @TL_NOX, @TL_COUNVERD, @TL_NOUNVERD, @TL_VERLUST, @TL_H2OTEMP, @SICHERHEITOK, @VERBINDUNGSSTKOK, @ARCHIVID, @PDFID)";

                ((DsTable)table.SqlGenerator).Properties.Add(new RecordProperty("TERMINTYP", "integer", 4, "W$REFID", false, true, false, null));
            }
            // Added after the branch, so both mobile and non-mobile variants bind @Objekt as a
            // string of length 10 for the WHERE X.Objekt condition.
            table.Parameters.Add( new SqlParameterData( "@Objekt", DbType.String, 10 ) );

            return table;

        }

        public static TableDescription GetTableObjErledigt(DbInfo dbInfo)
        {
            // A mobile database reads the TerminErledigt table directly; any other reads the
            // VW_TerminSignature view. Both variants select the same TerminTypen columns, so the
            // TKID-based sub table below works either way. RefreshCondition re-reads a single row
            // by ID and Objekt, while SqlCondition loads all rows of the object.
            TableDescription table = new TableDescription("TERMINERLEDIGT")
            {
                SqlSelect = (
                    dbInfo.Mobile ?
                           @"SELECT
                                X.ID, X.*,
                                TK.ID TKID, TK.Kategorie,  TK.Tarif, TK.MusterrechnungID, TK.SortNr, TK.DefaultPeriode
                              FROM TerminErledigt X
                              LEFT JOIN TerminTypen TK ON X.Termintyp=TK.ID"
                        :
                            @"SELECT
                                X.ID, X.*,
                                TK.ID TKID, TK.Kategorie,  TK.Tarif, TK.MusterrechnungID, TK.SortNr, TK.DefaultPeriode
                              FROM VW_TerminSignature X
                              LEFT JOIN TerminTypen TK ON X.Termintyp=TK.ID"),
                SqlCondition = @"WHERE X.Objekt = @Objekt",
                RefreshCondition = @"WHERE X.ID=@Id AND X.Objekt=@Objekt",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Datum DESC",
                RecordType = typeof(PTerminErledigt),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlGenerator = TableFactory.GetDsTableTerminerledigt()
            };
            // Assigned after the initializer; GetTerminErledigt reassigns the same id after
            // changing the condition.
            table.TableId = TableIds.TERMINERLEDIGT;
            // The parameter length 10 matches the one used for @Objekt elsewhere in this class.
            table.Parameters.Add( new SqlParameterData( "@Objekt", DbType.String, 10 ) );
            // The type columns are mapped from TKID onward. AutoGenerateChangeSql is false here,
            // so no change SQL is generated for this sub table.
            table.AddSubTable(new TableDescription("TERMINTYP")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(ETermintypen),
                FirstFieldName = "TKID",
                SqlGenerator = TableFactory.GetDsTableTermintypen()
            });

            // AutoPostSubRecords is switched off for this description, after the TERMINTYP sub
            // table is attached.
            table.AutoPostSubRecords = false;
            return table;

        }

        public static TableDescription GetTableObjFeuer(DbInfo dbInfo)
        {
            // Reuses the Feuerstaette description from TableFactoryAnlage and keeps its SqlSelect.
            // The new condition refers to X.Objekt, so it only works if that inherited SELECT
            // aliases its table as X.
            TableDescription table = TableFactoryAnlage.GetTableFeuerstaette(dbInfo);
            table.Name = "FEUERSTAETTE";
            table.AutoGenerateChangeSql = true;
            table.SqlCondition = @"WHERE X.Objekt = @Objekt";
            table.SqlOrder = @"ORDER BY X.Bezeichnung";
            table.RecordType = typeof(PFeuerstaette);
            table.FirstFieldIndex = 0;
            table.SqlGenerator = TableFactory.GetDsTableFeuerstaette();
            table.DbInfo = dbInfo;
            table.TableId = TableIds.FEUERSTAETTE;
            return table;
        }


        public static TableDescription GetTableFirma(DbInfo dbInfo)
        {
            // Company records join Person via X.Person. Fewer person columns are selected than for
            // the address book (no Anrede, Name2 is kept, Name3, Fax and the second e-mail are
            // absent), yet the record type is still PAdressbuch. No TableId is set on this
            // description or on its sub tables.
            TableDescription table = new TableDescription("FIRMA")
            {
                SqlSelect = @"SELECT X.*,
                            P.ID BewID, P.Vorname BewVorname, P.Titel BewTitel, P.Name1 BewName1, P.Name2 BewName2, P.Adresse BewAdresse, P.tel1 BewTel1, P.Tel2 BewTel2, P.Tel3 BewTel3, P.Email BewEmail, P.Hnr BewHnr, P.HnrTxt BewHnrTxt,
                            A.ID BewAdrID, A.Strasse BewAdrStrasse,
                            OO.PLZ BewPlz, OO.Ort BewOrt
                            FROM Firma X
                            LEFT JOIN Person P ON X.Person=P.ID
                            LEFT JOIN Adresse A ON P.Adresse=A.ID
                            LEFT JOIN ORT OO ON A.Ort=OO.ID",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Bezeichnung",
                RecordType = typeof(PAdressbuch),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlGenerator = TableFactory.GetDsTableFirma()
            };

            // Maps the company contact person from the BEWID alias using the BEW prefix, as in the
            // address book.
            table.AddSubTable(new TableDescription("SPERSON")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EPerson),
                FirstFieldName = "BEWID",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTablePerson(),
            });
            // Address columns start at BEWADRID and use the BEWADR prefix, matching A.ID and
            // A.Strasse in the SELECT.
            table.AddSubTable(new TableDescription("SADRESSE")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EAdresse),
                FirstFieldName = "BEWADRID",
                FieldPrefix = "BEWADR",
                SqlGenerator = TableFactory.GetDsTableAdresse(),
            });

            // Place columns start at BEWPLZ. Only PLZ and Ort are selected here, without Staat.
            table.AddSubTable(new TableDescription("SORT")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EOrt),
                FirstFieldName = "BEWPLZ",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTableOrt(),
            });

            // Unlike the address book and GetTableObj, this description turns AutoPostSubRecords
            // on.
            table.AutoPostSubRecords = true;
            return table;

        }

        public static TableDescription GetTableObjGebaeude(DbInfo dbInfo)
        {
            // Takes the Gebaeude base description and replaces its query. Buildings are matched on
            // OBJEKTNR through the parameter @Objektnr, not @Objekt as in most object tables.
            TableDescription table = TableFactory.GetTableGebaeude(dbInfo);
            
            // X.ID is also exposed as XID, so the id exists under two names in the result.
            table.SqlSelect = @"SELECT X.ID XID, X.*
                              FROM Gebaeude X";
            table.SqlCondition = @"WHERE X.OBJEKTNR = @Objektnr";
            table.AutoGenerateChangeSql = true;
            table.SqlOrder = @"ORDER BY X.Bezeichnung";
            table.RecordType = typeof(PGebaeude);
            table.FirstFieldIndex = 0;
            table.DbInfo = dbInfo;
            table.SqlGenerator = TableFactory.GetDsTableGebaeude();
            table.TableId = TableIds.GEBAEUDE;
            return table;
        }

        public static TableDescription GetTableObjStockwerk(DbInfo dbInfo)
        {
            // Floors are found through their building: the join to Gebaeude serves only the
            // OBJEKTNR filter. X.* selects no Gebaeude columns. A Stockwerk whose GEBAEUDEID
            // matches no building is excluded by the inner join.
            TableDescription table = TableFactory.GetTableStockwerk(dbInfo);
            table.SqlSelect = @"SELECT X.ID XID, X.*
                              FROM Stockwerk X JOIN Gebaeude G ON G.ID = X.GEBAEUDEID ";
            table.SqlCondition = @"WHERE G.OBJEKTNR = @Objektnr";
            table.AutoGenerateChangeSql = true;
            // Floors are ordered by Lfdnr rather than by name.
            table.SqlOrder = @"ORDER BY X.Lfdnr";
            table.RecordType = typeof(PStockwerk);
            table.FirstFieldIndex = 0;
            table.DbInfo = dbInfo;
            table.SqlGenerator = TableFactory.GetDsTableStockwerk();
            table.TableId = TableIds.STOCKWERK;
            return table;
        }

        public static TableDescription GetTableObjRauchfanggruppe(DbInfo dbInfo)
        {
            // Same pattern as Stockwerk: chimney groups are reached through Gebaeude.OBJEKTNR, and
            // only Rauchfanggruppe columns are selected.
            TableDescription table = TableFactory.GetTableRauchfanggruppe(dbInfo);
            table.SqlSelect = @"SELECT X.ID XID, X.*
                              FROM Rauchfanggruppe X JOIN Gebaeude G ON G.ID = X.GEBAEUDEID ";
            table.SqlCondition = @"WHERE G.OBJEKTNR = @Objektnr";
            table.AutoGenerateChangeSql = true;
            table.SqlOrder = @"ORDER BY X.Bezeichnung";
            table.RecordType = typeof(PRauchfanggruppe);
            table.FirstFieldIndex = 0;
            table.DbInfo = dbInfo;
            table.SqlGenerator = TableFactory.GetDsTableRauchfanggruppe();
            table.TableId = TableIds.RAUCHFANGGRUPPE;
            return table;
        }

        public static TableDescription GetTableKunde(DbInfo dbInfo)
        {
            // Inner joins to Person, Adresse and ORT mean that a customer without a full address
            // chain does not appear. X.ID is also exposed as OID. No SqlCondition is set, so the
            // SELECT covers all customers ordered by Nummer.
            TableDescription table = new TableDescription("KUNDE")
            {
                SqlSelect = @"SELECT X.ID OID, X.*,
                            P.ID BewID, P.Anrede BewAnrede, P.Titel BewTitel, P.Vorname BewVorname, P.Name1 BewName1, P.Name2 BewName2, P.Name3 BewName3, 
                            P.Adresse BewAdresse, P.Hnr BewHnr, P.HnrTxt BewHnrTxt,
                            P.Tel1 BewTel1, P.Tel2 BewTel2, P.Tel3 BewTel3, P.Fax BewFax, P.SMSIndex BewSMSIndex,
                            P.Email BewEmail, P.Email2 BewEmail2, P.EmailPermission BewEmailPermission,
                            A.ID BewAdrID, A.Strasse BewAdrStrasse, A.Ort BewAdrOrt,
                            OO.PLZ BewPlz, OO.Ort BewOrt, OO.Staat BewStaat
                            FROM Kunde X
                            JOIN Person P ON X.Person=P.ID
                            JOIN Adresse A ON P.Adresse=A.ID
                            JOIN ORT OO ON A.Ort=OO.ID",
                AutoGenerateChangeSql = true,
                AutoPostSubRecords = false,
                SqlOrder = @"ORDER BY X.Nummer",
                RecordType = typeof(PKunde),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.KUNDE,
                SqlGenerator = TableFactory.GetDsTableKunde(),
                Parameters =
                {
                    new SqlParameterData("@Objekt", DbType.String, 10),
                    
                }
			};

            // Maps the customer's person from BEWID with the BEW prefix, tagged with
            // TableIds.PERSON.
            table.AddSubTable(new TableDescription("SPERSON")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EPerson),
                FirstFieldName = "BEWID",
                FieldPrefix = "BEW",
                TableId = TableIds.PERSON,
                SqlGenerator = TableFactory.GetDsTablePerson()
            });
            // Maps the address from BEWADRID with the BEWADR prefix, tagged with TableIds.ADRESSE.
            table.AddSubTable(new TableDescription("SADRESSE")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EAdresse),
                FirstFieldName = "BEWADRID",
                FieldPrefix = "BEWADR",
                TableId = TableIds.ADRESSE,
                SqlGenerator = TableFactory.GetDsTableAdresse()
            });
            // Maps the place from BEWPLZ with the BEW prefix, tagged with TableIds.ORT.
            table.AddSubTable(new TableDescription("SORT")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EOrt),
                FirstFieldName = "BEWPLZ",
                FieldPrefix = "BEW",
                TableId = TableIds.ORT,
                SqlGenerator = TableFactory.GetDsTableOrt()
            });
            // AutoPostSubRecords stays false, as set in the initializer.
            return table;
        }


        public static TableDescription GetTableObjLeistung(DbInfo dbInfo)
        {
            // Services of one object from the VW_Leistung view, with tariff details. Tarif is an
            // inner join on TarifNr, so a service without a known tariff is dropped. Brennstoff
            // and Erschwernis are LEFT JOINed by Kennung, so missing fuel or difficulty rows leave
            // NULL columns. B.ID and E.ID are aliased BID and EID before B.* and E.* to mark where
            // each group begins. No SqlOrder is set.
            TableDescription table = new TableDescription("LEISTUNG")
            {
                SqlSelect = @"SELECT X.*,
                                     T.ID TID,
                                     T.KEHRBUCHDRUCK, T.KEHRLISTENDRUCK, T.VONRECHTS, T.SCHMUTZARBEIT, T.HAUPTZEIT, T.NEBENZEIT, T.SONDERZEIT,
                                     T.NAME, T.NAMEKEHRBUCH, T.NAMERECH, T.KATEGORIE, X.SORTFANG, X.SORTFEUER, T.GRUPPENTEXT, T.FILTERNR,
                                     B.ID BID,  B.*, 
                                     E.ID EID, E.*
                                     FROM VW_Leistung X
                                     LEFT JOIN Brennstoff B ON X.Brennstoff=B.Kennung
                                     LEFT JOIN Erschwernis E ON X.Erschwernis=E.Kennung
                                     JOIN Tarif T ON X.Tarif=T.TarifNr",
                SqlCondition = @"WHERE X.Objekt = @Objekt",
                AutoGenerateChangeSql = true,
                RecordType = typeof(PTermin),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.LEISTUNG,
                SqlGenerator = TableFactory.GetDsTableVwLeistung(),
                Parameters =
                {
                    new SqlParameterData("@Objekt", DbType.String, 10),
                    
                }
            };
            // The fuel sub table starts at BID and sets no FieldPrefix, unlike the person, address
            // and place sub tables.
            table.AddSubTable(new TableDescription("BRENNSTOFF")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EBrennstoff),
                FirstFieldName = "BID",
                SqlGenerator = TableFactory.GetDsTableBrennstoff()
            });
            // The difficulty sub table starts at EID, the alias placed directly before E.*.
            table.AddSubTable(new TableDescription("ERSCHWERNIS")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EErschwernis),
                FirstFieldName = "EID",
                SqlGenerator = TableFactory.GetDsTableErschwernis()
            });

            // AutoPostSubRecords is turned on for the services table.
            table.AutoPostSubRecords = true;
            return table;

        }

        public static TableDescription GetTableObjMangel(DbInfo dbInfo)
        {
            // Only open defects are loaded. A row with Status 10 or more is excluded, and a NULL
            // Status is kept by the explicit IS NULL, because NULL < 10 is not true. The inner
            // join to MangelInhalt drops defects whose MangelID has no content row.
            TableDescription table = new TableDescription("MANGEL")
            {
                SqlSelect = @"SELECT X.ID, X.*,
                                     MI.ID IID, MI.*
                              FROM Mangel X
                              JOIN MangelInhalt MI ON X.MangelID=MI.ID",
                AutoGenerateChangeSql = true,
                SqlCondition = @"WHERE (X.Objekt = @Objekt) AND (X.Status < 10 OR X.Status is Null)",
                SqlOrder = @"ORDER BY X.LfdNr",
                RecordType = typeof(PMangel),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.MANGEL,
                SqlGenerator = TableFactory.GetDsTableMangel(),
                Parameters =
                {
                    new SqlParameterData("@Objekt", DbType.String, 10),
                }
            };
            // Maps the defect content columns starting at the IID alias, i.e. MI.ID placed before
            // MI.*.
            table.AddSubTable(new TableDescription("INHALT")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EMangelinhalt),
                FirstFieldName = "IID",
                SqlGenerator = TableFactory.GetDsTableMangelinhalt()
            });

            return table;

        }

        public static TableDescription GetTableObjMangelinhalt(DbInfo dbInfo)
        {
            // DbInfo.DbVersion chooses the query. Below 30200 (e.g. 30100), only the catalog must
            // be active and in use. From 30200 on, the content row itself must also have
            // Aktiv='J'. Both variants require the catalog join to succeed, so content without an
            // active catalog is not returned.
            TableDescription table = new TableDescription("MANGELINHALT")
            {
              SqlSelect = (dbInfo.DbVersion < 30200) ?
                              @"Select X.* FROM MangelInhalt X
                      JOIN Mangelkatalog K ON X.KatalogID=K.ID AND K.Aktiv='J' AND K.InVerwendung='J'"
                          :
                              @"Select X.* FROM MangelInhalt X
                      JOIN Mangelkatalog K ON X.KatalogID=K.ID AND K.Aktiv='J' AND K.InVerwendung='J' AND X.Aktiv='J'",
              SqlOrder = @"ORDER BY X.Nummer",
                AutoGenerateChangeSql = true,
                RecordType = typeof(PMangelinhalt),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlGenerator = TableFactory.GetDsTableMangelinhalt()
            };
            return table;
        }

        public static TableDescription GetTableObjMessgeraet(DbInfo dbInfo)
        {
            // Reads every measuring device without condition, parameter, order or TableId.
            TableDescription table = new TableDescription("MESSGERAET")
            {
                SqlSelect = @"SELECT X.* FROM Messgeraet X",
                AutoGenerateChangeSql = true,
                RecordType = typeof(PMessgeraet),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlGenerator = TableFactory.GetDsTableMessgeraet()
            };
            return table;

        }

        public static TableDescription GetTableMitarbeiter(DbInfo dbInfo)
        {
           // Same join and alias layout as the address book, but driven by Mitarbeiter.Person and
           // ordered by Bezeichnung. The LEFT JOINs keep employees without a person.
           TableDescription table = new TableDescription("MITARBEITER")
          {
            SqlSelect = @"SELECT X.*,
                            P.ID BewID, P.Anrede BewAnrede, P.Titel BewTitel, P.Vorname BewVorname, P.Name1 BewName1, P.Name2 BewName2, P.Name3 BewName3, 
                            P.Adresse BewAdresse, P.Hnr BewHnr, P.HnrTxt BewHnrTxt,
                            P.Tel1 BewTel1, P.Tel2 BewTel2, P.Tel3 BewTel3, P.Fax BewFax, P.SMSIndex BewSMSIndex,
                            P.Email BewEmail, P.Email2 BewEmail2, P.EmailPermission BewEmailPermission,
                            A.ID BewAdrID, A.Strasse BewAdrStrasse, A.Ort BewAdrOrt,
                            OO.PLZ BewPlz, OO.Ort BewOrt, OO.Staat BewStaat
                            FROM Mitarbeiter X
                            LEFT JOIN Person P ON X.Person=P.ID
                            LEFT JOIN Adresse A ON P.Adresse=A.ID
                            LEFT JOIN ORT OO ON A.Ort=OO.ID",
            AutoGenerateChangeSql = true,
            SqlOrder = @"ORDER BY X.Bezeichnung",
            RecordType = typeof(PAdressbuch),
            FirstFieldIndex = 0,
            DbInfo = dbInfo,
            SqlGenerator = TableFactory.GetDsTableMitarbeiter()
          };

          // Maps the employee's person from BEWID with the BEW prefix; no TableId is set on these
          // sub tables.
          table.AddSubTable(new TableDescription("SPERSON")
          {
            AutoGenerateChangeSql = true,
            RecordType = typeof(EPerson),
            FirstFieldName = "BEWID",
            FieldPrefix = "BEW",
            SqlGenerator = TableFactory.GetDsTablePerson(),
          });
          // Maps the address from BEWADRID with the BEWADR prefix.
          table.AddSubTable(new TableDescription("SADRESSE")
          {
            AutoGenerateChangeSql = true,
            RecordType = typeof(EAdresse),
            FirstFieldName = "BEWADRID",
            FieldPrefix = "BEWADR",
            SqlGenerator = TableFactory.GetDsTableAdresse(),
          });

          // Maps the place from BEWPLZ, including the Staat column that this SELECT provides.
          table.AddSubTable(new TableDescription("SORT")
          {
            AutoGenerateChangeSql = true,
            RecordType = typeof(EOrt),
            FirstFieldName = "BEWPLZ",
            FieldPrefix = "BEW",
            SqlGenerator = TableFactory.GetDsTableOrt(),
          });

          // AutoPostSubRecords is turned on for employees, as for companies.
          table.AutoPostSubRecords = true;
          return table;

        }


        /// <summary>
        /// Objects with their resident's person, address and place. X.ID is exposed as OID and
        /// X.Nummer as Objekt ahead of X.*. The inner joins drop objects lacking any link in the
        /// Bewohner, Adresse and Ort chain. No condition is set, so all objects are selected,
        /// ordered by Nummer.
        /// </summary>
        public static TableDescription GetTableObj(DbInfo dbInfo)
        {
            TableDescription table = new TableDescription("OBJEKT")
            {
                SqlSelect = @"SELECT X.ID OID, X.Nummer Objekt, X.*, 
                            P.ID BewID, P.Anrede BewAnrede, P.Titel BewTitel, P.Vorname BewVorname, P.Name1 BewName1, P.Name2 BewName2, P.Name3 BewName3, 
                            P.Adresse BewAdresse, P.Hnr BewHnr, P.HnrTxt BewHnrTxt,
                            P.Tel1 BewTel1, P.Tel2 BewTel2, P.Tel3 BewTel3, P.Fax BewFax, P.SMSIndex BewSMSIndex,
                            P.Email BewEmail, P.Email2 BewEmail2, P.EmailPermission BewEmailPermission,
                            A.ID BewAdrID, A.Strasse BewAdrStrasse, A.Ort BewAdrOrt,
                            OO.PLZ BewPlz, OO.Ort BewOrt, OO.Staat BewStaat
                            FROM Objekt X
                            JOIN Person P ON X.Bewohner=P.ID
                            JOIN Adresse A ON P.Adresse=A.ID
                            JOIN ORT OO ON A.Ort=OO.ID",
                AutoGenerateChangeSql = true,
                AutoPostSubRecords = false,
                SqlOrder = @"ORDER BY X.Nummer",
                RecordType = typeof(PObjekt),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.OBJEKT,
                SqlGenerator = TableFactory.GetDsTableObjekt()
            };

            // Maps the resident's person from BEWID, tagged with TableIds.PERSON.
            table.AddSubTable(new TableDescription("SPERSON")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EPerson),
                FirstFieldName = "BEWID",
                FieldPrefix = "BEW",
                TableId = TableIds.PERSON,
                SqlGenerator = TableFactory.GetDsTablePerson()
            });
            // Maps the resident's address from BEWADRID with the BEWADR prefix.
            table.AddSubTable(new TableDescription("SADRESSE")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EAdresse),
                FirstFieldName = "BEWADRID",
                FieldPrefix = "BEWADR",
                TableId = TableIds.ADRESSE,
                SqlGenerator = TableFactory.GetDsTableAdresse()
            });
            // Maps the resident's place from BEWPLZ, tagged with TableIds.ORT.
            table.AddSubTable(new TableDescription("SORT")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EOrt),
                FirstFieldName = "BEWPLZ",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTableOrt(),
                TableId = TableIds.ORT
            });
            return table;
        }

        public static TableDescription GetTableObjPartei(DbInfo dbInfo)
        {
            // Parteien of one object, ordered by LfdNr. The LEFT JOINs keep a Partei without a
            // person, and its Bew* columns are then NULL. The record type is PObjekt, the same as
            // for whole objects.
            TableDescription table = new TableDescription("PARTEI")
            {
                SqlSelect = @"SELECT X.ID XID, X.*,
                            P.ID BewID, P.Anrede BewAnrede, P.Titel BewTitel, P.Vorname BewVorname, P.Name1 BewName1, P.Name2 BewName2, P.Name3 BewName3, 
                            P.Adresse BewAdresse, P.Hnr BewHnr, P.HnrTxt BewHnrTxt,
                            P.Tel1 BewTel1, P.Tel2 BewTel2, P.Tel3 BewTel3, P.Fax BewFax, P.SMSIndex BewSMSIndex,
                            P.Email BewEmail, P.Email2 BewEmail2, P.EmailPermission BewEmailPermission,
                            A.ID BewAdrID, A.Strasse BewAdrStrasse, A.Ort BewAdrOrt,
                            OO.PLZ BewPlz, OO.Ort BewOrt, OO.Staat BewStaat
                            FROM Partei X
                            LEFT JOIN Person P ON X.Person=P.ID
                            LEFT JOIN Adresse A ON P.Adresse=A.ID
                            LEFT JOIN ORT OO ON A.Ort=OO.ID",

                SqlCondition = @"WHERE X.Objekt = @Objekt",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.LfdNr",
                RecordType = typeof(PObjekt),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                TableId = TableIds.PARTEI,
                SqlGenerator = TableFactory.GetDsTablePartei(),
                Parameters =
                {
                  new SqlParameterData("@Objekt", DbType.String, 10),

                }
            };

            // Maps the Partei's person from BEWID with the BEW prefix.
            table.AddSubTable(new TableDescription("SPERSON")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EPerson),
                FirstFieldName = "BEWID",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTablePerson(),
                TableId = TableIds.PERSON
            });
            // Maps the Partei's address from BEWADRID with the BEWADR prefix.
            table.AddSubTable(new TableDescription("SADRESSE")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EAdresse),
                FirstFieldName = "BEWADRID",
                FieldPrefix = "BEWADR",
                SqlGenerator = TableFactory.GetDsTableAdresse(),
                TableId = TableIds.ADRESSE
            });
            // Maps the Partei's place from BEWPLZ with the BEW prefix.
            table.AddSubTable(new TableDescription("SORT")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(EOrt),
                FirstFieldName = "BEWPLZ",
                FieldPrefix = "BEW",
                SqlGenerator = TableFactory.GetDsTableOrt(),
                TableId = TableIds.ORT
            });

            // AutoPostSubRecords is turned on for Parteien, unlike for whole objects.
            table.AutoPostSubRecords = true;
            return table;
        }
        #endregion

        //--------------------------------------------------------------
        #region -- III -- 3 Tabelle --
        
        public static TableDescription GetTableObjFang(DbInfo dbInfo)
        {
            // Replaces the query of the Rauchfang base description with all chimneys of one
            // object, regardless of Partei; compare GetRauchfaengeFromAll, which selects the same
            // rows for the selection grid.
            TableDescription table = TableFactory.GetTableRauchfang(dbInfo);
            table.SqlSelect = @"SELECT X.ID XID, X.*
                              FROM Rauchfang X";
            table.SqlCondition = @"WHERE X.Objekt = @Objekt";
            table.AutoGenerateChangeSql = true;
            table.SqlOrder = @"ORDER BY X.Bezeichnung";
            table.RecordType = typeof(PRauchfang);
            table.FirstFieldIndex = 0;
            table.DbInfo = dbInfo;
            table.SqlGenerator = TableFactory.GetDsTableRauchfang();
            // AutoPostSubRecords is turned on for chimneys.
            table.AutoPostSubRecords = true;
            table.TableId = TableIds.RAUCHFANG;
            return table;
        }

        public static TableDescription GetTableObjSketch(DbInfo dbInfo)
        {
            // Sketches are matched on Objektnr through @Objektnr, like buildings, and not through
            // @Objekt. No SqlOrder is assigned here, so any order comes from the base description.
            TableDescription table = TableFactory.GetTableSketch(dbInfo);
            table.SqlSelect = @"SELECT X.ID XID, X.*
                              FROM Sketch X";
            table.SqlCondition = @"WHERE X.Objektnr = @Objektnr";
            table.AutoGenerateChangeSql = true;
            table.RecordType = typeof(PSketch);
            table.FirstFieldIndex = 0;
            table.DbInfo = dbInfo;
            table.SqlGenerator = TableFactory.GetDsTableSketch();
            table.AutoPostSubRecords = true;
            table.TableId = TableIds.SKETCH;
            return table;
        }

        public static TableDescription GetTableObjTermin(DbInfo dbInfo)
        {
            // Appointments of one object, newest first. The TerminTypen join is LEFT, so an
            // appointment without a type keeps NULL TK columns.
            TableDescription table = new TableDescription("TERMIN")
            {
                SqlSelect = @"SELECT
                                X.ID, X.*,
                                TK.ID TKID, TK.Kategorie, TK.Tarif, TK.MusterrechnungID, TK.SortNr, TK.DefaultPeriode
                              FROM Termin X
                              LEFT JOIN TerminTypen TK ON X.Termintyp=TK.ID",
                SqlCondition = @"WHERE X.Objekt = @Objekt",
                AutoGenerateChangeSql = true,
                SqlOrder = @"ORDER BY X.Datum DESC",
                RecordType = typeof(PTermin),
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlGenerator = TableFactory.GetDsTableTermin(),
                TableId = TableIds.TERMIN,
                Parameters =
                {
                    new SqlParameterData("@Objekt", DbType.String, 10),
                    
                }
            };
            // Maps the type columns from TKID. Change SQL is not generated for this sub table,
            // matching the completed-appointment description.
            table.AddSubTable(new TableDescription("TERMINTYP")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(ETermintypen),
                FirstFieldName = "TKID",
                SqlGenerator = TableFactory.GetDsTableTermintypen()
            });

            // AutoPostSubRecords is switched off for appointments, as in GetTableObjErledigt.
            table.AutoPostSubRecords = false;
            return table;

        }

        #endregion

    }

}
