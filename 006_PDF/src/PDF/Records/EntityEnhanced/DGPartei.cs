/*
 * Describes a Partei by Name, Geschoss, WgsNr and the Objekt it belongs to, filled from a data
 * reader and rendered as a display line. Setters store the result of SetPropValue. LoadProperty
 * writes the fields without it and leaves unrecognised columns to the base class.
 */
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class DGPartei : RecordId, IPartei
    {
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = SetPropValue("Name", name, value);
            }
        }
        private string geschoss;
        public string Geschoss
        {
            get
            {
                return geschoss;
            }
            set
            {
                geschoss = SetPropValue("Geschoss", geschoss, value);
            }
        }
        private string wgsnr;
        public string WgsNr
        {
            get
            {
                return wgsnr;
            }
            set
            {
                wgsnr = SetPropValue("WgsNr", wgsnr, value);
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
        /// Joins Name, Geschoss and WgsNr with " | ", skipping blank ones. With a blank Name the
        /// text begins with the separator, for example " | 2 | 14".
        /// </summary>
        public string Anzeige
        {
            get
            {
                string anzeige = "";
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    anzeige += Name;
                }
                if (!string.IsNullOrWhiteSpace(Geschoss))
                {
                    anzeige += " | " + Geschoss;
                }
                if (!string.IsNullOrWhiteSpace(WgsNr))
                {
                    anzeige += " | " + WgsNr;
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
                // Each handled column maps NULL to null and returns true. The order of the cases
                // does not matter because the keys are distinct.
                case "OBJEKT":
                    objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "GESCHOSS":
                    geschoss = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "WGSNR":
                    wgsnr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "NAME":
                    name = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
            }
            // Unmatched names fall through to the base class, and its return value reports whether
            // the column was used.
            return base.LoadProperty(reader, propName, index);
        }
    }
}
