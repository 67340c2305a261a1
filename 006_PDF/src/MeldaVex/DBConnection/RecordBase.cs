/*
 * Base record for rows read from a data reader: it tracks an update state and the names of changed
 * properties, reads and writes properties by name through reflection, and can hold sub-records
 * built from joined columns. LoadFromReader feeds each column to the overridable LoadProperty,
 * creating and registering sub-records as it goes, then resets the state to None. Setters that go
 * through SetPropValue call Changed, which marks the record Updated, records the property name and
 * notifies the owning RecordList. Setting the state pushes non-None states up to the master record
 * and None down to all sub-records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using BraneRa;
using LorleVel;

namespace MeldaVex.DBConnection
  {
  [Serializable]
  public class RecordBase : IRecBase
    {
    #region "Private variables"

    /// <summary>
    /// When true, Changed still accepts values but leaves the state, the changed names and the
    /// RecordList untouched.
    /// </summary>
    [NonSerialized] private bool disabled;
    private UpdateStates updateState;
    /// <summary>
    /// Stays null until the first RegisterSubRecord call, so readers of SubRecords must allow for
    /// null.
    /// </summary>
    private Dictionary<string, IRecBase> subRecords;
    /// <summary>
    /// Not serialized, so it is null after deserialization; the ChangedRecords property recreates
    /// it on first use.
    /// </summary>
    [NonSerialized] private List<string> changedRecords;

    #endregion

    #region "Startup"

    public RecordBase()
      {
      changedRecords = new List<string>();
      // A record built with new counts as Inserted; NewInstance and LoadFromReader switch it to
      // None.
      UpdateState = UpdateStates.Inserted;
      disabled = false;
      }

    #endregion

    #region "State-Enum"

    /// <summary>
    /// Values combine as bits: UpdateOrInsert is 1 | 2 = 3.
    /// </summary>
    public enum UpdateStates
      {
      None,
      Inserted = 1,
      Updated = 2,
      UpdateOrInsert = Inserted | Updated,
      Deleted = 4
      }

    #endregion

    public event GetObjectEventHandler OnGetExternalObject;

    #region "Description of structure"

    [XmlIgnore]
    [Browsable(false)]
    public TableDescription Table { get; set; }

    #endregion

    #region "Properties"

    [XmlIgnore]
    [Browsable(false)]
    public object AuxilaryData { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public IRecBase MasterRecord { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public IRecBase OwnerRecord { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public Dictionary<string, IRecBase> SubRecords
      {
      get { return subRecords; }
      }

    [XmlIgnore]
    public UpdateStates UpdateState
      {
      get { return updateState; }
      set
        {
        // Propagation runs only on an actual change, but the field is written in every case.
        if (updateState != value)
          {
          // A master that is still None takes the child's state, so editing a sub-record marks its
          // master dirty; a master that already has a state keeps it.
          if (value != UpdateStates.None && MasterRecord != null &&
              MasterRecord.UpdateState == UpdateStates.None)
            MasterRecord.UpdateState = value;
          if (value == UpdateStates.None && SubRecords != null) // Also all subrecords are changed status
            foreach (var subrecord in SubRecords)
              subrecord.Value.UpdateState = value;
          }
        updateState = value;
        }
      }

    [XmlIgnore]
    public IRecordList RecordList { get; set; }

    [XmlIgnore] public List<string> ChangedRecords => changedRecords ?? (changedRecords = new List<string>());

    #endregion

    /// <summary>
    /// Accepts only strings holding a member name or a number, such as "Updated" or "2"; any other
    /// input, parse failure or rejected value ends up as None because the exception is swallowed.
    /// </summary>
    public static UpdateStates ConvertObjectToUpdateStates(object value)
      {
      try
        {
        var temp = value as string;
        if (temp != null)
          {
          var tempResult = (UpdateStates) Enum.Parse(typeof(UpdateStates), (string)value);
          if ((!Enum.IsDefined(typeof(UpdateStates), tempResult)) && !tempResult.ToString().Contains(","))
            {
            throw new InvalidOperationException(
              $"{value} is not an underlying value of the YourEnum enumeration.");
            }
          return tempResult;
          }
        }
      catch (Exception) { }

      return UpdateStates.None;
      }

    public bool IsSelected
      {
      get { return GetIsSelected(); }
      set { SetIsSelected(value); }
      }

    public virtual T GetData<T>() where T : DiBase
      {
      return default(T);
      }

    protected virtual DiBase CreateDataItem()
      {
      return new DiBase();
      }

    #region "Methoden"

    public void Cancel()
      {
      // Writes the field directly, so neither the master nor the sub-records are touched.
      updateState = UpdateStates.None;
      ChangedRecords.Clear();
      }

    public virtual bool DoBeforePost(IWorkingDataTransaction trans)
      {
      return true;
      }

    public virtual bool DoAfterPost(IWorkingDataTransaction trans)
      {
      return true;
      }

    public void LoadFromReader(IDataReader reader, TableDescription[] array)
      {
      // Reset first so that None cascades to existing sub-records before columns are loaded.
      UpdateState = UpdateStates.None;

      // Without sub-tables every column goes to this record, with its name upper-cased and its
      // column index.
      if (Table.SubTables == null)
        {
        for (var j = 0; j < reader.FieldCount; j++)
          LoadProperty(reader, reader.GetName(j).ToUpper(), j);
        }
      else if (array != null)
        {
        // array[1] is the first sub-table description; this needs at least two entries whenever
        // SubTables is set and array is given. If array is null in that case, no column is loaded.
        var i = 1;
        var sub = array[i];
        IRecBase sub1 = this;
        for (var j = 0; j < reader.FieldCount; j++)
          {
          // Reaching a sub-table's first column starts a new sub-record; with starts at 5 and 9,
          // columns 0–4 go to this record, 5–8 to the first sub-record and 9 onward to the second.
          // A DB null in that first column means there is no joined row, so its columns are
          // skipped until the next start.
          if (sub != null && j == sub.FirstFieldIndex)
            {
            sub1 = reader.IsDBNull(j) ? null : CreateInstance(sub);
            // After the last description, sub stays on it and its start index is already past, so
            // later columns keep going to the last sub-record.
            if (i < array.Length - 1)
              sub = array[++i];
            }
          if (sub1 != null)
            sub1.LoadProperty(reader, reader.GetName(j).ToUpper(), j);
          }
        }
      AfterLoadedProperties(reader);
      // Setters called while loading may have marked the record Updated or listed names; this
      // clears both so a freshly loaded record reads as unchanged.
      UpdateState = UpdateStates.None;
      ChangedRecords.Clear();
      }

    public virtual bool Refresh(IDataTransaction trans)
      {
      // Returns false without a transaction; otherwise the transaction decides how the record is
      // reloaded.
      return trans != null && trans.Refresh(this);
      }

    public void LoadProperties()
      {
      // Runs the after-load hook with no reader, for records filled some other way.
      AfterLoadedProperties(null);
      }

    public virtual bool LoadProperty(IDataReader reader, string propName, int index)
      {
      return false;
      }

    public virtual object GetValue(string paramName)
      {
      var pi = GetPropertyInfo(paramName);
      return InternalGetValue(paramName, pi);
      }

    public virtual object GetValueIC(string paramName)
      {
      try
        {
        // A dotted name such as "CUSTOMER.NAME" is resolved step by step through GetPropertyValue.
        if (paramName.Contains("."))
          {
          var lStr = paramName.Split('.').ToList();
          return GetPropertyValue(this, lStr);
          }

        var pi = GetPropertyInfo(paramName);
        return InternalGetValue(paramName, pi);
        }
      catch (Exception ex)
        {
        // Any failure is logged and reported as null, so callers cannot tell a failed lookup from
        // a null value.
        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
        return null;
        }
      }

    public object GetValidValue(string paramName)
      {
      var val = GetValueIC(paramName);
      return IsValidValue(val, paramName) ? val : null;
      }

    /// <summary>
    /// subtables starts with the current level: for ["ORDER","CUSTOMER"], "ORDER" is dropped and
    /// "CUSTOMER" is resolved on this record, first as a property and then as a sub-record key
    /// (upper-cased and trimmed). When the list has one entry or less, or the next level is not
    /// found, the value is set on this record.
    /// </summary>
    public bool UpdateSubValue<T>(string paramName, List<string> subtables, T value)
      {
      var subTabs = new List<string>(subtables);
      if (subTabs.Count > 1)
        {
        subTabs.RemoveAt(0);
        var rec = GetPropertyInfo(subTabs[0])?.GetValue(this) as RecordBase;
        if (rec != null)
          return rec.UpdateSubValue(paramName, subTabs, value);
        if (SubRecords != null && (subTabs.Any()) && SubRecords.TryGetValue(subTabs[0].ToUpper().Trim(), out var subRecord))
          return subRecord.UpdateSubValue(paramName, subTabs, value);
        }
      return SetValueIC(value, paramName);
      }

    public virtual string HandleEntityError(string constraint, Exception exception)
      {
      return exception.Message;
      }

    public virtual bool SetValueIC<T>(T value, string paramName)
      {
      var pi = GetPropertyInfo(paramName);
      if (pi != null)
        {
        // An empty string sent to a string or nullable property clears it to null, returning true
        // without listing a change, but only if it currently holds a value; otherwise it falls
        // through to the conversion below.
        if (typeof(T) == typeof(string))
          {
          var strValue = value?.ToString();
          if (pi.PropertyType.FullName != null && "".Equals(strValue))
            {
            if (pi.PropertyType.FullName.Equals(typeof(string).FullName) ||
                 Nullable.GetUnderlyingType(pi.PropertyType) != null)
              {
              if (GetValueIC(paramName) != null)
                {
                InternalSetValue(paramName, pi, null);
                return true;
                }
              }
            } 
          }

        // Conversion targets the underlying type, so int? is handled as int.
        var propType = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
        var cult = CultureInfo.CurrentCulture;
        object props;
        try
          {
          // For float, double, int and short an empty string becomes null; other types go through
          // Convert.ChangeType in the current culture and are retried once in the invariant
          // culture.
          if (value == null || value is DBNull)
            props = null;
          else if (propType == typeof(float))
            props = !object.Equals(value, "") ? value.ConvertObjectToFloat() : (float?) null;
          else if (propType == typeof(double))
            props = !object.Equals(value, "") ? value.ConvertObjectToDouble() : (double?) null;
          else if (propType == typeof(int))
            props = !object.Equals(value, "") ? value.ConvertObjectToInt() : (int?) null;
          else if (propType == typeof(short))
            props = !object.Equals(value, "") ? value.ConvertObjectToShort() : (short?) null;
          else if (propType == typeof(bool))
            props = value.ConvertObjectToBoolean();
          else if (propType == typeof(UpdateStates))
            props = ConvertObjectToUpdateStates(value);
          else
            {
            try
              {
              props = value == null || value is DBNull ? null : Convert.ChangeType(value, propType);
              }
            catch
              {
              Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
              props = value == null || value is DBNull ? null : Convert.ChangeType(value, propType);
              }
            }
          }
        finally
          {
          // Restores the caller's culture even when the retry also throws; that exception then
          // leaves the method.
          Thread.CurrentThread.CurrentCulture = cult;
          }

        InternalSetValue(paramName, pi, props);
        // Lists the property's own name, not paramName, and leaves UpdateState as it is.
        if (!ChangedRecords.Contains(pi.Name))
          ChangedRecords.Add(pi.Name);
        return true;
        }
      // Unknown names go to SetValue, which with no property info does nothing in this base class;
      // false tells the caller nothing was matched.
      SetValue(paramName, value);
      return false;
      }

    public object GetValue(List<string> properties)
      {
      return GetPropertyValue(this, properties);
      }

    public virtual void SetValue(string paramName, object value)
      {
      var pi = GetPropertyInfo(paramName);
      InternalSetValue(paramName, pi, value);
      }

    /// <summary>
    /// Copies every writable property that the source has as a readable property with the same
    /// name, including UpdateState, Table and the record links. Each failing property is skipped
    /// silently.
    /// </summary>
    public void CopyFrom(IRecBase rec)
      {
      var type = GetType();
      foreach (var prop in type.GetProperties())
        {
        try
          {
          var pi = GetType().GetProperty(prop.Name);
          if (pi != null && pi.CanWrite)
            {
            var piThat = rec.GetType().GetProperty(pi.Name);
            if (piThat != null && piThat.CanRead)
              {
              var value = piThat.GetValue(rec, null);
              pi.SetValue(this, value, null);
              }
            }
          }
        catch { }
        }
      }

    public void CopyValues(IRecBase rec)
      {
      var type = GetType();
      foreach (var prop in type.GetProperties())
        {
        var pi = GetType().GetProperty(prop.Name);
        // Unlike CopyFrom, this keeps this record's UpdateState and Table, and an exception from
        // any property stops the copy.
        if (pi != null && pi.CanWrite && prop.Name != nameof(UpdateState) && prop.Name != nameof(Table))
          {
          var piThat = rec.GetType().GetProperty(pi.Name);
          if (piThat != null && piThat.CanRead)
            {
            var value = piThat.GetValue(rec, null);
            pi.SetValue(this, value, null);
            }
          }
        }
      }

    public void CopyValues(IRecBase rec, IList<string> excludedProperties)
      {
      if (rec == null)
        return;
      // A null list falls back to the overload above, which does copy OwnerRecord, MasterRecord
      // and RecordList.
      if (excludedProperties == null)
        {
        CopyValues(rec);
        return;
        }
      // Walks the source's properties, so properties that only this record has are left unchanged.
      var propsThat = rec.GetType().GetProperties();
      foreach (var prop in propsThat)
        {
        var pi = GetType().GetProperty(prop.Name);
        if (pi != null && prop.CanRead && pi.CanWrite && 
            prop.Name != "OwnerRecord" && prop.Name != "MasterRecord" &&
            prop.Name != "RecordList" &&
            prop.Name != "OwnerRecord" && prop.Name != nameof(UpdateState) && prop.Name != nameof(Table) &&
            !excludedProperties.Contains(prop.Name))
          {
          var value = prop.GetValue(rec, null);
          pi.SetValue(this, value, null);
          }
        }
      }

    public void Merge(IRecBase source)
      {
      // Fills only properties that are null here from the source's changed values; values already
      // set win. SetValue skips change tracking.
      foreach (var changedrec in source.ChangedRecords)
        {
        if (GetValue(changedrec) == null)
          SetValue(changedrec, source.GetValue(changedrec));
        }
      }

    public virtual int GetKeyId()
      {
      // Derived records that have a key override this; the base record has none.
      throw new NotSupportedException();
      }

    #endregion

    #region "static creation of objects"

    /// <summary>
    /// T needs a public parameterless constructor; the result starts in state None, not Inserted.
    /// </summary>
    public static T NewInstance<T>(TableDescription tableDescription) where T : IRecBase
      {
      var result = Activator.CreateInstance(typeof(T)) as IRecBase;
      if (result == null)
        return default(T);
      result.Table = tableDescription;
      result.UpdateState = UpdateStates.None;
      return (T) result;
      }

    #endregion

    public void EnableChanging()
      {
      disabled = false;
      }

    public void DisableChanging()
      {
      disabled = true;
      }

    #region "INTERNAL, PRIVATE and PROTECTED"

    /// <summary>
    /// A name that is already registered (a reload, e.g. on refresh) is replaced by the new record.
    /// </summary>
    protected virtual void RegisterSubRecord(string name, IRecBase subRec)
      {
      // Any failure while registering is swallowed, leaving the sub-record possibly unlinked.
      try
        {
        if (subRecords == null)
          subRecords = new Dictionary<string, IRecBase>();
        subRecords[name] = subRec;
        // Links the child back so its later changes can mark this record dirty.
        subRec.MasterRecord = this;
        subRec.UpdateState = UpdateStates.None;
        }
      catch
        {
        }
      }

    private IRecBase CreateInstance(TableDescription nextTable)
      {
      // The record type comes from the description, and the new record is registered under the
      // table's name.
      var result = Activator.CreateInstance(nextTable.RecordType) as IRecBase;
      if (result == null)
        return null;
      result.Table = nextTable;
      RegisterSubRecord(nextTable.Name, result);
      result.UpdateState = UpdateStates.None;
      return result;
      }

    #endregion

    #region Value Setting

    protected virtual bool SetIsSelected(bool value)
      {
      return value;
      }

    protected virtual bool GetIsSelected()
      {
      return false;
      }

    protected object GetExternalObject(string name, int? id)
      {
      // Every subscriber sees the same args, so with several handlers the last value set wins;
      // with no handler the result is null.
      var args = new GetObjectEventArgs(name, id);
      var handler = OnGetExternalObject;
      if (handler == null)
        return null;
      handler(this, args);

      return args.Value;
      }

    protected object GetExternalObject(string name)
      {
      int? id = null;
      var args = new GetObjectEventArgs(name, id);
      var handler = OnGetExternalObject;
      if (handler == null)
        return null;
      handler(this, args);

      return args.Value;
      }

    /// <summary>
    ///   Wird benötigt, wenn man das Recordset mit With/End With selektiert (MS-SQL Server 2005), dann ist das Prefix
    ///   des Feldes das "WITH" Record, somit wird dann nicht der vorhandene Prefix gesetzt.
    /// </summary>
    protected string CheckPrefix(string propName)
      {
      // Prefix matching is case-sensitive: with prefix "ART_", "ART_NAME" becomes "NAME", while
      // "NAME" stays as it is.
      if (string.IsNullOrEmpty(Table?.FieldPrefix))
        return propName;
      if (!propName.StartsWith(Table.FieldPrefix))
        return propName;
      return propName.Substring(Table.FieldPrefix.Length);
      }

    /// <summary>
    /// Derived records return true for properties whose string value should be handed out as a byte
    /// array by InternalGetValue.
    /// </summary>
    protected virtual bool IsBlob(string propName)
      {
      return false;
      }

    public virtual void LoadFromRecord(RecordBase chainedRec)
      {
      }

    protected virtual void AfterLoadedProperties(IDataReader reader)
      {
      }

    /// <summary>
    ///   Überschriebene Property ergänzen, wenn spezielle Anpassungen für den Rückgabe-Wert erfolgen müssen.
    /// </summary>
    protected virtual object InternalGetValue(string paramName, PropertyInfo propertyInfo)
      {
      object result = null;
      // Returns null when no property matches the name.
      if (propertyInfo != null)
        {
        result = propertyInfo.GetValue(this);
        if (IsBlob(paramName))
          return result.ToString().StringToByteArray();
        }
      return result;
      }

    private PropertyInfo GetPropertyInfo(string paramName)
      {
      return GetType().GetPropertyInfo(paramName);
      }

    /// <summary>
    ///   Überschriebene Property ergänzen, wenn spezielle Anpassungen für den gesetzten Wert erfolgen müssen.
    /// </summary>
    protected virtual bool InternalCheckValue(object value, string paramName)
      {
      return true;
      }

    /// <summary>
    /// Always true in the base class; override InternalCheckValue to reject values for
    /// GetValidValue.
    /// </summary>
    public virtual bool IsValidValue(object value, string paramName)
      {
      return InternalCheckValue(value, paramName);
      }

    protected virtual void InternalSetValue(string paramName, PropertyInfo propInfo, object value)
      {
      // A null property info makes this a no-op.
      propInfo?.SetValue(this, value);
      }

    private object GetPropertyValue(object record, List<string> properties)
      {
      if (properties == null)
        return null;
      // A list in the path stands for its first record; an empty list is passed on as it is and
      // resolves to null in the next step.
      var recordList = record as IRecordList;
      if (recordList != null && recordList.Count > 0)
        record = recordList[0];

      if ((record == null) || (properties.Count == 0))
        return null;
      // The last segment goes through GetValueIC on records, so their overrides apply; other
      // objects are read by reflection.
      if (properties.Count == 1)
        {
        var rec = record as IRecBase;
        if (rec != null)
          return rec.GetValueIC(properties[0]);

        var pi = record.GetType().GetPropertyInfo(properties[0]);
        return pi?.GetValue(record);
        }
      else
        {
        var prop = record.GetType().GetPropertyInfo(properties[0]);
        // For ["CUSTOMER","ADDRESS","CITY"] this reads CUSTOMER and recurses with
        // ["ADDRESS","CITY"]; a missing property yields null at the next step.
        return GetPropertyValue(prop?.GetValue(record), properties.GetRange(1, properties.Count - 1));
        }
      }

    #endregion

    #region "SetPropValue"

    protected virtual short? SetPropValue(string propName, short? oldValue, short? newValue, bool changeState = true)
      {
      // All overloads follow one pattern: equal values return the old one without any side effect;
      // otherwise Changed decides, and the returned value is what the caller should store.
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual short SetPropValue(string propName, short oldValue, short newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual int? SetPropValue(string propName, int? oldValue, int? newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual int SetPropValue(string propName, int oldValue, int newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual string SetPropValue(string propName, string oldValue, string newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual float? SetPropValue(string propName, float? oldValue, float? newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual float SetPropValue(string propName, float oldValue, float newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual double SetPropValue(string propName, double oldValue, double newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual double? SetPropValue(string propName, double? oldValue, double? newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual bool SetPropValue(string propName, bool oldValue, bool newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual DateTime? SetPropValue(
      string propName,
      DateTime? oldValue,
      DateTime? newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual DateTime SetPropValue(
      string propName,
      DateTime oldValue,
      DateTime newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue))
        return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual byte[] SetPropValue(string propName, byte[] oldValue, byte[] newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual T SetPropValue<T>(string propName, T oldValue, T newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    protected virtual byte SetPropValue(string propName, byte oldValue, byte newValue, bool changeState = true)
      {
      if (oldValue.IsEqual(newValue)) return oldValue;
      if (Changed(propName, newValue, changeState))
        return newValue;
      return oldValue;
      }

    /// <summary>
    /// Returns true whenever OnRecordChanged accepts, even if changeState is false or changing is
    /// disabled. Only None turns into Updated here, so an Inserted record stays Inserted.
    /// </summary>
    protected bool Changed(string propName, object propValue, bool changeState = true)
      {
      if (OnRecordChanged(propName, propValue))
        {
        if (changeState && !disabled)
          {
          if (UpdateState == UpdateStates.None)
            UpdateState = UpdateStates.Updated;
          if (!ChangedRecords.Contains(propName))
            ChangedRecords.Add(propName);
          RecordList?.DoOnRecordChanged(this, propName, propValue);
          }
        return true;
        }
      return false;
      }

    protected virtual bool OnRecordChanged(string propName, object propValue)
      {
      // Returning false vetoes the change, so SetPropValue keeps the old value.
      return true;
      }

    protected void TriggerPropertyChanged(string propName, object value)
      {
      // Notifies the list without touching the state or the changed names.
      RecordList?.DoOnTriggeredPropertyChanged(this, propName, value);
      }

    #endregion
    }
  }
