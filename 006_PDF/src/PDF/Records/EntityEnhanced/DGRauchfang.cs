/*
 * Holds one Rauchfang row with Bezeichnung, Typbezeichnung and the Objekt it belongs to, loaded
 * from a data reader and shown as a two-part display text. Setters go through SetPropValue.
 * LoadProperty assigns the fields directly and defers unknown columns to the base class.
 */
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class DGRauchfang : RecordId, IRauchfang
    {
        private string bezeichnung;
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
        private string typbezeichnung;
        public string Typbezeichnung
        {
            get
            {
                return typbezeichnung;
            }
            set
            {
                typbezeichnung = SetPropValue("Typbezeichnung", typbezeichnung, value);
            }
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
        /// Bezeichnung comes first, then Typbezeichnung after " | " when it is not blank. Both
        /// blank gives an empty string, and only a type "T" gives " | T".
        /// </summary>
        public string Anzeige
        {
            get
            {
                string anzeige = "";
                if (!string.IsNullOrWhiteSpace(Bezeichnung))
                {
                    anzeige += Bezeichnung;
                }
                if (!string.IsNullOrWhiteSpace(Typbezeichnung))
                {
                    anzeige += " | " + Typbezeichnung;
                }
                return anzeige;
            }
        }
        // Object load function for data readers
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // upper case the property name 
            switch (CheckPrefix(propName))
            {
                // Three columns are mapped. A NULL becomes null, and true signals that the column
                // was taken.
                case "OBJEKT":
                    objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BEZEICHNUNG":
                    bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "TYPBEZEICHNUNG":
                    typbezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
            }
            // Any other column, including those of the inherited record, is loaded by the base
            // class.
            return base.LoadProperty(reader, propName, index);
        }
    }
}
