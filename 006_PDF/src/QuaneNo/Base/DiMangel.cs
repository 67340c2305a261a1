/*
 * Holds the column values of one record as auto-properties tagged with DbProperty for the
 * MeldaVex.DBConnection mapping, alongside the id inherited through DiId; it carries no logic of
 * its own.
 */
using System;
using MeldaVex.DBConnection;
// ReSharper disable InconsistentNaming

namespace QuaneNo.Base
{
    public class DiMangel : DiId
    {
        /// <summary>
        /// Value-type columns are nullable so a missing value can stay null instead of turning into
        /// zero or a default date.
        /// </summary>
        [DbProperty]
        public int? Datensatz { get; set; }

        [DbProperty]
        public string Objekt { get; set; }

        [DbProperty]
        public DateTime? Erstelldatum { get; set; }

        [DbProperty]
        public DateTime? Warndatum { get; set; }

        [DbProperty]
        public DateTime? Behebungsdatum { get; set; }

        /// <summary>
        /// Beanstandung and Lebensgefahr are plain bool fields with the dbtBoolean type hint, so
        /// they can never be null and start as false.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Beanstandung { get; set; }

        [DbProperty]
        public int? Tabelle { get; set; }

        [DbProperty]
        public string Zusatz { get; set; }

        [DbProperty]
        public string Nummer { get; set; }

        [DbProperty]
        public string Text { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Lebensgefahr { get; set; }

        [DbProperty]
        public int? Terminid { get; set; }

        [DbProperty]
        public int? Parteiid { get; set; }

        [DbProperty]
        public int? Lastchangeid { get; set; }

        [DbProperty]
        public string Stringfeld { get; set; }

        [DbProperty]
        public short? Lfdnr { get; set; }

        [DbProperty]
        public int? Mangelid { get; set; }

        [DbProperty]
        public int? Erledigtid { get; set; }

        [DbProperty]
        public short? Erfassung { get; set; }

        [DbProperty]
        public short? Status { get; set; }
    }
}
