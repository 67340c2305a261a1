/*
 * Wraps a DiPersonendaten data item for rows of ASE.PERSONENDATEN. The item is created lazily and
 * then shared by every property, the id accessors and the loader. Each property getter reads the
 * item directly. Each setter passes the property name, the current value and the new value to the
 * base class's SetPropValue and stores whatever that call returns. LoadProperty fills the same
 * item from an IDataReader column by column, writing fields directly and handing any column it
 * does not recognise to the base class.
 */
using System;
using System.Text;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
  /// <summary>
  /// Generierte Klasse für die Verwendung von ASE.PERSONENDATEN
  /// </summary>
  public class EPersonendaten : RecordId
  {
    /// <summary>
    /// Backing field for Ditem. It stays null until the first access, after which the same instance
    /// holds all column values for this record.
    /// </summary>
    private DiPersonendaten ditem;

    /// <summary>
    /// DataItem der aktuellen Tabelle
    /// </summary>
    public DiPersonendaten Ditem => ditem ?? (ditem = CreateDataItem() as DiPersonendaten);

    /// <summary>
    /// Factory that the Ditem getter calls on first access. Ditem casts the result with "as", so an
    /// override here must return a DiPersonendaten, or Ditem stays null and every property access
    /// throws a NullReferenceException.
    /// </summary>
    protected override DiBase CreateDataItem() =>
      new DiPersonendaten();

    /// <summary>
    /// Zurückgeben des DataItems bzw. dessen Derivat
    /// </summary>
    public override T GetData<T>() =>
      Ditem as T;

    /// <summary>
    /// The base class reads and writes the id through these two hooks, so the id is stored on the
    /// same data item as the other columns rather than in a separate field.
    /// </summary>
    protected override int? IdGetter() => Ditem.Id;
    protected override void IdSetter(int? value) { Ditem.Id = value; }

    /// <summary>
    /// Konstruktor (angelegtes Objekt)
    /// </summary>
    public EPersonendaten()
    {
      // Touching Ditem here creates the data item. These assignments write the item directly
      // rather than through SetPropValue. Adresseid and Ortid start at 0, not null, while the
      // address strings are set to null explicitly.
      Ditem.Name1 = null;
      Ditem.Adresseid = 0;
      Ditem.Strasse = null;
      Ditem.Ortid = 0;
      Ditem.Plz = null;
      Ditem.Ort = null;
      Ditem.Staat = null;
    }

    /// <summary>
    /// Anrede + Titel
    /// </summary>
    public string Titelname { 
      get { return Ditem.Titelname; }
      // Every setter below follows this pattern: SetPropValue receives the literal property name,
      // the current value and the new one, and its return value becomes the stored value. The name
      // string must match the property's name, because it is passed as text rather than checked by
      // the compiler.
      set { Ditem.Titelname = SetPropValue("Titelname", Ditem.Titelname, value); } 
    }

    /// <summary>
    /// Name 1
    /// Weglassbar wenn Firma genutzt wird.
    /// </summary>
    public string Name1 { 
      get { return Ditem.Name1; }
      set { Ditem.Name1 = SetPropValue("Name1", Ditem.Name1, value); } 
    }

    /// <summary>
    /// Name 2
    /// Titel.
    /// </summary>
    public string Name2 { 
      get { return Ditem.Name2; }
      set { Ditem.Name2 = SetPropValue("Name2", Ditem.Name2, value); } 
    }

    /// <summary>
    /// Name 3
    /// Eigentlich Zustelladresse
    /// </summary>
    public string Name3 { 
      get { return Ditem.Name3; }
      set { Ditem.Name3 = SetPropValue("Name3", Ditem.Name3, value); } 
    }

    /// <summary>
    /// Vorname
    /// </summary>
    public string Vorname { 
      get { return Ditem.Vorname; }
      set { Ditem.Vorname = SetPropValue("Vorname", Ditem.Vorname, value); } 
    }

    /// <summary>
    /// für den Brief
    /// </summary>
    public string Titel { 
      get { return Ditem.Titel; }
      set { Ditem.Titel = SetPropValue("Titel", Ditem.Titel, value); } 
    }

    /// <summary>
    /// für den Brief
    /// </summary>
    public string Anrede { 
      get { return Ditem.Anrede; }
      set { Ditem.Anrede = SetPropValue("Anrede", Ditem.Anrede, value); } 
    }

    /// <summary>
    /// nicht mehr verwendet, wird von Ortid auf ASE.ORTE verwendet
    /// </summary>

    public int? Adresseid { 
      get { return Ditem.Adresseid; }
      // Still read and written like every other column, so assigning it goes through SetPropValue
      // even though the summary calls it no longer used.
      set { Ditem.Adresseid = SetPropValue("Adresseid", Ditem.Adresseid, value); } 
    }

    /// <summary>
    /// Privat / E-Mail
    /// </summary>

    public string Tel1 { 
      get { return Ditem.Tel1; }
      set { Ditem.Tel1 = SetPropValue("Tel1", Ditem.Tel1, value); } 
    }

    /// <summary>
    /// Privat / Fax
    /// </summary>

    public string Tel2 { 
      get { return Ditem.Tel2; }
      set { Ditem.Tel2 = SetPropValue("Tel2", Ditem.Tel2, value); } 
    }

    /// <summary>
    /// Dienst / Telefon
    /// </summary>

    public string Tel3 { 
      get { return Ditem.Tel3; }
      set { Ditem.Tel3 = SetPropValue("Tel3", Ditem.Tel3, value); } 
    }



    public string Email { 
      get { return Ditem.Email; }
      set { Ditem.Email = SetPropValue("Email", Ditem.Email, value); } 
    }

    public string Email2 { 
      get { return Ditem.Email2; }
      set { Ditem.Email2 = SetPropValue("Email2", Ditem.Email2, value); } 
    }

    /// <summary>
    /// Email Freigabe 0=gesperrt, 1=einTelefon, 2=Email, 3=beides
    /// </summary>

    public short? Emailpermission { 
      get { return Ditem.Emailpermission; }
      // Documented codes are 0 to 3, but nothing here checks the range. Any short value, or null,
      // is passed on to SetPropValue unchanged.
      set { Ditem.Emailpermission = SetPropValue("Emailpermission", Ditem.Emailpermission, value); } 
    }

    public short? Smsindex { 
      get { return Ditem.Smsindex; }
      set { Ditem.Smsindex = SetPropValue("Smsindex", Ditem.Smsindex, value); } 
    }

    public string Fax { 
      get { return Ditem.Fax; }
      set { Ditem.Fax = SetPropValue("Fax", Ditem.Fax, value); } 
    }

    /// <summary>
    /// Strasse ist ersetzt worden durch Strassenkennziffer
    /// </summary>

    public string Strasse { 
      get { return Ditem.Strasse; }
      set { Ditem.Strasse = SetPropValue("Strasse", Ditem.Strasse, value); } 
    }
 
    /// <summary>
    /// Ausdruck 1 von XS2
    /// </summary>

    public short? Hnr { 
      // Numeric house number held as a short. The textual forms Hnrtxt and Hausnr are stored in
      // separate string columns, and this class does not keep the three in sync.
      get { return Ditem.Hnr; }
      set { Ditem.Hnr = SetPropValue("Hnr", Ditem.Hnr, value); } 
    }

    /// <summary>
    /// Ausdruck 1 von XS2
    /// </summary>

    public string Hnrtxt { 
      get { return Ditem.Hnrtxt; }
      set { Ditem.Hnrtxt = SetPropValue("Hnrtxt", Ditem.Hnrtxt, value); } 
    }

    /// <summary>
    /// Ausdruck 2 von XS2
    /// </summary>

    public string Hausnr { 
      get { return Ditem.Hausnr; }
      set { Ditem.Hausnr = SetPropValue("Hausnr", Ditem.Hausnr, value); } 
    }

    /// <summary>
    ///Ausdruck 3 von XS2
    /// </summary>

    public string Anschrift { 
      get { return Ditem.Anschrift; }
      set { Ditem.Anschrift = SetPropValue("Anschrift", Ditem.Anschrift, value); } 
    }

    public int? Ortid { 
      get { return Ditem.Ortid; }
      set { Ditem.Ortid = SetPropValue("Ortid", Ditem.Ortid, value); } 
    }

    /// <summary>
    /// Postleitzahl
    /// Wird aktualisiert, aber nicht geladen (Siehe Ortssuche)
    /// </summary>

    public string Plz { 
      get { return Ditem.Plz; }
      set { Ditem.Plz = SetPropValue("Plz", Ditem.Plz, value); } 
    }

    /// <summary>
    /// Wert wird beim letzten Update übergenommen.
    /// </summary>

    public string Ort { 
      // Plain string column. This class does not derive it from Ortid or Plz; it is only what was
      // assigned or loaded.
      get { return Ditem.Ort; }
      set { Ditem.Ort = SetPropValue("Ort", Ditem.Ort, value); } 
    }

    /// <summary>
    /// Wird beim Speichern auf Ortid übertragen
    /// </summary>

    public string Staat { 
      get { return Ditem.Staat; }
      set { Ditem.Staat = SetPropValue("Staat", Ditem.Staat, value); } 
    }

    /// <summary>
    /// 0=Kernbezirk, 1-4=Aussenbezirk,5bis8=ausserhalb Torsbelag
    /// </summary>

    public string Bezirk { 
      get { return Ditem.Bezirk; }
      set { Ditem.Bezirk = SetPropValue("Bezirk", Ditem.Bezirk, value); } 
    }

    /// <summary>
    /// Vorwahl
    /// Alpenrhein = 232 xxx
    /// </summary>

    public string Vorwahl { 
      get { return Ditem.Vorwahl; }
      set { Ditem.Vorwahl = SetPropValue("Vorwahl", Ditem.Vorwahl, value); } 
    }

    /// <summary>
    /// ORTKENNZIFFER	NA	   Nummer mit 6	Bsp. 200031
    /// Zustellcode + Siedlungsnr.
    /// </summary>

    public int? Ortkennziffer { 
      // A six-digit code such as 200031 fits easily in int. The class does not check the length or
      // the leading digits.
      get { return Ditem.Ortkennziffer; }
      set { Ditem.Ortkennziffer = SetPropValue("Ortkennziffer", Ditem.Ortkennziffer, value); } 
    }

    /// <summary>
    /// STRASSENKENNZIFFER	NA	   Nummer mit 4Stellen
    /// Wird nur bei bestimmten Personen verwendet  (Z) 1..8999, (S)9001..99999 (Bsp. 1000)
    /// </summary>

    public int? Strassenkennziffer { 
      // The documented ranges 1..8999 and 9001..99999 are not enforced here, so any int or null is
      // accepted.
      get { return Ditem.Strassenkennziffer; }
      set { Ditem.Strassenkennziffer = SetPropValue("Strassenkennziffer", Ditem.Strassenkennziffer, value); } 
    }

    /// <summary>
    /// Aktuell nicht mehr verwendet
    /// </summary>
    public int? Gemeindenr { 
      get { return Ditem.Gemeindenr; }
      set { Ditem.Gemeindenr = SetPropValue("Gemeindenr", Ditem.Gemeindenr, value); } 
    }
    /// <summary>
    /// Methode zum Setzen einer Eigenschaft vom DataItem
    /// </summary>
    /// <param name="propName">Name der zu ladenden Eigenschaft</param>
    /// <param name="reader">DataReader zum Befüllen</param>
    /// <param name="index">Index im Reader</param>
    /// <returns>Erfolgreich gesetzt</returns>
    public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
    {
      // CheckPrefix turns the incoming column name into the key matched below. C# string switches
      // compare ordinally and case-sensitively, so these cases only match if CheckPrefix yields
      // these exact upper-case names.
      switch (CheckPrefix(propName))
      {
        case "TITELNAME":
          // IsDBNull is tested before the typed getter, so the getter is never called on a null
          // column and SQL NULL becomes a C# null. Loading writes the field directly and does not
          // go through SetPropValue, unlike the public setters.
          Ditem.Titelname = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "NAME1":
          Ditem.Name1 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "NAME2":
          Ditem.Name2 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "NAME3":
          Ditem.Name3 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "VORNAME":
          Ditem.Vorname = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "TITEL":
          Ditem.Titel = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "ANREDE":
          Ditem.Anrede = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "ADRESSEID":
          // default(Nullable<int>) is null, so a NULL column gives a null id rather than 0. A
          // non-null value is read with GetInt32, which expects the column to hold an
          // int-compatible type.
          Ditem.Adresseid = reader.IsDBNull(index) ? default(Nullable<int>) : reader.GetInt32(index);
          break;
        case "TEL1":
          Ditem.Tel1 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "TEL2":
          Ditem.Tel2 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "TEL3":
          Ditem.Tel3 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "EMAIL":
          Ditem.Email = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "EMAIL2":
          Ditem.Email2 = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "EMAILPERMISSION":
          // Columns typed short in the data item are read with GetInt16, so the reader must supply
          // a 16-bit-compatible value here and for SMSINDEX and HNR.
          Ditem.Emailpermission = reader.IsDBNull(index) ? default(Nullable<short>) : reader.GetInt16(index);
          break;
        case "SMSINDEX":
          Ditem.Smsindex = reader.IsDBNull(index) ? default(Nullable<short>) : reader.GetInt16(index);
          break;
        case "FAX":
          Ditem.Fax = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "STRASSE":
          Ditem.Strasse = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "HNR":
          Ditem.Hnr = reader.IsDBNull(index) ? default(Nullable<short>) : reader.GetInt16(index);
          break;
        case "HNRTXT":
          Ditem.Hnrtxt = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "HAUSNR":
          Ditem.Hausnr = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "ANSCHRIFT":
          Ditem.Anschrift = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "ORTID":
          // Loading also allows a null Ortid, even though the constructor starts new records with
          // 0.
          Ditem.Ortid = reader.IsDBNull(index) ? default(Nullable<int>) : reader.GetInt32(index);
          break;
        case "PLZ":
          Ditem.Plz = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "ORT":
          Ditem.Ort = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "STAAT":
          Ditem.Staat = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "BEZIRK":
          Ditem.Bezirk = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "VORWAHL":
          Ditem.Vorwahl = reader.IsDBNull(index) ? null : reader.GetString(index);
          break;
        case "ORTKENNZIFFER":
          Ditem.Ortkennziffer = reader.IsDBNull(index) ? default(Nullable<int>) : reader.GetInt32(index);
          break;
        case "STRASSENKENNZIFFER":
          Ditem.Strassenkennziffer = reader.IsDBNull(index) ? default(Nullable<int>) : reader.GetInt32(index);
          break;
        case "GEMEINDENR":
          Ditem.Gemeindenr = reader.IsDBNull(index) ? default(Nullable<int>) : reader.GetInt32(index);
          break;
        default:
          // Any name not listed, including the id column, is handed to the base implementation
          // together with the original, unprefixed propName, and its result is returned unchanged.
          return base.LoadProperty(reader, propName, index);
      }
      // Reached only after one of the cases above has set a field, so true here means this class
      // consumed the column itself.
      return true;
    }

  }
}
