/*
 * Builds TableDescription objects that describe how the ANWENDER and Options tables are read and
 * written: select text, filter, update or insert statements, typed parameters and primary key.
 * GetTableAnwender picks one of three ANWENDER layouts from the configuration, and the mobile and
 * PC layouts are then passed with the database version through TableAnwenderLegacy.ConvertTable.
 * The Options builders either give raw SQL or attach a DsTable column description as SqlGenerator.
 */
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public class TableFactoryApp
    {
        /// <summary>
        /// Picks the ANWENDER layout. Mobile devices and configurations that are not
        /// IBeldadexConfiguration get the mobile layout. PCs get the PC layout, or the lap-sync
        /// variant when UseRemoteLap is set.
        /// </summary>
        public static TableDescription GetTableAnwender(IDbConfiguration configuration, DbInfo dbInfo)
        {
            // The pattern check also binds applicationOptions, which is needed below to read
            // UseRemoteLap.
            if (configuration is IBeldadexConfiguration applicationOptions)
            {
                if (!configuration.IsPc)
                    return GetTableAnwender(dbInfo);
                else
                {
                    if (!applicationOptions.UseRemoteLap)
                        return GetTableAnwenderPc(dbInfo);
                    else
                        return GetTableAnwenderLapSync(dbInfo);
                }
            }
            else
            {
                // Default normale Mobile Anwender: für Probsync und Maxidsync
                return GetTableAnwender(dbInfo);
            }
        }

        private static TableDescription GetTableAnwenderLapSync(DbInfo dbVersion)
        {
            // Starts from the PC layout and only widens the filter, so user types 4 and 6 join 2,
            // 5 and 7.
            TableDescription table = GetTableAnwenderPc(dbVersion);
            table.SqlCondition = "WHERE Aktiv='J' AND TYP IN (2,4,5,6,7)";   // Wird zum Wechseldienst synchronisiert
            return table;
        }

        private static TableDescription GetTableAnwender(DbInfo dbVersion)
        {
            // In the mobile layout TYP is cast to one character and GID is the constant 0. The
            // update raises Akt_G only when the stored value is lower, so a device sending 5 over
            // a stored 7 changes nothing.
            TableDescription table = new TableDescription("ANWENDER")
            {
                TableId = 88,
                SqlSelect = @"SELECT ID, NAME, IDRange, Akt_G, CAST(TYP AS CHAR(1)) TYP, JAHR, 0 GID, DBVERSION, DEVICEID, KASSAKONTO, AUFTRAGLFDNR, NR 
                            FROM ANWENDER",
                SqlCondition = "WHERE Aktiv='J' AND TYP IN (2,5,7)",
                SqlUpdate = "UPDATE ANWENDER SET Akt_G=@Akt_g, Typ=@Typ, Auftraglfdnr=@Auftraglfdnr WHERE Name=@Name AND Akt_G<@Akt_g"
            };
            table.Parameters.Add(new("@Name", DbType.String));
            table.Parameters.Add(new("@Akt_g", DbType.Int32));
            table.Parameters.Add(new("@Auftraglfdnr", DbType.Int16));
            table.Parameters.Add(new("@Typ", DbType.String));
            table.PrimaryKey = "NAME";

            // The caller gets whatever ConvertTable returns for this version and the table built
            // above.
            return TableAnwenderLegacy.ConvertTable(dbVersion, table);
        }

        private static TableDescription GetTableAnwenderPc(DbInfo dbVersion)
        {
            // The PC layout reads extra columns such as EXCHANGEPATH, LASTSYNC and Options, and
            // GEN_ID(G$ID, 0) returns the current generator value without increasing it. Its
            // update writes LASTSYNC and Typ for the matching name with no counter check.
            TableDescription table = new TableDescription("ANWENDER")
            {
                TableId = 88,
                SqlSelect = @"SELECT ID, NAME, IDRange, Akt_G, TYP, JAHR, EXCHANGEPATH, GEN_ID(G$ID, 0) GID, DBVERSION, DEVICEID, LASTSYNC, KASSAKONTO, AUFTRAGLFDNR, NR, Options
                            FROM ANWENDER",
                SqlCondition = "WHERE Aktiv='J' AND TYP IN (2,5,7)",
                SqlUpdate = "UPDATE ANWENDER SET LASTSYNC=@Lastsync, Typ=@Typ WHERE Name=@Name"
            };
            table.Parameters.Add(new("@Name", DbType.String));
            table.Parameters.Add(new("@Akt_g", DbType.Int32));
            table.Parameters.Add(new("@Lastsync", DbType.DateTime));
            table.Parameters.Add(new("@Typ", DbType.String));
            table.PrimaryKey = "NAME";

            return TableAnwenderLegacy.ConvertTable(dbVersion, table);
        }
        public static TableDescription GetTableAnwenderLegacy(DbInfo dbVersion)
        {
            // Here the filter sits inside SqlSelect rather than SqlCondition, and DBVERSION is a
            // fixed literal. Unlike the other ANWENDER layouts, the result is returned as built
            // without going through ConvertTable.
            TableDescription table = new TableDescription("ANWENDER")
            {
                TableId = 88,
                SqlSelect = @"SELECT ID, NAME, IDRange, Akt_G, CAST(TYP AS CHAR(1)) TYP, JAHR, 0 GID, 'M01.03.00' DBVERSION
                            FROM ANWENDER WHERE Aktiv='J' AND TYP IN (2,5,7)",
                SqlUpdate = "UPDATE ANWENDER SET Akt_G=@Akt_g WHERE Name=@Name AND Akt_G<@Akt_g",
                Parameters = { new("@Name", DbType.String), new("@Akt_g", DbType.Int32) },
                PrimaryKey = "NAME"
            };
            return table;
        }

        // In FW wird Options normal aus der Anwenderdatenbank z.B. in GetDbConfiguration gelesen. Diese Funktion liest die Options aus der Settings
        // Datenbank z.B. als Bestandteil von TableSettings
        public static TableDescription GetTableOptions(DbInfo dbVersion)
        {
            TableDescription table = new TableDescription("Options")
            {
                AutoGenerateChangeSql = true
            };
            return table;
        }

        // Liegt in der TableFactoryApp, da es sonst zu Zyklenbildungen kommt. 
        public static TableDescription GetTableOptions()
        {
            // No SQL text is set here. Instead the column description from GetDsTableOptions is
            // attached as SqlGenerator, together with AutoGenerateChangeSql.
            TableDescription table = new TableDescription("Options")
            {
                SqlGenerator = GetDsTableOptions(),
                AutoGenerateChangeSql = true
            };
            return table;
        }

        // Liegt in der TableFactoryApp, da es sonst zu Zyklenbildungen kommt. 
        // Liest OPTIONS (NAME, WERT, ID) nicht Options (NAME, Wert, NAME)
        public static TableDescription GetTableOptionsFix()
        {
            // The parameter sizes 40 and 255 match the NAME and WERT column lengths declared in
            // GetDsTableOptions, and both update and delete locate the row by NAME.
            TableDescription table = new TableDescription("Options")
            {
                SqlSelect = @"SELECT NAME, WERT, ID
							FROM OPTIONS",
                SqlInsert = @"INSERT INTO OPTIONS (
							NAME, WERT, ID)
							VALUES (
							@NAME, @WERT, @ID)",
                SqlUpdate = @"UPDATE OPTIONS SET
							NAME=@Name, WERT=@Wert, ID=@Id
							WHERE NAME=@Name",
                SqlDelete = "DELETE FROM OPTIONS WHERE NAME=@Name",
                AutoGenerateChangeSql = true,
                Parameters = { new SqlParameterData("@Name", DbType.String, 40), new SqlParameterData("@Wert", DbType.String, 255), new SqlParameterData("@Id", DbType.Int32) },
                ParameterCreated = true
            };
            return table;
        }

        public static DsTable GetDsTableOptions()
        {
            // Each RecordProperty gives a column name, SQL type, length and domain name, followed
            // by three flags and null. NAME is the only column with the first flag set, and WERT
            // the only one with the second.
            DsTable option = new("OPTIONS")
            {
                Properties = { new RecordProperty("NAME", "varchar", 40, "W$NAME", true, false, false, null),
                new RecordProperty("WERT", "varchar", 255, "W$TEXTLARGE", false, true, false, null),
                new RecordProperty("ID", "integer", 4, "W$LOGID", false, false, false, null),}
            };
            return option;
        }

    }
}
