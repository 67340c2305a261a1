/*
 * Holds one Kontoname record in a lazily created DiKontoname and exposes its columns as typed
 * properties. LoadProperty maps one reader column at a time into that data item, turning DBNull
 * into null or false and "J" text into true, and hands unknown columns to RecordId. Every property
 * write goes through the inherited SetPropValue, and the value it returns is what gets stored.
 * InternalCheckValue adds a 0 to 100 range rule for Privatanteil on top of the base checks. The id
 * lives in the same data item through IdGetter and IdSetter, so the id and the column values share
 * one store.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Business object for one Kontoname row; every value, the id included, lives in the
    /// DiKontoname returned by Ditem rather than in fields of this class.
    /// </summary>
    public class EKontoname : RecordId
    {
        /// <summary>
        /// Backing store for Ditem; stays null until the first access creates it.
        /// </summary>
        private DiKontoname ditem;

        /// <summary>
        /// Returns a wrapped DiKontoname object containing all database fields of Kontoname.
        /// </summary>
        public new DiKontoname Ditem
        {
            get
            {
                // Creates the data item on first use through the virtual CreateDataItem. The as
                // cast gives null if an override returns any other DiBase type; the field then
                // stays unset and the next access tries again.
                return ditem ?? (ditem = CreateDataItem() as DiKontoname);
            }
        }

        /// <summary>
        /// Factory used by Ditem; returns a fresh, empty DiKontoname on each call, so caching
        /// happens only in Ditem.
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            return new DiKontoname();
        }

        public override T GetData<T>()
        {
            // Returns the data item cast to T, or null when a DiKontoname cannot be cast to T.
            return Ditem as T;
        }

        protected override int? IdGetter()
        {
            // The id is kept in the data item itself, so it travels together with the loaded
            // column values.
            return Ditem.Id;
        }

        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        /// <summary>
        /// Create an instance of EKontoname with empty data fields.
        /// </summary>
        public EKontoname()
        {
            // Defaults are written straight to the data item, not through the properties, so
            // SetPropValue is not called for them. Ustkonto, Privatanteil, Lastchangeid, Taxcode,
            // Zusatzkto, Zusatzproz, Verrechnungsart, Rechhinweis, Stgrundlage and Rctyp are not
            // touched here.
            Ditem.Bezeichnung = null;
            Ditem.Nummer = null;
            // The numeric codes start at 0 rather than null, so a new record carries explicit
            // zeros for Kontoart, Ust_proz, Uvacode, Bawcode and Eacode.
            Ditem.Kontoart = (short)0;
            Ditem.Ust_proz = (float)0;
            Ditem.Aktiv = false;            // J=1, N=0
            Ditem.Sichtbar = false;         // J=1, N=0
            Ditem.Uvacode = (short)0;
            Ditem.Uvasoll = false;          // J=1, N=0
            Ditem.Bawcode = (short)0;
            Ditem.Bawsoll = false;          // J=1, N=0
            Ditem.Eacode = (short)0;
            Ditem.Easoll = false;           // J=1, N=0
        }

        #region Public properties
        /// <summary>
        /// Each setter passes its own property name, the current value and the new value to
        /// SetPropValue. It stores the returned object cast back to the property type, so the data
        /// item holds whatever SetPropValue returns.
        /// </summary>
        public string Bezeichnung
        {
            get { return Ditem.Bezeichnung; }
            set { Ditem.Bezeichnung = (string)SetPropValue("Bezeichnung", Ditem.Bezeichnung, value, true); }
        }
        public string Nummer
        {
            get { return Ditem.Nummer; }
            set { Ditem.Nummer = (string)SetPropValue("Nummer", Ditem.Nummer, value, true); }
        }
        public short? Kontoart
        {
            get { return Ditem.Kontoart; }
            set { Ditem.Kontoart = (short?)SetPropValue("Kontoart", Ditem.Kontoart, value, true); }
        }
        public float? Ust_proz
        {
            get { return Ditem.Ust_proz; }
            set { Ditem.Ust_proz = (float?)SetPropValue("Ust_proz", Ditem.Ust_proz, value, true); }
        }
        /// <summary>
        /// Flag properties are non-nullable bool, so an absent value is held as false, both here
        /// and after loading.
        /// </summary>
        public bool Aktiv
        {
            get { return Ditem.Aktiv; }
            set { Ditem.Aktiv = (bool)SetPropValue("Aktiv", Ditem.Aktiv, value, true); }
        }
        public bool Sichtbar
        {
            get { return Ditem.Sichtbar; }
            set { Ditem.Sichtbar = (bool)SetPropValue("Sichtbar", Ditem.Sichtbar, value, true); }
        }
        public int? Ustkonto
        {
            get { return Ditem.Ustkonto; }
            set { Ditem.Ustkonto = (int?)SetPropValue("Ustkonto", Ditem.Ustkonto, value, true); }
        }
        public short? Uvacode
        {
            get { return Ditem.Uvacode; }
            set { Ditem.Uvacode = (short?)SetPropValue("Uvacode", Ditem.Uvacode, value, true); }
        }
        public bool Uvasoll
        {
            get { return Ditem.Uvasoll; }
            set { Ditem.Uvasoll = (bool)SetPropValue("Uvasoll", Ditem.Uvasoll, value, true); }
        }
        public short? Bawcode
        {
            get { return Ditem.Bawcode; }
            set { Ditem.Bawcode = (short?)SetPropValue("Bawcode", Ditem.Bawcode, value, true); }
        }
        public bool Bawsoll
        {
            get { return Ditem.Bawsoll; }
            set { Ditem.Bawsoll = (bool)SetPropValue("Bawsoll", Ditem.Bawsoll, value, true); }
        }
        public short? Eacode
        {
            get { return Ditem.Eacode; }
            set { Ditem.Eacode = (short?)SetPropValue("Eacode", Ditem.Eacode, value, true); }
        }
        public bool Easoll
        {
            get { return Ditem.Easoll; }
            set { Ditem.Easoll = (bool)SetPropValue("Easoll", Ditem.Easoll, value, true); }
        }
        /// <summary>
        /// Privatanteil is the only property of this class with its own range rule in
        /// InternalCheckValue.
        /// </summary>
        public float? Privatanteil
        {
            get { return Ditem.Privatanteil; }
            set { Ditem.Privatanteil = (float?)SetPropValue("Privatanteil", Ditem.Privatanteil, value, true); }
        }
        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = (int?)SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true); }
        }
        public string Taxcode
        {
            get { return Ditem.Taxcode; }
            set { Ditem.Taxcode = (string)SetPropValue("Taxcode", Ditem.Taxcode, value, true); }
        }
        public int? Zusatzkto
        {
            get { return Ditem.Zusatzkto; }
            set { Ditem.Zusatzkto = (int?)SetPropValue("Zusatzkto", Ditem.Zusatzkto, value, true); }
        }
        public float? Zusatzproz
        {
            get { return Ditem.Zusatzproz; }
            set { Ditem.Zusatzproz = (float?)SetPropValue("Zusatzproz", Ditem.Zusatzproz, value, true); }
        }
        public short? Verrechnungsart
        {
            get { return Ditem.Verrechnungsart; }
            set { Ditem.Verrechnungsart = (short?)SetPropValue("Verrechnungsart", Ditem.Verrechnungsart, value, true); }
        }
        public string Rechhinweis
        {
            get { return Ditem.Rechhinweis; }
            set { Ditem.Rechhinweis = (string)SetPropValue("Rechhinweis", Ditem.Rechhinweis, value, true); }
        }
        public string Stgrundlage
        {
            get { return Ditem.Stgrundlage; }
            set { Ditem.Stgrundlage = (string)SetPropValue("Stgrundlage", Ditem.Stgrundlage, value, true); }
        }
        public string Rctyp
        {
            get { return Ditem.Rctyp; }
            set { Ditem.Rctyp = (string)SetPropValue("Rctyp", Ditem.Rctyp, value, true); }
        }
        #endregion // Public properties

        #region Database table/property mapping
        /// <summary>
        /// Assigns one reader column to the data item and returns true when CheckPrefix(propName)
        /// yields one of the upper-case names below. Any other name goes to RecordId.LoadProperty,
        /// whose result is returned.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (CheckPrefix(propName))
            {
                case "BEZEICHNUNG":
                    // Nullable columns become null on DBNull; otherwise the typed getter follows
                    // the property type: GetString for string, GetInt16 for short, GetFloat for
                    // float and GetInt32 for int.
                    Ditem.Bezeichnung = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "NUMMER":
                    Ditem.Nummer = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "KONTOART":
                    Ditem.Kontoart = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "UST_PROZ":
                    Ditem.Ust_proz = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "AKTIV":
                    // Flag columns hold text, and only exactly "J" gives true, so "N", "j", any
                    // other text and DBNull all give false.
                    Ditem.Aktiv = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "SICHTBAR":
                    Ditem.Sichtbar = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "USTKONTO":
                    Ditem.Ustkonto = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "UVACODE":
                    Ditem.Uvacode = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "UVASOLL":
                    Ditem.Uvasoll = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "BAWCODE":
                    Ditem.Bawcode = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "BAWSOLL":
                    Ditem.Bawsoll = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "EACODE":
                    Ditem.Eacode = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "EASOLL":
                    Ditem.Easoll = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "PRIVATANTEIL":
                    Ditem.Privatanteil = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "TAXCODE":
                    Ditem.Taxcode = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "ZUSATZKTO":
                    Ditem.Zusatzkto = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "ZUSATZPROZ":
                    Ditem.Zusatzproz = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "VERRECHNUNGSART":
                    Ditem.Verrechnungsart = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "RECHHINWEIS":
                    Ditem.Rechhinweis = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "STGRUNDLAGE":
                    Ditem.Stgrundlage = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "RCTYP":
                    Ditem.Rctyp = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                default:
                    return base.LoadProperty(reader, propName, index);
            }
        }
        #endregion

        /// <summary>
        /// Validates a value for a named property: null always passes, PRIVATANTEIL gets a range
        /// check, and every other name defers to the base check.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                if (value == null)
                    return true;
                // ToUpper lets callers pass the name in any case, so for example "Privatanteil"
                // matches PRIVATANTEIL.
                switch (paramName.ToUpper())
                {
                    case "PRIVATANTEIL":
                        double num = Convert.ToDouble(value);
                        if (num >= 0 && num <= 100)
                            return true;
                        return false;
                    default:
                        return base.InternalCheckValue(value, paramName);
                }
            }
            catch (Exception)
            {
                // Any exception, from the conversion or from the base check, is reported as an
                // invalid value instead of propagating.
                return false;
            }
        }
    }
}
