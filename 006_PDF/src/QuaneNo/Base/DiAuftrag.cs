/*
 * Plain data holder for one database record: each public property carries [DbProperty], so the
 * database layer in MeldaVex.DBConnection can map a column to it, and the identifier comes from
 * DiId. It has no logic of its own, and values are read and written directly.
 */
using System.Data.SqlTypes;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Every value-type property is nullable, so a database NULL can be held as null instead of a
    /// default such as 0; the string properties use a null reference for the same case.
    /// </summary>
    public class DiAuftrag : DiId
    {
          
        [DbProperty]
        public string Objekt {get; set;}
            
        [DbProperty]
        public short? Jahr {get; set;}
            
        [DbProperty]
        public int? Parteiid {get; set;}
            
        [DbProperty]
        public short? Firma {get; set;}
            
        [DbProperty]
        public string Kunde {get; set;}
            
        [DbProperty]
        public short? Status {get; set;}
            
        [DbProperty]
        public int? Terminid {get; set;}
            
        [DbProperty]
        public int? Erledigtid {get; set;}
            
        [DbProperty]
        public int? Rechnungid {get; set;}
            
        [DbProperty]
        public string Text {get; set;}
            
        [DbProperty]
        public string Fusstext {get; set;}
            
        [DbProperty]
        public string Beitext {get; set;}
            
        [DbProperty]
        public float? Skonto {get; set;}
            
        [DbProperty]
        public int? Ertragsgruppe {get; set;}
            
        [DbProperty]
        public string Auftragsnr {get; set;}
            
        [DbProperty]
        public string Belegnr {get; set;}
            
        [DbProperty]
        public short? Termintyp {get; set;}
            
        /// <summary>
        /// Isbrutto is a short, not a bool, so callers compare numeric values rather than testing
        /// true or false.
        /// </summary>
        [DbProperty]
        public short? Isbrutto {get; set;}
            
        [DbProperty]
        public short? Vonmonat {get; set;}
            
        [DbProperty]
        public short? Bismonat {get; set;}
            
        [DbProperty]
        public short? Objgebmonat {get; set;}
            
        [DbProperty]
        public double? Bezahlt {get; set;}
            
        [DbProperty]
        public int? Kassakonto {get; set;}
            
        [DbProperty]
        public int? Lastchangeid {get; set;}
            
    }
}
