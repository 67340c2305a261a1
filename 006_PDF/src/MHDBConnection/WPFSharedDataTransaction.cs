/*
 * Runs reads, record writes, scalar queries and command batches through one database transaction
 * that belongs to a DbConnectionModulBase. Every command takes its connection and transaction from
 * the wrapped IDbTransaction. Commands that start with UPDATE, INSERT, DELETE or EXECUTE set the
 * pending-updates flag, and when queuing is on they are copied into a DataCommandQueue after they
 * run. Posting a record first posts its sub-records, then runs generated or configured SQL, and
 * retries failed statements with converted parameters; loader hooks run before and after. Commit
 * and Rollback end the transaction on the connection, and Dispose commits unless Rollback was
 * called. Most errors are logged, stored in LastException and reported as false or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using BraneRa;
using LorleVel;
using MeldaVex.DBConnection;

namespace MHDBConnection
{
    /// <summary>
    /// Fill, Refresh, LockRecord, posting and both ExecuteCommand and ExecuteScalar forms read
    /// Transaction.Connection directly, so they expect the transaction passed to the constructor to
    /// be set.
    /// </summary>
    public class WPFSharedDataTransaction : IWorkingDataTransaction, IDataTransaction, IDisposable
    {
        private readonly DbConnectionModulBase dbConnection;
        private readonly int transId;
        /// <summary>
        /// Created only when the constructor gets writeCmdQueue true; otherwise it stays null and
        /// WriteCommandQueue is always false.
        /// </summary>
        private readonly DataCommandQueue commandQueue;
        private IDbTransaction transaction;
        /// <summary>
        /// Set by Rollback and read by Dispose, which commits only while this is false.
        /// </summary>
        private bool rolledBack;
        /// <summary>
        /// Set by every executed write command, whether or not it is queued, and cleared only by a
        /// successful Commit or Rollback.
        /// </summary>
        private bool updatesPending;
        private DbErrorHandler errorHandler;

        public DataCommandQueue CommandQueue => commandQueue;
        /// <summary>
        /// Returns whether queuing was enabled before, so the result can be handed back to
        /// EnableQueuing: enabled gives true and EnableQueuing(true) turns it back on, while
        /// already disabled gives false and EnableQueuing(false) keeps it off, so nested pairs
        /// restore the outer state.
        /// </summary>
        public bool DisableQueuing()
        {
            var ret = !queuingDisabled;
            queuingDisabled = true;
            return ret;
        }

        public void EnableQueuing(bool oldState = true)
        {
            queuingDisabled = !oldState;
        }

        private bool queuingDisabled;

        public IDbTransaction Transaction => transaction;
        public int TransId => transId;
        /// <summary>
        /// Both a queue and enabled queuing are needed; with either missing, write commands still
        /// mark updates as pending but are not recorded.
        /// </summary>
        public bool WriteCommandQueue => commandQueue != null && !queuingDisabled;
        public bool UpdatesPending => updatesPending;
        public Exception LastException { get; private set; }

        /// <summary>
        /// Created on first access.
        /// </summary>
        public DbErrorHandler ErrorHandler => errorHandler ?? (errorHandler = new DbErrorHandler());

        public WPFSharedDataTransaction(DbTransaction transaction, DbConnectionModulBase dbConn, int transId, bool writeCmdQueue)
        {
            dbConnection = dbConn;
            this.transId = transId;
            this.transaction = transaction;
            rolledBack = false;
            if (writeCmdQueue)
                commandQueue = new DataCommandQueue();
        }

        /// <summary>
        /// Called after a command has run, so the queued DataCommand sees the parameters that made
        /// it succeed.
        /// </summary>
        private void WriteCommandToQueue(IDbCommand cmd)
        {
            if (IsEditingCommand(cmd.CommandText) == false)
                return; //Nur schreibende SQL kommen in die Queue

            updatesPending = true;
            if (WriteCommandQueue)
                commandQueue.Commmands.Add(new DataCommand(cmd));
        }

        /// <summary>
        /// The loader's DoBeforeCommit can veto the commit; then false is returned before anything
        /// is committed or ended, and the transaction stays open.
        /// </summary>
        public bool Commit()
        {
            try
            {
                if (dbConnection.DbLoader.DoBeforeCommit(this) == false)
                    return false;

                // The commit is skipped when the transaction no longer has a connection, but the
                // transaction is still ended and true returned.
                if (Transaction?.Connection != null)
                    Transaction.Commit();
                dbConnection.EndTransaction(this);
                updatesPending = false;
                return true;
            }
            catch (Exception ex)
            {
                // On failure the transaction is ended anyway, but updatesPending stays true and
                // false is returned.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler);
                dbConnection.EndTransaction(this);
                return false;
            }
        }

        /// <summary>
        /// rolledBack is set even when the rollback throws, so a later Dispose never commits.
        /// </summary>
        public void Rollback()
        {
            try
            {
                if (Transaction?.Connection != null)
                    Transaction.Rollback();
                dbConnection.EndTransaction(this);
                updatesPending = false;
            }
            catch (Exception e)
            {
                dbConnection.EndTransaction(this);
                // An exception whose message begins with this text is swallowed without logging;
                // all others are logged.
                if (e.Message.StartsWith("Rollback auf nicht verwendete Transaction") == false)
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }

            rolledBack = true;
        }

        ///<inheritdoc />
        public bool Fill<T>(TableDescription table, RecordList<T> list) where T : IRecBase
        {
            return Fill(table, list, null);
        }

        /// <summary>
        /// Runs the table's SelectQuery inside the transaction and adds one new T per row. Zero
        /// rows still returns true. On any error the list is cleared, LastException set, the error
        /// logged and passed to HandleSqlError, and false returned.
        /// </summary>
        public bool Fill<T>(TableDescription table, RecordList<T> list, Action<T> doOnLoad) where T : IRecBase
        {
            using (var queryCmd = dbConnection.CreateDbCommand(table.SelectQuery))
            {
                queryCmd.Connection = Transaction.Connection;
                queryCmd.Transaction = Transaction;
                // Generators are assigned once per table, only when it has sub-tables,
                // auto-generates change SQL and has none yet; each sub-table gets one only if it
                // auto-generates as well.
                if (table.SubTables != null && table.AutoGenerateChangeSql && table.SqlGenerator == null)
                {
                    table.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(table.Tablename);

                    foreach (var subTable in table.SubTables)
                    {
                        if (subTable.Value.AutoGenerateChangeSql)
                            subTable.Value.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(subTable.Value.Tablename);
                    }
                }

                LoadSelectParameter(table, queryCmd);
                // List events stay off while rows are added; the finally block turns them back on
                // even after a failure.
                list.EventsEnabled = false;
                try
                {
                    using (var queryReader = queryCmd.ExecuteReader())
                    {
                        TableDescription[] subTables = null;
                        while (queryReader.Read())
                        {
                            // The sub-table layout is worked out once from the first row, since
                            // every row of one reader has the same columns.
                            if (subTables == null && table.SubTables != null)
                                subTables = PrepareSubTables(table, queryReader);
                            // T needs a parameterless constructor; an instance that is not an
                            // IRecBase is skipped.
                            if (!(Activator.CreateInstance(typeof(T)) is IRecBase rec)) continue;
                            rec.Table = table;
                            // The record is added before it loads, so doOnLoad sees a record that
                            // is already in the list.
                            list.Add(rec);
                            rec.LoadFromReader(queryReader, subTables);
                            doOnLoad?.Invoke((T)rec);
                        }

                        if (queryReader.IsClosed == false)
                            queryReader.Close();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    list.Clear();
                    LastException = e;
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                    dbConnection.HandleSqlError(e);
                }
                finally
                {
                    list.EventsEnabled = true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reloads one record with its table's RefreshQuery, using the record's own values as
        /// parameters. Returns false without a table or with an empty RefreshCondition. If no row
        /// comes back, the record is left unchanged but true is still returned.
        /// </summary>
        public bool Refresh(IRecBase record)
        {
            if (record?.Table == null)
                return false;

            if (string.IsNullOrEmpty(record.Table.RefreshCondition))
                return false;

            using (var queryCmd = dbConnection.CreateDbCommand(record.Table.RefreshQuery))
            {
                queryCmd.Connection = Transaction.Connection;
                queryCmd.Transaction = Transaction;
                if (record.Table.SubTables != null && record.Table.AutoGenerateChangeSql && record.Table.SqlGenerator == null)
                {
                    record.Table.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(record.Table.Tablename);

                    foreach (var subTable in record.Table.SubTables)
                    {
                        if (subTable.Value.AutoGenerateChangeSql)
                            subTable.Value.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(subTable.Value.Tablename);
                    }
                }

                LoadParameterFromRecord(record, queryCmd);
                try
                {
                    using (var queryReader = queryCmd.ExecuteReader())
                    {
                        TableDescription[] subTables = null;
                        if (queryReader.Read())
                        {
                            if (record.Table.SubTables != null)
                                subTables = PrepareSubTables(record.Table, queryReader);
                            record.LoadFromReader(queryReader, subTables);
                            // Reset after reloading so the refreshed record is not posted again.
                            record.UpdateState = RecordBase.UpdateStates.None;
                        }

                        if (queryReader.IsClosed == false)
                            queryReader.Close();
                    }

                    return true;
                }
                catch (Exception e)
                {
                    LastException = e;
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                    dbConnection.HandleSqlError(e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Setzt bei einem von unterstützenden Systemen einen Lock auf den entsprechenden Datensatz
        /// Bei den meisten Systemen wird hier ohne Code quittiert
        /// </summary>
        public bool LockRecord(IRecId record)
        {
            // The connection supplies the lock statement for the record's type; any exception
            // while running it gives false, without logging or setting LastException.
            var sqlCmd = dbConnection.GetLockSql(record);
            if (string.IsNullOrEmpty(sqlCmd)) return true; // If there's no SqlCommand for LockSql for given type, simply return true.
            using (var cmd = dbConnection.CreateDbCommand(sqlCmd))
            {
                cmd.Connection = Transaction.Connection;
                cmd.Transaction = Transaction;
                try
                {
                    cmd.ExecuteScalar();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Schreibt einen Datensatzs in die Datenbank
        /// </summary>
        public bool PostUpdates(IRecBase record)
        {
            return InternalPostUpdates(record.Table, record);
        }

        /// <inheritdoc />
        public bool PostUpdates(TableDescription tableDescription, IRecBase record)
        {
            return InternalPostUpdates(tableDescription, record);
        }

        /// <summary>
        /// A record in state None returns true at once, without hooks. A given tableDesc takes
        /// precedence over record.Table. The steps run in this order: the record's DoBeforePost
        /// veto, sub-records, SQL statements, the loader's DoAfterPost, the record's DoAfterPost,
        /// then the state reset.
        /// </summary>
        private bool InternalPostUpdates(TableDescription tableDesc, IRecBase record)
        {
            if (record.UpdateState == RecordBase.UpdateStates.None)
                return true; //Es sind keine Änderungen erfolgt

            var tabDesc = tableDesc ?? record.Table;

            if (tabDesc == null)
                return false;

            if (record.DoBeforePost(this) == false)
                return false;

            try
            {
                // Sub-records are posted first, each with its own Table and recursively. The first
                // failure returns false while the main record keeps its state, although earlier
                // sub-records have already been executed in the transaction.
                if (record.SubRecords != null && tabDesc.AutoPostSubRecords)
                {
                    //Fist do SubTable updates
                    foreach (var subRecord in record.SubRecords)
                    {
                        if (InternalPostUpdates(subRecord.Value.Table, subRecord.Value) == false)
                            return false;
                    }

                    //If main table contains only ReadOnlyFields we can remove Sql and return without change
                    if (record.UpdateState == RecordBase.UpdateStates.Updated && record.ChangedRecords.Any() == false)
                    {
                        // In this case the main table's SQL and both after-post hooks are skipped.
                        record.UpdateState = RecordBase.UpdateStates.None;
                        return true;
                    }
                }

                // With auto-generation and a generator, the generated statements are used together
                // with configured statements for this state that have an Order above zero;
                // otherwise all configured statements whose State matches the record's UpdateState
                // are used.
                var sqlList = tabDesc.AutoGenerateChangeSql && tabDesc.SqlGenerator != null
                    ? GetGeneratedSql(tabDesc, record)
                    : tabDesc.SqlExecute.Where(p => p.State == record.UpdateState).ToList();

                // The sorted sequence is only tested for being non-empty; the loop runs sqlList in
                // its stored order. An empty list skips the after-post hooks but still resets the
                // state.
                if (sqlList.OrderBy(p => p.Order).Any())
                {
                    foreach (var sqlExecute in sqlList)
                    {
                        // A statement with no condition delegate always runs; one with a delegate
                        // is skipped only when the delegate returns false.
                        if (sqlExecute.ConditionDelegate?.Invoke(record) != false)
                        {
                            using (var cmd = dbConnection.CreateDbCommand(sqlExecute.Command))
                            {
                                cmd.Connection = Transaction.Connection;
                                cmd.Transaction = Transaction;
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    LoadParameters(tabDesc, record, cmd, false);
                                    cmd.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    // After the first failure the parameters are rebuilt with
                                    // convertParam true: date parameters become strings, and other
                                    // values are passed through CheckFloatingPoint.
                                    cmd.Parameters.Clear();
                                    LoadParameters(tabDesc, record, cmd, true);
                                    var cnt = 0;
                                    // A success sets cnt to 20 to leave the loop. Otherwise
                                    // HandlePostError gets the current count and returns the next
                                    // one, and a result of 10 or more rethrows to the outer catch.
                                    while (cnt < 10)
                                    {
                                        try
                                        {
                                            cmd.ExecuteNonQuery();
                                            cnt = 20;
                                        }
                                        catch (Exception ex)
                                        {
                                            cnt = dbConnection.DbLoader.HandlePostError(this, record, ex, cnt);
                                            if (cnt >= 10)
                                                throw;
                                            else
                                            {
                                                // Each retry after the converted attempt rebuilds the
                                                // parameters with their original types and
                                                // values.
                                                cmd.Parameters.Clear();
                                                LoadParameters(tabDesc, record, cmd, false);
                                            }
                                        }
                                    }
                                }
                                WriteCommandToQueue(cmd);
                            }
                        }
                    }

                    // A false result from the loader hook or from the record hook returns false
                    // with the UpdateState not reset. The loader hook gives true when there is no
                    // DbLoader.
                    if (DoAfterPost(tabDesc, record, this) == false)
                        return false;

                    if (record.DoAfterPost(this) == false)
                        return false;
                }

                // The reset makes a repeated PostUpdates of the same record a no-op.
                record.UpdateState = RecordBase.UpdateStates.None;
                return true;
            }
            catch (Exception e)
            {
                LastException = e;
                ErrorHandler.WriteError(e, record);
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return false;
            }
        }

        /// <summary>
        /// Generator statements come first, then configured statements for the current state;
        /// configured statements with an Order of zero or less are left out.
        /// </summary>
        private static List<SqlExecute> GetGeneratedSql(TableDescription tabDesc, IRecBase record)
        {
            var sqlList = tabDesc.SqlGenerator?.GetChangeSql(record).ToList();
            sqlList?.AddRange(tabDesc.SqlExecute.Where(p => p.State == record.UpdateState && p.Order > 0));
            return sqlList;
        }

        /// <summary>
        /// Overridable hook; returns true when the connection has no DbLoader.
        /// </summary>
        protected virtual bool DoAfterPost(TableDescription tableDescription, IRecBase record, IDataTransaction trans)
        {
            return dbConnection.DbLoader == null || dbConnection.DbLoader.DoAfterPost(tableDescription, record, trans);
        }

        private void LoadParameters(TableDescription tableDescription, IRecBase record, IDbCommand cmd, bool convertParam = false)
        {
            if (tableDescription.ParameterCreated == false)
                tableDescription.CreateParameter();

            if (tableDescription.Parameters == null) return;
            foreach (var parameter in tableDescription.Parameters)
            {
                var flagConvert = convertParam && IsDateType(parameter.Type);
                var par = (DbParameter)dbConnection.CreateDbParameter(parameter.Name, flagConvert ? DbType.String : parameter.Type, parameter.Size);
                var fieldname = parameter.Name.Remove(0, 1);
                var value = record.GetValue(fieldname);
                if (value == null)
                    par.Value = null;
                else if (value is bool)
                    par.Value = (bool)value ? "J" : "N";
                else if (!flagConvert && convertParam)
                    par.Value = CheckFloatingPoint(value);
                else
                    par.Value = flagConvert ? value.ToString() : value;
                par.IsNullable = true;
                cmd.Parameters.Add(par);
            }
        }

        /// <summary>
        /// Adds only the parameters named in the command text, matched to the table's parameters
        /// without regard to case; names with no match get no parameter. Values are read with
        /// GetValueIC and sent unconverted, booleans included.
        /// </summary>
        private void LoadParameterFromRecord(IRecBase record, IDbCommand cmd)
        {
            //Setze erstmal die Default Datenbank-Parameter Größen
            if (record.Table.ParameterCreated == false)
                record.Table.CreateParameter();

            foreach (var param in cmd.CommandText.GetSqlParams('@'))
            {
                //Hole den Parameter der Tabelle
                var parameter = record.Table.Parameters.FirstOrDefault(p => p.Name.Equals(param, StringComparison.CurrentCultureIgnoreCase));
                if (parameter != null)
                {
                    var par = (DbParameter)dbConnection.CreateDbParameter(parameter.Name, parameter.Type, parameter.Size);
                    var fieldname = param.Substring(1);
                    par.Value = record.GetValueIC(fieldname);
                    cmd.Parameters.Add(par);
                }
            }
        }

        /// <summary>
        /// Führt eine Liste von Befehlen aus
        /// </summary>
        public bool ExecuteCommand(SqlCommandQueue queue)
        {
            // Runs the queued commands in order and stops at the first one that returns false;
            // statements that already ran stay executed in the transaction.
            if (queue == null) return true;

            try
            {
                foreach (var sqlCommand in queue.SqlCommands)
                {
                    if (ExecuteCommand(sqlCommand) == false)
                        return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LastException = e;
                ErrorHandler.WriteError(e);
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return false;
            }
        }

        /// <summary>
        /// Führt eine SQL-Action aus
        /// Die Action kann auch mehrere Anweisungen enthalten
        /// </summary>
        /// <remarks>Schlägt das Ausführen fehl wird false zurückgegeben, der konkrete Fehler steht in LastException</remarks>
        public bool ExecuteCommand(SqlCommand command, bool silent = false)
        {
            // A null command or one marked Skip returns true without running anything. A failed
            // run is retried once with converted parameters, and a second failure goes to the
            // outer catch. With silent set, the error is wrapped and thrown instead of being
            // logged and returned as false.
            if (command == null) return true;
            try
            {
                if (command.Skip == false) //Bei Skip werden die Parameter geprüft, aber die Action nicht ausgeführt
                {
                    using (var cmd = (DbCommand)dbConnection.CreateDbCommand(command.Sql))
                    {
                        cmd.Connection = (DbConnection)Transaction.Connection;
                        cmd.Transaction = (DbTransaction)Transaction;
                        cmd.CommandType = CommandType.Text;
                        try
                        {
                            LoadParameters(command, cmd);
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {
                            cmd.Parameters.Clear();
                            LoadParameters(command, cmd, true);
                            cmd.ExecuteNonQuery();
                        }

                        WriteCommandToQueue(cmd);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                LastException = e;
                if (silent)
                    throw new Exception("Fehler beim Ausführen der SQL-Anweisung", e);
                ErrorHandler.WriteError(e);
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return false;
            }
        }

        /// <summary>
        /// Führt die Abfrage in der Tabelle als Skalarwert aus
        /// </summary>
        public object ExecuteScalar(TableDescription table)
        {
            // The SQL is built from SqlSelect, SqlCondition and SqlOrder joined by spaces.
            // Parameter values come from the table description itself, not from a record.
            using (var cmd = (DbCommand)dbConnection.CreateDbCommand(table.SqlSelect + "  " + table.SqlCondition + " " + table.SqlOrder))
            {
                LoadSelectParameter(table, cmd);
                try
                {
                    cmd.Connection = (DbConnection)Transaction.Connection;
                    cmd.Transaction = (DbTransaction)Transaction;
                    var retVal = cmd.ExecuteScalar();
                    WriteCommandToQueue(cmd);
                    // A DBNull result and a failure both return null, so only LastException tells
                    // them apart. LastException is not cleared on success.
                    if (retVal == DBNull.Value)
                        return null;
                    return retVal;
                }
                catch (Exception e)
                {
                    LastException = e;
                    ErrorHandler.WriteError(e);
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                }

                return null;
            }
        }

        /// <summary>
        /// Führt die Anweisung als Skalarwert aus
        /// </summary>
        public object ExecuteScalar(string sql)
        {
            // Runs the raw SQL with no parameters; a DBNull result and an error both return null.
            using (var cmd = (DbCommand)dbConnection.CreateDbCommand(sql))
            {
                try
                {
                    cmd.Connection = (DbConnection)Transaction.Connection;
                    cmd.Transaction = (DbTransaction)Transaction;
                    var retVal = cmd.ExecuteScalar();
                    WriteCommandToQueue(cmd);
                    if (retVal == DBNull.Value)
                        return null;
                    return retVal;
                }
                catch (Exception e)
                {
                    LastException = e;
                    ErrorHandler.WriteError(e);
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                }

                return null;
            }
        }

        /// <summary>
        /// Standard IDispose-Pattern
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~WPFSharedDataTransaction()
        {
            Dispose(false);
        }

        /// <summary>
        /// On explicit disposal the transaction is ended on the connection, then committed unless
        /// rolled back, then disposed. The commit again asks the loader's DoBeforeCommit and ends
        /// the transaction again. Clearing the field makes a repeated Dispose skip the commit. The
        /// finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                dbConnection.EndTransaction(this);
                if (transaction != null)
                {
                    if (rolledBack == false)
                        Commit();
                    transaction.Dispose();
                    transaction = null;
                }
            }
        }

        /// <summary>
        /// Fills the parameters named in the command text from the Value stored in the matching
        /// table parameter, matched without regard to case; names with no match are left unset.
        /// </summary>
        protected void LoadSelectParameter(TableDescription tableDescription, IDbCommand cmd)
        {
            foreach (var param in cmd.CommandText.GetSqlParams('@'))
            {
                //Hole den Parameter der Tabelle
                var parameter = tableDescription.Parameters.FirstOrDefault(p => p.Name.Equals(param, StringComparison.CurrentCultureIgnoreCase));
                if (parameter != null)
                {
                    var par = dbConnection.CreateDbParameter(param, parameter.Type, parameter.Size);
                    par.Value = parameter.Value;
                    cmd.Parameters.Add(par);
                }
            }
        }

        /// <summary>
        /// Returns the main table first (key -1), followed by the sub-tables ordered by their first
        /// column index. For example, sub-table A at column 5 and B at column 12 give [main, A, B].
        /// </summary>
        private TableDescription[] PrepareSubTables(TableDescription table, IDataReader reader)
        {
            var sortedSubTables = new SortedList<int, TableDescription> { { -1, table } };
            foreach (var subTable in table.SubTables)
            {
                //If it's not set from constructor, we will find firstfields by fieldname
                if (subTable.Value.FirstFieldIndex == 0 && String.IsNullOrEmpty(subTable.Value.FirstFieldName) == false)
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (subTable.Value.FirstFieldName.Equals(reader.GetName(i).ToUpper()))
                        {
                            subTable.Value.FirstFieldIndex = i;
                            break;
                        }
                    }
                }

                // SortedList.Add throws ArgumentException when two sub-tables end up with the same
                // index; Fill and Refresh catch that exception like any other load error.
                sortedSubTables.Add(subTable.Value.FirstFieldIndex, subTable.Value);
            }

            return sortedSubTables.Values.ToArray();
        }

        private static bool IsEditingCommand(string cmdText)
        {
            // Only the start of the trimmed, upper-cased text is checked, so " update t" counts as
            // a write. Null or empty text, SELECT and any other start return false, and the short
            // form EXEC does not match EXECUTE.
            var cmd = cmdText?.ToUpper().Trim();

            if (string.IsNullOrEmpty(cmd))
                return false;

            if (cmd.StartsWith("UPDATE")) return true;
            if (cmd.StartsWith("INSERT")) return true;
            if (cmd.StartsWith("DELETE")) return true;
            if (cmd.StartsWith("EXECUTE")) return true;

            return false;
        }

        /// <summary>
        /// Same as the table-based version, except that names and values come from the SqlCommand's
        /// own parameter list and booleans are not converted.
        /// </summary>
        private void LoadParameters(SqlCommand cmdr, IDbCommand cmd, bool convertParam = false)
        {
            foreach (var parameter in cmdr.Parameters)
            {
                var flagConvert = convertParam && IsDateType(parameter.Type);
                var par = (DbParameter)dbConnection.CreateDbParameter(parameter.Name, flagConvert ? DbType.String : parameter.Type, parameter.Size);
                var value = parameter.Value;
                if (value == null)
                    par.Value = null;
                else if (!flagConvert && convertParam)
                    par.Value = CheckFloatingPoint(value);
                else
                    par.Value = flagConvert ? value.ToString() : value;
                par.IsNullable = true;
                cmd.Parameters.Add(par);
            }
        }

        private bool IsDateType(DbType type)
        {
            if (type == DbType.Date)
                return true;

            if (type == DbType.DateTime)
                return true;

            // Only Date, DateTime and DateTime2 count as date types here; other types such as
            // DateTimeOffset or Time are passed through unconverted.
            return type == DbType.DateTime2;
        }

        /// <summary>
        /// Only values whose text contains "E-" are reparsed. For example, a value that prints as
        /// "1,5E-05" becomes "1.5E-05" and is returned as the double 1.5E-05. Values such as
        /// "1E+20" or "12,5" are returned unchanged.
        /// </summary>
        private object CheckFloatingPoint(object val)
        {
            if (val == null)
                return null;

            var str = val.ToString();

            if (string.IsNullOrEmpty(str))
                return val;

            if (str.Contains("E-") == false)
                return val;

            // A comma is swapped for a dot before parsing with the invariant culture. If parsing
            // fails, the original value is returned.
            if (double.TryParse(str.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var dbl))
                return dbl;

            return val;
        }
    }
}
