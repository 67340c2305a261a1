/*
 * Stores a record with Plz, Staat, Ort, Gemeindenr, Vorwahl, Ortkennziffer, Bezirk and
 * Lastchangeid in DiOrt, with EOrt wrapping it the same way as the other entity classes here. EOrt
 * creates the data item on first use of Ditem. It passes every property write through SetPropValue
 * and keeps the returned value. It reads database rows column by column in LoadProperty. No
 * derived values or extra validation are added.
 */
using System.Text;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
  public class DiOrt : DiId
  {
    [DbProperty]
    public string Plz { get; set; }

    [DbProperty]
    public string Staat { get; set; }

    [DbProperty]
    public string Ort { get; set; }

    [DbProperty]
    public int? Gemeindenr { get; set; }

    [DbProperty]
    public int? Lastchangeid { get; set; }

    [DbProperty]
    public string Vorwahl { get; set; }

    [DbProperty]
    public int? Ortkennziffer { get; set; }

    [DbProperty]
    public string Bezirk { get; set; }

  } //  DiOrt

  public class EOrt : RecordId
  {
    private DiOrt ditem;

    public DiOrt Ditem
    {
      // Lazy creation means the constructor below already works with a fresh DiOrt. If
      // CreateDataItem returned another type, the as cast would leave Ditem null.
      get { return ditem ?? (ditem = CreateDataItem() as DiOrt); }
    }

    protected override DiBase CreateDataItem()
    {
      return new DiOrt();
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
    /// Plz, Staat and Ort are cleared directly on the data item, bypassing SetPropValue. The
    /// remaining fields keep their type defaults, which for the nullable ones is null anyway.
    /// </summary>
    public EOrt() : base()
    {
      Ditem.Plz = null;
      Ditem.Staat = null;
      Ditem.Ort = null;
    }

    public string Plz
    {
      get { return Ditem.Plz; }
      set { Ditem.Plz = SetPropValue(nameof(Plz), Ditem.Plz,value, true); }
    }

    public string Staat
    {
      get { return Ditem.Staat; }
      set { Ditem.Staat = SetPropValue(nameof(Staat), Ditem.Staat,value, true); }
    }

    public string Ort
    {
      get { return Ditem.Ort; }
      set { Ditem.Ort = SetPropValue(nameof(Ort), Ditem.Ort,value, true); }
    }

    public int? Gemeindenr
    {
      get { return Ditem.Gemeindenr; }
      set { Ditem.Gemeindenr = SetPropValue(nameof(Gemeindenr), Ditem.Gemeindenr,value, true); }
    }

    public int? Lastchangeid
    {
      get { return Ditem.Lastchangeid; }
      set { Ditem.Lastchangeid = SetPropValue(nameof(Lastchangeid), Ditem.Lastchangeid,value, true); }
    }

    public string Vorwahl
    {
      get { return Ditem.Vorwahl; }
      set { Ditem.Vorwahl = SetPropValue(nameof(Vorwahl), Ditem.Vorwahl,value, true); }
    }

    public int? Ortkennziffer
    {
      get { return Ditem.Ortkennziffer; }
      set { Ditem.Ortkennziffer = SetPropValue(nameof(Ortkennziffer), Ditem.Ortkennziffer,value, true); }
    }

    public string Bezirk
    {
      get { return Ditem.Bezirk; }
      set { Ditem.Bezirk = SetPropValue(nameof(Bezirk), Ditem.Bezirk,value, true); }
    }

    /// <summary>
    /// Matches the name from CheckPrefix against upper-case column names and converts DBNull to
    /// null. GEMEINDENR, LASTCHANGEID and ORTKENNZIFFER are read with GetInt32, so those columns
    /// must deliver a 32-bit integer. Returns true when the column is consumed, otherwise the base
    /// decides.
    /// </summary>
    public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
    {
      switch (CheckPrefix(propName))
      {
        case "PLZ":
          Ditem.Plz = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "STAAT":
          Ditem.Staat = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "ORT":
          Ditem.Ort = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "GEMEINDENR":
          Ditem.Gemeindenr = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
          return true;
        case "LASTCHANGEID":
          Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
          return true;
        case "VORWAHL":
          Ditem.Vorwahl = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "ORTKENNZIFFER":
          Ditem.Ortkennziffer = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
          return true;
        case "BEZIRK":
          Ditem.Bezirk = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        default:
          return base.LoadProperty(reader, propName, index);
      }
    }
  }// EOrt
}
