namespace QuaneNo.Base
{
    using System;
    using MeldaVex.DBConnection;
    
    /// <summary>
    /// One employee row as plain data. The property names match the upper-case names handled in
    /// EMitarbeiter.LoadProperty. Aktiv is exposed as bool, but the database value is a string that
    /// reads as true only when it is exactly "J".
    /// </summary>
    public class DiMitarbeiter : DiId
    {
        /// <summary>
        /// Feld: Bezeichnung. Nachname
        /// </summary>
        [DbProperty]
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Feld: Person. Person
        /// </summary>
        [DbProperty]
        public int? Person { get; set; }

        /// <summary>
        /// Feld: Gebdatum. Geburtsdatum
        /// </summary>
        [DbProperty]
        public DateTime? Gebdatum { get; set; }

        /// <summary>
        /// Feld: Soznr. Sozialversicherungsnr.
        /// </summary>
        [DbProperty]
        public short? Soznr { get; set; }

        /// <summary>
        /// Feld: Einstelldatum. Einstelldatum
        /// </summary>
        [DbProperty]
        public DateTime? Einstelldatum { get; set; }

        /// <summary>
        /// Feld: Anstellungstyp. Anstellungstyp
        /// </summary>
        [DbProperty]
        public int? Anstellungstyp { get; set; }

        /// <summary>
        /// Feld: Wochenstunden. Wochenstunden
        /// </summary>
        [DbProperty]
        public short? Wochenstunden { get; set; }

        /// <summary>
        /// Feld: Gehalt. Gehalt
        /// </summary>
        [DbProperty]
        public double? Gehalt { get; set; }

        /// <summary>
        /// Feld: Pruefer. Zeitprüfer
        /// </summary>
        [DbProperty]
        public int? Pruefer { get; set; }

        /// <summary>
        /// Feld: Erloeskonto. Kredit-Konto
        /// </summary>
        [DbProperty]
        public int? Erloeskonto { get; set; }

        /// <summary>
        /// Feld: Kassakonto. Kassakonto
        /// </summary>
        [DbProperty]
        public int? Kassakonto { get; set; }

        /// <summary>
        /// Feld: Lastchangeid. Änderungs-Nr.
        /// </summary>
        [DbProperty]
        public int? Lastchangeid { get; set; }

        /// <summary>
        /// Feld: Farbe. Farbe
        /// </summary>
        [DbProperty]
        public int? Farbe { get; set; }

        /// <summary>
        /// Feld: Aktiv. Aktiv?
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aktiv { get; set; }

        /// <summary>
        /// Feld: Personhistoryid. PersonhistoryId
        /// </summary>
        [DbProperty]
        public int? Personhistoryid { get; set; }

        /// <summary>
        /// No defaults are set here. A bare instance has every nullable field null and Aktiv false.
        /// The EMitarbeiter constructor sets the zero defaults.
        /// </summary>
        public DiMitarbeiter() : base() { }
    }
}
