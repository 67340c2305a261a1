/*
 * Wraps one open ADO.NET transaction and runs the data layer's reads and writes through it. Fill
 * and Refresh load records from a data reader, PostUpdates writes a record and its sub-records,
 * and ExecuteCommand and ExecuteScalar run loose SQL; each command created here is bound to the
 * transaction's connection and transaction before it runs. Commands whose text starts with UPDATE,
 * INSERT, DELETE or EXECUTE set UpdatesPending and, while a command queue exists and queuing is
 * not disabled, are copied into CommandQueue. Commit, Rollback and Dispose each hand the
 * transaction back through EndTransaction, and Dispose commits unless Rollback ran first. Most
 * failures are logged, kept in LastException and reported as false or null rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using BraneRa;
using LorleVel;
using static System.String;

#nullable enable 

// ReSharper disable once CheckNamespace
namespace MeldaVex.DBConnection
{
  public class DataTransaction: IWorkingDataTransaction
  {
    private readonly DbConnectionModulBase dbConnection;
    private DbErrorHandler? errorHandler;
    /// <summary>
    /// Set by Rollback, even when the rollback itself fails, so that Dispose does not commit
    /// afterwards.
    /// </summary>
    private bool RolledBack;
    private IDbTransaction? transaction;
    private bool updatesPending;
    private Exception? lastException;
    /// <summary>
    /// Lets a caller pause queuing temporarily without discarding CommandQueue.
    /// </summary>
    private bool queuingDisabled;

    public DataTransaction(IDbTransaction transaction, DbConnectionModulBase dbConn, int transId, bool writeCmdQueue)
    {
      dbConnection = dbConn;
      TransId      = transId;
      this.transaction = transaction;
      RolledBack = false;
      // Without writeCmdQueue, CommandQueue stays null and WriteCommandQueue is always false.
      if (writeCmdQueue) CommandQueue = new DataCommandQueue();
    }

    public IDbTransaction? Transaction => transaction;

    public int TransId { get; }

    public bool UpdatesPending => updatesPending;

    public Exception? LastException => lastException;

    /// <summary>
    /// Created on first access, so a transaction that never fails never allocates a handler.
    /// </summary>
    public DbErrorHandler ErrorHandler => errorHandler ??= new DbErrorHandler();

    public DataCommandQueue? CommandQueue { get; }

    /// <summary>
    /// Returns true when queuing was enabled before the call. Passing that result to EnableQueuing
    /// restores the earlier state, so nested pairs are harmless: if queuing was already off, this
    /// returns false, and EnableQueuing(false) leaves it off.
    /// </summary>
    public bool DisableQueuing()
    {
      var oldState = !queuingDisabled;
      queuingDisabled = true;
      return oldState;
    }

    /// <summary>
    /// The default of true re-enables queuing whatever the earlier state was.
    /// </summary>
    public void EnableQueuing(bool oldState = true)
    {
      queuingDisabled = !oldState;
    }

    public bool WriteCommandQueue
    {
      get
      {
        return CommandQueue != null && !queuingDisabled;
      }
    }


    /// <summary>
    /// Returns false when DbLoader.DoBeforeCommit vetoes. In that case the transaction is neither
    /// committed nor ended and stays pending. If the transaction has no connection left, nothing is
    /// committed, yet it is still ended and reported as success. On an exception it is ended, but
    /// UpdatesPending stays set.
    /// </summary>
    public bool Commit()
    {
      try
      {
        if (Transaction?.Connection != null)
        {
          if (!dbConnection.DbLoader.DoBeforeCommit(this))
            return false;
          Transaction.Commit();
        }
        dbConnection.EndTransaction(this);
        updatesPending = false;
        return true;
      }
      catch (Exception e)
      {
        MhErrorLogger.Instance.Add(e,MhLogEntry.MessageStatus.Fehler);
        dbConnection.EndTransaction(this);
        return false;
      }
    }

    /// <summary>
    /// EndTransaction runs whether or not the rollback succeeded. A failure whose message begins
    /// with the checked text is swallowed without logging, and all other failures are logged but
    /// not rethrown.
    /// </summary>
    public void Rollback()
    {
      try
      {
        if (Transaction?.Connection != null) Transaction.Rollback();
        dbConnection.EndTransaction(this);
        updatesPending = false;
      }
      catch (Exception e)
      {
        dbConnection.EndTransaction(this);
        if (!e.Message.StartsWith("Rollback auf nicht verwendete Transaction"))
          MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
      }
      RolledBack = true;
    }

    public bool Fill<T>(TableDescription table, RecordList<T> list) where T : IRecBase
    {
      return Fill(table, list, null);
    }

    /// <summary>
    /// Runs the table's select query and appends one new T per row to list, calling doOnLoad for
    /// each. On any unignored error the list is emptied, the error is stored and passed to
    /// HandleSqlError, and false is returned.
    /// </summary>
    public bool Fill<T>(TableDescription table, RecordList<T> list, Action<T>? doOnLoad) where T : IRecBase
    {
      using (var cmd = dbConnection.CreateDbCommand(table.SelectQuery))
      {
        // An existing connection on the list is kept, so only lists without one are bound to this
        // connection.
        if (list.DbConn == null)
          list.DbConn = dbConnection;
        cmd.Connection  = Transaction.Connection;
        cmd.Transaction = Transaction;

        // SQL generators are fetched only once. This happens only for tables that have sub-tables,
        // auto-generate change SQL and have no generator yet. Each sub-table that also
        // auto-generates gets its own generator.
        if (table.SubTables != null && table.AutoGenerateChangeSql && table.SqlGenerator == null)
        {
          table.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(table.Tablename);
          foreach (var subTable in table.SubTables)
          {
            if (subTable.Value.AutoGenerateChangeSql)
              subTable.Value.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(subTable.Value.Tablename);
          }
        }

        LoadSelectParameter(table, cmd);

        // List events are suppressed while rows are added, and the finally block turns them back
        // on even after a failure.
        list.EventsEnabled = false;
        try
        {
          using (var rd = cmd.ExecuteReader())
          {
            TableDescription[]? subTableDescriptions = null;
            while (rd.Read())
            {
              try
              {
                // The sub-table layout depends on the reader's columns, so it is worked out from
                // the first row and reused for all later rows.
                if (subTableDescriptions == null && table.SubTables != null)
                  subTableDescriptions = PrepareSubTables(table, rd);

                // T must have a parameterless constructor, and a created object that is not an
                // IRecBase is skipped silently.
                if (!(Activator.CreateInstance(typeof(T)) is IRecBase tempRec)) continue;

                tempRec.Table =  table;
                // The record is added before loading. With IgnoreFillErrors set, a row that fails
                // during LoadFromReader therefore stays in the list half-loaded.
                list.Add((T)tempRec);
                tempRec.LoadFromReader(rd, subTableDescriptions);
                doOnLoad?.Invoke((T)tempRec);
              }
              catch (Exception e2)
              {
                MhErrorLogger.Instance.Add(e2, MhLogEntry.MessageStatus.Fehler);
                // Without IgnoreFillErrors, the first bad row aborts the whole fill through the
                // outer catch, which clears the list.
                if (!table.IgnoreFillErrors)
                  throw new Exception(e2.Message, e2);
              }
            }

            if (!rd.IsClosed) rd.Close();
          }

          return true;
        }
        catch (Exception e)
        {
          list.Clear();
          lastException = e;
          MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
          dbConnection.HandleSqlError(e);
          return false;
        }
        finally
        {
          list.EventsEnabled = true;
        }
      }
    }

    /// <summary>
    /// Reloads one record in place from RefreshQuery. It returns false when the record has no
    /// table, the table has no RefreshCondition, or the query fails. When no row comes back, the
    /// record is left untouched and true is still returned.
    /// </summary>
    public bool Refresh(IRecBase? record)
    {
      if (record?.Table == null) return false;

      if (IsNullOrEmpty(record.Table.RefreshCondition))
        return false;
      using (var cmd = dbConnection.CreateDbCommand(record.Table.RefreshQuery))
      {
        cmd.Connection  = Transaction.Connection;
        cmd.Transaction = Transaction;

        if (record.Table.SubTables != null && record.Table.AutoGenerateChangeSql && record.Table.SqlGenerator == null)
        {
          record.Table.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(record.Table.Tablename);
          foreach (var subTable in record.Table.SubTables)
          {
            if (subTable.Value.AutoGenerateChangeSql)
              subTable.Value.SqlGenerator = dbConnection.EntityGenerator.GetSqlGenerator(subTable.Value.Tablename);
          }
        }

        // Only parameters named in the query text and known to the table are bound, with values
        // taken from the record.
        LoadParameterFromRecord(record, cmd);

        try
        {
           using (var rd = cmd.ExecuteReader())
          {
            TableDescription[]? subTableDescriptions = null;
            if (rd.Read())
            {
              if (record.Table.SubTables != null) subTableDescriptions = PrepareSubTables(record.Table, rd);
              record.LoadFromReader(rd, subTableDescriptions);
              // After reloading, the record matches the database, so it is marked unchanged.
              record.UpdateState = RecordBase.UpdateStates.None;
            }

            if (!rd.IsClosed) rd.Close();
          }

          return true;
        }
        catch (Exception e)
        {
          lastException = e;
          MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
          dbConnection.HandleSqlError(e);
          return false;
        }
      }
    }

    /// <summary>
    /// An empty lock statement from the connection means no lock is needed, and the call counts as
    /// success. Failures are logged and return false, but they do not set LastException.
    /// </summary>
    public bool LockRecord(IRecId record)
    {
      var sqlCmd = dbConnection.GetLockSql(record);
      if (IsNullOrEmpty(sqlCmd)) return true;

      using (var cmd = dbConnection.CreateDbCommand(sqlCmd))
      {
        cmd.Connection  = Transaction.Connection;
        cmd.Transaction = Transaction;
        try
        {
          cmd.ExecuteScalar();
          return true;
        }
        catch (Exception e)
        {
          MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
          return false;
        }
      }
    }

    public bool PostUpdates(IRecBase record)
    {
      return InternalPostUpdates(record.Table, record);
    }

    public bool PostUpdates(TableDescription tableDescription, IRecBase record)
    {
      return InternalPostUpdates(tableDescription, record);
    }

    /// <summary>
    /// Posts depth-first. Sub-records go first, then this record's statements, then the table-level
    /// and record-level after-post hooks. Any false result stops the chain, and the record keeps
    /// its UpdateState so it can be posted again.
    /// </summary>
    private bool InternalPostUpdates(TableDescription? tableDesc, IRecBase record)
    {
      // An unchanged record succeeds without even calling DoBeforePost.
      if (record.UpdateState == RecordBase.UpdateStates.None) return true;
      var tabDesc = tableDesc ?? record.Table;
      if (tabDesc == null ) return false;

      if (!record.DoBeforePost(this))
        return false;

      try
      {
        if (record.SubRecords != null && tabDesc.AutoPostSubRecords)
        {
          foreach (var subRecord in record.SubRecords)
          {
            if (!InternalPostUpdates(subRecord.Value.Table, subRecord.Value))
              return false;
          }

          // When only sub-records changed, the parent is updated with nothing of its own to write.
          // It is marked unchanged and no SQL is run for it.
          if (record.UpdateState == RecordBase.UpdateStates.Updated &&
              !record.ChangedRecords.Any())
          {
            record.UpdateState = RecordBase.UpdateStates.None;
            return true;
          }
        }

        // With a generator, the generated change SQL is used, plus configured statements for this
        // state with Order above 0. Otherwise only the configured statements matching the record's
        // UpdateState are used.
        var execList = tabDesc.AutoGenerateChangeSql && tabDesc.SqlGenerator!=null
                         ? GetSql(tabDesc)
                         : tabDesc.SqlExecute.Where(p => p.State == record.UpdateState).ToList();
        if (execList.OrderBy(p => p.Order).Any())
        {
          foreach (var item in execList)
          {
            // A statement with a ConditionDelegate runs only for records the delegate accepts.
            if (item.ConditionDelegate == null || item.ConditionDelegate(record))
              using (var cmd = dbConnection.CreateDbCommand(item.Command))
              {
                cmd.Connection  = Transaction.Connection;
                cmd.Transaction = Transaction;
                cmd.CommandType = CommandType.Text;

                try
                {
                  LoadParameters(tabDesc, record, cmd);
                  cmd.ExecuteNonQuery();
                }
                catch
                {
                  // The first failure triggers a rebuild with conversion. Date parameters are sent
                  // as strings, and values written with a negative exponent such as "1E-05" are
                  // reparsed as doubles.
                  cmd.Parameters.Clear();
                  LoadParameters(tabDesc, record, cmd, true);
                  // Retry loop. Success sets the counter to 20 to leave the loop. HandlePostError
                  // returns the next counter value, and a value of 10 or more rethrows to the outer
                  // catch, which returns false.
                  var loopCnt = 0;
                  while (loopCnt < 10)
                  {
                    try
                    {
                      cmd.ExecuteNonQuery();
                      loopCnt = 20;
                    }
                    catch (Exception e)
                    {
                      loopCnt = dbConnection.DbLoader.HandlePostError(this, record, e, loopCnt);
                      if (loopCnt >= 10)
                        throw;
                      // Parameters are added again without clearing them first. If adding a
                      // duplicate name throws, AddParameter replaces the existing parameter of
                      // that name.
                      LoadParameters(tabDesc, record, cmd);
                    }
                  }
                }

                // Reached only after the statement succeeded, so failed commands never enter the
                // queue.
                WriteCommandToQueue(cmd);
              }
          }

          if (!DoAfterPost(tabDesc, record, this))
            return false;

          if (!record.DoAfterPost(this))
            return false;
        }

        // Also reached when no statement applied, so a changed record with nothing to execute
        // still ends up marked unchanged.
        record.UpdateState = RecordBase.UpdateStates.None;
        return true;
      }
      catch (Exception e)
      {
        // The error is written to ErrorHandler together with the record and logged as a warning,
        // and false is returned instead of throwing.
        lastException = e;
        ErrorHandler.WriteError(e, record);
        MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Warnung);
        return false;
      }

      // Returns null when the generator yields no SQL list, and the configured extras are then
      // skipped as well.
      List<SqlExecute>? GetSql(TableDescription tabDesc)
      {
        var execs = tabDesc.SqlGenerator?.GetChangeSql(record)?.ToList();
        execs?.AddRange(tabDesc.SqlExecute.Where(p=> p.State==record.UpdateState && p.Order>0));
        return execs;
      }
    }

    /// <summary>
    /// Returns true when the connection has no DbLoader. Subclasses can override it to add their
    /// own post-processing.
    /// </summary>
    protected virtual bool DoAfterPost(TableDescription tableDescription, IRecBase record, IDataTransaction trans)
    {
      return dbConnection.DbLoader == null || dbConnection.DbLoader.DoAfterPost(tableDescription, record, trans);
    }

    private void LoadParameters(TableDescription tableDescription, IRecBase record, IDbCommand cmd, bool convertParam = false)
    {
      if (!tableDescription.ParameterCreated)
        tableDescription.CreateParameter();
      if (tableDescription.Parameters is null) return;
      foreach (var parameter in tableDescription.Parameters)
      {
        var dtBase = convertParam && IsDateType(parameter.Type);
        var para = (DbParameter)dbConnection.CreateDbParameter(
          parameter.Name,
          dtBase ? DbType.String : parameter.Type,
          parameter.Size);
        string parName = parameter.Name.Remove(0, 1); //Remove beginning @
        var val = record.GetValue(parName);
        if (val == null)
          para.Value = null;
        else if (val is bool)
          para.Value = (bool)val ? "J" : "N";
        else if (!dtBase & convertParam)
          para.Value = CheckFloatingPoint(val);
        else
          para.Value = dtBase ? val.ToString() : val;
        para.IsNullable = true;
        AddParameter(cmd, para, parameter);
      }
    }

    /// <summary>
    /// Same conversion rules as the record-based overload, but values come from the SqlCommand's
    /// own parameter list, and booleans are not mapped.
    /// </summary>
    private void LoadParameters(SqlCommand cmdr, IDbCommand cmd, bool convertParam = false)
    {
      foreach (var parameter in cmdr.Parameters)
      {
        var dtBase = convertParam && IsDateType( parameter.Type);
        var para = (DbParameter)dbConnection.CreateDbParameter(
                                                                         parameter.Name,
                                                                         dtBase ? DbType.String : parameter.Type,
                                                                         parameter.Size);
        var val = parameter.Value;
        if (val == null)
          para.Value = null;
        else if (!dtBase & convertParam)
          para.Value = CheckFloatingPoint(val);
        else
          para.Value = dtBase ? val.ToString() : val;
        para.IsNullable = true;
        AddParameter(cmd, para, parameter);
      }
    }

    /// <summary>
    /// The description's parameters are created on demand. Each name found in the command text is
    /// looked up ignoring case, and names with no matching description are skipped.
    /// </summary>
    private  void LoadParameterFromRecord( IRecBase record, IDbCommand cmd)
    {
      if(!record.Table.ParameterCreated) record.Table.CreateParameter();
      foreach (var param in MhFunctions.GetSqlParams(cmd.CommandText, '@'))
      {
        var parameter = record.Table.Parameters.
                               FirstOrDefault(p=>p.Name.Equals(param, StringComparison.CurrentCultureIgnoreCase));
        if(parameter==null) 
          continue;
        var para = dbConnection.CreateDbParameter(parameter.Name, parameter.Type, parameter.Size);
        {
          string parName = param.Substring(1);    //Remove beginning @
          para.Value = record.GetValueIC(parName);
        }
        AddParameter(cmd, para, parameter);
      }
    }


    /// <summary>
    /// Binds the values stored in the table description itself, not record values. It is used for
    /// select queries, where the parameters act as filters.
    /// </summary>
    private void LoadSelectParameter(TableDescription tableDescription, IDbCommand cmd)
    {
      foreach (var param in MhFunctions.GetSqlParams(cmd.CommandText, '@'))
      {
        var parameter = tableDescription.Parameters.FirstOrDefault(p => p.Name.Equals(param, StringComparison.CurrentCultureIgnoreCase));
        if (parameter == null)
          continue;
        var para = dbConnection.CreateDbParameter(param, parameter.Type, parameter.Size);
        para.Value = parameter.Value;
        AddParameter(cmd, para, parameter);
      }
    }


    /// <summary>
    /// If the provider refuses the add and a parameter with the same name exists, that one is
    /// replaced. Otherwise the error is rethrown with the parameter name in the message.
    /// </summary>
    private  void AddParameter(IDbCommand cmd,  IDataParameter para,
      SqlParameterData parameter)
    {
      try
      {
        cmd.Parameters.Add(para);
      }
      catch (Exception exception)
      {
        int ndx = cmd.Parameters.IndexOf(parameter.Name);
        if (ndx >= 0)
        {
          cmd.Parameters.RemoveAt(ndx);
          cmd.Parameters.Add(para);
          return;
        }

        throw new Exception("Fehler beim Anlegen des Parameters" + parameter.Name,
                            exception);
      }
    }


    /// <summary>
    /// A null queue counts as success. Commands run in order, and the first one that returns false
    /// stops the rest.
    /// </summary>
    public bool ExecuteCommand(SqlCommandQueue queue)
    {
      if (queue == null) return true;
      try
      {
        foreach (var command in queue.SqlCommands)
          if (!ExecuteCommand(command))
            return false;
        return true;
      }
      catch (Exception e)
      {
        lastException = e;
        ErrorHandler.WriteError(e);
        MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Warnung);
        return false;
      }
    }

    /// <summary>
    /// A skipped command runs nothing and still returns true. Unlike PostUpdates, a failure is
    /// retried only once, with converted parameters. IgnoreError turns any failure into success
    /// without recording it. With silent, the error is thrown wrapped instead of logged, although
    /// CausedError and LastException are still set.
    /// </summary>
    public bool ExecuteCommand(SqlCommand? command, bool silent = false)
    {
      if (command == null) return true;

      try
      {
        if (!command.Skip)
          using (var cmd = (DbCommand)dbConnection.CreateDbCommand(command.Sql))
          {
            cmd.Connection  = (DbConnection?)Transaction.Connection;
            cmd.Transaction = (DbTransaction?)Transaction;
            cmd.CommandType = CommandType.Text;
            try
            {
              LoadParameters(command, cmd);
              cmd.ExecuteNonQuery();
            }
            catch
            {
              cmd.Parameters.Clear();
              LoadParameters(command, cmd, true);
              cmd.ExecuteNonQuery();
            }

            if (!command.OmitCommandQueue)
              WriteCommandToQueue(cmd);
          }

        return true;
      }
      catch (Exception e)
      {
        if (command.IgnoreError) return true;
        lastException       = e;
        command.CausedError = true;
        if(silent) 
          throw new Exception("Fehler beim Ausführen der SQL-Anweisung", e);
        ErrorHandler.WriteError(e);
        MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Warnung);
        return false;
      }
    }

    /// <summary>
    /// The query is the table's select, condition and order joined by spaces. DBNull and errors
    /// both give null, so callers must check LastException to tell them apart.
    /// </summary>
    public object? ExecuteScalar(TableDescription table)
    {
      var sel = table.SqlSelect + "  " + table.SqlCondition + " " + table.SqlOrder;
      using (var cmd = (DbCommand)dbConnection.CreateDbCommand(sel))
      {
        LoadSelectParameter(table, cmd);
        try
        {
          cmd.Connection  = (DbConnection?)Transaction.Connection;
          cmd.Transaction = (DbTransaction?)Transaction;

          var val = cmd.ExecuteScalar();
          // Goes to the queue only if the text starts with an editing keyword, so plain SELECTs
          // are never queued.
          WriteCommandToQueue(cmd);
          if (val == DBNull.Value)
            return null;

          return val;
        }
        catch (Exception e)
        {
          lastException = e;
          ErrorHandler.WriteError(e);
          MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Warnung);
        }

        return null;
      }
    }

    public object? ExecuteScalar(string sql)
    {
      using (var cmd = (DbCommand)dbConnection.CreateDbCommand(sql))
      {
        try
        {
          cmd.Connection  = (DbConnection?)Transaction.Connection;
          cmd.Transaction = (DbTransaction?)Transaction;

          var val = cmd.ExecuteScalar();
          WriteCommandToQueue(cmd);
          if (val == DBNull.Value)
            return null;

          return val;
        }
        catch (Exception e)
        {
          lastException = e;
          ErrorHandler.WriteError(e);
          MhErrorLogger.Instance.Add(e, MhLogEntry.MessageStatus.Warnung);
        }

        return null;
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~DataTransaction()
    {
      Dispose(false);
    }

    /// <summary>
    /// Only explicit disposal does any work, and the finalizer path leaves the transaction alone.
    /// The transaction is ended first, then committed unless rolled back, then disposed. The field
    /// is cleared so a second Dispose skips commit and disposal.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        dbConnection.EndTransaction(this);
        if (Transaction != null)
        {
          if (!RolledBack)
            Commit();
          Transaction.Dispose();
          transaction = null;
        }
      }
    }

    /// <summary>
    /// Any editing command marks updates as pending, even when no queue is being written.
    /// </summary>
    private void WriteCommandToQueue(IDbCommand cmd)
    {
      if (!IsEditingCommand(cmd.CommandText))
        return;
      updatesPending = true;
      if (WriteCommandQueue)
        CommandQueue.Commmands.Add(new DataCommand(cmd));
    }

    /// <summary>
    /// Returns the main table followed by its sub-tables, ordered by the column where each one's
    /// fields start in the reader. The main table sits at key -1 so it always comes first. For
    /// example, sub-tables starting at columns 5 and 2 give [main, sub at 2, sub at 5]. Two
    /// sub-tables with the same index make SortedList.Add throw.
    /// </summary>
    private TableDescription[]? PrepareSubTables(TableDescription table, IDataReader reader)
    {
      var subTables = new SortedList<int, TableDescription> { { -1, table } };
      foreach (var st in table.SubTables)
      {
        // An unset index is resolved once by matching FirstFieldName against the upper-cased
        // column names. The result is stored on the description and reused on later reads.
        if (st.Value.FirstFieldIndex == 0 && !IsNullOrEmpty(st.Value.FirstFieldName))
          for (int i = 0; i < reader.FieldCount; i++)
            if (st.Value.FirstFieldName.Equals(reader.GetName(i).ToUpper()))
            {
              st.Value.FirstFieldIndex = i;
              break;
            }

        subTables.Add(st.Value.FirstFieldIndex, st.Value);
      }

      return subTables.Values.ToArray();
    }

    /// <summary>
    /// Case-insensitive prefix test after trimming. Null or empty text and anything else, such as
    /// SELECT, is not treated as editing.
    /// </summary>
    private static bool IsEditingCommand(string? cmdText)
    {
      var cmd = cmdText?.ToUpper().Trim();
      if (IsNullOrEmpty(cmd)) return false;
      if (cmd.StartsWith("UPDATE")) return true;
      if (cmd.StartsWith("INSERT")) return true;
      if (cmd.StartsWith("DELETE")) return true;
      if (cmd.StartsWith("EXECUTE")) return true;
      return false;
    }

    /// <summary>
    /// Only Date, DateTime and DateTime2 count as dates for the string conversion.
    /// </summary>
    private bool IsDateType(DbType type)
    {
      if (type==DbType.Date) return true;
      if (type==DbType.DateTime) return true;
      if (type==DbType.DateTime2) return true;
      return false;
    }

    /// <summary>
    /// Only values whose text contains "E-" are changed. Anything else, or text that fails to
    /// parse, is returned as it was.
    /// </summary>
    private object? CheckFloatingPoint(object? val)
    {
      if(val==null) return null;

      string sVal = val.ToString();
      if (IsNullOrEmpty(sVal)) return val;

      if (!sVal.Contains("E-"))
        return val;

      // A comma is turned into a dot before parsing with the invariant culture, so "1.5E-05"
      // and "1,5E-05" both become the double 0.000015.
      if (!double.TryParse(sVal.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out var dbl))
        return val;

      return dbl;
    }
  }

  /// <summary>
  /// Carries the requested database file name, plus a flag that event handlers can set to ask for
  /// the change to be retried.
  /// </summary>
  public class ChangeDbFileRequestEventArgs : EventArgs
  {
    public ChangeDbFileRequestEventArgs(string? dbFileName)
    {
      DbFileName = dbFileName;
    }

    public string? DbFileName { get; }

    public bool RetryChange
    {
      get;
      set;
    }
  }
}
