/*
 * Holds one database row as plain auto-properties on top of DiId, each marked with DbProperty for
 * the database layer. There is no logic, validation or default value here, so a new instance has
 * every field at its type default until something fills it.
 */
using System;
using MeldaVex.DBConnection;
using QuaneNo.Base;

namespace QuaneNo.Base
{
  /// <summary>
  /// Every property is nullable except Hk, so a column that is unset or NULL reads as null rather
  /// than as zero; Hk alone starts as false.
  /// </summary>
  public class DiTermin : DiId
  {
    [DbProperty]
    public DateTime? Datum
    {
      get;
      set;
    }
    [DbProperty]
    public string Objekt
    {
      get;
      set;
    }
    /// <summary>
    /// The only attribute here that names a database type explicitly (dbtBoolean); every other
    /// property passes no type to DbProperty.
    /// </summary>
    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Hk
    {
      get;
      set;
    }
    [DbProperty]
    public string Mitarbeiter
    {
      get;
      set;
    }
    [DbProperty]
    public short? Monat
    {
      get;
      set;
    }
    [DbProperty]
    public string Stern
    {
      get;
      set;
    }
    [DbProperty]
    public short? Termintyp
    {
      get;
      set;
    }
    [DbProperty]
    public string Pflichttermin
    {
      get;
      set;
    }
    [DbProperty]
    public string Bezeichnung
    {
      get;
      set;
    }
    [DbProperty]
    public string Text
    {
      get;
      set;
    }
    [DbProperty]
    public DateTime? Basisdatum
    {
      get;
      set;
    }
    [DbProperty]
    public short? Periode
    {
      get;
      set;
    }
    [DbProperty]
    public short? Zeit
    {
      get;
      set;
    }
    /// <summary>
    /// Id-like columns such as Referenzid, Erledigtid, Parteiid and Pdfid are int?, while counters
    /// and codes like Monat, Zeit and Archivid are short?, so values above 32767 fit only in the
    /// int? ones.
    /// </summary>
    [DbProperty]
    public int? Referenzid
    {
      get;
      set;
    }
    [DbProperty]
    public short? Vonzeit
    {
      get;
      set;
    }
    [DbProperty]
    public short? Biszeit
    {
      get;
      set;
    }
    [DbProperty]
    public int? Erledigtid
    {
      get;
      set;
    }
    [DbProperty]
    public short? Jahr
    {
      get;
      set;
    }
    [DbProperty]
    public short? Dringlichkeit
    {
      get;
      set;
    }
    [DbProperty]
    public int? Parteiid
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
    public string Stringfeld
    {
      get;
      set;
    }
    [DbProperty]
    public int? Rechid
    {
      get;
      set;
    }
    [DbProperty]
    public short? Reminder
    {
      get;
      set;
    }
    [DbProperty]
    public string Rechstat
    {
      get;
      set;
    }
    [DbProperty]
    public short? Archivid
    {
      get;
      set;
    }
    [DbProperty]
    public int? Pdfid
    {
      get;
      set;
    }
    [DbProperty]
    public string Referenz
    {
      get;
      set;
    }
    [DbProperty]
    public int? Aufgabenid
    {
      get;
      set;
    }
    [DbProperty]
    public DateTime? Datumalt
    {
      get;
      set;
    }
  }
}
