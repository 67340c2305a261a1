/*
 * Builds TableDescription objects, each pairing an upper-case key with SQL text, and where needed
 * typed parameters, for reading and sometimes writing rows of Brennstoff, Rauchfang, Eingabe,
 * Kesakessel, Adressbuch, Partei, Messgeraet, Feuerstaette, Personendaten and EMISSION tables.
 * Every method is static and returns a fresh description on each call, so callers share no state.
 * The lookup descriptions carry only select, condition and order text. The Feuerstaette, template
 * and EMISSION descriptions also set a record type, explicit insert, update and delete text, and
 * nested descriptions attached through AddSubTable and AddDetailTable. GetTableFeuerstaette
 * chooses between two private builders by the database schema version, and both the template and
 * the newer Feuerstaette description nest the EMISSION description, which nests its own PRUEFER
 * sub table.
 */
using System.Data;
using System.Linq;
using QuaneNo.Base;
using MeldaVex.DBConnection;


namespace QuaneNo.Records.Anlage.TableEnhanced
{
    /// <summary>
    /// Holds no fields or instance state. Each call builds a new TableDescription, so a caller may
    /// add parameters or tables to the returned object without changing what the next caller
    /// receives. The string passed to each constructor, such as KESSEL or MESSUNGEN, is the key the
    /// description is created under, and both Feuerstaette builders use the same key, KESSEL.
    /// </summary>
    public class TableFactoryAnlage
    {


        /// <summary>
        /// Lists every Brennstoff row with all its columns, sorted by Kennung. There is no
        /// condition or parameter, so the whole table is read on each use, and an empty table
        /// simply gives no rows.
        /// </summary>
        public static TableDescription GetTableBrennstoffe(DbInfo dbInfo)
        {
            // The key BRENNSTOFF is upper case while the FROM clause names Brennstoff. No
            // Tablename, PrimaryKey or change SQL is given, so this description holds only the
            // read query.
            return new TableDescription("BRENNSTOFF")
            {
                SqlSelect = "SELECT * FROM Brennstoff",

                SqlOrder = "ORDER BY Kennung"
            };

        }
        public static TableDescription GetTableRFGNR(DbInfo dbInfo)
        {
            // The condition and the order both use the R alias declared in the select, so the
            // three strings only work as a set: renaming the alias in one string needs the same
            // change in the other two. ParameterCreated is set to true together with the parameter
            // list.
            return new TableDescription("RFGNR")
            {
                SqlSelect = @"SELECT ID, Bezeichnung Kennung, Typbezeichnung Name
                   FROM Rauchfang R",
                SqlCondition = "WHERE R.Objekt=@Objekt",
                SqlOrder = "ORDER BY R.Bezeichnung",
                Parameters =
                {
                    new SqlParameterData("@Objekt", DbType.String, 10)
                },
                ParameterCreated = true


            };

        }


        /// <summary>
        /// Reads ID, Wert and Typ from Eingabe for a fixed set of fifteen Typ codes written
        /// straight into the condition, ordered by Wert. No parameter is needed, and adding or
        /// removing a code means editing the IN list itself. Rows whose Typ is null are left out,
        /// since IN never matches null.
        /// </summary>
        public static TableDescription GetTableEingabe(DbInfo dbInfo)
        {
            // The select has no DISTINCT, so the same Wert appears more than once when it is
            // stored under several of the listed Typ codes; each such row keeps its own ID and
            // Typ.
            return new TableDescription("EINGABE")
            {
                SqlSelect = @"SELECT ID, Wert , Typ
                   FROM Eingabe",
                SqlCondition = "WHERE Typ IN (5,6,9,10,23,25,26,28,29,32,33,34,35,37,46)",
                SqlOrder = "ORDER BY Wert",


            };
        }
        public static TableDescription GetTableKesaKesselTypen(DbInfo dbInfo)
        {
            // The alias KT is declared in the select and used by the condition, so both strings
            // have to change together. Unlike the RFGNR description, ParameterCreated is not set
            // here.
            return new TableDescription("KESAKESSELTYPEN")
            {
                SqlSelect = @"SELECT *
                   FROM Kesakesseltypen KT",
                SqlCondition = "WHERE KT.HERSTELLERID=@HERSTELLERNR",
                Parameters =
                {
                    new SqlParameterData("@HERSTELLERNR", DbType.Int32)
                },

            };


        }
        /// <summary>
        /// Returns every Kesakesselhersteller row with all columns, with no condition, parameter or
        /// order. The Kesakesseltypen description filters by HERSTELLERID against an Int32, so any
        /// maker ID passed to it has to be a whole number.
        /// </summary>
        public static TableDescription GetTableKesaKesselHersteller(DbInfo dbInfo)
        {
            
            // Without SqlOrder the rows come back in the order the database chooses, so a caller
            // that needs sorted makers has to sort them itself.
            return new TableDescription("KESAKESSELHERSTELLER")
            {
                SqlSelect = @"SELECT *
                   FROM Kesakesselhersteller",


            };
        }

        /// <summary>
        /// Lists each Adressbuch entry's Bezeichnung, Eintragstyp and Verwendung together with the
        /// Name1 of the Person that has the same ID. The join is LEFT and the ID column is taken
        /// from Pe, not A. For example, an Adressbuch entry with ID 7 and no Person 7 still
        /// appears, but with a null ID and a null Name1.
        /// </summary>
        public static TableDescription GetTableAdressbuch(DbInfo dbInfo)
        {
            // No condition or order is set, so every Adressbuch entry is read, in database order,
            // on each use.
            return new TableDescription("ADRESSBUCH")
            {
                SqlSelect = @"SELECT Pe.ID, A.Bezeichnung, A.Eintragstyp, A.Verwendung, Pe.Name1
                        FROM Adressbuch A
                        LEFT JOIN Person Pe ON Pe.ID=A.ID",
            };
        }

        /// <summary>
        /// Reads the Partei rows of one Objekt, each with the Name1 of its linked Person, sorted by
        /// that name. The join is an inner JOIN on PE.ID=P.PERSON, so a Partei whose PERSON is null
        /// or points at a missing Person is left out of the list rather than shown without a name.
        /// </summary>
        public static TableDescription GetTablePartei(DbInfo dbInfo)
        {
            // Objekt in the condition has no alias, so it resolves against whichever joined table
            // has an Objekt column; if both PARTEI and PERSON had one, standard SQL would reject
            // the condition as ambiguous. @Objekt is a 10-character string, the same width as the
            // other Objekt filters in this class.
            return new TableDescription("PARTEI")
            {
                SqlSelect = @"SELECT P.*, PE.Name1, P.Name2
                    FROM PARTEI P JOIN PERSON PE ON PE.ID=P.PERSON",
                SqlOrder = "ORDER BY PE.Name1",
                SqlCondition = "WHERE Objekt=@Objekt",
                Parameters = {
                     new SqlParameterData("@Objekt", DbType.String, 10)
                }
            };
        }

        /// <summary>
        /// Returns every Messgeraet row and column, active or not. The Aktiv test is applied only
        /// in the per-employee description below.
        /// </summary>
        public static TableDescription GetTableMessgeraete(DbInfo dbInfo)
        {
            // No order, condition or parameters are set.
            return new TableDescription("MESSGERAET")
            {
                SqlSelect = "SELECT * FROM Messgeraet"
            };
        }
        /// <summary>
        /// Pairs each Mitarbeiter with the Messgeraet rows of the same Pruefer and returns
        /// Bezeichnung, Pruefer and the device ID under the name Messgeraet1. The Aktiv='J' test
        /// sits in the ON clause rather than a WHERE, so an employee with no active device still
        /// appears, with a null Messgeraet1. An employee with two active devices appears twice,
        /// once per device.
        /// </summary>
        public static TableDescription GetTableMessgeraetFuerMitarbeiter(DbInfo dbInfo)
        {
            // No insert, update or delete text is given, and AutoGenerateChangeSql is false. Rows
            // are typed as RecordFields, starting from column 0, and dbInfo is stored on the
            // description, which the plain lookup descriptions above do not do.
            return new TableDescription("MESSGERAETFUERMITARBEITER")
            {
                SqlSelect = @"Select M.Bezeichnung, M.Pruefer, G.ID Messgeraet1
                              FROM Mitarbeiter M
                              LEFT JOIN Messgeraet G ON M.Pruefer=G.Pruefer AND G.Aktiv='J'",
                AutoGenerateChangeSql = false,
                RecordType = typeof(RecordFields),
                FirstFieldIndex = 0,
                DbInfo = dbInfo
            };
        }

        /// <summary>
        /// Builds the template list: Feuerstaette rows whose Objekt is the literal _Vorlage, each
        /// joined to the Aufgaben row with Termintyp 3 that has the same Objekt and a ReferenzID
        /// equal to the Feuerstaette ID. The filter is written into SqlSelect itself instead of
        /// SqlCondition, so this description declares no parameters.
        /// </summary>
        public static TableDescription GetTableVorlagen(DbInfo dbInfo)
        {
            // X.* already brings an ID column, so the Aufgaben ID is renamed AUID to keep the two
            // apart. The other Aufgaben columns follow it. A template with two matching Aufgaben
            // rows appears twice, and a template with none shows null in every AU column.
            var tVorlage = new TableDescription("VORLAGEN")
            {
                SqlSelect = @"SELECT X.*,
                            AU.ID AUID, AU.Basisdatum, AU.periode,  AU.LetzteDurchfuehrung, AU.Faelligbis
                            FROM Feuerstaette X
                            LEFT JOIN Aufgaben AU ON AU.Objekt=X.Objekt AND AU.ReferenzID=X.ID AND AU.Termintyp=3
                            WHERE X.Objekt = '_Vorlage'",
                AutoGenerateChangeSql = false,
                SqlOrder = "ORDER BY X.Objekt",
                RecordType = typeof(Records.Anlage.EntityEnhanced.RecordKessel),
                FirstFieldIndex = 0,
                DbInfo = dbInfo
            };
            // The AUFGABEN sub table is located by FirstFieldName AUID, the alias produced by the
            // select above, so renaming that alias in one place needs the same change in the
            // other. It is typed EAufgaben and sets no SQL of its own; the columns it starts at
            // come from the parent's join.
            tVorlage.AddSubTable(new TableDescription("AUFGABEN")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(EAufgaben),
                FirstFieldName = "AUID",
            });
            // A separate MESSUNGEN description is built on each call and is not shared with the
            // Feuerstaette description. Its condition reads @Objekt and @Feuerstaette, which that
            // detail description declares itself.
            tVorlage.AddDetailTable(GetTableMessung(dbInfo));
            // The result holds the template query plus one AUFGABEN sub table and one MESSUNGEN
            // detail table, and the MESSUNGEN table carries its own PRUEFER sub table.
            return tVorlage;
        }

        private static TableDescription SwitchToOlderVersion(DbInfo dbInfo)
        {

            // Tablename FEUERSTAETTE and PrimaryKey ID name the physical table and its key, while
            // KESSEL is the description's key. The update sets the other 22 columns and leaves ID
            // as it is. Some parameter names differ in letter case from their columns, as
            // @W_baujahr for W_Baujahr, but the SQL text and the Parameters list use the same
            // spelling as each other.
            return new TableDescription("KESSEL")
            {
                Tablename = "FEUERSTAETTE",

                SqlSelect = @"SELECT ID, Objekt, Bezeichnung, Typbezeichnung, Rauchfang, Parteiid,
                                                       Betrieb, W_Baujahr, W_Lage, Brennstoffart, Brennstofftyp, Brennertyp,  
                                                       W_Type, Nennleistung_Max, Nennbelastung_Max, 
                                                       Pruefbar, Pruefpflicht, Eigenpruefung, 
                                                       Pruefintervall, LetztePruefung, Pruefername, Kesselhersteller, Altanlage
                          FROM Feuerstaette X",
                SqlCondition = "WHERE X.Objekt=@Objekt",
                SqlOrder = "ORDER BY X.Bezeichnung",
                
                PrimaryKey = "ID",
                TableId = 1023,
                SqlInsert = @"INSERT INTO Feuerstaette (ID, Objekt, Bezeichnung, Typbezeichnung, Rauchfang, Parteiid,
                                                       Betrieb, W_Baujahr, W_Lage, Brennstoffart, Brennstofftyp, Brennertyp,
                                                       W_Type, Nennleistung_Max, Nennbelastung_Max, 
                                                       Pruefbar, Pruefpflicht, Eigenpruefung, Pruefintervall,
                                                       LetztePruefung, Pruefername, Kesselhersteller, Altanlage)
                                           VALUES     (@Id, @Objekt, @Bezeichnung, @Typbezeichnung, @Rauchfang, @Parteiid,
                                                       @Betrieb, @W_baujahr, @W_lage, @Brennstoffart, @Brennstofftyp, @Brennertyp,
                                                       @W_type, @Nennleistung_max, @Nennbelastung_max, 
                                                       @Pruefbar, @Pruefpflicht, @Eigenpruefung, @Pruefintervall,
                                                       @Letztepruefung, @Pruefername, @Kesselhersteller, @Altanlage)",
                SqlUpdate = @"UPDATE Feuerstaette SET
                                        Objekt=@Objekt, 
                                        Bezeichnung=@Bezeichnung, 
                                        Typbezeichnung=@Typbezeichnung, 
                                        Rauchfang=@Rauchfang, 
                                        Parteiid=@Parteiid,
                                        Betrieb=@Betrieb, 
                                        W_Baujahr=@W_baujahr, 
                                        W_Lage=@W_lage, 
                                        Brennstoffart=@Brennstoffart, 
                                        Brennstofftyp=@Brennstofftyp, 
                                        Brennertyp=@Brennertyp, 
                                        W_Type=@W_type, 
                                        Nennleistung_Max=@Nennleistung_max, 
                                        Nennbelastung_Max=@Nennbelastung_max, 
                                        Pruefbar=@Pruefbar, 
                                        Pruefpflicht=@Pruefpflicht, 
                                        Eigenpruefung=@Eigenpruefung, 
                                        Pruefintervall=@Pruefintervall,
                                        LetztePruefung=@Letztepruefung, 
                                        Pruefername=@Pruefername,
                                        Kesselhersteller=@Kesselhersteller, 
                                        Altanlage=@Altanlage
                                WHERE ID=@Id",
                SqlDelete = @"DELETE FROM Feuerstaette WHERE ID=@Id",
                Parameters ={
                    new SqlParameterData("@Objekt", DbType.String, 10),
                    new SqlParameterData("@Id", DbType.Int32),
                    new SqlParameterData("@Bezeichnung", DbType.String, 10),
                    new SqlParameterData("@Typbezeichnung", DbType.String, 255),
                    new SqlParameterData("@Rauchfang", DbType.String, 10),
                    new SqlParameterData("@Parteiid", DbType.Int32),
                    new SqlParameterData("@Betrieb", DbType.Int16),
                    new SqlParameterData("@W_baujahr", DbType.Int16),
                    new SqlParameterData("@W_lage", DbType.String, 255),
                    new SqlParameterData("@Brennstoffart", DbType.String, 1),
                    new SqlParameterData("@Brennstofftyp", DbType.String, 2),
                    new SqlParameterData("@Brennertyp", DbType.String, 1),
                    new SqlParameterData("@W_type", DbType.String, 40),
                    new SqlParameterData("@Nennleistung_max", DbType.Single),
                    new SqlParameterData("@Nennbelastung_max", DbType.Single),
                    new SqlParameterData("@Pruefbar", DbType.String, 1),
                    new SqlParameterData("@Pruefpflicht", DbType.String, 1),
                    new SqlParameterData("@Eigenpruefung", DbType.String, 1),
                    new SqlParameterData("@Pruefintervall", DbType.Int16),
                    new SqlParameterData("@Letztepruefung", DbType.DateTime),
                    new SqlParameterData("@Pruefername", DbType.String, 40),
                    new SqlParameterData("@Kesselhersteller", DbType.String, 255),
                    new SqlParameterData("@Altanlage", DbType.String, 1)
                },
                ParameterCreated = true

            };
        }
        /// <summary>
        /// Builds the KESSEL description for schema 22205 and above. The select takes every
        /// Feuerstaette column through X.* and appends three groups from LEFT JOINs: the Aufgaben
        /// row with Termintyp 3 (AUID onward), the Partei linked by ParteiID (WohnungID onward),
        /// and that Partei's Personendaten row, with every column prefixed Ben. Because all three
        /// joins are LEFT, a Feuerstaette with no Partei still appears, with nulls in the Wohnung
        /// and Ben columns.
        /// </summary>
        private static TableDescription SwitchTo22205(DbInfo dbInfo)
        {

            // The insert and update name their columns explicitly while the select uses X.*, so a
            // column added to Feuerstaette is read straight away but is written only once it is
            // also added to the insert, the update and Parameters. The update assigns Id=@Id while
            // matching WHERE ID=@Id, which leaves the ID unchanged. A Feuerstaette with two
            // Aufgaben rows of Termintyp 3 comes back twice, once per task. RefreshCondition
            // narrows the same select to one Objekt and Bezeichnung.
            var tFss = new TableDescription("KESSEL")
            {
                SqlSelect = @"SELECT X.*, A.ID AUID, A.Bezeichnung, A.Basisdatum, A.Periode, A.LetzteDurchfuehrung, A.FaelligBis,
                                     W.ID WohnungID, W.LfdNr WohnungLfdNr, W.Stiege, W.Geschoss, W.wgsnr,
                                    P1.ID BenID, P1.Vorname BenVorname, P1.Titel BenTitel, P1.Name1 BenName1, P1.Name2 BenName2, P1.AdresseID BenAdresseID, P1.Anschrift BenAnschrift, P1.tel1 BenTel1, P1.Tel2 BenTel2, P1.Tel3 BenTel3, P1.Email BenEmail, P1.Hnr BenHnr, P1.HnrTxt BenHnrTxt
                             FROM Feuerstaette X
                             LEFT JOIN Aufgaben A ON X.Objekt=A.Objekt AND X.ID=A.ReferenzID AND A.Termintyp=3
                             LEFT JOIN Partei W ON X.ParteiID=W.ID
                             LEFT JOIN Personendaten P1 ON W.Person=P1.ID",
                AutoGenerateChangeSql = false,
                SqlCondition = "WHERE X.Objekt=@Objekt",
                RefreshCondition = "WHERE X.Objekt=@Objekt AND X.Bezeichnung=@Bezeichnung",
                RecordType = typeof(Records.Anlage.EntityEnhanced.RecordKessel),
                PrimaryKey = "ID",
                Tablename = "FEUERSTAETTE",
                TableId = 1023,
                FirstFieldIndex = 0,
                DbInfo = dbInfo,
                SqlInsert = @"INSERT INTO FEUERSTAETTE (Objekt, Bezeichnung, Id, Aenderungid, Anlagenstatus, Installationsfirma, Typbezeichnung, Rauchfang, Parteiid, Betrieb, Notiz, W_Baujahr, Rueckbrandsich,
                Luftquerschnitt, Geraetetyp, V_Baujahr, V_Durchsatz, T_Nummer, T_Baujahr, T_Gefaesse, T_Volumen, T_Tempwaechter, T_Tagesbehaelter, Vb_Innenlichte, Vb_Rohrgesamt, Vb_Bogen, T_Behaelterart,
                T_Lagerung, Rauchgasueberw, W_Lage, Beschickung, Luftzufuhr, Warmwasser, Heizung, Vb_Waermedaemmung, Vb_Pruefoeffnung, Vb_Waermeerf, Vb_Prueferf, Absperr, V_Type, W_Type, W_Bauart, Nennleistung_Min, 
                Nennleistung_Max, Nennbelastung_Min, Nennbelastung_Max, Dimensionierung, Aufstellung, Lastausgleich, V_Duesengroesse, V_Duesenwinkel, Waermedaemmung, Waermesaniert, Regelung_Auto, Kondensatablauf,
                Regelung_Man, Temperaturgefuehrt, Sommerwasser, Pruefbar, Pruefpflicht, Beschickungsart, Abzug, Luftverbund, Vb_Einbauten, Raumgroesse, Letztepruefung, Naechstepruefung, Brennstoff, Kesselart,
                Brennerart, Frei1, Frei2, Frei3, Frei4, Frei5, Frei6, Frei7, Frei8, Frei9, Anlagennummer, Pruefintervall, Duesenfabr, Eigenpruefung, Strahlung, V_Duese, Vb_Abgasstutzen, Vb_Bauart, Vb_Type,
                Vb_Baustoff, Kesselhersteller, Brennerhersteller, Vbfixverlegt, Altanlage, Stringfeld, Brennstoffart, Brennstofftyp, Brennertyp, Cezeichen, Herstellernr, Pruefername, Fav, B01, B02, B03,
                B04, B05, B06, B07, B08, B09, B10, B11, B12, B13, B14, B15, Z01, Z02, Z03, Z04, Z05, Z06, Z07, Z08, Z09, Z10, Z11, Z12, Z13, Z14, Z15, Frei10, Frei11, Frei12, Frei13, Frei14, Frei15, Anlnr)
                             VALUES (
                             @Objekt, @Bezeichnung, @Id, @Aenderungid, @Anlagenstatus, @Installationsfirma, @Typbezeichnung, @Rauchfang, @Parteiid, @Betrieb, @Notiz, @W_baujahr, @Rueckbrandsich,
                @Luftquerschnitt, @Geraetetyp, @V_baujahr, @V_durchsatz, @T_nummer, @T_baujahr, @T_gefaesse, @T_volumen, @T_tempwaechter, @T_tagesbehaelter, @Vb_innenlichte, @Vb_rohrgesamt, @Vb_bogen, @T_behaelterart,
                @T_lagerung, @Rauchgasueberw, @W_lage, @Beschickung, @Luftzufuhr, @Warmwasser, @Heizung, @Vb_waermedaemmung, @Vb_pruefoeffnung, @Vb_waermeerf, @Vb_prueferf, @Absperr, @V_type, @W_type, @W_bauart, @Nennleistung_min,
                @Nennleistung_max, @Nennbelastung_min, @Nennbelastung_max, @Dimensionierung, @Aufstellung, @Lastausgleich, @V_duesengroesse, @V_duesenwinkel, @Waermedaemmung, @Waermesaniert, @Regelung_auto, @Kondensatablauf,
                @Regelung_man, @Temperaturgefuehrt, @Sommerwasser, @Pruefbar, @Pruefpflicht, @Beschickungsart, @Abzug, @Luftverbund, @Vb_einbauten, @Raumgroesse, @Letztepruefung, @Naechstepruefung, @Brennstoff, @Kesselart,
                @Brennerart, @Frei1, @Frei2, @Frei3, @Frei4, @Frei5, @Frei6, @Frei7, @Frei8, @Frei9, @Anlagennummer, @Pruefintervall, @Duesenfabr, @Eigenpruefung, @Strahlung, @V_duese, @Vb_abgasstutzen, @Vb_bauart, @Vb_type,
                @Vb_baustoff, @Kesselhersteller, @Brennerhersteller, @Vbfixverlegt, @Altanlage, @Stringfeld, @Brennstoffart, @Brennstofftyp, @Brennertyp, @Cezeichen, @Herstellernr, @Pruefername, @Fav, @B01, @B02, @B03,
                @B04, @B05, @B06, @B07, @B08, @B09, @B10, @B11, @B12, @B13, @B14, @B15, @Z01, @Z02, @Z03, @Z04, @Z05, @Z06, @Z07, @Z08, @Z09, @Z10, @Z11, @Z12, @Z13, @Z14, @Z15, @Frei10, @Frei11, @Frei12, @Frei13, @Frei14, @Frei15, @Anlnr)",
                SqlUpdate = @"UPDATE Feuerstaette SET
                              Objekt=@Objekt, Bezeichnung=@Bezeichnung, Id=@Id, Aenderungid=@Aenderungid, Anlagenstatus=@Anlagenstatus, Installationsfirma=@Installationsfirma, Typbezeichnung=@Typbezeichnung, 
                              Rauchfang=@Rauchfang, Parteiid=@Parteiid, Betrieb=@Betrieb, Notiz=@Notiz, W_Baujahr=@W_baujahr, Rueckbrandsich=@Rueckbrandsich, Luftquerschnitt=@Luftquerschnitt,
                Geraetetyp = @Geraetetyp,
                V_Baujahr = @V_baujahr,
                V_Durchsatz = @V_durchsatz,
                T_Nummer = @T_nummer,
                T_Baujahr = @T_baujahr,
                T_Gefaesse = @T_gefaesse,
                T_Volumen = @T_volumen,
                T_Tempwaechter = @T_tempwaechter,
                T_Tagesbehaelter = @T_tagesbehaelter,
                Vb_Innenlichte = @Vb_innenlichte,
                Vb_Rohrgesamt = @Vb_rohrgesamt,
                Vb_Bogen = @Vb_bogen,
                T_Behaelterart = @T_behaelterart,
                T_Lagerung = @T_lagerung,
                Rauchgasueberw = @Rauchgasueberw,
                W_Lage = @W_lage,
                Beschickung = @Beschickung,
                Luftzufuhr = @Luftzufuhr,
                Warmwasser = @Warmwasser,
                Heizung = @Heizung,
                Vb_Waermedaemmung = @Vb_waermedaemmung,
                Vb_Pruefoeffnung = @Vb_pruefoeffnung,
                Vb_Waermeerf = @Vb_waermeerf,
                Vb_Prueferf = @Vb_prueferf,
                Absperr = @Absperr,
                V_Type = @V_type,
                W_Type = @W_type,
                W_Bauart = @W_bauart,
                Nennleistung_Min = @Nennleistung_min,
                Nennleistung_Max = @Nennleistung_max,
                Nennbelastung_Min = @Nennbelastung_min,
                Nennbelastung_Max = @Nennbelastung_max,
                Dimensionierung = @Dimensionierung,
                Aufstellung = @Aufstellung,
                Lastausgleich = @Lastausgleich,
                V_Duesengroesse = @V_duesengroesse,
                V_Duesenwinkel = @V_duesenwinkel,
                Waermedaemmung = @Waermedaemmung,
                Waermesaniert = @Waermesaniert,
                Regelung_Auto = @Regelung_auto,
                Kondensatablauf = @Kondensatablauf,
                Regelung_Man = @Regelung_man,
                Temperaturgefuehrt = @Temperaturgefuehrt,
                Sommerwasser = @Sommerwasser,
                Pruefbar = @Pruefbar,
                Pruefpflicht = @Pruefpflicht,
                Beschickungsart = @Beschickungsart,
                Abzug = @Abzug,
                Luftverbund = @Luftverbund,
                Vb_Einbauten = @Vb_einbauten,
                Raumgroesse = @Raumgroesse,
                Letztepruefung = @Letztepruefung,
                Naechstepruefung = @Naechstepruefung,
                Brennstoff = @Brennstoff,
                Kesselart = @Kesselart,
                Brennerart = @Brennerart,
                Frei1 = @Frei1,
                Frei2 = @Frei2,
                Frei3 = @Frei3,
                Frei4 = @Frei4,
                Frei5 = @Frei5,
                Frei6 = @Frei6,
                Frei7 = @Frei7,
                Frei8 = @Frei8,
                Frei9 = @Frei9,
                Anlagennummer = @Anlagennummer,
                Pruefintervall = @Pruefintervall,
                Duesenfabr = @Duesenfabr,
                Eigenpruefung = @Eigenpruefung,
                Strahlung = @Strahlung,
                V_Duese = @V_duese,
                Vb_Abgasstutzen = @Vb_abgasstutzen,
                Vb_Bauart = @Vb_bauart,
                Vb_Type = @Vb_type,
                Vb_Baustoff = @Vb_baustoff,
                Kesselhersteller = @Kesselhersteller,
                Brennerhersteller = @Brennerhersteller,
                Vbfixverlegt = @Vbfixverlegt,
                Altanlage = @Altanlage,
                Stringfeld = @Stringfeld,
                Brennstoffart = @Brennstoffart,
                Brennstofftyp = @Brennstofftyp,
                Brennertyp = @Brennertyp,
                Cezeichen = @Cezeichen,
                Herstellernr = @Herstellernr,
                Pruefername = @Pruefername,
                Fav = @Fav,
                B01 = @B01,
                B02 = @B02,
                B03 = @B03,
                B04 = @B04,
                B05 = @B05,
                B06 = @B06,
                B07 = @B07,
                B08 = @B08,
                B09 = @B09,
                B10 = @B10,
                B11 = @B11,
                B12 = @B12,
                B13 = @B13,
                B14 = @B14,
                B15 = @B15,
                Z01 = @Z01,
                Z02 = @Z02,
                Z03 = @Z03,
                Z04 = @Z04,
                Z05 = @Z05,
                Z06 = @Z06,
                Z07 = @Z07,
                Z08 = @Z08,
                Z09 = @Z09,
                Z10 = @Z10,
                Z11 = @Z11,
                Z12 = @Z12,
                Z13 = @Z13,
                Z14 = @Z14,
                Z15 = @Z15,
                Frei10 = @Frei10,
                Frei11 = @Frei11,
                Frei12 = @Frei12,
                Frei13 = @Frei13,
                Frei14 = @Frei14,
                Frei15 = @Frei15,
                Anlnr = @Anlnr
                Where ID=@Id",
                SqlDelete = @"DELETE FROM FEUERSTAETTE WHERE OBJEKT=@Objekt AND BEZEICHNUNG=@Bezeichnung",
                Parameters = {
                        new SqlParameterData("@Objekt", DbType.String, 10),
                        new SqlParameterData("@Bezeichnung", DbType.String, 10),
                        new SqlParameterData("@Id", DbType.Int32),
                        new SqlParameterData("@Aenderungid", DbType.Int32),
                        new SqlParameterData("@Anlagenstatus", DbType.String, 1),
                        new SqlParameterData("@Installationsfirma", DbType.Int32),
                        new SqlParameterData("@Typbezeichnung", DbType.String, 255),
                        new SqlParameterData("@Rauchfang", DbType.String, 10),
                        new SqlParameterData("@Parteiid", DbType.Int32),
                        new SqlParameterData("@Betrieb", DbType.Int16),
                        new SqlParameterData("@Notiz", DbType.String),
                        new SqlParameterData("@W_baujahr", DbType.Int16),
                        new SqlParameterData("@Rueckbrandsich", DbType.String),
                        new SqlParameterData("@Luftquerschnitt", DbType.Single),
                        new SqlParameterData("@Geraetetyp", DbType.String, 10),
                        new SqlParameterData("@V_baujahr", DbType.Int16),
                        new SqlParameterData("@V_durchsatz", DbType.Single),
                        new SqlParameterData("@T_nummer", DbType.String, 255),
                        new SqlParameterData("@T_baujahr", DbType.Int16),
                        new SqlParameterData("@T_gefaesse", DbType.Int16),
                        new SqlParameterData("@T_volumen", DbType.Single),
                        new SqlParameterData("@T_tempwaechter", DbType.String, 1),
                        new SqlParameterData("@T_tagesbehaelter", DbType.String, 1),
                        new SqlParameterData("@Vb_innenlichte", DbType.Single),
                        new SqlParameterData("@Vb_rohrgesamt", DbType.Single),
                        new SqlParameterData("@Vb_bogen", DbType.String, 255),
                        new SqlParameterData("@T_behaelterart", DbType.String, 255),
                        new SqlParameterData("@T_lagerung", DbType.String, 255),
                        new SqlParameterData("@Rauchgasueberw", DbType.String, 255),
                        new SqlParameterData("@W_lage", DbType.String, 255),
                        new SqlParameterData("@Beschickung", DbType.String, 255),
                        new SqlParameterData("@Luftzufuhr", DbType.String, 4),
                        new SqlParameterData("@Warmwasser", DbType.String, 1),
                        new SqlParameterData("@Heizung", DbType.String, 1),
                        new SqlParameterData("@Vb_waermedaemmung", DbType.String, 1),
                        new SqlParameterData("@Vb_pruefoeffnung", DbType.String, 1),
                        new SqlParameterData("@Vb_waermeerf", DbType.String, 1),
                        new SqlParameterData("@Vb_prueferf", DbType.String, 1),
                        new SqlParameterData("@Absperr", DbType.String, 1),
                        new SqlParameterData("@V_type", DbType.String, 40),
                        new SqlParameterData("@W_type", DbType.String, 40),
                        new SqlParameterData("@W_bauart", DbType.String, 10),
                        new SqlParameterData("@Nennleistung_min", DbType.Single),
                        new SqlParameterData("@Nennleistung_max", DbType.Single),
                        new SqlParameterData("@Nennbelastung_min", DbType.Single),
                        new SqlParameterData("@Nennbelastung_max", DbType.Single),
                        new SqlParameterData("@Dimensionierung", DbType.String, 10),
                        new SqlParameterData("@Aufstellung", DbType.String, 10),
                        new SqlParameterData("@Lastausgleich", DbType.String, 1),
                        new SqlParameterData("@V_duesengroesse", DbType.Single),
                        new SqlParameterData("@V_duesenwinkel", DbType.Single),
                        new SqlParameterData("@Waermedaemmung", DbType.String, 1),
                        new SqlParameterData("@Waermesaniert", DbType.String, 1),
                        new SqlParameterData("@Regelung_auto", DbType.String, 1),
                        new SqlParameterData("@Kondensatablauf", DbType.String, 1),
                        new SqlParameterData("@Regelung_man", DbType.String, 1),
                        new SqlParameterData("@Temperaturgefuehrt", DbType.String, 1),
                        new SqlParameterData("@Sommerwasser", DbType.String, 1),
                        new SqlParameterData("@Pruefbar", DbType.String, 1),
                        new SqlParameterData("@Pruefpflicht", DbType.String, 1),
                        new SqlParameterData("@Beschickungsart", DbType.String, 1),
                        new SqlParameterData("@Abzug", DbType.String, 1),
                        new SqlParameterData("@Luftverbund", DbType.String, 10),
                        new SqlParameterData("@Vb_einbauten", DbType.String, 255),
                        new SqlParameterData("@Raumgroesse", DbType.Single),
                        new SqlParameterData("@Letztepruefung", DbType.DateTime),
                        new SqlParameterData("@Naechstepruefung", DbType.DateTime),
                        new SqlParameterData("@Brennstoff", DbType.String, 255),
                        new SqlParameterData("@Kesselart", DbType.String, 255),
                        new SqlParameterData("@Brennerart", DbType.String, 255),
                        new SqlParameterData("@Frei1", DbType.String, 255),
                        new SqlParameterData("@Frei2", DbType.String, 255),
                        new SqlParameterData("@Frei3", DbType.String, 255),
                        new SqlParameterData("@Frei4", DbType.String, 255),
                        new SqlParameterData("@Frei5", DbType.String, 255),
                        new SqlParameterData("@Frei6", DbType.String, 255),
                        new SqlParameterData("@Frei7", DbType.String, 255),
                        new SqlParameterData("@Frei8", DbType.String, 255),
                        new SqlParameterData("@Frei9", DbType.String, 255),
                        new SqlParameterData("@Anlagennummer", DbType.String, 15),
                        new SqlParameterData("@Pruefintervall", DbType.Int16),
                        new SqlParameterData("@Duesenfabr", DbType.String, 255),
                        new SqlParameterData("@Eigenpruefung", DbType.String, 1),
                        new SqlParameterData("@Strahlung", DbType.Single),
                        new SqlParameterData("@V_duese", DbType.String, 40),
                        new SqlParameterData("@Vb_abgasstutzen", DbType.Single),
                        new SqlParameterData("@Vb_bauart", DbType.String, 255),
                        new SqlParameterData("@Vb_type", DbType.String, 255),
                        new SqlParameterData("@Vb_baustoff", DbType.String, 255),
                        new SqlParameterData("@Kesselhersteller", DbType.String, 255),
                        new SqlParameterData("@Brennerhersteller", DbType.String, 255),
                        new SqlParameterData("@Vbfixverlegt", DbType.String, 1),
                        new SqlParameterData("@Altanlage", DbType.String, 1),
                        new SqlParameterData("@Stringfeld", DbType.String),
                        new SqlParameterData("@Brennstoffart", DbType.String, 1),
                        new SqlParameterData("@Brennstofftyp", DbType.String, 2),
                        new SqlParameterData("@Brennertyp", DbType.String, 1),
                        new SqlParameterData("@Cezeichen", DbType.String, 40),
                        new SqlParameterData("@Herstellernr", DbType.String, 40),
                        new SqlParameterData("@Pruefername", DbType.String, 40),
                        new SqlParameterData("@Fav", DbType.String, 1),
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
                        new SqlParameterData("@Anlnr", DbType.String, 20)
                    }
            };
            // The MESSUNGEN detail table reads by @Objekt and @Feuerstaette. It is a new instance,
            // separate from the one GetTableVorlagen attaches.
            tFss.AddDetailTable(GetTableMessung(dbInfo));
            // The PERSON detail table reads one Personendaten row by @ID. This is a second path to
            // person data, besides the Ben columns already joined into this select.
            tFss.AddDetailTable(GetTablePerson(dbInfo));
            // AUFGABEN starts at the AUID alias of the Aufgaben join. As in the template
            // description, it sets no SQL of its own and is typed EAufgaben.
            tFss.AddSubTable(new TableDescription("AUFGABEN")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(EAufgaben),
                FirstFieldName = "AUID",
            });
            // PARTEI starts at WOHNUNGID, the alias of the Partei ID, which the select follows
            // with WohnungLfdNr, Stiege, Geschoss and wgsnr. Renaming WohnungID in the select
            // needs the same change here.
            tFss.AddSubTable(new TableDescription("PARTEI")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(EPartei),
                FirstFieldName = "WOHNUNGID",
            });
            // BENUTZER starts at BENID and uses FieldPrefix BEN, which matches the Ben prefix
            // given to each Personendaten column in the select, such as BenVorname for P1.Vorname.
            // A column added to that join without the Ben prefix would not share the prefix this
            // sub table is set to.
            tFss.AddSubTable(new TableDescription("BENUTZER")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(EPersonendaten),
                FirstFieldName = "BENID",
                FieldPrefix = "BEN",
            });

            // The result holds the full KESSEL mapping with two detail tables, MESSUNGEN and
            // PERSON, and three sub tables, AUFGABEN, PARTEI and BENUTZER, added in that order.
            return tFss;
        }

        /// <summary>
        /// DbVersion is read before either builder runs, so dbInfo must not be null; a null
        /// argument throws a NullReferenceException here.
        /// </summary>
        public static TableDescription GetTableFeuerstaette(DbInfo dbInfo)
        {
            // Schema versions below 22205 get the narrow mapping, where update and delete match on
            // ID. Version 22205 and above get the full mapping, where update matches on ID and
            // delete on Objekt plus Bezeichnung. Both descriptions are named KESSEL with TableId
            // 1023 and Tablename FEUERSTAETTE, so callers get the same table either way. Only the
            // newer one sets RecordType, DbInfo and the detail and sub tables.
            if (dbInfo.DbVersion < 22205)
            {
                // For example, a DbVersion of 22204 lands here and gets the 23-column mapping.
                return SwitchToOlderVersion(dbInfo);
            }
            else
            {
                // The test is a strict less-than, so a DbVersion of exactly 22205, and anything
                // higher, lands here.
                return SwitchTo22205(dbInfo);
            }

        }

        /// <summary>
        /// Reads one Personendaten row by its ID, with fifteen columns: ID, Anrede, Titel, Vorname,
        /// Titelname, the three name parts, the address parts, Tel1 and Email. An ID with no row
        /// gives an empty result. The record type is EPersonendaten, the same type the BENUTZER sub
        /// table of the newer KESSEL description uses.
        /// </summary>
        public static TableDescription GetTablePerson(DbInfo dbInfo)
        {
            // No insert, update or delete text is set, and AutoGenerateChangeSql is false.
            // ParameterCreated is not set here, unlike in the MESSUNGEN description.
            return new TableDescription("PERSON")
            {
                SqlSelect = @"SELECT AB.ID, AB.Anrede, AB.Titel, AB.Vorname, AB.Titelname, AB.Name1, AB.Name2, AB.Name3, AB.Anschrift, AB.Strasse, AB.Hausnr, AB.PLZ, AB.Ort, AB.Tel1, AB.Email
                            FROM Personendaten AB",
                SqlCondition = "WHERE AB.ID=@ID",
                AutoGenerateChangeSql = false,
                RecordType = typeof(EPersonendaten),
                DbInfo = dbInfo,
                Parameters = { new SqlParameterData("@ID", DbType.Int32) }

            };
        }
        /// <summary>
        /// Reads the EMISSION rows of one Objekt and Feuerstaette, newest Datum first, each with
        /// the Adressbuch entry of its Pruefer. The LEFT JOIN keeps a measurement whose Pruefer is
        /// null or has no Adressbuch entry, and PrueferID, Bezeichnung and Eintragstyp are then
        /// null. Both parameters are 10-character strings. Rows with equal Datum have no fixed
        /// order among themselves.
        /// </summary>
        public static TableDescription GetTableMessung(DbInfo dbInfo)
        {
            // Insert, update and delete are written out against EMISSION, with TableId 1021 and
            // key ID. The insert supplies ID from @Id, the update sets every column including Id
            // and matches WHERE ID=@Id, and the delete removes a single row by ID. The Parameters
            // list follows the column order of the insert, though some names differ only in letter
            // case from the SQL placeholders, as @Em_abgastemp against @Em_Abgastemp.
            var tbDesc = new TableDescription("MESSUNGEN")
            {
                SqlSelect = @"SELECT X.*, A.ID PrueferID, A.Bezeichnung, A.Eintragstyp
                            FROM EMISSION X
                            LEFT JOIN ADRESSBUCH A ON X.Pruefer=A.ID",
                SqlCondition = "WHERE X.Objekt=@Objekt AND X.Feuerstaette=@Feuerstaette",
                AutoGenerateChangeSql = false,
                SqlOrder = "ORDER BY X.Datum DESC",
                RecordType = typeof(Records.Anlage.EntityEnhanced.RecordMessung),
                FirstFieldIndex = 0,
                Tablename = "EMISSION",
                TableId = 1021,
                PrimaryKey = "ID",
                DbInfo = dbInfo,
                SqlInsert = @"INSERT INTO EMISSION (
							ID, OBJEKT, FEUERSTAETTE, DATUM, PRUEFER, BELASTUNG, ART, EM_ABGASTEMP, EM_HEIZRAUMTEMP, EM_CO2, EM_RUSSZAHL, EM_STAUBGEHALT, EM_O2, OELFREIHEIT, NOTIZ, EM_H2OTEMP, EM_DRUCK, EM_CO, EM_NOX, EM_COUNVERD, EM_NOUNVERD, OK, FREI1, FREI2, FREI3, FREI4, FREI5, FREI6, FREI7, FREI8, FREI9, ANLASS, KESSELDICHT, REGELUNG, HEIZFLAECHE, ZUENDVORGANG, RAUCHGASKLAPPE, EXPLKLAPPE, RUSSBELAG, STROEMUNG, SCHIKANE, BELUEFTUNG, ENTLUEFTUNG, ROST, BRENNSTOFFOK, LRG, PROGRAMM, ZUSATZEINR, MESSGERAET1, MESSGERAET2, MESSGERAET3, VERLUST, VERLUSTMANUELL, VERBRAUCH, STRAHLUNG_JN, O2_BEZUG, RUSS1, RUSS2, RUSS3, EINHEIT, STRINGFELD, FRIST, TL_ABGASTEMP, TL_HEIZRAUMTEMP, TL_CO2, TL_O2, TL_DRUCK, TL_CO, TL_NOX, TL_COUNVERD, TL_NOUNVERD, TL_VERLUST, TL_H2OTEMP, SICHERHEITOK, VERBINDUNGSSTKOK, B01, B02, B03, B04, B05, B06, B07, B08, B09, B10, B11, B12, B13, B14, B15, Z01, Z02, Z03, Z04, Z05, Z06, Z07, Z08, Z09, Z10, Z11, Z12, Z13, Z14, Z15, FREI10, FREI11, FREI12, FREI13, FREI14, FREI15)
							VALUES (
							@Id, @Objekt, @Feuerstaette, @Datum, @Pruefer, @Belastung, @Art, @Em_Abgastemp, @Em_Heizraumtemp, @Em_Co2, @Em_Russzahl, @Em_Staubgehalt, @Em_O2, @Oelfreiheit, @Notiz, @Em_H2Otemp, @Em_Druck, @Em_Co, @Em_Nox, @Em_Counverd, @Em_Nounverd, @Ok, @Frei1, @Frei2, @Frei3, @Frei4, @Frei5, @Frei6, @Frei7, @Frei8, @Frei9, @Anlass, @Kesseldicht, @Regelung, @Heizflaeche, @Zuendvorgang, @Rauchgasklappe, @Explklappe, @Russbelag, @Stroemung, @Schikane, @Belueftung, @Entlueftung, @Rost, @Brennstoffok, @Lrg, @Programm, @Zusatzeinr, @Messgeraet1, @Messgeraet2, @Messgeraet3, @Verlust, @Verlustmanuell, @Verbrauch, @Strahlung_Jn, @O2_Bezug, @Russ1, @Russ2, @Russ3, @Einheit, @Stringfeld, @Frist, @Tl_Abgastemp, @Tl_Heizraumtemp, @Tl_Co2, @Tl_O2, @Tl_Druck, @Tl_Co, @Tl_Nox, @Tl_Counverd, @Tl_Nounverd, @Tl_Verlust, @Tl_H2Otemp, @Sicherheitok, @Verbindungsstkok, @B01, @B02, @B03, @B04, @B05, @B06, @B07, @B08, @B09, @B10, @B11, @B12, @B13, @B14, @B15, @Z01, @Z02, @Z03, @Z04, @Z05, @Z06, @Z07, @Z08, @Z09, @Z10, @Z11, @Z12, @Z13, @Z14, @Z15, @Frei10, @Frei11, @Frei12, @Frei13, @Frei14, @Frei15)",
                SqlUpdate = @"UPDATE EMISSION SET
							Id=@Id, Objekt=@Objekt, Feuerstaette=@Feuerstaette, Datum=@Datum, Pruefer=@Pruefer, Belastung=@Belastung, Art=@Art, Em_Abgastemp=@Em_Abgastemp, Em_Heizraumtemp=@Em_Heizraumtemp, Em_Co2=@Em_Co2, Em_Russzahl=@Em_Russzahl, Em_Staubgehalt=@Em_Staubgehalt, Em_O2=@Em_O2, Oelfreiheit=@Oelfreiheit, Notiz=@Notiz, Em_H2Otemp=@Em_H2Otemp, Em_Druck=@Em_Druck, Em_Co=@Em_Co, Em_Nox=@Em_Nox, Em_Counverd=@Em_Counverd, Em_Nounverd=@Em_Nounverd, Ok=@Ok, Frei1=@Frei1, Frei2=@Frei2, Frei3=@Frei3, Frei4=@Frei4, Frei5=@Frei5, Frei6=@Frei6, Frei7=@Frei7, Frei8=@Frei8, Frei9=@Frei9, Anlass=@Anlass, Kesseldicht=@Kesseldicht, Regelung=@Regelung, Heizflaeche=@Heizflaeche, Zuendvorgang=@Zuendvorgang, Rauchgasklappe=@Rauchgasklappe, Explklappe=@Explklappe, Russbelag=@Russbelag, Stroemung=@Stroemung, Schikane=@Schikane, Belueftung=@Belueftung, Entlueftung=@Entlueftung, Rost=@Rost, Brennstoffok=@Brennstoffok, Lrg=@Lrg, Programm=@Programm, Zusatzeinr=@Zusatzeinr, Messgeraet1=@Messgeraet1, Messgeraet2=@Messgeraet2, Messgeraet3=@Messgeraet3, Verlust=@Verlust, Verlustmanuell=@Verlustmanuell, Verbrauch=@Verbrauch, Strahlung_Jn=@Strahlung_Jn, O2_Bezug=@O2_Bezug, Russ1=@Russ1, Russ2=@Russ2, Russ3=@Russ3, Einheit=@Einheit, Stringfeld=@Stringfeld, Frist=@Frist, Tl_Abgastemp=@Tl_Abgastemp, Tl_Heizraumtemp=@Tl_Heizraumtemp, Tl_Co2=@Tl_Co2, Tl_O2=@Tl_O2, Tl_Druck=@Tl_Druck, Tl_Co=@Tl_Co, Tl_Nox=@Tl_Nox, Tl_Counverd=@Tl_Counverd, Tl_Nounverd=@Tl_Nounverd, Tl_Verlust=@Tl_Verlust, Tl_H2Otemp=@Tl_H2Otemp, Sicherheitok=@Sicherheitok, Verbindungsstkok=@Verbindungsstkok, B01=@B01, B02=@B02, B03=@B03, B04=@B04, B05=@B05, B06=@B06, B07=@B07, B08=@B08, B09=@B09, B10=@B10, B11=@B11, B12=@B12, B13=@B13, B14=@B14, B15=@B15, Z01=@Z01, Z02=@Z02, Z03=@Z03, Z04=@Z04, Z05=@Z05, Z06=@Z06, Z07=@Z07, Z08=@Z08, Z09=@Z09, Z10=@Z10, Z11=@Z11, Z12=@Z12, Z13=@Z13, Z14=@Z14, Z15=@Z15, Frei10=@Frei10, Frei11=@Frei11, Frei12=@Frei12, Frei13=@Frei13, Frei14=@Frei14, Frei15=@Frei15
							WHERE ID=@Id",
                SqlDelete = @"DELETE FROM EMISSION WHERE ID=@Id",
                Parameters =
                {
                    new SqlParameterData("@Id", DbType.Int32),
                    new SqlParameterData("@Objekt", DbType.String, 10),
                    new SqlParameterData("@Feuerstaette", DbType.String, 10),
                    new SqlParameterData("@Datum", DbType.DateTime),
                    new SqlParameterData("@Pruefer", DbType.Int32),
                    new SqlParameterData("@Belastung", DbType.Single),
                    new SqlParameterData("@Art", DbType.String, 40),
                    new SqlParameterData("@Em_abgastemp", DbType.Single),
                    new SqlParameterData("@Em_heizraumtemp", DbType.Single),
                    new SqlParameterData("@Em_co2", DbType.Single),
                    new SqlParameterData("@Em_russzahl", DbType.Int16),
                    new SqlParameterData("@Em_staubgehalt", DbType.Single),
                    new SqlParameterData("@Em_o2", DbType.Single),
                    new SqlParameterData("@Oelfreiheit", DbType.String, 1),
                    new SqlParameterData("@Notiz", DbType.String),
                    new SqlParameterData("@Em_h2otemp", DbType.Single),
                    new SqlParameterData("@Em_druck", DbType.Single),
                    new SqlParameterData("@Em_co", DbType.Single),
                    new SqlParameterData("@Em_nox", DbType.Single),
                    new SqlParameterData("@Em_counverd", DbType.Single),
                    new SqlParameterData("@Em_nounverd", DbType.Single),
                    new SqlParameterData("@Ok", DbType.String, 1),
                    new SqlParameterData("@Frei1", DbType.String, 255),
                    new SqlParameterData("@Frei2", DbType.String, 255),
                    new SqlParameterData("@Frei3", DbType.String, 255),
                    new SqlParameterData("@Frei4", DbType.String, 255),
                    new SqlParameterData("@Frei5", DbType.String, 255),
                    new SqlParameterData("@Frei6", DbType.String, 255),
                    new SqlParameterData("@Frei7", DbType.String, 255),
                    new SqlParameterData("@Frei8", DbType.String, 255),
                    new SqlParameterData("@Frei9", DbType.String, 255),
                    new SqlParameterData("@Anlass", DbType.String, 255),
                    new SqlParameterData("@Kesseldicht", DbType.String, 1),
                    new SqlParameterData("@Regelung", DbType.String, 1),
                    new SqlParameterData("@Heizflaeche", DbType.String, 1),
                    new SqlParameterData("@Zuendvorgang", DbType.String, 1),
                    new SqlParameterData("@Rauchgasklappe", DbType.String, 1),
                    new SqlParameterData("@Explklappe", DbType.String, 1),
                    new SqlParameterData("@Russbelag", DbType.String, 1),
                    new SqlParameterData("@Stroemung", DbType.String, 1),
                    new SqlParameterData("@Schikane", DbType.String, 1),
                    new SqlParameterData("@Belueftung", DbType.String, 1),
                    new SqlParameterData("@Entlueftung", DbType.String, 1),
                    new SqlParameterData("@Rost", DbType.String, 1),
                    new SqlParameterData("@Brennstoffok", DbType.String, 1),
                    new SqlParameterData("@Lrg", DbType.String, 1),
                    new SqlParameterData("@Programm", DbType.String, 1),
                    new SqlParameterData("@Zusatzeinr", DbType.String, 1),
                    new SqlParameterData("@Messgeraet1", DbType.Int32),
                    new SqlParameterData("@Messgeraet2", DbType.Int32),
                    new SqlParameterData("@Messgeraet3", DbType.Int32),
                    new SqlParameterData("@Verlust", DbType.Single),
                    new SqlParameterData("@Verlustmanuell", DbType.String, 1),
                    new SqlParameterData("@Verbrauch", DbType.Single),
                    new SqlParameterData("@Strahlung_jn", DbType.String, 1),
                    new SqlParameterData("@O2_bezug", DbType.Single),
                    new SqlParameterData("@Russ1", DbType.Int16),
                    new SqlParameterData("@Russ2", DbType.Int16),
                    new SqlParameterData("@Russ3", DbType.Int16),
                    new SqlParameterData("@Einheit", DbType.Int16),
                    new SqlParameterData("@Stringfeld", DbType.String),
                    new SqlParameterData("@Frist", DbType.DateTime),
                    new SqlParameterData("@Tl_abgastemp", DbType.Single),
                    new SqlParameterData("@Tl_heizraumtemp", DbType.Single),
                    new SqlParameterData("@Tl_co2", DbType.Single),
                    new SqlParameterData("@Tl_o2", DbType.Single),
                    new SqlParameterData("@Tl_druck", DbType.Single),
                    new SqlParameterData("@Tl_co", DbType.Single),
                    new SqlParameterData("@Tl_nox", DbType.Single),
                    new SqlParameterData("@Tl_counverd", DbType.Single),
                    new SqlParameterData("@Tl_nounverd", DbType.Single),
                    new SqlParameterData("@Tl_verlust", DbType.Single),
                    new SqlParameterData("@Tl_h2otemp", DbType.Single),
                    new SqlParameterData("@Sicherheitok", DbType.String, 1),
                    new SqlParameterData("@Verbindungsstkok", DbType.String, 1),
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
                    new SqlParameterData("@Frei15", DbType.String, 255)
                }
            };
            // PRUEFER starts at the PRUEFERID alias, which is A.ID from the Adressbuch join, and
            // is typed EVwAdrbuch. It sets no SQL of its own.
            tbDesc.AddSubTable(new TableDescription("PRUEFER")
            {
                AutoGenerateChangeSql = false,
                RecordType = typeof(EVwAdrbuch),
                FirstFieldName = "PRUEFERID"
            });
            // ParameterCreated is set once the whole description, including PRUEFER, is in place.
            // The older KESSEL and the RFGNR descriptions set the same flag inside their
            // initializers.
            tbDesc.ParameterCreated = true;
            // Each call returns a new instance, so the templates and the newer KESSEL description
            // each hold their own MESSUNGEN and PRUEFER descriptions.
            return tbDesc;
        }

    }
}
