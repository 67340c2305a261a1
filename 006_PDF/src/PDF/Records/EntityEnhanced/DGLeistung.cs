/*
 * Holds one Leistung row with Bezeichnung, Tarif and Kehrung, loads it from a data reader and
 * renders a short display line. Setters go through SetPropValue. LoadProperty writes the fields
 * directly and passes unknown columns to the base class.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class DGLeistung : RecordId, ILeistung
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
        private string tarif;
        public string Tarif
        {
            get
            {
                return tarif;
            }
            set
            {
                tarif = SetPropValue("Tarif", tarif, value);
            }
        }
        private string kehrung;
        public string Kehrung
        {
            get
            {
                return kehrung;
            }
            set
            {
                kehrung = SetPropValue("Kehrung", kehrung, value);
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
                case "BEZEICHNUNG":
                    bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "TARIF":
                    tarif = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                // Kehrung is rewritten only here, while loading. Each F becomes '-', each T
                // becomes 'X' and each S becomes 'J', so "FTS" reads back as "-XJ". A value given
                // to the setter is stored untouched.
                case "KEHRUNG":
                    string value = reader.IsDBNull(index) ? null : reader.GetString(index);
                    // None of the replacement characters is replaced again later, so the order of
                    // the three calls does not change the result. A NULL column stays null through
                    // the ?. operator.
                    kehrung = value?.Replace('F', '-').Replace('T', 'X').Replace('S', 'J');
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
        /// Parts appear in the order Bezeichnung, Kehrung, Tarif, and blank ones are skipped. For
        /// example, "A", null and "T1" give "A | T1".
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
                if (!string.IsNullOrWhiteSpace(Kehrung))
                {
                    anzeige += " | " + Kehrung;
                }
                if (!string.IsNullOrWhiteSpace(Tarif))
                {
                    anzeige += " | " + Tarif;
                }
                return anzeige;
            }
        }
    }
}
