/*
 * Holds the column values of one record as plain auto-properties, each tagged with DbProperty for
 * the MeldaVex.DBConnection mapping, with the id coming from DiId. ELeistungsabrechnung owns one
 * instance and routes all of its property reads, writes and reader loads into it.
 */
using MeldaVex.DBConnection;
// ReSharper disable InconsistentNaming

namespace QuaneNo.Base
{
    public class DiLeistungsabrechnung : DiId
    {
        /// <summary>
        /// Value-type columns are nullable so a database NULL can survive as null instead of zero;
        /// only Extraleistung is a plain bool.
        /// </summary>
        [DbProperty]
        public string Objekt { get; set; }

        [DbProperty]
        public int? Rechnung { get; set; }

        [DbProperty]
        public int? Kehrbuch { get; set; }

        [DbProperty]
        public int? Kontoname { get; set; }

        [DbProperty]	
        public string Tarifbez { get; set; }

        [DbProperty]
        public short? Tariftyp { get; set; }

        [DbProperty]
        public double? Hlpreis { get; set; }

        [DbProperty]
        public double? Nlpreis { get; set; }

        [DbProperty]
        public double? Mindestpreis { get; set; }

        [DbProperty]
        public float? Zuschlag { get; set; }

        [DbProperty]
        public int? Vonmonat { get; set; }

        [DbProperty]
        public int? Bismonat { get; set; }

        [DbProperty]
        public float? Stk { get; set; }

        [DbProperty]
        public float? Gm { get; set; }

        [DbProperty]
        public short? Kennzahl { get; set; }

        [DbProperty]
        public string Einheithl { get; set; }

        [DbProperty]
        public string Einheitnl { get; set; }

        [DbProperty]
        public int? Parteiid { get; set; }

        [DbProperty]
        public string Tarif { get; set; }

        [DbProperty]
        public float? Anzahl { get; set; }

        /// <summary>
        /// Isbrutto is a short rather than a bool, and ELeistungsabrechnung reads it with GetInt16.
        /// </summary>
        [DbProperty]
        public short? Isbrutto { get; set; }

        [DbProperty]
        public string Detailtext { get; set; }

        [DbProperty]
        public short? Lfdnr { get; set; }

        [DbProperty]
        public string Rechnungstext { get; set; }

        /// <summary>
        /// ELeistungsabrechnung.InternalCheckValue accepts only J, N, X or null for a value checked
        /// under the name Probe.
        /// </summary>
        [DbProperty]
        public string Probe { get; set; }

        /// <summary>
        /// The ELeistungsabrechnung loader sets this to true only when the column holds exactly the
        /// text J; NULL or any other text gives false.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Extraleistung { get; set; }

        [DbProperty]
        public double? Ekpreis { get; set; }

        [DbProperty]
        public double? Eknebenpreis { get; set; }

        [DbProperty]
        public string Kehrtag { get; set; }

        [DbProperty]
        public string Mitarbeiter { get; set; }

        [DbProperty]
        public int? Lastchangeid { get; set; }
    }
}
