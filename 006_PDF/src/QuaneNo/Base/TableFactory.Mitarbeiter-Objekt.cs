/*
 * Builds table descriptions for the MITARBEITER, MOBILECHANGES and Objekt tables as static factory
 * methods on the partial TableFactory class. Each column is a RecordProperty in a DsTable. A
 * TableDescription either takes that DsTable as its SqlGenerator or first passes it through
 * TablesEnhanced.TableFactoryLegacy.ConvertTable with a DbInfo. Every TableDescription built here
 * sets AutoGenerateChangeSql. The only exception to the generator pattern is the parameterless
 * Mobilechanges "Fix" method, which supplies written SQL statements and a parameter list instead.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public partial class TableFactory
    {
        /// <summary>
        /// Gives only the DsTable column list. No TableDescription wrapper for MITARBEITER is built
        /// here.
        /// </summary>
        public static DsTable GetDsTableMitarbeiter()
        {
            // Each RecordProperty takes a column name, SQL type, byte size, a "W$" type string,
            // three flags and a trailing null. In this list the first flag is true only for
            // BEZEICHNUNG.
            return new DsTable("MITARBEITER")
            {

                Properties =
                {
                    new RecordProperty("BEZEICHNUNG", "char", 1, "W$GESELLE", true, false, false, null)
                    ,new RecordProperty("PERSON", "integer", 4, "W$ID", false, false, false, null)
                    ,new RecordProperty("GEBDATUM", "timestamp", 8, "W$DATUM", false, true, false, null)
                    ,new RecordProperty("SOZNR", "smallint", 2, "W$SOZNR", false, true, false, null)
                    ,new RecordProperty("EINSTELLDATUM", "timestamp", 8, "W$DATUM", false, true, false, null)
                    ,new RecordProperty("ANSTELLUNGSTYP", "integer", 4, "W$FIXWERT_N", false, true, false, null)
                    ,new RecordProperty("WOCHENSTUNDEN", "smallint", 2, "W$WOCHENST", false, false, false, null)
                    ,new RecordProperty("GEHALT", "decimal", 8, "W$CURRENCY_N", false, true, false, null)
                    ,new RecordProperty("ID", "integer", 4, "W$ID", false, false, false, null)
                    ,new RecordProperty("PRUEFER", "integer", 4, "W$REFID", false, true, false, null)
                    ,new RecordProperty("ERLOESKONTO", "integer", 4, "W$REFID", false, true, false, null)
                    ,new RecordProperty("KASSAKONTO", "integer", 4, "W$REFID", false, true, false, null)
                    ,new RecordProperty("LASTCHANGEID", "integer", 4, "W$REFID", false, true, false, null)
                    ,new RecordProperty("FARBE", "integer", 4, "W$FARBE", false, true, false, null)
                    ,new RecordProperty("AKTIV", "char", 1, "W$BOOL_T", false, false, false, null)
                    ,new RecordProperty("PERSONHISTORYID", "integer", 4, "W$ID", false, false, false, null)
                }
            };
        }

        #region Mobilechanges
        /// <summary>
        /// The DbInfo overload converts the DsTable for that database before storing it as
        /// SqlGenerator. The parameterless overload stores the DsTable unchanged.
        /// </summary>
        public static TableDescription GetTableMobilechanges(DbInfo dbVersion)
        {
            return new TableDescription("Mobilechanges") { SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableMobilechanges()), AutoGenerateChangeSql = true };
        }

        public static TableDescription GetTableMobilechanges()
        {
            return new TableDescription("Mobilechanges") { SqlGenerator = GetDsTableMobilechanges(), AutoGenerateChangeSql = true };
        }

        public static TableDescription GetTableMobilechangesFix(DbInfo dbVersion)
        {
            return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableMobilechanges());
        }

        /// <summary>
        /// Column order in the SELECT and INSERT statements follows the DsTable order in
        /// GetDsTableMobilechanges. The \r\n\t escapes only lay out the SQL text over several
        /// lines.
        /// </summary>
        public static TableDescription GetTableMobilechangesFix()
        {
            return new TableDescription("Mobilechanges")
            {
                SqlSelect = "SELECT ID, REFERENZID, OBJEKT, TABID, DATUM, STATE, MSG, IDRANGE, QUITTIERT\r\n\t\t\t\t\t\t\tFROM MOBILECHANGES",
                SqlInsert = "INSERT INTO MOBILECHANGES (\r\n\t\t\t\t\t\t\tID, REFERENZID, OBJEKT, TABID, DATUM, STATE, MSG, IDRANGE, QUITTIERT)\r\n\t\t\t\t\t\t\tVALUES (\r\n\t\t\t\t\t\t\t@ID, @REFERENZID, @OBJEKT, @TABID, @DATUM, @STATE, @MSG, @IDRANGE, @QUITTIERT)",
                SqlUpdate = "UPDATE MOBILECHANGES SET\r\n\t\t\t\t\t\t\tID=@Id, REFERENZID=@Referenzid, OBJEKT=@Objekt, TABID=@Tabid, DATUM=@Datum, STATE=@State, MSG=@Msg, IDRANGE=@Idrange, QUITTIERT=@Quittiert\r\n\t\t\t\t\t\t\tWHERE ID=@Id",
                SqlDelete = @"DELETE FROM MOBILECHANGES WHERE ID=@Id",
                AutoGenerateChangeSql = true,
                Parameters = {
							   new SqlParameterData("@Id",System.Data.DbType.Int32)
							   ,new SqlParameterData("@Referenzid",System.Data.DbType.Int32)
							   ,new SqlParameterData("@Objekt",System.Data.DbType.String,10)
							   ,new SqlParameterData("@Tabid",System.Data.DbType.Int16)
							   ,new SqlParameterData("@Datum",System.Data.DbType.DateTime)
							   ,new SqlParameterData("@State",System.Data.DbType.Int16)
							   ,new SqlParameterData("@Msg",System.Data.DbType.String,2048)
							   ,new SqlParameterData("@Idrange",System.Data.DbType.Int16)
							   ,new SqlParameterData("@Quittiert",System.Data.DbType.String,1)
							  },
                ParameterCreated = true
            };
        }

        /// <summary>
        /// In this table the first flag is true only for ID. MSG is the only column with an empty
        /// "W$" type string.
        /// </summary>
        public static DsTable GetDsTableMobilechanges()
        {
            return new DsTable("MOBILECHANGES")
            {

                Properties =
                {
                    new RecordProperty("ID", "integer", 4, "W$ID", true, false, false, null)
                    ,new RecordProperty("REFERENZID", "integer", 4, "W$ID", false, false, false, null)
                    ,new RecordProperty("OBJEKT", "varchar", 10, "W$OBJNR_N", false, true, false, null)
                    ,new RecordProperty("TABID", "smallint", 2, "W$SHORTNUM", false, false, false, null)
                    ,new RecordProperty("DATUM", "timestamp", 8, "W$DATUM_NOW", false, false, false, null)
                    ,new RecordProperty("STATE", "smallint", 2, "W$SHORTNUM", false, false, false, null)
                    ,new RecordProperty("MSG", "varchar", 2048, "", false, true, false, null)
                    ,new RecordProperty("IDRANGE", "smallint", 2, "W$SHORTNUM", false, false, false, null)
                    ,new RecordProperty("QUITTIERT", "char", 1, "W$BOOL_F", false, false, false, null)
                }
            };
        }
        #endregion
        #region Objekt
        /// <summary>
        /// Same pattern as the Mobilechanges methods. The DbInfo overload converts
        /// GetDsTableObjekt() first; the parameterless overload uses it as it is.
        /// </summary>
        public static TableDescription GetTableObjekt(DbInfo dbVersion)
        {
            return new TableDescription("Objekt") { SqlGenerator = TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetDsTableObjekt()), AutoGenerateChangeSql = true };
        }

        public static TableDescription GetTableObjekt()
        {
            return new TableDescription("Objekt") { SqlGenerator = GetDsTableObjekt(), AutoGenerateChangeSql = true };
        }

        /// <summary>
        /// Converts the parameterless GetTableObjekt() result. There is no parameterless Objekt
        /// "Fix" variant with written SQL here.
        /// </summary>
        public static TableDescription GetTableObjektFix(DbInfo dbVersion)
        {
            return TablesEnhanced.TableFactoryLegacy.ConvertTable(dbVersion, GetTableObjekt());
        }
        #endregion


    }
}
