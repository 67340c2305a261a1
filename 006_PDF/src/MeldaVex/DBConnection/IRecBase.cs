/*
 * Declares a change-tracked record: its table, master, owner and sub-records, its update state,
 * value access by property name, copying and merging, and hooks run before and after posting in a
 * transaction.
 */
using System.Collections.Generic;
using System.Data;
using LorleVel;

namespace MeldaVex.DBConnection
  {
  /// <summary>
  /// One database record with change tracking, as RecordBase implements it.
  /// </summary>
  public interface IRecBase : IRec
    {
    event GetObjectEventHandler OnGetExternalObject;
    TableDescription Table { get; set; }
    object AuxilaryData { get; set; }
    IRecBase MasterRecord { get; set; }
    IRecBase OwnerRecord { get; set; }
    Dictionary<string, IRecBase> SubRecords { get; }
    /// <summary>
    /// DsTable.GetChangeSql switches on this state: Inserted, Updated and Deleted each give one
    /// statement, and any other state gives none.
    /// </summary>
    RecordBase.UpdateStates UpdateState { get; set; }
    IRecordList RecordList { get; set; }
    List<string> ChangedRecords { get; }
    bool IsSelected { get; set; }
    T GetData<T>() where T : DiBase;
    void Cancel();
    bool DoBeforePost(IWorkingDataTransaction trans);
    bool DoAfterPost(IWorkingDataTransaction trans);
    void LoadFromReader(IDataReader reader, TableDescription[] array);
    bool Refresh(IDataTransaction trans);
    void LoadProperties();
    /// <summary>
    /// EVwLeistung's override returns true for a column it reads itself and hands any other name to
    /// its base class.
    /// </summary>
    bool LoadProperty(IDataReader reader, string propName, int index);
    object GetValue(string paramName);
    bool UpdateSubValue<T>(string paramName, List<string> subtables, T value);
    string HandleEntityError(string constraint, System.Exception exception);
    object GetValue(List<string> properties);
    void SetValue(string paramName, object value);
    void CopyFrom(IRecBase rec);
    void CopyValues(IRecBase rec);
    void CopyValues(IRecBase rec, IList<string> excludedProperties);
    void Merge(IRecBase source);
    /// <summary>
    /// GetKeyId returns a plain int, whereas IDiID.Id is int?.
    /// </summary>
    int GetKeyId();
    void EnableChanging();
    void DisableChanging();
    void LoadFromRecord(RecordBase chainedRec);
    bool IsValidValue(object value, string paramName);
    }
  }
