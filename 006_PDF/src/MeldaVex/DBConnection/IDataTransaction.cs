/*
 * Declares one database transaction: filling record lists, refreshing and posting records, running
 * statements and scalar queries, and ending with Commit or Rollback.
 */
using System;

namespace MeldaVex.DBConnection
{
  /// <summary>
  /// One database transaction: loading, posting and executing statements.
  /// </summary>
  public interface IDataTransaction : IDisposable
  {
    int TransId { get; }
    bool UpdatesPending { get; }
    DbErrorHandler ErrorHandler { get; }
    DataCommandQueue CommandQueue { get; }
    /// <summary>
    /// DisableQueuing returns a bool, the same type EnableQueuing takes as oldState, so the
    /// returned value can be handed back to restore the earlier state.
    /// </summary>
    bool DisableQueuing();
    void EnableQueuing(bool oldState = true);
    bool Commit();
    void Rollback();
    bool Fill<T>(TableDescription table, RecordList<T> list) where T : IRecBase;
    bool Fill<T>(TableDescription table, RecordList<T> list, Action<T> doOnLoad) where T : IRecBase;
    bool Refresh(IRecBase record);
    bool PostUpdates(IRecBase record);
    bool PostUpdates(TableDescription tableDescription, IRecBase record);
    bool ExecuteCommand(SqlCommandQueue queue);
    bool ExecuteCommand(SqlCommand command, bool silent = false);
    object ExecuteScalar(TableDescription table);
    object ExecuteScalar(string sql);
  }
}
