/*
 * Adds a nullable integer Id, read from an "ID" column, that serves as the key, the name and the
 * key id. Storage goes through the virtual IdGetter and IdSetter so derived types can redirect it.
 */
using System;
using System.Data;
using LorleVel;

namespace MeldaVex.DBConnection
  {
  [Serializable]
  public class RecordId : RecordBase, ISelectable, IRecId
    {
    private int? id;

    protected virtual int? IdGetter()
      {
      return id;
      }

    protected virtual void IdSetter(int? value)
      {
      id = value;
      }

    #region "Properties"

    public int? Id
      {
      get { return IdGetter(); }
      set
        {
        // Equal values are ignored; other values go through Changed, so they are tracked and can
        // be vetoed.
        if (id.IsEqual(value)) return;
        if (Changed("Id", value, true))
          IdSetter(value);
        }
      }

    #endregion

    public override bool LoadProperty(IDataReader reader, string propName, int index)
      {
      // The prefix is stripped first; loading calls IdSetter directly, so it is not counted as a
      // change.
      var str = CheckPrefix(propName);
      if (str.Equals("ID"))
        {
        IdSetter(reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index));
        return true;
        }
      return base.LoadProperty(reader, str, index);
      }

    public override int GetKeyId()
      {
      // A missing Id maps to -1.
      return Id ?? -1;
      }

    public virtual object GetKey()
      {
      return Id;
      }

    public virtual object GetName()
      {
      return Id;
      }
    }
  }
