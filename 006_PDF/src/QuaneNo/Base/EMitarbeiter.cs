/*
 * Wraps one DiMitarbeiter record in the RecordId machinery, so its values can be loaded from a
 * data reader, changed through properties and range-checked. Every public property reads and
 * writes one lazily created DiMitarbeiter instance held in a private field. Each setter passes the
 * old and new value through the inherited SetPropValue and stores whatever it returns.
 * LoadProperty fills the same instance column by column from an IDataReader, bypassing the
 * setters. InternalCheckValue adds limits for the birth date, hire date and weekly hours, and
 * hands every other field to the base class.
 */
namespace QuaneNo.Base
{
    using System;
    using System.Text;
    using System.Data;
    using MeldaVex.DBConnection;

    public class EMitarbeiter : RecordId
    {

        #region Properties...


        /// <summary>
        /// Backing field for Ditem. It stays null until the getter first runs, and from then on the
        /// same instance serves all properties, GetData and the id accessors.
        /// </summary>
        private DiMitarbeiter ditem;
        /// <summary>
        /// Datensatzdaten
        /// </summary>
        public DiMitarbeiter Ditem
        {
            get
            {
                // Creates the data item on first access through the overridable CreateDataItem.
                // Because the constructor body reads Ditem, the instance exists as soon as that
                // body starts.
                if (this.ditem == null)
                    this.ditem = CreateDataItem() as DiMitarbeiter;

                return this.ditem;
            }
        }
        #endregion

        #region Methods...


        /// <summary>
        /// Gibt die Instanz der zugehörigen Datentabelle zurück
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            // Called by the Ditem getter only while the cached field is still null.
            return new DiMitarbeiter();
        }
        /// <summary>
        /// Gibt die Instanz des zugehörigen Datensatzes zurück
        /// </summary>
        public override T GetData<T>()
        {
            // Uses the as operator, so asking for a type the DiMitarbeiter instance cannot be cast
            // to yields null instead of throwing.
            return this.Ditem as T;
        }

        /// <summary>
        /// The record id lives in the Id field inherited from DiId, so base-class id handling reads
        /// and writes the same data item as the properties.
        /// </summary>
        protected override int? IdGetter()
        { return Ditem.Id; }

        protected override void IdSetter(int? value)
        { Ditem.Id = value; }
        #endregion

        #region Constructors...


        /// <summary>
        /// Initialisert alle Datenfelder
        /// </summary>
        public EMitarbeiter()
        {
            // Assigns straight to the data item rather than through the properties, so these
            // defaults never pass through SetPropValue. Person, Wochenstunden and Personhistoryid
            // start at 0 instead of null, and every field not listed here keeps its type's default
            // of null.
            Ditem.Bezeichnung = null;
            Ditem.Person = 0;
            Ditem.Wochenstunden = 0;
            Ditem.Aktiv = false;
            Ditem.Personhistoryid = 0;
        }
        #endregion
        public string Bezeichnung
        {
            get { return Ditem.Bezeichnung; }
            // Each setter hands the field name, the current value and the new value to the
            // inherited SetPropValue and stores its result, so the data item only ever receives
            // what SetPropValue yields.
            set { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value, true); }
        }

        public int? Person
        {
            get { return Ditem.Person; }
            set { Ditem.Person = SetPropValue("Person", Ditem.Person, value, true); }
        }

        public DateTime? Gebdatum
        {
            get { return Ditem.Gebdatum; }
            set { Ditem.Gebdatum = SetPropValue("Gebdatum", Ditem.Gebdatum, value, true); }
        }

        public short? Soznr
        {
            get { return Ditem.Soznr; }
            set { Ditem.Soznr = SetPropValue("Soznr", Ditem.Soznr, value, true); }
        }

        public DateTime? Einstelldatum
        {
            get { return Ditem.Einstelldatum; }
            set { Ditem.Einstelldatum = SetPropValue("Einstelldatum", Ditem.Einstelldatum, value, true); }
        }

        public int? Anstellungstyp
        {
            get { return Ditem.Anstellungstyp; }
            set { Ditem.Anstellungstyp = SetPropValue("Anstellungstyp", Ditem.Anstellungstyp, value, true); }
        }

        public short? Wochenstunden
        {
            get { return Ditem.Wochenstunden; }
            set { Ditem.Wochenstunden = SetPropValue("Wochenstunden", Ditem.Wochenstunden, value, true); }
        }

        public double? Gehalt
        {
            get { return Ditem.Gehalt; }
            set { Ditem.Gehalt = SetPropValue("Gehalt", Ditem.Gehalt, value, true); }
        }

        public int? Pruefer
        {
            get { return Ditem.Pruefer; }
            set { Ditem.Pruefer = SetPropValue("Pruefer", Ditem.Pruefer, value, true); }
        }

        public int? Erloeskonto
        {
            get { return Ditem.Erloeskonto; }
            set { Ditem.Erloeskonto = SetPropValue("Erloeskonto", Ditem.Erloeskonto, value, true); }
        }

        public int? Kassakonto
        {
            get { return Ditem.Kassakonto; }
            set { Ditem.Kassakonto = SetPropValue("Kassakonto", Ditem.Kassakonto, value, true); }
        }

        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true); }
        }

        public int? Farbe
        {
            get { return Ditem.Farbe; }
            set { Ditem.Farbe = SetPropValue("Farbe", Ditem.Farbe, value, true); }
        }

        public bool Aktiv
        {
            get { return Ditem.Aktiv; }
            set { Ditem.Aktiv = SetPropValue("Aktiv", Ditem.Aktiv, value, true); }
        }

        public int? Personhistoryid
        {
            get { return Ditem.Personhistoryid; }
            set { Ditem.Personhistoryid = SetPropValue("Personhistoryid", Ditem.Personhistoryid, value, true); }
        }

        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // CheckPrefix turns the column name into the uppercase names matched below. A matched
            // column is written directly into the data item and the method returns true; an
            // unmatched name goes to the base class, whose result is returned. Every nullable
            // branch maps a database NULL to null, and exceptions from the reader's typed getters
            // are not caught here.
            switch(CheckPrefix(propName))
            {
                case "BEZEICHNUNG":
                    Ditem.Bezeichnung = (reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "PERSON":
                    Ditem.Person = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "GEBDATUM":
                    Ditem.Gebdatum = (reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index));
                    return true;
                case "SOZNR":
                    // Soznr and Wochenstunden are read with GetInt16 to match their short? fields,
                    // so the column must deliver a 16-bit value.
                    Ditem.Soznr = (reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index));
                    return true;
                case "EINSTELLDATUM":
                    Ditem.Einstelldatum = (reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index));
                    return true;
                case "ANSTELLUNGSTYP":
                    Ditem.Anstellungstyp = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "WOCHENSTUNDEN":
                    Ditem.Wochenstunden = (reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index));
                    return true;
                case "GEHALT":
                    Ditem.Gehalt = (reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index));
                    return true;
                case "PRUEFER":
                    Ditem.Pruefer = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "ERLOESKONTO":
                    Ditem.Erloeskonto = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "KASSAKONTO":
                    Ditem.Kassakonto = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "LASTCHANGEID":
                    Ditem.Lastchangeid = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "FARBE":
                    Ditem.Farbe = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "AKTIV":
                    // The flag is stored as text. Only exactly "J" gives true; NULL, "N",
                    // lower-case "j" or any other text give false, so Aktiv is never null after
                    // loading.
                    Ditem.Aktiv = (!reader.IsDBNull(index) && reader.GetString(index) == "J");
                    return true;
                case "PERSONHISTORYID":
                    Ditem.Personhistoryid = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                default:
                    return base.LoadProperty(reader, propName, index);
            }
        }
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                // A null value is accepted for every field, including the checked dates and hours,
                // before any conversion is tried.
                if (value == null)
                    return true;
                switch (paramName.ToUpper())
                {
                    // Dates before 1940 are refused: a year of 1939 returns false and 1940 returns
                    // true. A string value is parsed by Convert.ToDateTime, and text it cannot
                    // parse throws and ends in the catch below.
                    case "GEBDATUM":
                        {
                            DateTime date = Convert.ToDateTime(value);
                            if (date.Year < 1940)
                            {
                                return false;
                            }
                            return true;
                        }
                    // Uses the same 1940 lower bound as the birth date.
                    case "EINSTELLDATUM":
                        if (Convert.ToDateTime(value).Year < 1940)
                        {
                            return false;
                        }
                        return true;
                    case "WOCHENSTUNDEN":
                        {
                            // Accepts 0 to 80 inclusive, so 80 passes while 81 and -1 fail.
                            // Non-numeric text, or a number outside the Int16 range such as 40000,
                            // makes Convert.ToInt16 throw and therefore also yields false.
                            Int16 Zahl = Convert.ToInt16(value);
                            if (Zahl < 0 || Zahl > 80)
                            {
                                return false;
                            }
                            return true;
                        }
                    default:
                        return base.InternalCheckValue(value, paramName);
                }

            }
            catch (Exception)
            {
                // Any exception, whether from a failed conversion, a null paramName or the base
                // check, becomes a rejection instead of propagating.
                return false;
            }
        }

    }
}
