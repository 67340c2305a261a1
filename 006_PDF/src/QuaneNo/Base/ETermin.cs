/*
 * Wraps a DiTermin data item in an entity derived from RecordId. The item is created lazily on
 * first access to Ditem, and the Id is routed to and from the item's Id. Every public property
 * reads the item directly and writes through SetPropValue, passing its name, the old value and the
 * new value. LoadProperty fills the item from a data reader one column at a time, matching
 * upper-case names and passing unknown ones to the base class. InternalCheckValue applies rules to
 * a few fields (years from 1940 for dates, Jahr 1800 to 2200, Stern and Pflichttermin limited to
 * J, N or X) and defers the rest to the base.
 */
using System;
using System.Data.Common;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class ETermin: RecordId
    {
        /// <summary>
        /// Backing field for Ditem. It is null until the first read of Ditem, after which the same
        /// DiTermin instance serves all properties.
        /// </summary>
        private DiTermin ditem;

        public DiTermin Ditem
        {
            // The null-coalescing assignment creates the item only once, so the constructor's
            // first access to Ditem is what brings it into existence.
            get { return ditem ?? (ditem = CreateDataItem() as DiTermin); }
        }

        #region overrrides
        /// <summary>
        /// Factory used by the lazy Ditem getter. It returns a fresh, empty DiTermin on each call,
        /// so calling it directly does not replace the cached item.
        /// </summary>
        protected override MeldaVex.DBConnection.DiBase CreateDataItem()
        {
            return new DiTermin();
        }

        public override T GetData<T>()
        {
            // A T that the cached DiTermin cannot be cast to by reference yields null instead of
            // throwing.
            return Ditem as T;
        }

        protected override int? IdGetter()
        {
            // Because Id lives on the data item, reading Id forces the item to be created if it
            // does not exist yet.
            return Ditem.Id;
        }

        protected override void IdSetter(int? value)
        {
            // Writing Id sets the item's field directly, without SetPropValue, unlike the public
            // properties below.
            Ditem.Id = value;
        }
        #endregion

        /// <summary>
        /// Sets defaults on the item directly rather than through the property setters, so no
        /// SetPropValue call is made for them. Hk starts false, and Termintyp, Periode and Jahr
        /// start at 0 instead of null.
        /// </summary>
        public ETermin()
        {
            Ditem.Datum = null;
            Ditem.Hk = false;
            Ditem.Termintyp = (short)0;
            Ditem.Periode = (short)0;
            Ditem.Jahr = (short)0;
        }

        #region eigenschaften

        public DateTime? Datum
        {
            get { return Ditem.Datum; }
            // Each setter stores whatever SetPropValue returns, passing the property name, the
            // current item value, the new value and true. Every property below repeats this, and
            // its name string is the same text, in a different case, as its label in LoadProperty
            // and InternalCheckValue.
            set { Ditem.Datum = SetPropValue("Datum", Ditem.Datum, value, true); }
        }

        public string Objekt
        {
            get { return Ditem.Objekt; }
            set { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value, true); }
        }

        /// <summary>
        /// Hk is a plain bool, unlike the nullable fields, and LoadProperty turns a NULL column
        /// into false.
        /// </summary>
        public bool Hk
        {
            get { return Ditem.Hk ; }
            set { Ditem.Hk = SetPropValue("Hk", Ditem.Hk, value, true); }
        }

        public string Mitarbeiter
        {
            get { return Ditem.Mitarbeiter; }
            set { Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value, true); }
        }

        public short? Monat
        {
            get { return Ditem.Monat; }
            set { Ditem.Monat = SetPropValue("Monat", Ditem.Monat, value, true); }
        }

        /// <summary>
        /// Stern is free text at this level, but InternalCheckValue accepts only "J", "N", "X" or
        /// null for it.
        /// </summary>
        public string Stern
        {
            get { return Ditem.Stern; }
            set { Ditem.Stern = SetPropValue("Stern", Ditem.Stern, value, true); }
        }

        public short? Termintyp
        {
            get { return Ditem.Termintyp; }
            set { Ditem.Termintyp = SetPropValue("Termintyp", Ditem.Termintyp, value, true); }
        }

        /// <summary>
        /// Pflichttermin follows the same "J", "N", "X" or null rule as Stern in
        /// InternalCheckValue.
        /// </summary>
        public string Pflichttermin
        {
            get { return Ditem.Pflichttermin; }
            set { Ditem.Pflichttermin = SetPropValue("Pflichttermin", Ditem.Pflichttermin, value, true); }
        }

        public string Bezeichnung
        {
            get { return Ditem.Bezeichnung; }
            set { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value, true); }
        }

        public string Text
        {
            get { return Ditem.Text; }
            set { Ditem.Text = SetPropValue("Text", Ditem.Text, value, true); }
        }

        public DateTime? Basisdatum
        {
            get { return Ditem.Basisdatum; }
            set { Ditem.Basisdatum = SetPropValue("Basisdatum", Ditem.Basisdatum, value, true); }
        }

        public short? Periode
        {
            get { return Ditem.Periode; }
            set { Ditem.Periode = SetPropValue("Periode", Ditem.Periode, value, true); }
        }

        public short? Zeit
        {
            get { return Ditem.Zeit; }
            set { Ditem.Zeit = SetPropValue("Zeit", Ditem.Zeit, value, true); }
        }

        public int? Referenzid
        {
            get { return Ditem.Referenzid; }
            set { Ditem.Referenzid = SetPropValue("Referenzid", Ditem.Referenzid, value, true); }
        }

        public short? Vonzeit
        {
            get { return Ditem.Vonzeit; }
            set { Ditem.Vonzeit = SetPropValue("Vonzeit", Ditem.Vonzeit, value, true); }
        }

        public short? Biszeit
        {
            get { return Ditem.Biszeit; }
            set { Ditem.Biszeit = SetPropValue("Biszeit", Ditem.Biszeit, value, true); }
        }

        public int? Erledigtid
        {
            get { return Ditem.Erledigtid; }
            set { Ditem.Erledigtid = SetPropValue("Erledigtid", Ditem.Erledigtid, value, true); }
        }

        /// <summary>
        /// Jahr starts at 0 from the constructor, while InternalCheckValue accepts only 1800 to
        /// 2200 or null under this name.
        /// </summary>
        public short? Jahr
        {
            get { return Ditem.Jahr; }
            set { Ditem.Jahr = SetPropValue("Jahr", Ditem.Jahr, value, true); }
        }

        public short? Dringlichkeit
        {
            get { return Ditem.Dringlichkeit; }
            set { Ditem.Dringlichkeit = SetPropValue("Dringlichkeit", Ditem.Dringlichkeit, value, true); }
        }

        public int? Parteiid
        {
            get { return Ditem.Parteiid; }
            set { Ditem.Parteiid = SetPropValue("Parteiid", Ditem.Parteiid, value, true); }
        }

        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true); }
        }

        public string Stringfeld
        {
            get { return Ditem.Stringfeld; }
            set { Ditem.Stringfeld = SetPropValue("Stringfeld", Ditem.Stringfeld, value, true); }
        }

        public int? Rechid
        {
            get { return Ditem.Rechid; }
            set { Ditem.Rechid = SetPropValue("Rechid", Ditem.Rechid, value, true); }
        }

        public short? Reminder
        {
            get { return Ditem.Reminder; }
            set { Ditem.Reminder = SetPropValue("Reminder", Ditem.Reminder, value, true); }
        }

        public string Rechstat
        {
            get { return Ditem.Rechstat; }
            set { Ditem.Rechstat = SetPropValue("Rechstat", Ditem.Rechstat, value, true); }
        }

        public short? Archivid
        {
            get { return Ditem.Archivid; }
            set { Ditem.Archivid = SetPropValue("Archivid", Ditem.Archivid, value, true); }
        }

        public int? Pdfid
        {
            get { return Ditem.Pdfid; }
            set { Ditem.Pdfid = SetPropValue("Pdfid", Ditem.Pdfid, value, true); }
        }

        public string Referenz
        {
            get { return Ditem.Referenz; }
            set { Ditem.Referenz = SetPropValue("Referenz", Ditem.Referenz, value, true); }
        }

        public int? Aufgabenid
        {
            get { return Ditem.Aufgabenid; }
            set { Ditem.Aufgabenid = SetPropValue("Aufgabenid", Ditem.Aufgabenid, value, true); }
        }

        /// <summary>
        /// Datumalt shares the 1940-or-later year rule with Datum and Basisdatum in
        /// InternalCheckValue.
        /// </summary>
        public DateTime? Datumalt
        {
            get { return Ditem.Datumalt; }
            set { Ditem.Datumalt = SetPropValue("Datumalt", Ditem.Datumalt, value, true); }
        }

        #endregion

        /// <summary>
        /// Reads one column at the given reader index into the item field chosen by the string
        /// CheckPrefix returns for propName. It returns true once a known field is set, and
        /// otherwise returns whatever the base LoadProperty returns. Each case checks IsDBNull
        /// first, so a NULL column becomes null instead of making the typed getter throw.
        /// </summary>
        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // The string switch is case-sensitive, so CheckPrefix's result must match these
            // upper-case labels exactly to be handled here.
            switch (CheckPrefix(propName))
            {
                case "DATUM":
                    Ditem.Datum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    break;
                case "OBJEKT":
                    Ditem.Objekt = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "HK":
                    // HK is read as a text flag: only the exact string "J" gives true, and NULL or
                    // any other text, such as "N" or "j", gives false.
                    Ditem.Hk = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "MITARBEITER":
                    Ditem.Mitarbeiter = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "MONAT":
                    Ditem.Monat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "STERN":
                    Ditem.Stern = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "TERMINTYP":
                    Ditem.Termintyp = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "PFLICHTTERMIN":
                    Ditem.Pflichttermin = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "BEZEICHNUNG":
                    Ditem.Bezeichnung = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "TEXT":
                    Ditem.Text = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "BASISDATUM":
                    Ditem.Basisdatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    break;
                case "PERIODE":
                    Ditem.Periode = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "ZEIT":
                    Ditem.Zeit = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "REFERENZID":
                    Ditem.Referenzid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "VONZEIT":
                    Ditem.Vonzeit = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "BISZEIT":
                    Ditem.Biszeit = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "ERLEDIGTID":
                    Ditem.Erledigtid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "JAHR":
                    Ditem.Jahr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "DRINGLICHKEIT":
                    Ditem.Dringlichkeit = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "PARTEIID":
                    Ditem.Parteiid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "STRINGFELD":
                    Ditem.Stringfeld = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "RECHID":
                    Ditem.Rechid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "REMINDER":
                    Ditem.Reminder = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "RECHSTAT":
                    Ditem.Rechstat = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "ARCHIVID":
                    Ditem.Archivid = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "PDFID":
                    Ditem.Pdfid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "REFERENZ":
                    Ditem.Referenz = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    break;
                case "AUFGABENID":
                    Ditem.Aufgabenid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "DATUMALT":
                    Ditem.Datumalt = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    break;
                default:
                    // Names without a case here are decided by the base class, and its return
                    // value reports whether the column was used.
                    return base.LoadProperty(reader, propName, index);
            }
            // Reached only after a matched case, because the default case returns before this.
            return true;
        }
        /// <summary>
        /// Validates a candidate value for the property named paramName, comparing names after
        /// ToUpper so that "Datum" and "DATUM" reach the same case. Null values pass, values
        /// without a rule go to the base check, and any exception, such as a string that is not a
        /// date, ends in false.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {

            try
            {
                // Null returns true before paramName is touched, so even a null paramName passes
                // here when the value is null.
                if (value == null) return true;
                // With a non-null value, a null paramName throws at ToUpper, and the catch below
                // turns that into false.
                switch (paramName.ToUpper())
                {
                    case "DATUM":
                        DateTime wert = Convert.ToDateTime(value);
                        // Only the year is checked, with no upper bound: 1940-01-01 passes and
                        // 1939-12-31 fails.
                        if (!(wert.Year >= 1940)) return false;
                        break;

                    case "STERN":
                        // Equals(object, object) compares string contents, so only exactly "J",
                        // "N" or "X" pass. Lowercase "j" fails, and so does a boxed char 'J',
                        // because char.Equals rejects a string.
                        if (!(Equals(value, "J") || Equals(value, "N") || Equals(value, "X"))) return false;
                        break;

                    case "PFLICHTTERMIN":
                        if (!(Equals(value, "J") || Equals(value, "N") || Equals(value, "X"))) return false;
                        break;

                    case "BASISDATUM":
                        DateTime wert2 = Convert.ToDateTime(value);
                        if (!(wert2.Year >= 1940)) return false;
                        break;

                    case "JAHR":
                        // Convert.ToInt16 throws for non-numeric text or values outside -32768 to
                        // 32767, which the catch turns into false. For example, 2024 passes, while
                        // 1799 and 2201 fail the range test.
                        int jahr = Convert.ToInt16(value);
                        if (jahr < 1800 || jahr > 2200) return false;
                        break;
                       

                    case "DATUMALT":
                        DateTime wert3 = Convert.ToDateTime(value);
                        if (!(wert3.Year >= 1940)) return false;
                        break;
                    

                    default:
                        // Exceptions thrown inside the base check are also caught below, so they
                        // become false rather than propagating.
                        return base.InternalCheckValue(value, paramName);

                }
                return true;



            }
            catch (Exception)
            {
                // Any conversion or base-check exception is swallowed and reported as an invalid
                // value.
                return false;
            }
        }
    }
}
