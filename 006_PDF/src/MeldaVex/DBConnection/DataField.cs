/*
 * Holds the columns of a row as a list of name/value pairs instead of typed properties, so a
 * record works for any query shape. LoadProperty adds one pair per column, and GetValue and
 * GetValueIC search that list by name instead of using reflection. GetKey and GetName both return
 * the first column's value, or null when nothing has been loaded.
 */
using System;
using System.Data;
using System.Linq;
using LorleVel;
using System.Collections.Generic;

namespace MeldaVex.DBConnection
  {
  [Serializable]
  public class DataField
    {
    public string Name { get; set; }
    public object Value { get; set; }
    }

  [Serializable]
  public class RecordFields : RecordBase, ISelectable, IDataBoundItem
    {
    public RecordFields()
      {
      Fields = new List<DataField>();
      }

    public List<DataField> Fields { get; }

    public override object GetValue(string paramName)
      {
      return GetValueIC(paramName);
      }

    public object GetKey()
      {
      return Fields.Count == 0 ? null : Fields[0].Value;
      }

    public object GetName()
      {
      return Fields.Count == 0 ? null : Fields[0].Value;
      }

    public override object GetValueIC(string paramName)
      {
      // Matching ignores case, so "name" finds a field stored as "NAME"; if a name repeats, the
      // first loaded field wins.
      var data = Fields.Where(field => field.Name.Equals(paramName, StringComparison.InvariantCultureIgnoreCase));
      var dataFields = data as IList<DataField> ?? data.ToList();
      if (dataFields.Any())
        return dataFields.First().Value;
      return null;
      }

    public override bool LoadProperty(IDataReader reader, string propName, int index)
      {
      var df = new DataField {Name = propName, Value = reader.IsDBNull(index) ? null : reader.GetValue(index)};
      // Keeps only the segment after the first dot: "T.NAME" becomes "NAME", and "A.B.C" becomes
      // "B".
      if(df.Name.Contains("."))
        df.Name = df.Name.Split('.')[1];
      Fields.Add(df);
      return base.LoadProperty(reader, propName, index);
      }
    }
  }
