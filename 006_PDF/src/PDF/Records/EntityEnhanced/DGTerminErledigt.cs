/*
 * Stores one row with a date, a Termintyp code, a Bezeichnung and the Objekt it belongs to, loaded
 * from a data reader. The public Date property wraps the field that both SetPropValue and the
 * loader know as Datum. Anzeige uses only the date and Bezeichnung.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class DGTerminErledigt : RecordId, IRecObjekt
    {
        private DateTime? datum;
        private short? termintyp;
        private string bezeichnung;

        /// <summary>
        /// Exposed as Date but reported to SetPropValue as "Datum", the same name as the DATUM
        /// column.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return datum;
            }
            set
            {
                datum = SetPropValue("Datum", datum, value);
            }
        }
        public short? Termintyp
        {
            get
            {
                return termintyp;
            }
            set
            {
                termintyp = SetPropValue("Termintyp", termintyp, value);
            }
        }
        public string Bezeichnung
        {
            get
            {
                return bezeichnung;
            }
            set
            {
                bezeichnung = SetPropValue("Bezeichnung", bezeichnung, value);
            }
        }
        // Object load function for data readers
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // upper case the property name 
            switch (CheckPrefix(propName))
            {
                case "OBJEKT":
                    objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "DATUM":
                    datum = reader.IsDBNull(index) ? new DateTime?() : reader.GetDateTime(index);
                    return true;
                case "BEZEICHNUNG":
                    bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                // Read with GetInt16, so the provider must deliver the column as a 16-bit integer.
                // NULL gives an empty short?.
                case "TERMINTYP":
                    termintyp = reader.IsDBNull(index) ? new short?() : reader.GetInt16(index);
                    return true;
            }
            return base.LoadProperty(reader, propName, index);
        }
        private string objekt;
        public string Objekt
        {
            get
            {
                return objekt;
            }
            set
            {
                objekt = SetPropValue("Objekt", objekt, value);
            }
        }
        /// <summary>
        /// Date.ToString() is empty only when there is no date, so that check skips a missing date;
        /// otherwise the date prints in the current culture's format. Bezeichnung is tested with
        /// IsNullOrEmpty, so whitespace-only text is still appended. Without a date, the result
        /// starts with " | ".
        /// </summary>
        public string Anzeige
        {
            get
            {
                string anzeige = "";
                if (!string.IsNullOrEmpty(Date.ToString()))
                {
                    anzeige += Date.ToString();
                }
                if (!string.IsNullOrEmpty(Bezeichnung))
                {
                    anzeige += " | " + Bezeichnung;
                }
                return anzeige;
            }
        }
    }
}
