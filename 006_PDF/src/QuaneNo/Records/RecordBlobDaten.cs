/*
 * Maps one row of a blob table onto a serializable record. LoadProperty fills the fields directly
 * from a data reader by upper-case column name and hands unknown columns to the base record. The
 * public setters pass each change through the base Changed call before storing it. SaveToFile and
 * SaveToFileName write the raw Data bytes to disk and do nothing when there is no data or no
 * target.
 */
using System;
using LorleVel;

namespace QuaneNo.Records
{
   /// <summary>
   /// Serializable covers the fields declared here, including the Data and Steuer byte arrays, so a
   /// serialized record carries the full blob contents.
   /// </summary>
   [Serializable]
   public class RecordBlobDaten : MeldaVex.DBConnection.RecordId
   {
      private string objekt;
      private DateTime? datum;
      private int? blobtyp;
      private string name;
      private string extension;
      private byte[] data;
      private byte[] steuer;
      /// <summary>
      /// A plain auto property: LoadProperty does not fill it, Changed never sees it, and neither
      /// save method reads it.
      /// </summary>
      public string Filename { get; set; }

      public string Objekt
      {
         get { return objekt; }
         set
         {
            // The new value is stored only if IsEqual reports a difference and Changed returns
            // true; a false from Changed keeps the old value. The setters below follow the same
            // pattern.
            if (!MhFunctions.IsEqual(objekt, value))
            {
               if (Changed(nameof(Objekt), value, true))
                  objekt = value;
            }
         }
      }

      public DateTime? Datum
      {
         get { return datum; }
         set
         {
            if (!MhFunctions.IsEqual(datum, value))
            {
               if (Changed(nameof(Datum), value, true))
                  datum = value;
            }
         }
      }

      public int? Blobtyp
      {
         get { return blobtyp; }
         set
         {
            if (!MhFunctions.IsEqual(blobtyp, value))
            {
               if (Changed(nameof(Blobtyp), value, true))
                  blobtyp = value;
            }
         }
      }

      public string Name
      {
         get { return name; }
         set
         {
            if (!MhFunctions.IsEqual(name, value))
            {
               if (Changed(nameof(Name), value, true))
                  name = value;
            }
         }
      }

      public string Extension
      {
         get { return extension; }
         set
         {
            if (!MhFunctions.IsEqual(extension, value))
            {
               if (Changed(nameof(Extension), value, true))
                  extension = value;
            }
         }
      }

      public byte[] Data
      {
         get { return data; }
         set
         {
            if (!MhFunctions.IsEqual(data, value))
            {
               if (Changed(nameof(Data), value, true))
                  data = value;
            }
         }
      }

      public byte[] Steuer
      {
         get { return steuer; }
         set
         {
            if (!MhFunctions.IsEqual(steuer, value))
            {
               if (Changed(nameof(Steuer), value, true))
                  steuer = value;
            }
         }
      }


      /// <summary>
      /// Writes Data to the file Name inside the folder path, overwriting an existing file;
      /// exceptions from file writing reach the caller.
      /// </summary>
      public void SaveToFile(string path)
      {
         if (Data != null && !string.IsNullOrEmpty(path))
         {
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(path, Name), Data);
         }
      }

      /// <summary>
      /// Takes the full target path and does not use Name.
      /// </summary>
      public void SaveToFileName(string filename)
      {
         if (Data != null && !string.IsNullOrEmpty(filename))
         {
            System.IO.File.WriteAllBytes(filename, Data);
         }
      }
      /// <summary>
      /// Writes the backing fields directly, so loading bypasses Changed. A NULL text column
      /// becomes an empty string, NULL DATUM and BLOBTYP stay null, and a NULL blob stays null; the
      /// method returns true for each column handled here.
      /// </summary>
      public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
      {
         switch (propName)
         {
            case "OBJEKT":
               this.objekt = reader.IsDBNull(index) ? "" : reader.GetString(index);
               return true;
            case "DATUM":
               this.datum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
               return true;
            case "BLOBTYP":
               this.blobtyp = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
               return true;
            case "NAME":
               this.name = reader.IsDBNull(index) ? "" : reader.GetString(index);
               return true;
            case "EXTENSION":
               this.extension = reader.IsDBNull(index) ? "" : reader.GetString(index);
               return true;
            case "DATA":
               // Using as after GetValue gives null instead of throwing when the provider returns
               // something other than a byte array.
               this.data = reader.IsDBNull(index) ? null : reader.GetValue(index) as byte[];
               return true;
            case "STEUER":
               this.steuer = reader.IsDBNull(index) ? null : reader.GetValue(index) as byte[];
               return true;
            default:
               return base.LoadProperty(reader, propName, index);
         }
      }
   }
}
