/*
 * Registers one table description, MOBILECHANGES, with table id 80. Rows are read for one id range
 * in ID order and written by an insert whose eight parameters are declared with types and, for
 * Objekt and Msg, maximum lengths.
 */
using System.Data;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{

    public class TablesMobileChanges : TableCollection
    {
        public TablesMobileChanges()
        {
            TableDescription table = AddNewItem("MOBILECHANGES");
            table.SqlSelect = @"SELECT M.ID, M.ReferenzId, M.Objekt, M.TabId, M.Datum, M.State, M.Msg, M.IdRange
                  FROM MOBILECHANGES M";
            // Reading is limited to the rows of a single id range, given by @IdRange.
            table.SqlCondition = "WHERE M.IdRange=@IdRange";
            table.SqlOrder = "ORDER BY M.ID";
            table.PrimaryKey = "ID";
            table.TableId = 80;
            table.SqlInsert = @"INSERT INTO MOBILECHANGES (Id, ReferenzId, Objekt, Tabid, Datum, State, Msg, IdRange)
                                           VALUES (@Id, @Referenzid, @Objekt, @Tabid, @Datum, @State, @Msg, @Idrange)";
            table.Parameters.Add(new("@Id", DbType.Int32));
            table.Parameters.Add(new("@Referenzid", DbType.Int32));
            // Lengths 10 and 2048 set the sizes of the Objekt and Msg string parameters.
            table.Parameters.Add(new("@Objekt", DbType.String, 10));
            table.Parameters.Add(new("@Tabid", DbType.Int16));
            table.Parameters.Add(new("@Datum", DbType.DateTime));
            table.Parameters.Add(new("@State", DbType.Int16));
            table.Parameters.Add(new("@Msg", DbType.String, 2048));
            table.Parameters.Add(new("@Idrange", DbType.Int16));
            table.ParameterCreated = true;
        }
    }
}
