/*
 * Wraps one open database connection and hands it to a connection module for transactions and
 * schema lookups. The module does the work, while this class owns only the connection and releases
 * it in Dispose.
 */
using System;
using System.Data;

namespace MeldaVex.DBConnection
{
    public class DataConnection : IDataConnection, IDisposable
    {
        private readonly IDbConnectionModul dbConnectionModul;
        private IDbConnection dbConn;

        public DataConnection(IDbConnection dbConn, IDbConnectionModul dbConnectionModul)
        {
            this.dbConn = dbConn;
            this.dbConnectionModul = dbConnectionModul;
        }

        public IDataTransaction GetDataTransaction(bool writeCmdQueue = false)
        {
            return dbConnectionModul.StartTransaction(dbConn, writeCmdQueue);
        }

        public DataTable GetSchema(string collectionName)
        {
            return dbConnectionModul.GetSchema(dbConn, collectionName);
        }

        #region IDisposable Members
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DataConnection()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Only an explicit Dispose call releases the connection, because the finalizer passes
        /// false and leaves it alone. Setting the field to null makes a second call do nothing, and
        /// later calls to GetDataTransaction or GetSchema then pass null to the module.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (dbConn != null))
            {
                dbConn.Dispose();
                dbConn = null;
            }
        }

        #endregion

    }
}
