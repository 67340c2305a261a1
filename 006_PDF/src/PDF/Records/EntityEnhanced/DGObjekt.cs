/*
 * Represents an object row by Nummer, Titelname, Adresse and Plz. The row is loaded column by
 * column from a data reader and shown as one display line. The read-only Objekt property just
 * returns Nummer, so this record answers with the same kind of object key that the other records
 * here keep in their own Objekt field. Setters route through SetPropValue, while LoadProperty
 * assigns the fields directly.
 */
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class DGObjekt : RecordId, IRecObjekt
    {
        private string nummer;
        /// <summary>
        /// Sets nummer and plz to null explicitly. Both are already null as reference-type fields,
        /// so the constructor leaves the defaults unchanged.
        /// </summary>
        public DGObjekt()
        {
            nummer = null;
            plz = null;
        }

        public string Nummer
        {
            get
            {
                return nummer;
            }
            set
            {
                this.nummer = SetPropValue("Nummer", nummer, value);
            }
        }
        // Object load function for data readers
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // upper case the property name 
            switch (CheckPrefix(propName))
            {
                // Only these four columns are handled here. Every other name goes to
                // base.LoadProperty.
                case "NUMMER":
                    this.nummer = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "TITELNAME":
                    this.titelname = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "ADRESSE":
                    this.adresse = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "PLZ":
                    this.plz = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
            }
            return base.LoadProperty(reader, propName, index);
        }
        /// <summary>
        /// Has no setter, so the object key can only change through Nummer.
        /// </summary>
        public string Objekt
        {
            get
            {
                return Nummer;
            }
        }
        /// <summary>
        /// Parts appear in the order Nummer, Titelname, Adresse, Plz, each only when not blank. For
        /// example, "7", "", "Main St 1" and "1010" give "7 | Main St 1 | 1010".
        /// </summary>
        public string Anzeige
        {
            get
            {
                string anzeige = "";
                if (!string.IsNullOrWhiteSpace(Nummer))
                {
                    anzeige = Nummer;
                }
                if (!string.IsNullOrWhiteSpace(Titelname))
                {
                    anzeige += " | " + Titelname;
                }
                if (!string.IsNullOrWhiteSpace(Adresse))
                {
                    anzeige += " | " + Adresse;
                }
                if (!string.IsNullOrWhiteSpace(Plz))
                {
                    anzeige += " | " + Plz;
                }
                return anzeige;
            }
        }
        private string titelname;
        public string Titelname
        {
            get
            {
                return titelname;
            }
            set
            {
                titelname = SetPropValue("Titelname", titelname, value);
            }
        }
        private string adresse;
        public string Adresse
        {
            get
            {
                return adresse;
            }
            set
            {
                adresse = SetPropValue("Adresse", adresse, value);
            }
        }
        private string plz;
        public string Plz
        {
            get
            {
                return plz;
            }
            set
            {
                plz = SetPropValue("Plz", plz, value);
            }
        }
    }
}
