/*
 * The constructor builds the settings table descriptions: LOG_TABLES read in two forms, ARCHIVDB,
 * a filtered OPTIONS view, the CHANGES log with its insert, and two queries that return the
 * highest ID inside an id range. Derived collections find these items by name and edit them
 * afterwards.
 */
using System.Data;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public class TablesSettingsLegacy : TableCollection
    {
        public TablesSettingsLegacy()
        {
            AddNewItem("LOG_TABLES").SqlSelect = @"SELECT TABID ID, TABNAME, SYNCWRITE, SYNCREAD, SQL_INSERT FROM LOG_TABLES";
            // Reads the same source table as LOG_TABLES, but TABID is cast to INTEGER and
            // SQL_INSERT is left out.
            AddNewItem("LOG_TABLES_MOBILE").SqlSelect = @"SELECT CAST(TABID AS INTEGER) ID, TABNAME, SYNCWRITE, SYNCREAD FROM LOG_TABLES";
            AddNewItem("ARCHIVDB").SqlSelect = @"SELECT ID, Server, Pfad FROM ArchivDB";
            TableDescription option = AddNewItem("OPTIONS");
            // Columns are renamed to KENNUNG and TEXT. Only names starting with MOBILE, the
            // ROUTE_WEGZEIT entry and the row with ID 1 are read.
            option.SqlSelect = @"SELECT ID, NAME KENNUNG, Wert TEXT FROM Options";
            option.SqlCondition = "WHERE (NAME LIKE 'MOBILE%') OR (Name='ROUTE_WEGZEIT') OR (ID=1)";
            option.PrimaryKey = "ID";
            TableDescription changes = AddNewItem("CHANGES");
            changes.TableId = 0;
            changes.SqlSelect = @"SELECT ID, TABID, TRANSID, STATE, REFERENZID, DATA FROM Changes";
            changes.SqlInsert = @"INSERT INTO Changes (ID, TABID, TRANSID, STATE, REFERENZID, DATA)
                                                        VALUES (@Id, @TabId, @TransId, @State, @ReferenzId, @Data)";
            changes.Parameters.Add(new("@Id", DbType.Int32));
            changes.Parameters.Add(new("@Tabid", DbType.Int16));
            changes.Parameters.Add(new("@Transid", DbType.Int32));
            changes.Parameters.Add(new("@State", DbType.Int16));
            changes.Parameters.Add(new("@Referenzid", DbType.Int32));
            changes.Parameters.Add(new("@Data", DbType.String));
            changes.PrimaryKey = "ID";

            // MaxIDs
            TableDescription maxIdChanges = AddNewItem("MAXID_CHANGES");
            // GetRange yields VON and BIS for @IdRange, and both bounds are exclusive. With VON
            // 1000 and BIS 2000 only IDs 1001 to 1999 count, and MAX returns NULL when no such row
            // exists.
            maxIdChanges.SqlSelect = @"SELECT MAX(ID) Id FROM Changes 
                             WHERE ID>(Select VON FROM GetRange(@IdRange)) AND Id<(Select BIS FROM GetRange(@IdRange))";
            maxIdChanges.Parameters.Add(new("@Id", DbType.Int32));
            maxIdChanges.Parameters.Add(new("@IdRange", DbType.Int32));

            TableDescription maxIdTermine = AddNewItem("MAXID_TERMINE");
            maxIdTermine.SqlSelect = @"SELECT MAX(ID) Id FROM TerminErledigt 
                             WHERE ID>(Select VON FROM GetRange(@IdRange)) AND Id<(Select BIS FROM GetRange(@IdRange))";
            maxIdTermine.Parameters.Add(new("@Id", DbType.Int32));
            maxIdTermine.Parameters.Add(new("@IdRange", DbType.Int32));
        }

        /// <summary>
        /// Statement text for running the GET_ID procedure.
        /// </summary>
        public const string SQL_GID = "EXECUTE PROCEDURE GET_ID";
    }
}
