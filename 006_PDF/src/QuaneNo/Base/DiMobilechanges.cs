namespace QuaneNo.Base
{
    using System;
    using MeldaVex.DBConnection;
    
    /// <summary>
    /// One logged change from a mobile device. Quittiert is exposed as bool, but it is read from a
    /// string column and is true only for exactly "J".
    /// </summary>
    public class DiMobilechanges : DiId
    {
        /// <summary>
        /// Feld: Referenzid. row id des Zieldatensatzes
        /// </summary>
        [DbProperty]
        public int? Referenzid { get; set; }

        /// <summary>
        /// Feld: Objekt. Klassenname der Tabelle
        /// </summary>
        [DbProperty]
        public string Objekt { get; set; }

        /// <summary>
        /// Feld: Tabid. tabid aus Tabellendefinition
        /// </summary>
        [DbProperty]
        public short? Tabid { get; set; }

        /// <summary>
        /// Feld: Datum
        /// </summary>
        [DbProperty]
        public DateTime? Datum { get; set; }

        /// <summary>
        /// Feld: State
        /// </summary>
        [DbProperty]
        public short? State { get; set; }

        /// <summary>
        /// Feld: Msg. Fehlermeldung
        /// </summary>
        [DbProperty]
        public string Msg { get; set; }

        /// <summary>
        /// Feld: Idrange
        /// </summary>
        [DbProperty]
        public short? Idrange { get; set; }

        /// <summary>
        /// Feld: Quittiert
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Quittiert { get; set; }

        /// <summary>
        /// No defaults are set here. The EMobilechanges constructor sets the zeros and leaves
        /// Objekt and Msg null.
        /// </summary>
        public DiMobilechanges() : base() { }
    }
}
