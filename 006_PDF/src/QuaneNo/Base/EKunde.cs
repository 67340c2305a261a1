/*
 * Defines the Kunde row as DiKunde, whose [DbProperty] members carry the column values, with the
 * flag columns marked dbtBoolean. EKunde is the business object that wraps one lazily created
 * DiKunde, keeps the id in it and routes every property write through the inherited SetPropValue.
 * LoadProperty copies reader columns into the DiKunde, turning DBNull into null or false and "J"
 * text into true. InternalCheckValue adds value rules for Zahlungsart, Mahntyp and Mahnung on top
 * of the base checks. Through IRecChangeInfo the record reports its Nummer as change info and a
 * null Objekt.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Data access and business class for the table Kunde.
    /// </summary>
    public class DiKunde : DiId
    {
        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Nummer { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public int? Person { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public byte Zahlungsart { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public double? Akonto { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Rechtext { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public short? Formularart { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Detailliert { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public int? Bank { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Mahntyp { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public float? Rabatt { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public float? Verzugszinsen { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public double? Mahnspesen { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Druckrechnung { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Uidnr { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public DateTime? Mahnung { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public float? Skonto { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Ktmail { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Remail { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public int? Lastchangeid { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Suchcode { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public short? Verrechnungsart { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public int? Mandatid { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public double? Saldo { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Auftragsreferenz { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Emailsyntax { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty]
        public string Steuernr { get; set; }

        /// <summary>
        /// Get or set the value of the member.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Erechnung { get; set; }
    }

    /// <summary>
    /// Business object for the table Kunde.
    /// </summary>
    public class EKunde : RecordId, IRecChangeInfo
    {
        /// <summary>
        /// Backing store for Ditem; created on first access and then reused for the life of the
        /// object.
        /// </summary>
        private DiKunde ditem;

        /// <summary>
        /// Returns a wrapped DiKunde object containing all database fields of Kunde.
        /// </summary>
        public new DiKunde Ditem
        {
            get
            {
                // Lazy creation through the virtual CreateDataItem. If an override returns
                // anything that is not a DiKunde, the as cast leaves the field null and each
                // access repeats the attempt.
                return ditem ?? (ditem = CreateDataItem() as DiKunde);
            }
        }

        /// <summary>
        /// Factory for Ditem; returns a new, empty DiKunde on every call.
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            return new DiKunde();
        }

        public override T GetData<T>()
        {
            // Casts the data item to T, giving null when DiKunde does not fit T.
            return Ditem as T;
        }

        protected override int? IdGetter()
        {
            // The id is stored in the DiKunde itself, beside the column values.
            return Ditem.Id;
        }

        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        /// <summary>
        /// Create an instance of EKunde with empty data fields.
        /// </summary>
        public EKunde()
        {
            // Defaults go straight into the DiKunde, bypassing SetPropValue. Person and Saldo
            // start at 0 instead of null, while Akonto, Rabatt, Bank and the other nullable
            // members not listed here are left as they are.
            Ditem.Nummer = null;
            Ditem.Person = 0;
            // Zahlungsart is a non-nullable byte, and 0 is also its default value.
            Ditem.Zahlungsart = 0;
            Ditem.Detailliert = false;          // J=1, N=0
            Ditem.Mahntyp = null;
            Ditem.Druckrechnung = false;        // J=1, N=0
            Ditem.Ktmail = false;               // J=1, N=0
            Ditem.Remail = false;               // J=1, N=0
            // A new record has Saldo 0.0 rather than null.
            Ditem.Saldo = 0.0;
            Ditem.Erechnung = false;            // J=1, N=0
        }

        #region Public properties
        /// <summary>
        /// Setters hand the property name, the old value and the new value to SetPropValue and
        /// store its result cast to the property type, so the data item holds whatever SetPropValue
        /// returns.
        /// </summary>
        public string Nummer
        {
            get { return Ditem.Nummer; }
            set { Ditem.Nummer = (string)SetPropValue("Nummer", Ditem.Nummer, value, true); }
        }
        public int? Person
        {
            get { return Ditem.Person; }
            set { Ditem.Person = (int?)SetPropValue("Person", Ditem.Person, value, true); }
        }
        /// <summary>
        /// The (byte) unboxing cast needs SetPropValue to return a boxed byte; a boxed value of any
        /// other numeric type throws InvalidCastException.
        /// </summary>
        public byte Zahlungsart
        {
            get { return Ditem.Zahlungsart; }
            set { Ditem.Zahlungsart = (byte)SetPropValue("Zahlungsart", Ditem.Zahlungsart, value, true); }
        }
        public double? Akonto
        {
            get { return Ditem.Akonto; }
            set { Ditem.Akonto = (double?)SetPropValue("Akonto", Ditem.Akonto, value, true); }
        }
        public string Rechtext
        {
            get { return Ditem.Rechtext; }
            set { Ditem.Rechtext = (string)SetPropValue("Rechtext", Ditem.Rechtext, value, true); }
        }
        public short? Formularart
        {
            get { return Ditem.Formularart; }
            set { Ditem.Formularart = (short?)SetPropValue("Formularart", Ditem.Formularart, value, true); }
        }
        /// <summary>
        /// Flag properties are non-nullable bool; after loading, false also stands for a NULL
        /// column or for text other than "J".
        /// </summary>
        public bool Detailliert
        {
            get { return Ditem.Detailliert; }
            set { Ditem.Detailliert = (bool)SetPropValue("Detailliert", Ditem.Detailliert, value, true); }
        }
        public int? Bank
        {
            get { return Ditem.Bank; }
            set { Ditem.Bank = (int?)SetPropValue("Bank", Ditem.Bank, value, true); }
        }
        public string Mahntyp
        {
            get { return Ditem.Mahntyp; }
            set { Ditem.Mahntyp = (string)SetPropValue("Mahntyp", Ditem.Mahntyp, value, true); }
        }
        /// <summary>
        /// Rabatt, Verzugszinsen and Skonto are float? while Akonto, Mahnspesen and Saldo are
        /// double?, which matches the GetFloat and GetDouble reads in LoadProperty.
        /// </summary>
        public float? Rabatt
        {
            get { return Ditem.Rabatt; }
            set { Ditem.Rabatt = (float?)SetPropValue("Rabatt", Ditem.Rabatt, value, true); }
        }
        public float? Verzugszinsen
        {
            get { return Ditem.Verzugszinsen; }
            set { Ditem.Verzugszinsen = (float?)SetPropValue("Verzugszinsen", Ditem.Verzugszinsen, value, true); }
        }
        public double? Mahnspesen
        {
            get { return Ditem.Mahnspesen; }
            set { Ditem.Mahnspesen = (double?)SetPropValue("Mahnspesen", Ditem.Mahnspesen, value, true); }
        }
        public bool Druckrechnung
        {
            get { return Ditem.Druckrechnung; }
            set { Ditem.Druckrechnung = (bool)SetPropValue("Druckrechnung", Ditem.Druckrechnung, value, true); }
        }
        public string Uidnr
        {
            get { return Ditem.Uidnr; }
            set { Ditem.Uidnr = (string)SetPropValue("Uidnr", Ditem.Uidnr, value, true); }
        }
        /// <summary>
        /// Mahnung takes a DateTime, and InternalCheckValue rejects any year before 1940 for it.
        /// </summary>
        public DateTime? Mahnung
        {
            get { return Ditem.Mahnung; }
            set { Ditem.Mahnung = (DateTime?)SetPropValue("Mahnung", Ditem.Mahnung, value, true); }
        }
        public float? Skonto
        {
            get { return Ditem.Skonto; }
            set { Ditem.Skonto = (float?)SetPropValue("Skonto", Ditem.Skonto, value, true); }
        }
        public bool Ktmail
        {
            get { return Ditem.Ktmail; }
            set { Ditem.Ktmail = (bool)SetPropValue("Ktmail", Ditem.Ktmail, value, true); }
        }
        public bool Remail
        {
            get { return Ditem.Remail; }
            set { Ditem.Remail = (bool)SetPropValue("Remail", Ditem.Remail, value, true); }
        }
        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = (int?)SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true); }
        }
        public string Suchcode
        {
            get { return Ditem.Suchcode; }
            set { Ditem.Suchcode = (string)SetPropValue("Suchcode", Ditem.Suchcode, value, true); }
        }
        public short? Verrechnungsart
        {
            get { return Ditem.Verrechnungsart; }
            set { Ditem.Verrechnungsart = (short?)SetPropValue("Verrechnungsart", Ditem.Verrechnungsart, value, true); }
        }
        public int? Mandatid
        {
            get { return Ditem.Mandatid; }
            set { Ditem.Mandatid = (int?)SetPropValue("Mandatid", Ditem.Mandatid, value, true); }
        }
        public double? Saldo
        {
            get { return Ditem.Saldo; }
            set { Ditem.Saldo = (double?)SetPropValue("Saldo", Ditem.Saldo, value, true); }
        }
        public string Auftragsreferenz
        {
            get { return Ditem.Auftragsreferenz; }
            set { Ditem.Auftragsreferenz = (string)SetPropValue("Auftragsreferenz", Ditem.Auftragsreferenz, value, true); }
        }
        public string Emailsyntax
        {
            get { return Ditem.Emailsyntax; }
            set { Ditem.Emailsyntax = (string)SetPropValue("Emailsyntax", Ditem.Emailsyntax, value, true); }
        }
        public string Steuernr
        {
            get { return Ditem.Steuernr; }
            set { Ditem.Steuernr = (string)SetPropValue("Steuernr", Ditem.Steuernr, value, true); }
        }
        public bool Erechnung
        {
            get { return Ditem.Erechnung; }
            set { Ditem.Erechnung = (bool)SetPropValue("Erechnung", Ditem.Erechnung, value, true); }
        }
        #endregion // Public properties

        #region Database table/property mapping
        /// <summary>
        /// Copies one reader column into the DiKunde and returns true when CheckPrefix(propName)
        /// gives one of the upper-case names below. Other names are passed to
        /// RecordId.LoadProperty, whose result is returned.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (CheckPrefix(propName))
            {
                case "NUMMER":
                    // Nullable members take null on DBNull; otherwise they use the getter matching
                    // their type: GetString, GetInt32, GetInt16, GetFloat, GetDouble or
                    // GetDateTime.
                    Ditem.Nummer = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "PERSON":
                    // A NULL Person becomes null, replacing the 0 the constructor wrote.
                    Ditem.Person = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "ZAHLUNGSART":
                    // Read without an IsDBNull check because Zahlungsart is a non-nullable byte,
                    // so the reader must supply a non-null byte here.
                    Ditem.Zahlungsart = reader.GetByte(index);
                    return true;
                case "AKONTO":
                    Ditem.Akonto = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "RECHTEXT":
                    Ditem.Rechtext = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "FORMULARART":
                    Ditem.Formularart = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "DETAILLIERT":
                    // Flags are stored as text, and exactly "J" gives true. For example, "J" gives
                    // true, while "N", lower-case "j", other text and DBNull all give false.
                    Ditem.Detailliert = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "BANK":
                    Ditem.Bank = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "MAHNTYP":
                    Ditem.Mahntyp = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "RABATT":
                    Ditem.Rabatt = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "VERZUGSZINSEN":
                    Ditem.Verzugszinsen = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "MAHNSPESEN":
                    Ditem.Mahnspesen = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "DRUCKRECHNUNG":
                    Ditem.Druckrechnung = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "UIDNR":
                    Ditem.Uidnr = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "MAHNUNG":
                    // A NULL date stays null; GetDateTime is used only when a value is present.
                    Ditem.Mahnung = (reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index));
                    return true;
                case "SKONTO":
                    Ditem.Skonto = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    return true;
                case "KTMAIL":
                    Ditem.Ktmail = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "REMAIL":
                    Ditem.Remail = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "SUCHCODE":
                    Ditem.Suchcode = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "VERRECHNUNGSART":
                    Ditem.Verrechnungsart = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    return true;
                case "MANDATID":
                    Ditem.Mandatid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "SALDO":
                    // A NULL Saldo becomes null, overwriting the 0.0 default the constructor set.
                    Ditem.Saldo = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    return true;
                case "AUFTRAGSREFERENZ":
                    Ditem.Auftragsreferenz = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "EMAILSYNTAX":
                    Ditem.Emailsyntax = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "STEUERNR":
                    Ditem.Steuernr = (reader.IsDBNull(index) ? (string)null : reader.GetString(index));
                    return true;
                case "ERECHNUNG":
                    Ditem.Erechnung = (reader.IsDBNull(index) ? false : reader.GetString(index) == "J");
                    return true;
                default:
                    return base.LoadProperty(reader, propName, index);
            }
        }
        #endregion

        /// <summary>
        /// Validates a value for a named property. Null always passes and the name is matched after
        /// ToUpper; any exception from a conversion or from the base check ends as false.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                if (value == null)
                    return true;
                switch (paramName.ToUpper())
                {
                    // Only the string "0" returns here; any other value breaks out of the switch
                    // to the checks after it, which accept "1" to "5". So "0" to "5" pass and "6"
                    // fails. object.Equals compares against strings, so a number such as (byte)1
                    // matches none of them and yields false.
                    case "ZAHLUNGSART":
                        if (object.Equals(value, "0"))
                            return true;
                        break;
                    case "MAHNTYP":
                        // Accepts exactly the strings "0", "1", "2" and "3". "0" skips this block
                        // and returns true, "1" to "3" return true inside it, and anything else,
                        // such as "4" or the number 1, returns false.
                        if (!object.Equals(value, "0"))
                        {
                            if (object.Equals(value, "1"))
                                return true;
                            if (object.Equals(value, "2"))
                                return true;
                            if (object.Equals(value, "3"))
                                return true;
                            return false;
                        }
                        return true;
                    case "MAHNUNG":
                        // Converts the value and rejects years before 1940, so a year of 1939
                        // fails and 1940 passes. A value Convert.ToDateTime cannot convert throws
                        // and is caught as false.
                        if (Convert.ToDateTime(value).Year < 1940)
                            return false;
                        return true;
                    default:
                        // Every other name uses the base rules inside the same try, so their
                        // exceptions also become false.
                        return base.InternalCheckValue(value, paramName);
                }
                // Reached only from the ZAHLUNGSART case when its value was not "0", because every
                // other case returns inside the switch. Only the strings "1" to "5" pass from
                // here.
                if (object.Equals(value, "1"))
                    return true;
                if (object.Equals(value, "2"))
                    return true;
                if (object.Equals(value, "3"))
                    return true;
                if (object.Equals(value, "4"))
                    return true;
                if (object.Equals(value, "5"))
                    return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #region IRecChangeInfo implementation
        /// <summary>
        /// Part of IRecChangeInfo; this class supplies no Objekt value and returns null.
        /// </summary>
        public string Objekt
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the Nummer as change info, which is null until Nummer is set or loaded. The
        /// method is virtual, so a subclass may override it.
        /// </summary>
        public virtual string GetChangeInfo()
        {
            return Nummer;
        }
        #endregion
    }
}
