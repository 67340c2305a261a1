/*
 * Declares the untyped side of a record list: an IList bound to a table and a database module that
 * loads and posts its records, finds and filters them by property values, and raises change, load
 * and post events.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MeldaVex.DBConnection
  {
  /// <summary>
  /// The untyped face of RecordList&lt;T&gt;.
  /// </summary>
  public interface IRecordList : IList
    {
    TableDescription Table { get; set; }
    IDbConnectionModul DbConn { get; set; }
    bool EventsEnabled { get; set; }
    IRecBase GetNewItem();
    /// <summary>
    /// ignoreErrors defaults to false; the overload without arguments takes no transaction.
    /// </summary>
    bool Post(IDataTransaction transaction, bool ignoreErrors = false);
    bool Post();
    bool Load();
    bool Load(IDataTransaction trans);
    void RemoveItem(IRecBase item);
    void DeleteItem(IRecBase item);
    IRecBase FindItem(IRecBase item);
    /// <summary>
    /// Locate returns a single IRecBase and Filter an IRecordList; both match on a property value.
    /// </summary>
    IRecBase Locate(string propName, object propValue);
    IRecBase Locate(List<string> props, object propValue);
    IRecBase LocateStr(string propName, string propValue);
    IRecordList Filter(string propName, object propValue);
    IRecordList Filter(string propName, string compOp, object propValue);
    IRecordList Filter(List<string> props, object propValue);
    IRecordList Clone();
    event EventHandler<ChangedEventArgs<IRecBase>> OnRecordChanged;
    void DoOnRecordChanged(IRecBase record, string propName, object propValue);
    event EventHandler<ChangedEventArgs<IRecBase>> OnTriggeredPropertyChanged;
    void DoOnTriggeredPropertyChanged(IRecBase recordBase, string propName, object propValue);
    event BeforeLoadEventHandler OnBeforeLoad;
    void DoBeforeLoad(IRecordList recList, IDataTransaction trans);
    /// <summary>
    /// Its handler type, PostChangesEventHandler, returns a bool that tells whether the record was
    /// posted.
    /// </summary>
    event PostChangesEventHandler PostChanges;
    }
  }
