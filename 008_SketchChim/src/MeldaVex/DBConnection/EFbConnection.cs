/*
 * Wraps one Firebird connection behind IEDbConnection and forwards every member to it, some
 * through the IDbConnection interface and others directly. Construct it with a connection string,
 * call Open before beginning transactions, and call Dispose to release the wrapped connection.
 */
using FirebirdSql.Data.FirebirdClient;
using System.Data;

namespace MeldaVex.DBConnection
{
    public class EFbConnection : IEDbConnection
    {
        private FbConnection connection;

        public EFbConnection(string connectionstring)
        {
            // Only creates the connection object; it stays closed until Open is called.
            connection = new FbConnection(connectionstring);
        }

        /// <summary>
        /// Firebird-specific overload that takes FbTransactionOptions and returns the provider's
        /// own FbTransaction type.
        /// </summary>
        public FbTransaction BeginTransaction(FbTransactionOptions options)
        {
            return connection.BeginTransaction(options);
        }

        public string ConnectionString { get => ((IDbConnection)connection).ConnectionString; set => ((IDbConnection)connection).ConnectionString = value; }
        public int ConnectionTimeout => ((IDbConnection)connection).ConnectionTimeout;
        public string Database => ((IDbConnection)connection).Database;
        /// <summary>
        /// Read live from the wrapped connection on each access, so it reflects Open and Close
        /// without caching.
        /// </summary>
        public ConnectionState State => ((IDbConnection)connection).State;

        public IDbTransaction BeginTransaction()
        {
            return this.connection.BeginTransaction();
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return this.connection.BeginTransaction(il);
        }

        public void ChangeDatabase(string databaseName)
        {
            ((IDbConnection)connection).ChangeDatabase(databaseName);
        }

        public void Close()
        {
            ((IDbConnection)connection).Close();
        }

        public IDbCommand CreateCommand()
        {
            return connection.CreateCommand();
        }

        public void Dispose()
        {
            // Disposing the wrapped connection also closes it if open; the wrapper holds nothing
            // else.
            connection.Dispose();
        }

        public DataTable GetSchema(string collectionName)
        {
            return connection.GetSchema(collectionName);
        }

        public void Open()
        {
            ((IDbConnection)connection).Open();
        }
    }
}
