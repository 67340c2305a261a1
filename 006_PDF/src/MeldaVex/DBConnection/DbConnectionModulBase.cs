using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using BraneRa;
using LorleVel;
using MeldaVex.DBLoader;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// The database-independent part of a connection module. A subclass supplies the provider's
    /// connection, command and parameter classes and its connection string.
    /// </summary>
    public abstract class DbConnectionModulBase : IDbConnectionModul
    {
        private readonly List<DataTransaction> openTransactions = new List<DataTransaction>();
        private IEntityGenerator entityGenerator;
        private int lastTransId;

        protected DbConnectionModulBase(IDbConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IDbConfiguration Configuration { get; }

        public IDbLoader DbLoader { get; private set; }

        public bool DataBaseLocked { get; protected set; }

        public event EventHandler<ChangeDbFileRequestEventArgs> OnChangeDbFileRequest;

        /// <summary>
        /// Built once from the schema of a connection opened for it.
        /// </summary>
        public IEntityGenerator EntityGenerator
        {
            get
            {
                if (entityGenerator == null)
                    using (var conn = OpenDataConnection())
                        if (conn != null)
                            entityGenerator = CreateEntityGenerator(conn);
                return entityGenerator;
            }
        }

        public void SetDbLoader(IDbLoader dbLoader)
        {
            DbLoader = dbLoader;
        }

        public IDataConnection OpenDataConnection()
        {
            return OpenDataConnection(Configuration?.DbParams);
        }

        /// <summary>
        /// Returns null when the connection cannot be opened; the error is logged.
        /// </summary>
        public IDataConnection OpenDataConnection(DbParams login)
        {
            IDbConnection conn = null;
            try
            {
                conn = CreateDbConnection(GetConnectionString(login));
                conn.Open();
                return new DataConnection(conn, this);
            }
            catch (Exception e)
            {
                conn?.Dispose();
                MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                HandleSqlError(e);
                return null;
            }
        }

        public IDataTransaction StartTransaction(IDbConnection dbConn, bool writeCmdQueue)
        {
            var trans = new DataTransaction(BeginTransaction(dbConn), this, ++lastTransId, writeCmdQueue);
            lock (openTransactions)
                openTransactions.Add(trans);
            return trans;
        }

        public void EndTransaction(DataTransaction transaction)
        {
            lock (openTransactions)
                openTransactions.Remove(transaction);
        }

        public DataTable GetSchema(IDbConnection dbConn, string collectionName)
        {
            // Connections that wrap the provider's connection offer GetSchema themselves.
            if (dbConn is DbConnection connection)
                return connection.GetSchema(collectionName);
            return dbConn?.GetType().GetMethod("GetSchema", new[] { typeof(string) })?.Invoke(dbConn, new object[] { collectionName }) as DataTable;
        }

        /// <summary>
        /// Loads the list in a transaction of its own. The list has already cleared itself and
        /// run its BeforeLoad handlers, so only the rows are filled here.
        /// </summary>
        public bool QuickFill<T>(RecordList<T> list) where T : IRecBase
        {
            using (var conn = OpenDataConnection())
            {
                if (conn == null)
                    return false;
                using (var trans = conn.GetDataTransaction())
                    return trans.Fill(list.Table, list);
            }
        }

        /// <summary>
        /// A database file held by another process marks the database locked and asks the
        /// subscribers for another file.
        /// </summary>
        public virtual void HandleSqlError(Exception e)
        {
            var msg = e?.Message ?? "";
            if (msg.IndexOf("used by another process", StringComparison.InvariantCultureIgnoreCase) < 0)
                return;
            DataBaseLocked = true;
            OnChangeDbFileRequest?.Invoke(this, new ChangeDbFileRequestEventArgs(Configuration?.DbParams?.DbFile));
        }

        public abstract IDbCommand CreateDbCommand(string commandText);

        public abstract IDbCommand CreateDbCommand(TableDescription td, StatementType st);

        public abstract IDataParameter CreateDbParameter(string parameterName, DbType type, int size);

        public virtual string GetLockSql(IRecId record)
        {
            return null;
        }

        protected abstract string GetConnectionString(DbParams login);

        protected abstract IDbConnection CreateDbConnection(string connectionString);

        protected virtual IDbTransaction BeginTransaction(IDbConnection dbConn)
        {
            return dbConn.BeginTransaction();
        }

        protected virtual string GetDbExtension(string dbFileName)
        {
            return Path.GetExtension(dbFileName);
        }

        protected virtual IEntityGenerator CreateEntityGenerator(IDataConnection conn)
        {
            return UnitSdkHelper.GetEntityGenerator(conn);
        }

        /// <summary>
        /// Points the configuration at the file named dbName among files, with this database's
        /// extension. Returns false when there is no such file.
        /// </summary>
        protected virtual bool ChangeDatabaseFile(FileInfo[] files, string dbName)
        {
            var file = files?.FirstOrDefault(f => f.Name.Equals(Path.GetFileNameWithoutExtension(dbName) + GetDbExtension(f.Name),
                StringComparison.InvariantCultureIgnoreCase));
            if (file == null || Configuration?.DbParams == null)
                return false;
            Configuration.DbParams.DbFile = file.FullName;
            entityGenerator = null;
            DataBaseLocked = false;
            return true;
        }
    }
}
