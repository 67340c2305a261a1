/*
 * Models one price-table row in two layers. DiTarifpreis holds the raw column values, and
 * ETarifpreis wraps one lazily created DiTarifpreis as a RecordId. LoadProperty writes values from
 * a data reader straight into that item, while the public setters on ETarifpreis pass each change
 * through SetPropValue and store its result. InternalCheckValue adds a lower year bound for Datum
 * before deferring to the base checks, and the constructor seeds zero defaults so most amounts
 * start at 0 instead of null.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;
using QuaneNo.Base;

namespace QuaneNo.Base
{
  /// <summary>
  /// All properties are nullable, so a database NULL stays distinct from 0. Einzelzuschlag is the
  /// only float; every other amount is a double.
  /// </summary>
  public class DiTarifpreis : DiId
  {
    [DbProperty]
    public string Tarif
    {
      get;
      set;
    }
    [DbProperty]
    public short? Preisklasse
    {
      get;
      set;
    }
    [DbProperty]
    public DateTime? Datum
    {
      get;
      set;
    }
    [DbProperty]
    public double? Hauptbetrag
    {
      get;
      set;
    }
    [DbProperty]
    public double? Nebenbetrag
    {
      get;
      set;
    }
    [DbProperty]
    public double? Mindestbetrag
    {
      get;
      set;
    }
    [DbProperty]
    public double? Zusatzbetrag
    {
      get;
      set;
    }
    [DbProperty]
    public double? Objektbetrag
    {
      get;
      set;
    }
    [DbProperty]
    public double? Preis1
    {
      get;
      set;
    }
    [DbProperty]
    public double? Preis2
    {
      get;
      set;
    }
    [DbProperty]
    public double? Preis3
    {
      get;
      set;
    }
    [DbProperty]
    public float? Einzelzuschlag
    {
      get;
      set;
    }
    [DbProperty]
    public short? Tariftyp
    {
      get;
      set;
    }
    [DbProperty]
    public short? Grundgeschosse
    {
      get;
      set;
    }
    [DbProperty]
    public short? Sortnr
    {
      get;
      set;
    }
    [DbProperty]
    public string Name
    {
      get;
      set;
    }
    [DbProperty]
    public string Gesetzestext
    {
      get;
      set;
    }
    [DbProperty]
    public string Gesetzeszusatz
    {
      get;
      set;
    }
    [DbProperty]
    public int? Lastchangeid
    {
      get;
      set;
    }
    [DbProperty]
    public double? Preis4
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Keeps no column state of its own: each getter reads Ditem and the id is stored on Ditem as
  /// well, so the record and the object from GetData always show the same values.
  /// </summary>
  public class ETarifpreis : RecordId
  {
    /// <summary>
    /// Backing field for Ditem; it stays null until Ditem is first read.
    /// </summary>
    private DiTarifpreis ditem;

    /// <summary>
    /// Creates the data item on first access through CreateDataItem and caches it. The as-cast
    /// gives null if an override returns something other than a DiTarifpreis, so overrides must
    /// keep returning that type.
    /// </summary>
    public DiTarifpreis Ditem => ditem ?? (ditem = CreateDataItem() as DiTarifpreis);

    protected override DiBase CreateDataItem() => new DiTarifpreis();

    /// <summary>
    /// Returns the cached data item itself; the as-cast yields null when T is not a type the item
    /// can be cast to.
    /// </summary>
    public override T GetData<T>() => this.Ditem as T;

    /// <summary>
    /// The id lives only on the data item, so reading it also forces the item to be created.
    /// </summary>
    protected override int? IdGetter() => this.Ditem.Id;

    protected override void IdSetter(int? value) => this.Ditem.Id = value;

    /// <summary>
    /// Writes the defaults straight into Ditem instead of through the properties, so no default
    /// passes through SetPropValue. For example, a fresh instance reports Hauptbetrag as 0.0 but
    /// Tariftyp as null, because Tariftyp, Grundgeschosse, Name, Gesetzestext, Gesetzeszusatz and
    /// Lastchangeid are not seeded.
    /// </summary>
    public ETarifpreis()
    {
      this.Ditem.Tarif = null;
      this.Ditem.Preisklasse = new short?((short) 0);
      // Datum is explicitly left without a value, so a new price has no date until one is set or
      // loaded.
      this.Ditem.Datum = new DateTime?();
      this.Ditem.Hauptbetrag = new double?(0.0);
      this.Ditem.Nebenbetrag = new double?(0.0);
      this.Ditem.Mindestbetrag = new double?(0.0);
      this.Ditem.Zusatzbetrag = new double?(0.0);
      this.Ditem.Objektbetrag = new double?(0.0);
      this.Ditem.Preis1 = new double?(0.0);
      this.Ditem.Preis2 = new double?(0.0);
      this.Ditem.Preis3 = new double?(0.0);
      // Einzelzuschlag is seeded as a float zero to match its float type, unlike the double
      // amounts around it.
      this.Ditem.Einzelzuschlag = new float?(0.0f);
      this.Ditem.Sortnr = new short?((short) 0);
      this.Ditem.Preis4 = new double?(0.0);
    }

    public string Tarif
    {
      get => this.Ditem.Tarif;
      // Like every setter below, this passes the property name, the current value and the new
      // value to SetPropValue and stores whatever it returns, so the base class decides the final
      // value. Only the constructor and LoadProperty write Ditem without this step.
      set => this.Ditem.Tarif = this.SetPropValue<string>(nameof (Tarif), this.Ditem.Tarif, value, true);
    }

    public short? Preisklasse
    {
      get => this.Ditem.Preisklasse;
      set => this.Ditem.Preisklasse = this.SetPropValue<short?>(nameof (Preisklasse), this.Ditem.Preisklasse, value, true);
    }

    public DateTime? Datum
    {
      get => this.Ditem.Datum;
      set => this.Ditem.Datum = this.SetPropValue<DateTime?>(nameof (Datum), this.Ditem.Datum, value, true);
    }

    public double? Hauptbetrag
    {
      get => this.Ditem.Hauptbetrag;
      set => this.Ditem.Hauptbetrag = this.SetPropValue<double?>(nameof (Hauptbetrag), this.Ditem.Hauptbetrag, value, true);
    }

    public double? Nebenbetrag
    {
      get => this.Ditem.Nebenbetrag;
      set => this.Ditem.Nebenbetrag = this.SetPropValue<double?>(nameof (Nebenbetrag), this.Ditem.Nebenbetrag, value, true);
    }

    public double? Mindestbetrag
    {
      get => this.Ditem.Mindestbetrag;
      set => this.Ditem.Mindestbetrag = this.SetPropValue<double?>(nameof (Mindestbetrag), this.Ditem.Mindestbetrag, value, true);
    }

    public double? Zusatzbetrag
    {
      get => this.Ditem.Zusatzbetrag;
      set => this.Ditem.Zusatzbetrag = this.SetPropValue<double?>(nameof (Zusatzbetrag), this.Ditem.Zusatzbetrag, value, true);
    }

    public double? Objektbetrag
    {
      get => this.Ditem.Objektbetrag;
      set => this.Ditem.Objektbetrag = this.SetPropValue<double?>(nameof (Objektbetrag), this.Ditem.Objektbetrag, value, true);
    }

    public double? Preis1
    {
      get => this.Ditem.Preis1;
      set => this.Ditem.Preis1 = this.SetPropValue<double?>(nameof (Preis1), this.Ditem.Preis1, value, true);
    }

    public double? Preis2
    {
      get => this.Ditem.Preis2;
      set => this.Ditem.Preis2 = this.SetPropValue<double?>(nameof (Preis2), this.Ditem.Preis2, value, true);
    }

    public double? Preis3
    {
      get => this.Ditem.Preis3;
      set => this.Ditem.Preis3 = this.SetPropValue<double?>(nameof (Preis3), this.Ditem.Preis3, value, true);
    }

    public float? Einzelzuschlag
    {
      get => this.Ditem.Einzelzuschlag;
      set => this.Ditem.Einzelzuschlag = this.SetPropValue<float?>(nameof (Einzelzuschlag), this.Ditem.Einzelzuschlag, value, true);
    }

    public short? Tariftyp
    {
      get => this.Ditem.Tariftyp;
      set => this.Ditem.Tariftyp = this.SetPropValue<short?>(nameof (Tariftyp), this.Ditem.Tariftyp, value, true);
    }

    public short? Grundgeschosse
    {
      get => this.Ditem.Grundgeschosse;
      set => this.Ditem.Grundgeschosse = this.SetPropValue<short?>(nameof (Grundgeschosse), this.Ditem.Grundgeschosse, value, true);
    }

    public short? Sortnr
    {
      get => this.Ditem.Sortnr;
      set => this.Ditem.Sortnr = this.SetPropValue<short?>(nameof (Sortnr), this.Ditem.Sortnr, value, true);
    }

    public string Name
    {
      get => this.Ditem.Name;
      set => this.Ditem.Name = this.SetPropValue<string>(nameof (Name), this.Ditem.Name, value, true);
    }

    public string Gesetzestext
    {
      get => this.Ditem.Gesetzestext;
      set => this.Ditem.Gesetzestext = this.SetPropValue<string>(nameof (Gesetzestext), this.Ditem.Gesetzestext, value, true);
    }

    public string Gesetzeszusatz
    {
      get => this.Ditem.Gesetzeszusatz;
      set => this.Ditem.Gesetzeszusatz = this.SetPropValue<string>(nameof (Gesetzeszusatz), this.Ditem.Gesetzeszusatz, value, true);
    }

    /// <summary>
    /// Not seeded by the constructor, so it stays null until it is set here or loaded.
    /// </summary>
    public int? Lastchangeid
    {
      get => this.Ditem.Lastchangeid;
      set => this.Ditem.Lastchangeid = this.SetPropValue<int?>(nameof (Lastchangeid), this.Ditem.Lastchangeid, value, true);
    }

    /// <summary>
    /// Preis4 is seeded to 0.0 in the constructor like Preis1 to Preis3, even though it is declared
    /// last.
    /// </summary>
    public double? Preis4
    {
      get => this.Ditem.Preis4;
      set => this.Ditem.Preis4 = this.SetPropValue<double?>(nameof (Preis4), this.Ditem.Preis4, value, true);
    }

    /// <summary>
    /// Returns true when the column was handled here. It fills Ditem directly from the reader,
    /// without SetPropValue or InternalCheckValue, so loaded values, including a Datum before 1940,
    /// are stored as they come.
    /// </summary>
    public override bool LoadProperty(IDataReader reader, string propName, int index)
    {
      // The case labels are uppercase column names; a name that matches none of them falls through
      // to base.LoadProperty.
      switch (this.CheckPrefix(propName))
      {
        case "TARIF":
          // Each case checks IsDBNull first, so a NULL column becomes null in Ditem instead of
          // making the typed getter fail.
          this.Ditem.Tarif = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
          return true;
        case "PREISKLASSE":
          this.Ditem.Preisklasse = reader.IsDBNull(index) ? new short?() : new short?(reader.GetInt16(index));
          return true;
        case "DATUM":
          this.Ditem.Datum = reader.IsDBNull(index) ? new DateTime?() : new DateTime?(reader.GetDateTime(index));
          return true;
        case "HAUPTBETRAG":
          this.Ditem.Hauptbetrag = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "NEBENBETRAG":
          this.Ditem.Nebenbetrag = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "MINDESTBETRAG":
          this.Ditem.Mindestbetrag = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "ZUSATZBETRAG":
          this.Ditem.Zusatzbetrag = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "OBJEKTBETRAG":
          this.Ditem.Objektbetrag = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "PREIS1":
          this.Ditem.Preis1 = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "PREIS2":
          this.Ditem.Preis2 = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "PREIS3":
          this.Ditem.Preis3 = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        case "EINZELZUSCHLAG":
          // Read with GetFloat to match the float property; the other amounts use GetDouble.
          this.Ditem.Einzelzuschlag = reader.IsDBNull(index) ? new float?() : new float?(reader.GetFloat(index));
          return true;
        case "TARIFTYP":
          this.Ditem.Tariftyp = reader.IsDBNull(index) ? new short?() : new short?(reader.GetInt16(index));
          return true;
        case "GRUNDGESCHOSSE":
          this.Ditem.Grundgeschosse = reader.IsDBNull(index) ? new short?() : new short?(reader.GetInt16(index));
          return true;
        case "SORTNR":
          this.Ditem.Sortnr = reader.IsDBNull(index) ? new short?() : new short?(reader.GetInt16(index));
          return true;
        case "NAME":
          this.Ditem.Name = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
          return true;
        case "GESETZESTEXT":
          this.Ditem.Gesetzestext = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
          return true;
        case "GESETZESZUSATZ":
          this.Ditem.Gesetzeszusatz = reader.IsDBNull(index) ? (string) null : reader.GetString(index);
          return true;
        case "LASTCHANGEID":
          this.Ditem.Lastchangeid = reader.IsDBNull(index) ? new int?() : new int?(reader.GetInt32(index));
          return true;
        case "PREIS4":
          this.Ditem.Preis4 = reader.IsDBNull(index) ? new double?() : new double?(reader.GetDouble(index));
          return true;
        // Unknown names, such as the id column handled by the base record, are left to RecordId.
        default:
          return base.LoadProperty(reader, propName, index);
      }
    }

    /// <summary>
    /// Returns true when the value is acceptable for the named property; any exception raised while
    /// checking makes it return false instead of throwing.
    /// </summary>
    protected override bool InternalCheckValue(object value, string paramName)
    {
      try
      {
        // A null value always passes, so clearing any property, including Datum, is never rejected
        // here.
        if (value == null)
          return true;
        // The comparison is case-insensitive through ToUpper, so "Datum" and "datum" both reach
        // the year check.
        if (paramName.ToUpper() == "DATUM")
        {
          // Accepts only years from 1940 on. A DateTime of 1939-12-31 gives false and 1940-01-01
          // gives true; a string is converted first, so "1945-05-08" passes.
          if (Convert.ToDateTime(value).Year >= 1940)
            return true;
          return false;
        }
        return base.InternalCheckValue(value, paramName);
      }
      catch (Exception)
      {
        // A value Convert.ToDateTime cannot turn into a date, such as "abc", or a null paramName
        // ends up here and is rejected rather than thrown to the caller.
        return false;
      }
    }
  }
}
