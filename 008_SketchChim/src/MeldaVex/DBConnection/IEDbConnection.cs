using System.Data;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A database connection that also reads the database's schema collections (Columns,
    /// PrimaryKeys, ...).
    /// </summary>
    public interface IEDbConnection : IDbConnection
    {
        DataTable GetSchema(string collectionName);
    }
}
