/*
 * Declares the database module: it takes a loader, opens connections with the configured or a
 * given login, and starts transactions and reads schema tables on a raw IDbConnection.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBLoader;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// The database module: opens connections and transactions for one configured database.
    /// </summary>
    public interface IDbConnectionModul
    {
        bool DataBaseLocked { get; }
        event EventHandler<ChangeDbFileRequestEventArgs> OnChangeDbFileRequest;
        void SetDbLoader(IDbLoader dbLoader);
        IDataConnection OpenDataConnection();
        IDataConnection OpenDataConnection(DbParams login);
        /// <summary>
        /// Here writeCmdQueue has no default, unlike the parameter of
        /// IDataConnection.GetDataTransaction.
        /// </summary>
        IDataTransaction StartTransaction(IDbConnection dbConn, bool writeCmdQueue);
        DataTable GetSchema(IDbConnection dbConn, string collectionName);
        bool QuickFill<T>(RecordList<T> list) where T : IRecBase;
    }
}
