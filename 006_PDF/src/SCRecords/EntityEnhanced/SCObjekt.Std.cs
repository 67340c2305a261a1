/*
 * Holds a record's number, title name, address parts and coordinates on top of RecordId. The
 * property setters pass each change through RecordId's SetPropValue. LoadProperty fills the fields
 * directly from an IDataReader row, one column per call, without going through those setters.
 */
using System;
using System.Data;
using System.Text;
using MeldaVex.DBConnection;
using SCRecords;

namespace SCRecords.EntityEnhanced
{
  public class SCObjekt: RecordId
  {
    private string nummer;
    private string titelname;
    private string strasse;
    private Int32? hnr;
    private string plz;
    private string ort;
    private string adresse;
    private Double? latitude;
    private Double? longitude;

    public SCObjekt()
    {
    }

    public string Nummer
    {
      get { return nummer; }
      set { this.nummer = this.SetPropValue("Nummer", this.nummer, value); }
    }

    public string Titelname
    {
      get { return titelname; }
      set { this.titelname = this.SetPropValue("Titelname", this.titelname, value); }
    }

    public string Plz
    {
      get { return plz; }
      set { this.plz = this.SetPropValue("Plz", this.plz, value); }
    }

    public Int32? Hnr
    {
      get { return hnr; }
      set { this.hnr = this.SetPropValue("Hnr", this.hnr, value); }
    }

    public string Adresse
    {
      get { return adresse; }
      set { this.adresse = this.SetPropValue("Adresse", this.adresse, value); }
    }

    public Double? Latitude
    {
      get { return latitude; }
      set { this.latitude = this.SetPropValue("Latitude", this.latitude, value); }
    }

    public Double? Longitude
    {
      get { return longitude; }
      set { this.longitude = this.SetPropValue("Longitude", this.longitude, value); }
    }

    public string Strasse
    {
      get
      {
        return strasse; 
      }
      set
      {
        this.strasse = this.SetPropValue("Strasse", this.strasse, value);
      }
    }

    public string Ort
    {
      get
      {
        return ort;
      }
      set
      {
        this.ort = this.SetPropValue("Ort", this.ort, value);
      }
    }


    /// <summary>
    /// Called for one column with its name and index, and matches CheckPrefix(propName) against the
    /// upper-case column names below. A matched column is read into its field, a database NULL
    /// becomes null, and the method returns true. Any other name is passed on to
    /// RecordId.LoadProperty.
    /// </summary>
    public override bool LoadProperty(IDataReader reader, string propName, int index)
    {
      switch (CheckPrefix(propName))
      {
        case "NUMMER":
          nummer = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "TITELNAME":
          titelname = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "HNR":
          // The house number is read with GetInt16, so the column must hold a 16-bit integer
          // (-32768 to 32767); the value is widened to int?.
          hnr = reader.IsDBNull(index) ? (int?)null : reader.GetInt16(index);
          return true;
        case "ADRESSE":
          adresse = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "LATITUDE":
          latitude = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
          return true;
        case "LONGITUDE":
          longitude = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
          return true;
        case "PLZ":
          plz = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "STRASSE":
          strasse = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        case "ORT":
          ort = reader.IsDBNull(index) ? null : reader.GetString(index);
          return true;
        default:
          return base.LoadProperty(reader,propName,index);
      }
    }
  }
}
