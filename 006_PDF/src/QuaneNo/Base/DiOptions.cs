/*
 * Stores a named option as a Name/Wert string pair. DiOptions holds the two DbProperty values, and
 * EOptions wraps a lazily created DiOptions, routing property writes through SetPropValue and
 * filling the item from a data reader in LoadProperty.
 */
using System.Text;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
  public class DiOptions : DiId
  {

    [DbProperty]
    public string Name { get; set; }

    [DbProperty]
    public string Wert { get; set; }

  } //  DiOptions

  public class EOptions : RecordId
  {
    private DiOptions ditem;

    public DiOptions Ditem
    {
      get { return ditem ?? (ditem = CreateDataItem() as DiOptions); }
    }

    protected override DiBase CreateDataItem()
    {
      return new DiOptions();
    }

    public override T GetData<T>()
    {
      return Ditem as T;
    }

    protected override int? IdGetter()
    {
      return Ditem.Id;
    }

    protected override void IdSetter(int? value)
    {
      Ditem.Id = value;
    }

    /// <summary>
    /// Name is reset directly on the data item, so SetPropValue is not involved.
    /// </summary>
    public EOptions() : base()
    {
      Ditem.Name = null;
    }

    public string Name
    {
      get { return Ditem.Name; }
      set { Ditem.Name = SetPropValue(nameof(Name), Ditem.Name, value, true); }
    }

    public string Wert
    {
      get { return Ditem.Wert; }
      set { Ditem.Wert = SetPropValue(nameof(Wert), Ditem.Wert, value, true); }
    }

    /// <summary>
    /// Only NAME and WERT are read here, with DBNull becoming null. Every other column is left to
    /// the base.
    /// </summary>
    public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
    {
      switch (CheckPrefix(propName))
      {
        case "NAME":
          Ditem.Name = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "WERT":
          Ditem.Wert = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        default:
          return base.LoadProperty(reader, propName, index);
      }
    }
  }// EOptions
}
