/*
 * Supplies the Firebird-specific parts of a connection module by overriding members of
 * DbConnectionModulBase. It builds the connection string, creates connections, commands and typed
 * parameters, opens transactions and produces row-lock SQL. Which native client library is used
 * depends on whether the database file name contains ".fb3", the same test that picks the file
 * extension. Transactions are opened in no-wait read-committed mode, so a row lock taken with the
 * SQL from GetLockSql fails at once when another transaction already holds that row. Schema-driven
 * code generation is handed to EntityGenerator.
 */
using System.Data;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using LorleVel;
using FbDbType = FirebirdSql.Data.FirebirdClient.FbDbType;

namespace MeldaVex.DBConnection
{
    // ReSharper disable once InconsistentNaming
    public class DbConnectionModulFirebird : DbConnectionModulBase
    {
        /// <summary>
        /// These are the client libraries named in the connection string; FB15 is used for every
        /// database file name that does not contain ".fb3".
        /// </summary>
        private const string KO_LIBRARY_FB15 = "fbclient.dll";
        private const string KO_LIBRARY_FB30 = "fb3client.dll";

        /// <summary>
        /// This is a case-insensitive substring test: "Data.FB3" and even "x.fb3.bak" yield ".fb3",
        /// and any other name yields ".fdb".
        /// </summary>
        protected override string GetDbExtension(string dbFileName)
        {
            return dbFileName.Contains(".fb3", System.StringComparison.InvariantCultureIgnoreCase) ? ".fb3" : ".fdb";
        }

        public DbConnectionModulFirebird(IDbConfiguration configuration) : base(configuration)
        {
        }

        /// <summary>
        /// Picks one of three formats. A null or empty server name, or "LOCAL" in any letter case,
        /// gives a local connection with no Server key. Otherwise Port is included only when
        /// ServerPort is non-empty. For example, server "db1", port "3050" and file "a.fdb" give
        /// "Server=db1;...;Database=a.fdb; Port=3050;ClientLibrary=fbclient.dll". The character set
        /// is ISO8859_1 in all three forms.
        /// </summary>
        protected override string GetConnectionString(DbParams login)
        {
            var port = login.ServerPort;
            var client = login.DbFile.Contains(".fb3", System.StringComparison.InvariantCultureIgnoreCase) ? KO_LIBRARY_FB30 : KO_LIBRARY_FB15;
            if (string.IsNullOrEmpty(login.ServerName) || "LOCAL".Equals(login.ServerName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                return string.Format("User={1};Password={2};role={3};Charset=ISO8859_1;Database={4};Port={0};ClientLibrary={5}", login.ServerPort, login.Clientname, login.Password, login.Role, login.DbFile, client);
            }
            if (string.IsNullOrEmpty(port))
            {
                return string.Format("Server={0};User={1};Password={2};role={3};Charset=ISO8859_1;Database={4};ClientLibrary={5}", login.ServerName, login.Clientname, login.Password, login.Role, login.DbFile, client);
            }
            return string.Format("Server={0};User={1};Password={2};role={3};Charset=ISO8859_1;Database={4}; Port={5};ClientLibrary={6}", login.ServerName, login.Clientname, login.Password, login.Role, login.DbFile, login.ServerPort, client);
        }

        /// <summary>
        /// Connections are created as EFbConnection, which BeginTransaction below relies on when it
        /// casts.
        /// </summary>
        protected override IDbConnection CreateDbConnection(string connectionString)
        {
            return new EFbConnection(connectionString);
        }
        public override IDbCommand CreateDbCommand(string commandText)
        {
            return new FbCommand(commandText);
        }
        /// <summary>
        /// The DbType is translated by ConvertDataType, so an unmapped value throws before any
        /// parameter is created.
        /// </summary>
        public override IDataParameter CreateDbParameter(string parameterName, DbType type, int size)
        {
            return new FbParameter(parameterName, ConvertDataType(type), size);
        }
        /// <summary>
        /// Returns null when the record, its table or the table name is missing or empty.
        /// Otherwise, for table ORDERS and Id 7, it gives "SELECT ID FROM ORDERS WHERE ID=7 FOR
        /// UPDATE WITH LOCK", which in Firebird locks that single row for the rest of the
        /// transaction.
        /// </summary>
        public override string GetLockSql(IRecId record)
        {
            if (string.IsNullOrEmpty(record?.Table?.Tablename))
                return null;

            return $"SELECT ID FROM {record.Table.Tablename} WHERE ID={record.Id} FOR UPDATE WITH LOCK";
        }
        /// <summary>
        /// NoWait makes a lock conflict raise an error at once instead of blocking. ReadCommitted
        /// with RecVersion reads the latest committed version of each row, and Write allows
        /// changes. The cast throws InvalidCastException for any connection that was not created by
        /// CreateDbConnection.
        /// </summary>
        protected override IDbTransaction BeginTransaction(IDbConnection dbConn)
        {
            var tp = new FbTransactionOptions { TransactionBehavior = FbTransactionBehavior.NoWait | FbTransactionBehavior.Write | FbTransactionBehavior.ReadCommitted | FbTransactionBehavior.RecVersion };
            return ((EFbConnection) dbConn).BeginTransaction(tp);
        }

        protected override bool ChangeDatabaseFile(FileInfo[] files, string dbName)
        {
            // Pooled connections are cleared first, so none that was opened on the previous
            // database file is handed out again after the switch.
            FbConnection.ClearAllPools();
            return base.ChangeDatabaseFile(files, dbName);
        }

        /// <summary>
        /// The generator queries the schema of conn as soon as it is constructed.
        /// </summary>
        protected override IEntityGenerator CreateEntityGenerator(IDataConnection conn)
        {
            return new EntityGenerator(conn);
        }

        /// <summary>
        /// Maps ADO.NET types to Firebird parameter types. Unsigned integers map to the signed type
        /// of the same width, fixed-length strings and Xml map to Text, and Object and SByte map to
        /// Binary. Every DbType member has a case, so the default branch throws only for a value
        /// cast from an integer outside the enum.
        /// </summary>
        private static FbDbType ConvertDataType(DbType type)
        {
            switch (type)
            {
                case DbType.AnsiString:
                    return FbDbType.VarChar;
                case DbType.Binary:
                    return FbDbType.Binary;
                case DbType.Byte:
                    return FbDbType.Char;
                case DbType.Boolean:
                    return FbDbType.Boolean;
                case DbType.Currency:
                    return FbDbType.Decimal;
                case DbType.Date:
                    return FbDbType.Date;
                case DbType.DateTime:
                    // DateTime maps to TimeStamp; the other date-time types map to Date, so their
                    // time part may not reach the database.
                    return FbDbType.TimeStamp;
                case DbType.Decimal:
                    return FbDbType.Decimal;
                case DbType.Double:
                    return FbDbType.Double;
                case DbType.Guid:
                    return FbDbType.Guid;
                case DbType.Int16:
                    return FbDbType.SmallInt;
                case DbType.Int32:
                    return FbDbType.Integer;
                case DbType.Int64:
                    return FbDbType.BigInt;
                case DbType.Object:
                    return FbDbType.Binary;
                case DbType.SByte:
                    return FbDbType.Binary;
                case DbType.Single:
                    return FbDbType.Float;
                case DbType.String:
                    return FbDbType.Text;
                case DbType.Time:
                    return FbDbType.Time;
                case DbType.UInt16:
                    return FbDbType.SmallInt;
                case DbType.UInt32:
                    return FbDbType.Integer;
                case DbType.UInt64:
                    return FbDbType.BigInt;
                case DbType.VarNumeric:
                    return FbDbType.Decimal;
                case DbType.AnsiStringFixedLength:
                    return FbDbType.Text;
                case DbType.StringFixedLength:
                    return FbDbType.Text;
                case DbType.Xml:
                    return FbDbType.Text;
                case DbType.DateTime2:
                    return FbDbType.Date;
                case DbType.DateTimeOffset:
                    return FbDbType.Date;
                default:
                    throw new System.ArgumentOutOfRangeException("Unbekannter Datentyp: " + type.GetType());
            }


        }

        /// <summary>
        /// The statement type plays no part here: the command text is always the table's select
        /// query.
        /// </summary>
        public override IDbCommand CreateDbCommand(TableDescription td, StatementType st)
        {
            return CreateDbCommand(td.SelectQuery);
        }
    }
}
