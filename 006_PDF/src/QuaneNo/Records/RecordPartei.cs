/*
 * Holds a party record from table PARTEI, built on a person record. It adds unit location (Stiege,
 * Geschoss, Wgsnr), object, customer and Kehrkarte fields. LoadProperty fills the fields from a
 * data reader by column name. Most text columns map DBNull to an empty string, and columns it does
 * not know go to the base class. Every setter assigns its field only when the value actually
 * differs and Changed accepts the change. The display members GetChangeInfo, Anzeige and Lang
 * build on StiegeGeschossTuer and Titelname.
 */
using System;
using LorleVel;
using MeldaVex.DBConnection;
using System.Data;
using QuaneNo.Records;

namespace QuaneNo.Records {
  [Records.TableDescr("PARTEI")]
  public class RecordPartei : RecPerson, IRecKennung, ISelectable, IRecObjekt, IPartei {

    private string geschoss;
    private bool kehrkarte;
    private string kunde;
    private short? lfdnr;
    private string objekt;
    private string objekttyp;
    private int? person;
    private string stiege;
    private string wgsnr;

    public string Kunde {
      get => kunde;
      set {
        // If Changed returns false the field keeps its old value. Every property setter below
        // follows this same pattern.
        if(!MhFunctions.IsEqual(kunde, value) && Changed("Kunde", value, true))
          kunde = value;
      }
    }

    public string Stiege {
      get => stiege;
      set {
        if(!MhFunctions.IsEqual(stiege, value) && Changed("Stiege", value, true))
          stiege = value;
      }
    }

    public string Geschoss {
      get => geschoss;
      set {
        if(!MhFunctions.IsEqual(geschoss, value) && Changed("Geschoss", value, true))
          geschoss = value;
      }
    }

    public string Wgsnr {
      get => wgsnr;
      set {
        if(!MhFunctions.IsEqual(wgsnr, value) && Changed("Wgsnr", value, true))
          wgsnr = value;
      }
    }

    public short? Lfdnr {
      get => lfdnr;
      set {
        if(!MhFunctions.IsEqual((object) lfdnr, (object) value) && Changed("Lfdnr", value, true))
          lfdnr = value;
      }
    }

    public string Objekttyp {
      get => objekttyp;
      set {
        if(!MhFunctions.IsEqual(objekttyp, value) && Changed("Objekttyp", value, true))
          objekttyp = value;
      }
    }

    public int? Person {
      get => person;
      set {
        if(!MhFunctions.IsEqual((object) person, (object) value) && Changed("Person", value, true))
          person = value;
      }
    }

    public bool Kehrkarte {
      get => kehrkarte;
      set {
        if(!MhFunctions.IsEqual((object) kehrkarte, (object) value) && Changed("Kehrkarte", value, true))
          kehrkarte = value;
      }
    }

    /// <summary>
    /// Gives display text: the word when the flag is set, otherwise an empty string.
    /// </summary>
    public string StrKehrkarte => kehrkarte ? "Kehrkarte" : "";
    /// <summary>
    /// Empty only when all three parts are empty. Otherwise the parts are joined with slashes and
    /// only outer whitespace is trimmed, so Stiege "2", Geschoss "" and Wgsnr "14" give "2//14".
    /// </summary>
    public string StiegeGeschossTuer => string.IsNullOrEmpty(stiege) && string.IsNullOrEmpty(geschoss) && string.IsNullOrEmpty(wgsnr) ? "" : (stiege + "/" + geschoss + "/" + wgsnr).Trim();

    public string Objekt {
      get => objekt;
      set {
        if(!MhFunctions.IsEqual(objekt, value) && Changed("Objekt", value, true))
          objekt = value;
      }
    }

    #region DB-Band

    public override string GetChangeInfo()
    {
      // When the location is empty the result starts with a space before Titelname.
      return StiegeGeschossTuer + " " + Titelname;
    }

    public override bool LoadProperty(IDataReader reader, string propName, int index) {
      switch(propName) {
        case "OBJEKT":
          objekt = reader.GetString(index);
          return true;
        case "KUNDE":
          // Mapping DBNull to "" keeps these text fields non-null after loading, which the
          // emptiness check in StiegeGeschossTuer relies on.
          kunde = Convert.IsDBNull(reader.GetValue(index)) ? "" : reader.GetString(index);
          return true;
        case "STIEGE":
          stiege = Convert.IsDBNull(reader.GetValue(index)) ? "" : reader.GetString(index);
          return true;
        case "GESCHOSS":
          geschoss = Convert.IsDBNull(reader.GetValue(index)) ? "" : reader.GetString(index);
          return true;
        case "WGSNR":
          wgsnr = Convert.IsDBNull(reader.GetValue(index)) ? "" : reader.GetString(index);
          return true;
        case "LFDNR":
          lfdnr = Convert.IsDBNull(reader.GetValue(index)) ? (short?) null : reader.GetInt16(index);
          return true;
        case "OBJEKTTYP":
          objekttyp = Convert.IsDBNull(reader.GetValue(index)) ? "" : reader.GetString(index);
          return true;
        case "PERSON":
          person = Convert.IsDBNull(reader.GetValue(index)) ? (int?) null : reader.GetInt32(index);
          return true;
        case "KEHRKARTE":
          // True only when the column holds "J". DBNull or any other value gives false.
          kehrkarte = !Convert.IsDBNull(reader.GetValue(index)) && reader.GetString(index) == "J";
          return true;
        default:
          return base.LoadProperty(reader, propName, index);
      }
    }
    #endregion

    #region IRecKennung

    public override object GetKey()
    {
      return Id;
    }

    public override object GetName()
    {
      return Titelname;
    }

    #endregion IRecKennung

    #region IRecObjekt
    /// <summary>
    /// A record without an Id reports -1.
    /// </summary>
    public int RecId() => Id ?? -1;

    /// <summary>
    /// A null Lfdnr gives an empty string.
    /// </summary>
    public string Kurz() => Lfdnr.ToString();

    public string Lang() => Titelname;

    /// <summary>
    /// Returns the same text as GetChangeInfo.
    /// </summary>
    public string Anzeige => GetChangeInfo();

    #endregion IRecObjekt
  }
}
