/*
 * Holds one Feuerstaette row as typed fields (names, Brennstoffart, type and boiler data,
 * NennleistungMax, Objekt and Parteiid) and builds a one-line display text from them. Each public
 * setter passes the property name and the old and new values to the inherited SetPropValue, then
 * stores what it returns. LoadProperty fills the same fields straight from a data reader, column
 * by column, without using the setters. Column names the switch does not recognise are handed on
 * to the base class, so inherited columns still load.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    public class DGFeuerstaette : RecordId, IFeuerstaette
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
        private string brennstoffart;
        public string Brennstoffart
        {
            get
            {
                return brennstoffart;
            }
            set
            {
                brennstoffart = SetPropValue("Brennstoffart", brennstoffart, value);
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
        private string kesselhersteller;
        public string Kesselhersteller
        {
            get
            {
                return kesselhersteller;
            }
            set
            {
                kesselhersteller = SetPropValue("Kesselhersteller", kesselhersteller, value);
            }
        }
        private string kesseltyp;
        public string Kesseltyp
        {
            get
            {
                return kesseltyp;
            }
            set
            {
                kesseltyp = SetPropValue("Kesseltyp", kesseltyp, value);
            }
        }
        /// <summary>
        /// Nullable, so a database NULL stays distinct from an output of zero. Anzeige leaves the
        /// value out when there is none.
        /// </summary>
        private float? nennleistungmax;
        public float? NennleistungMax
        {
            get
            {
                return nennleistungmax;
            }
            set
            {
                nennleistungmax = SetPropValue("NennleistungMax", nennleistungmax, value);
            }
        }
        // Object load function for data readers
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // upper case the property name 
            switch (CheckPrefix(propName))
            {
                // Each case reads the column at the given index, turns a database NULL into a null
                // field and returns true to mark the column as handled. Matching is against the
                // upper-case keys that CheckPrefix returns.
                case "OBJEKT":
                    objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "PARTEIID":
                    parteiid = reader.IsDBNull(index) ? new int?() : reader.GetInt32(index);
                    return true;
                case "BEZEICHNUNG":
                    bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "BRENNSTOFFART":
                    brennstoffart = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "TYPBEZEICHNUNG":
                    typbezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KESSELHERSTELLER":
                    kesselhersteller = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "KESSELTYP":
                    kesseltyp = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                // Read with GetFloat, so the provider must deliver the column as a
                // single-precision value. NULL becomes an empty float?.
                case "NENNLEISTUNGMAX":
                    nennleistungmax = reader.IsDBNull(index) ? new float?() : reader.GetFloat(index);
                    return true;
            }
            // Anything not matched here is left to the base class, and its result is returned
            // unchanged.
            return base.LoadProperty(reader, propName, index);
        }
        private int? parteiid;
        public int? Parteiid
        {
            get
            {
                return parteiid;
            }
            set
            {
                parteiid = SetPropValue("ParteiId", parteiid, value);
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
        /// Joins the non-blank parts in a fixed order with " | " between them. Brennstoffart,
        /// Objekt and Parteiid are not included. If Bezeichnung is blank, the text starts with the
        /// separator: only Typbezeichnung "X" gives " | X".
        /// </summary>
        public string Anzeige
        {
            get
            {
                string anzeige = "";
                if (!string.IsNullOrWhiteSpace(Bezeichnung))
                {
                    anzeige = Bezeichnung;
                }
                if (!string.IsNullOrWhiteSpace(Typbezeichnung))
                {
                    anzeige += " | " + Typbezeichnung;
                }
                if (!string.IsNullOrWhiteSpace(Kesselhersteller))
                {
                    anzeige += " | " + Kesselhersteller;
                }
                if (!string.IsNullOrWhiteSpace(Kesseltyp))
                {
                    anzeige += " | " + Kesseltyp;
                }
                // ToString on an empty float? yields an empty string, so a missing output is
                // skipped. A value such as 24.5 is formatted with the current culture, so it
                // becomes "24,5" under a culture that uses a decimal comma.
                if (!string.IsNullOrWhiteSpace(NennleistungMax.ToString()))
                {
                    anzeige += " | " + NennleistungMax.ToString();
                }
                return anzeige;
            }
        }
    }
}
