/*
 * Stores a record of an object, with addressee name, address, amounts and up to four order lines,
 * as a plain data item plus an entity wrapper. DiObjektabrechnung only carries the
 * DbProperty-marked values. EObjektabrechnung creates it lazily through Ditem and re-exposes each
 * value as a property whose setter passes name, old and new value through SetPropValue.
 * LoadProperty fills the data item column by column from a reader, bypassing those setters. The
 * entity also builds name and address strings, splits a typed house number into numeric and text
 * parts, and sums Betrag and Ust into Brutto.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MeldaVex.DBConnection;
using LorleVel;

namespace QuaneNo.Base
{
  /// <summary>
  /// Plain property bag with no logic. The Id it shares with the other records is inherited, and
  /// all checking and change handling live in EObjektabrechnung.
  /// </summary>
  public class DiObjektabrechnung : DiId
  {
    [DbProperty]
    public string Objekt { get; set; }

    [DbProperty]
    public int? Rechnung { get; set; }

    [DbProperty]
    public double? Betrag { get; set; }

    [DbProperty]
    public double? Ust { get; set; }

    [DbProperty]
    public string Arbeitsgruppe { get; set; }

    [DbProperty]
    public string Anrede { get; set; }

    [DbProperty]
    public string Titel { get; set; }

    [DbProperty]
    public string Vorname { get; set; }

    [DbProperty]
    public string Name1 { get; set; }

    [DbProperty]
    public string Name2 { get; set; }

    [DbProperty]
    public string Name3 { get; set; }

    [DbProperty]
    public string Strasse { get; set; }

    [DbProperty]
    public short? Hnr { get; set; }

    [DbProperty]
    public string Hnrtxt { get; set; }

    [DbProperty]
    public string Plz { get; set; }

    [DbProperty]
    public string Ort { get; set; }

    [DbProperty]
    public string Staat { get; set; }

    [DbProperty]
    public int? Lastchangeid { get; set; }

    [DbProperty]
    public DateTime? Bestelldatum { get; set; }

    [DbProperty]
    public string Bestellung1 { get; set; }

    [DbProperty]
    public string Bestellung2 { get; set; }

    [DbProperty]
    public string Bestellung3 { get; set; }

    [DbProperty]
    public string Bestellung4 { get; set; }

  } //  DiObjektabrechnung

  public class EObjektabrechnung : RecordId
  {
    /// <summary>
    /// Backing field for Ditem; it stays null until the first access creates the data item.
    /// </summary>
    private DiObjektabrechnung ditem;

    /// <summary>
    /// Created on first access rather than in a field initializer, so any code, including the
    /// constructor below, can reach the data item through Ditem. The as cast yields null if
    /// CreateDataItem is overridden to return another type.
    /// </summary>
    public DiObjektabrechnung Ditem
    {
      get { return ditem ?? (ditem = CreateDataItem() as DiObjektabrechnung); }
    }

    protected override DiBase CreateDataItem()
    {
      return new DiObjektabrechnung();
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
    /// Defaults are written to Ditem directly, so SetPropValue does not run for them. A new record
    /// therefore starts with Rechnung, Betrag and Ust at 0 rather than null, which makes Brutto 0
    /// instead of null.
    /// </summary>
    public EObjektabrechnung() : base()
    {
      Ditem.Objekt = null;
      Ditem.Rechnung = 0;
      Ditem.Betrag = 0;
      Ditem.Ust = 0;
      Ditem.Staat = null;
    }

    public string Objekt
    {
      get { return Ditem.Objekt; }
      // Each setter hands the property name, the current value and the new value to SetPropValue
      // and stores whatever it returns, so the value actually kept is decided there.
      set { Ditem.Objekt = SetPropValue(nameof(Objekt), Ditem.Objekt,value, true); }
    }

    public int? Rechnung
    {
      get { return Ditem.Rechnung; }
      set { Ditem.Rechnung = SetPropValue(nameof(Rechnung), Ditem.Rechnung,value, true); }
    }

    public double? Betrag
    {
      get { return Ditem.Betrag; }
      set { Ditem.Betrag = SetPropValue(nameof(Betrag), Ditem.Betrag,value, true); }
    }

    public double? Ust
    {
      get { return Ditem.Ust; }
      set { Ditem.Ust = SetPropValue(nameof(Ust), Ditem.Ust,value, true); }
    }

    public string Arbeitsgruppe
    {
      get { return Ditem.Arbeitsgruppe; }
      set { Ditem.Arbeitsgruppe = SetPropValue(nameof(Arbeitsgruppe), Ditem.Arbeitsgruppe,value, true); }
    }

    public string Anrede
    {
      get { return Ditem.Anrede; }
      set { Ditem.Anrede = SetPropValue(nameof(Anrede), Ditem.Anrede,value, true); }
    }

    public string Titel
    {
      get { return Ditem.Titel; }
      set { Ditem.Titel = SetPropValue(nameof(Titel), Ditem.Titel,value, true); }
    }

    public string Vorname
    {
      get { return Ditem.Vorname; }
      set { Ditem.Vorname = SetPropValue(nameof(Vorname), Ditem.Vorname,value, true); }
    }

    public string Name1
    {
      get { return Ditem.Name1; }
      set { Ditem.Name1 = SetPropValue(nameof(Name1), Ditem.Name1,value, true); }
    }

    public string Name2
    {
      get { return Ditem.Name2; }
      set { Ditem.Name2 = SetPropValue(nameof(Name2), Ditem.Name2,value, true); }
    }

    public string Name3
    {
      get { return Ditem.Name3; }
      set { Ditem.Name3 = SetPropValue(nameof(Name3), Ditem.Name3,value, true); }
    }

    public string Strasse
    {
      get { return Ditem.Strasse; }
      set { Ditem.Strasse = SetPropValue(nameof(Strasse), Ditem.Strasse,value, true); }
    }

    public short? Hnr
    {
      get { return Ditem.Hnr; }
      set { Ditem.Hnr = SetPropValue(nameof(Hnr), Ditem.Hnr,value, true); }
    }

    public string Hnrtxt
    {
      get { return Ditem.Hnrtxt; }
      set { Ditem.Hnrtxt = SetPropValue(nameof(Hnrtxt), Ditem.Hnrtxt,value, true); }
    }

    public string Plz
    {
      get { return Ditem.Plz; }
      set { Ditem.Plz = SetPropValue(nameof(Plz), Ditem.Plz,value, true); }
    }

    public string Ort
    {
      get { return Ditem.Ort; }
      set { Ditem.Ort = SetPropValue(nameof(Ort), Ditem.Ort,value, true); }
    }

    public string Staat
    {
      get { return Ditem.Staat; }
      set { Ditem.Staat = SetPropValue(nameof(Staat), Ditem.Staat,value, true); }
    }

    public int? Lastchangeid
    {
      get { return Ditem.Lastchangeid; }
      set { Ditem.Lastchangeid = SetPropValue(nameof(Lastchangeid), Ditem.Lastchangeid,value, true); }
    }

    public DateTime? Bestelldatum
    {
      get { return Ditem.Bestelldatum; }
      set { Ditem.Bestelldatum = SetPropValue(nameof(Bestelldatum), Ditem.Bestelldatum,value, true); }
    }

    public string Bestellung1
    {
      get { return Ditem.Bestellung1; }
      set { Ditem.Bestellung1 = SetPropValue(nameof(Bestellung1), Ditem.Bestellung1,value, true); }
    }

    public string Bestellung2
    {
      get { return Ditem.Bestellung2; }
      set { Ditem.Bestellung2 = SetPropValue(nameof(Bestellung2), Ditem.Bestellung2,value, true); }
    }

    public string Bestellung3
    {
      get { return Ditem.Bestellung3; }
      set { Ditem.Bestellung3 = SetPropValue(nameof(Bestellung3), Ditem.Bestellung3,value, true); }
    }

    public string Bestellung4
    {
      get { return Ditem.Bestellung4; }
      set { Ditem.Bestellung4 = SetPropValue(nameof(Bestellung4), Ditem.Bestellung4,value, true); }
    }

    /// <summary>
    /// Maps one reader column to a field by the name CheckPrefix returns, compared against
    /// upper-case column names. DBNull becomes null; otherwise the typed getter must match the
    /// column type, such as GetInt16 for HNR or GetDouble for the amounts. Returns true when the
    /// column was consumed here, else defers to the base.
    /// </summary>
    public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
    {
      switch (CheckPrefix(propName))
      {
        case "OBJEKT":
          Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "RECHNUNG":
          Ditem.Rechnung = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
          return true;
        case "BETRAG":
          Ditem.Betrag = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
          return true;
        case "UST":
          Ditem.Ust = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
          return true;
        case "ARBEITSGRUPPE":
          Ditem.Arbeitsgruppe = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "ANREDE":
          Ditem.Anrede = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "TITEL":
          Ditem.Titel = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "VORNAME":
          Ditem.Vorname = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "NAME1":
          Ditem.Name1 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "NAME2":
          Ditem.Name2 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "NAME3":
          Ditem.Name3 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "STRASSE":
          Ditem.Strasse = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "HNR":
          Ditem.Hnr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
          return true;
        case "HNRTXT":
          Ditem.Hnrtxt = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "PLZ":
          Ditem.Plz = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "ORT":
          Ditem.Ort = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "STAAT":
          Ditem.Staat = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "LASTCHANGEID":
          Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
          return true;
        case "BESTELLDATUM":
          Ditem.Bestelldatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
          return true;
        case "BESTELLUNG1":
          Ditem.Bestellung1 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "BESTELLUNG2":
          Ditem.Bestellung2 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "BESTELLUNG3":
          Ditem.Bestellung3 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "BESTELLUNG4":
          Ditem.Bestellung4 = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        default:
          return base.LoadProperty(reader, propName, index);
      }
    }

    /// <summary>
    /// Rejects a Bestelldatum whose year is before 1940, and the name match is case-insensitive
    /// through ToUpper. Null always passes. Any exception from the conversion, for example for a
    /// string that is not a date, turns into false. All other properties go to the base check.
    /// </summary>
    protected override bool InternalCheckValue(object value, string paramName)
    {
      try
      {
        if ((value == null))
          return true;
        if (paramName.ToUpper() == nameof(Bestelldatum).ToUpper())
        {
          // Mindestdatum beim überwachen der Eingabe
          if (Convert.ToDateTime(value).Year < 1940) return false;
          return true;
        }

        return base.InternalCheckValue(value, paramName);
      }
      catch (Exception)
      {
        return false;
      }
    }
    /// <summary>
    /// Joins surname, first name and title and trims only the ends. Null parts become empty, so
    /// Name1 "Muster", Vorname null and Titel "Dr." give "Muster  Dr." with two inner spaces.
    /// </summary>
    public string Suchname
    {
      get { return (Name1 + " " + Vorname + " " + Titel).Trim(); }

    }
    /// <summary>
    /// Same parts in reading order with the title first, trimmed the same way.
    /// </summary>
    public string Titelname
    {
      get { return (Titel + " " + Vorname + " " + Name1).Trim(); }

    }
    /// <summary>
    /// Reads as the number followed by its text suffix: Hnr 12 and Hnrtxt "a" give "12a". A null
    /// Hnr contributes an empty string, so only Hnrtxt remains. Setting splits the string again via
    /// SetHausNr.
    /// </summary>
    public string Hausnr
    {
      get { return Ditem.Hnr.ToString() + Ditem.Hnrtxt;}
      set { SetHausNr(value); }
    }

    /// <summary>
    /// Splits at the position GetFirstNotNumber returns: if that is 2 for "12a", Hnr becomes 12 and
    /// Hnrtxt becomes "a". A result of 0 clears Hnr and puts the whole string into Hnrtxt. Both
    /// assignments go through the public setters, so SetPropValue runs. If Int16.Parse throws, for
    /// example for a number above 32767, the exception is swallowed and neither part changes.
    /// </summary>
    private void SetHausNr(string value)
    {
      int p;
      p = value.GetFirstNotNumber();
      if (p == 0)
      {
        Hnr = null;
        Hnrtxt = value;
        return;
      }
      try
      {
        Hnr = Int16.Parse(value.Substring(0, p));
        Hnrtxt = value.Substring(p, value.Length - p);
      }
      catch
      { }
    }
    public string TitelVorname
    {
      get { return (Titel + " " + Vorname).Trim(); }
    }
    /// <summary>
    /// Street plus Hausnr, trimmed, so a missing street leaves just the house number.
    /// </summary>
    public string StrAdresse
    {
      get { return (Strasse+ " " + Hausnr).Trim(); }
    }
    /// <summary>
    /// Not trimmed. With an empty street and house number the result starts with ", ", and a
    /// missing Ort leaves a trailing space.
    /// </summary>
    public string Anschrift
    {
      get { return StrAdresse + ", " + Plz + " " + Ort ; }
    }

    /// <summary>
    /// Null unless both Betrag and Ust are set; otherwise their sum, so 100 and 20 give 120.
    /// </summary>
    public double? Brutto
    {
      get { 
        if (!(Betrag.HasValue && Ust.HasValue )) return null;
        return Betrag.GetValueOrDefault() + Ust.GetValueOrDefault();
      }
     

    }
  }// EObjektabrechnung
}
