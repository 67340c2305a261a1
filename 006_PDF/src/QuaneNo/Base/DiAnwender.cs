/*
 * Holds one row's columns as DbProperty-tagged properties with no logic of its own. Nullable
 * members stay null until a value is set or loaded, and Id is inherited.
 */
using System;
using MeldaVex.DBConnection;
using LorleVel;

namespace QuaneNo.Base
{
    public class DiAnwender : DiId
    {
        [DbProperty]
        public string Name { get; set; }
        /// <summary>
        /// Aktiv is the only property tagged with the database boolean type; as a non-nullable bool
        /// it defaults to false.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aktiv { get; set; }
        /// <summary>
        /// Lastsync is the only date column and is null when not set.
        /// </summary>
        [DbProperty]
        public DateTime? Lastsync { get; set; }
        /// <summary>
        /// Idrange, Jahr and Nr use short, unlike the other numeric columns, which are int.
        /// </summary>
        [DbProperty]
        public short? Idrange { get; set; }
        [DbProperty]
        public int? Akt_b { get; set; }
        [DbProperty]
        public int? Akt_change { get; set; }
        [DbProperty]
        public int? Akt_e { get; set; }
        [DbProperty]
        public int? Akt_g { get; set; }
        [DbProperty]
        public int? Akt_k { get; set; }
        [DbProperty]
        public int? Akt_log { get; set; }
        [DbProperty]
        public int? Akt_rep { get; set; }
        [DbProperty]
        public int? Akt_sys { get; set; }
        [DbProperty]
        public int? Akt_u { get; set; }
        [DbProperty]
        public int? Akt_upd { get; set; }
        [DbProperty]
        public string Typ { get; set; }
        [DbProperty]
        public string Exchangepath { get; set; }
        [DbProperty]
        public short? Jahr { get; set; }
        [DbProperty]
        public string Dbversion { get; set; }
        [DbProperty]
        public string Deviceid { get; set; }
        [DbProperty]
        public int? Kassakonto { get; set; }
        [DbProperty]
        public int? Auftraglfdnr { get; set; }
        [DbProperty]
        public short? Nr { get; set; }
        [DbProperty]
        public string Changed { get; set; }
        [DbProperty]
        public string Mitarbeiter { get; set; }
        [DbProperty]
        public int? Farbe { get; set; }
        [DbProperty]
        public string Options { get; set; }
        [DbProperty]
        public string Archivpfad { get; set; }
        [DbProperty]
        public string Info { get; set; }

    }
}
