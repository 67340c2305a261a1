/*
 * Wraps a DiTerminerledigt data item so one record can be read from and written to the database
 * through the RecordId base. Ditem creates the item lazily, and every public property reads it
 * directly but writes through SetPropValue, storing whatever that call returns. LoadProperty fills
 * the item column by column from an IDataReader, turning database nulls into null, and hands any
 * unmatched column name to the base class. InternalCheckValue adds per-field rules for Datum, Jahr
 * and Locked on top of the base checks.
 */
using MeldaVex.DBConnection;
using System;

namespace QuaneNo.Base
{
   public class ETerminerledigt : RecordId
      {
      /// <summary>
      /// Backing field for Ditem; it starts null, is filled on first access and is never reset
      /// here.
      /// </summary>
      private DiTerminerledigt ditem = null;
      /// <summary>
      /// Field initializers run before the base constructor and this getter builds the item on
      /// demand, so IdGetter, IdSetter, GetData and the properties all work even if reached before
      /// the constructor body runs.
      /// </summary>
      public DiTerminerledigt Ditem => ditem ?? (ditem = CreateDataItem() as DiTerminerledigt);

      /// <summary>
      /// Ditem calls this only while its field is null, so one wrapper keeps one item.
      /// </summary>
      protected override DiBase CreateDataItem() => new DiTerminerledigt();
      /// <summary>
      /// Returns the wrapped item itself, or null when the item is not a T, that is, not
      /// DiTerminerledigt or a type it derives from or implements.
      /// </summary>
      public override T GetData<T>() => Ditem as T;
      /// <summary>
      /// The id is stored on the data item, not in the wrapper, so these two overrides read and
      /// write Ditem.Id.
      /// </summary>
      protected override int? IdGetter() => Ditem.Id;
      protected override void IdSetter(int? value) => Ditem.Id = value;

      /// <summary>
      /// These writes go straight to Ditem, so neither SetPropValue nor InternalCheckValue sees the
      /// starting values; the Jahr range rule of 1800 to 2200 is not applied to the starting 0.
      /// </summary>
      public ETerminerledigt() : base()
         {
         Ditem.Objekt = null;
         Ditem.Datum = null;
         Ditem.Jahr = 0;
         Ditem.Termintyp = 0;
         }
      public string Objekt
         {
         get => Ditem.Objekt;
         // Each setter passes the property name, the current value and the new value to
         // SetPropValue, and the item keeps the value that call returns rather than the raw
         // argument.
         set => Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value, true);
         }
      public DateTime? Datum
         {
         get => Ditem.Datum;
         set => Ditem.Datum = SetPropValue("Datum", Ditem.Datum, value, true);
         }
      public short? Jahr
         {
         get => Ditem.Jahr;
         // InternalCheckValue upper-cases its paramName, so the name "Jahr" matches its case
         // "JAHR".
         set => Ditem.Jahr = SetPropValue("Jahr", Ditem.Jahr, value, true);
         }
      public string Mitarbeiter
         {
         get => Ditem.Mitarbeiter;
         set => Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value, true);
         }
      public short? Zeit
         {
         get => Ditem.Zeit;
         set => Ditem.Zeit = SetPropValue("Zeit", Ditem.Zeit, value, true);
         }
      public short? Termintyp
         {
         get => Ditem.Termintyp;
         set => Ditem.Termintyp = SetPropValue("Termintyp", Ditem.Termintyp, value, true);
         }
      public int? Statusid
         {
         get => Ditem.Statusid;
         set => Ditem.Statusid = SetPropValue("Statusid", Ditem.Statusid, value, true);
         }
      public short? Monat
         {
         get => Ditem.Monat;
         set => Ditem.Monat = SetPropValue("Monat", Ditem.Monat, value, true);
         }
      public int? Lastchangeid
         {
         get => Ditem.Lastchangeid;
         set => Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true);
         }
      public byte[] Unterschrift
         {
         get => Ditem.Unterschrift;
         set => Ditem.Unterschrift = SetPropValue("Unterschrift", Ditem.Unterschrift, value, true);
         }
      public string Bemerkung
         {
         get => Ditem.Bemerkung;
         set => Ditem.Bemerkung = SetPropValue("Bemerkung", Ditem.Bemerkung, value, true);
         }
      public int? Referenzid
         {
         get => Ditem.Referenzid;
         set => Ditem.Referenzid = SetPropValue("Referenzid", Ditem.Referenzid, value, true);
         }
      public string Locked
         {
         get => Ditem.Locked;
         set => Ditem.Locked = SetPropValue("Locked", Ditem.Locked, value, true);
         }
      public string Utext
         {
         get => Ditem.Utext;
         set => Ditem.Utext = SetPropValue("Utext", Ditem.Utext, value, true);
         }
      public int? Aufgabenid
         {
         get => Ditem.Aufgabenid;
         set => Ditem.Aufgabenid = SetPropValue("Aufgabenid", Ditem.Aufgabenid, value, true);
         }
      public int? Parteiid
         {
         get => Ditem.Parteiid;
         set => Ditem.Parteiid = SetPropValue("Parteiid", Ditem.Parteiid, value, true);
         }
      public string Stringfeld
         {
         get => Ditem.Stringfeld;
         set => Ditem.Stringfeld = SetPropValue("Stringfeld", Ditem.Stringfeld, value, true);
         }
      public string Bezeichnung
         {
         get => Ditem.Bezeichnung;
         set => Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value, true);
         }
      public string Ztext
         {
         get => Ditem.Ztext;
         set => Ditem.Ztext = SetPropValue("Ztext", Ditem.Ztext, value, true);
         }
      public int? Rechid
         {
         get => Ditem.Rechid;
         set => Ditem.Rechid = SetPropValue("Rechid", Ditem.Rechid, value, true);
         }
      public string Rechstat
         {
         get => Ditem.Rechstat;
         set => Ditem.Rechstat = SetPropValue("Rechstat", Ditem.Rechstat, value, true);
         }
      public short? Archivid
         {
         get => Ditem.Archivid;
         set => Ditem.Archivid = SetPropValue("Archivid", Ditem.Archivid, value, true);
         }
      public int? Pdfid
         {
         get => Ditem.Pdfid;
         set => Ditem.Pdfid = SetPropValue("Pdfid", Ditem.Pdfid, value, true);
         }
      public byte[] Unterschrift2
         {
         get => Ditem.Unterschrift2;
         set => Ditem.Unterschrift2 = SetPropValue("Unterschrift2", Ditem.Unterschrift2, value, true);
         }
      public byte[] Unterschrift3
         {
         get => Ditem.Unterschrift3;
         set => Ditem.Unterschrift3 = SetPropValue("Unterschrift3", Ditem.Unterschrift3, value, true);
         }
      public double? Longitude
         {
         get => Ditem.Longitude;
         set => Ditem.Longitude = SetPropValue("Longitude", Ditem.Longitude, value, true);
         }
      public double? Latitude
         {
         get => Ditem.Latitude;
         set => Ditem.Latitude = SetPropValue("Latitude", Ditem.Latitude, value, true);
         }
      public short? Beginzeit
         {
         get => Ditem.Beginzeit;
         set => Ditem.Beginzeit = SetPropValue("Beginzeit", Ditem.Beginzeit, value, true);
         }
      public short? Endzeit
         {
         get => Ditem.Endzeit;
         set => Ditem.Endzeit = SetPropValue("Endzeit", Ditem.Endzeit, value, true);
         }


      /// <summary>
      /// Matches the name returned by CheckPrefix(propName) against upper-case column names and
      /// returns true once the value is stored in the item.
      /// </summary>
      public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
         {
         switch (CheckPrefix(propName))
            {

            // Each case checks IsDBNull first, so a database null becomes null in the item instead
            // of reaching a typed getter.
            case "OBJEKT": Ditem.Objekt = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "DATUM": Ditem.Datum = (reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index));
               return true;
            // Loaded values bypass InternalCheckValue, so a stored Jahr of 1799 loads as 1799.
            case "JAHR": Ditem.Jahr = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "MITARBEITER": Ditem.Mitarbeiter = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "ZEIT": Ditem.Zeit = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "TERMINTYP": Ditem.Termintyp = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "STATUSID": Ditem.Statusid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "MONAT": Ditem.Monat = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "LASTCHANGEID": Ditem.Lastchangeid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            // Blob columns are read through reader.GetBlob and become a null array when the column
            // is null.
            case "UNTERSCHRIFT": Ditem.Unterschrift = (reader.IsDBNull(index) ? null : reader.GetBlob(index));
               return true;
            case "BEMERKUNG": Ditem.Bemerkung = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "REFERENZID": Ditem.Referenzid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "LOCKED": Ditem.Locked = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "UTEXT": Ditem.Utext = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "AUFGABENID": Ditem.Aufgabenid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "PARTEIID": Ditem.Parteiid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "STRINGFELD": Ditem.Stringfeld = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "BEZEICHNUNG": Ditem.Bezeichnung = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "ZTEXT": Ditem.Ztext = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "RECHID": Ditem.Rechid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "RECHSTAT": Ditem.Rechstat = (reader.IsDBNull(index) ? null : reader.GetString(index));
               return true;
            case "ARCHIVID": Ditem.Archivid = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "PDFID": Ditem.Pdfid = (reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index));
               return true;
            case "UNTERSCHRIFT2": Ditem.Unterschrift2 = (reader.IsDBNull(index) ? null : reader.GetBlob(index));
               return true;
            case "UNTERSCHRIFT3": Ditem.Unterschrift3 = (reader.IsDBNull(index) ? null : reader.GetBlob(index));
               return true;
            case "LONGITUDE": Ditem.Longitude = (reader.IsDBNull(index) ? null : (double?)reader.GetDouble(index));
               return true;
            case "LATITUDE": Ditem.Latitude = (reader.IsDBNull(index) ? null : (double?)reader.GetDouble(index));
               return true;
            case "BEGINZEIT": Ditem.Beginzeit = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            case "ENDZEIT": Ditem.Endzeit = (reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index));
               return true;
            // Unlisted names are passed on with the original propName, not the CheckPrefix result.
            default: return base.LoadProperty(reader, propName, index);
            }
         }
      /// <summary>
      /// Returns true when value is acceptable for the field named by paramName.
      /// </summary>
      protected override bool InternalCheckValue(object value, string paramName)
         {
         try
            {
            // Null passes for every field, so clearing a value is never rejected here.
            if (value == null) return true;
            // The name is compared upper-cased, so "Datum", "datum" and "DATUM" reach the same
            // case; a null paramName with a non-null value throws, and the catch turns that into
            // false.
            switch (paramName.ToUpper())
               {
               // Only the year is checked: a value convertible to a DateTime with year 1940 or
               // later passes, one with year 1939 fails, and text that does not parse throws into
               // the catch and fails.
               case "DATUM": return (Convert.ToDateTime(value).Year >= 1940);
               case "JAHR":
                  {
                  // Convert.ToInt16 throws for values outside -32768 to 32767, such as 40000, and
                  // the catch reports false; within range, 1800 and 2200 pass while 1799 and 2201
                  // fail.
                  var x = Convert.ToInt16(value);
                  if (x < 1800 || x > 2200) return false;
                  return true;
                  }
               case "LOCKED":
                  // The static Equals compares by value and is case-sensitive, so only the strings
                  // "J", "N" and "X" pass; "j", "Y" or the char 'J' fail.
                  if (Equals(value, "J") || (Equals(value, "N")) || (Equals(value, "X"))) return true;
                  return false;
               }
            // Every field without a rule above is judged by the base class.
            return base.InternalCheckValue(value, paramName);
            }
         catch (Exception)
            {
            // Any exception from conversion or from the base check counts as invalid instead of
            // propagating.
            return false;
            }

         }
      }
   }
