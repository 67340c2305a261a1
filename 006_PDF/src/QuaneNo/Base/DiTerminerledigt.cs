/*
 * Defines a flat record of one completed appointment as plain auto-properties on a class derived
 * from DiId, each tagged with the DbProperty attribute. It has no methods and no checks, so every
 * value is stored exactly as assigned.
 */
using System;
using System.Data.Common;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Stellt einen Erledigten Termin dar
    /// </summary>
    public class DiTerminerledigt: DiId
    {    
        #region Properties
        /// <summary>
        /// Every value-type property here is nullable, so an unset field stays null instead of
        /// defaulting to zero or DateTime.MinValue.
        /// </summary>
        [DbProperty]
        public string Objekt { get; set; } 

        [DbProperty]
        public DateTime? Datum { get; set; } 

        [DbProperty]
        public short? Jahr { get; set; } 

        [DbProperty]
        public string Mitarbeiter { get; set; } 

        [DbProperty]
        public short? Zeit { get; set; } 

        [DbProperty]
        public short? Termintyp { get; set; } 

        [DbProperty]
        public int? Statusid { get; set; } 

        [DbProperty]
        public short? Monat { get; set; } 

        [DbProperty]
        public int? Lastchangeid { get; set; } 

        /// <summary>
        /// Unterschrift, Unterschrift2 and Unterschrift3 are auto-properties holding array
        /// references, so the caller and this object share the same byte array after assignment.
        /// </summary>
        [DbProperty]
        public byte[] Unterschrift { get; set; } 

        [DbProperty]
        public string Bemerkung { get; set; } 

        [DbProperty]
        public int? Referenzid { get; set; } 

        [DbProperty]
        public string Locked { get; set; } 

        [DbProperty]
        public string Utext { get; set; } 

        [DbProperty]
        public int? Aufgabenid { get; set; } 

        [DbProperty]
        public int? Parteiid { get; set; } 

        [DbProperty]
        public string Stringfeld { get; set; } 

        [DbProperty]
        public string Bezeichnung { get; set; } 

        [DbProperty]
        public string Ztext { get; set; } 

        [DbProperty]
        public int? Rechid { get; set; } 

        [DbProperty]
        public string Rechstat { get; set; } 

        [DbProperty]
        public short? Archivid { get; set; } 

        [DbProperty]
        public int? Pdfid { get; set; } 

        [DbProperty]
        public byte[] Unterschrift2 { get; set; } 

        [DbProperty]
        public byte[] Unterschrift3 { get; set; }

        /// <summary>
        /// Longitude and Latitude take any double, including NaN or out-of-range values, because
        /// nothing here checks them.
        /// </summary>
        [DbProperty]
        public double? Longitude { get; set; }

        [DbProperty]
        public double? Latitude { get; set; }

        [DbProperty]
        public short? Beginzeit { get; set; }

        [DbProperty]
        public short? Endzeit { get; set; }


        #endregion

    }
}
