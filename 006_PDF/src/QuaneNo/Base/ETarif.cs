/*
 * Keeps one DiTarif data item behind a RecordId entity. The constructor seeds defaults, the typed
 * properties read from and write to that item, LoadProperty fills it one reader column at a time,
 * and InternalCheckValue limits three fields to fixed value sets. All state lives in the single
 * ditem field, including the record id, which IdGetter and IdSetter route through Ditem.Id. Values
 * loaded from a reader show up at once through the getters. A setter write passes the property
 * name, the current value and the new value to SetPropValue, and its result is what gets stored.
 */
namespace QuaneNo.Base
{
    using MeldaVex.DBConnection;
    /// <summary>
    /// Extends RecordId by overriding CreateDataItem, GetData, the id accessors, LoadProperty and
    /// InternalCheckValue; SetPropValue and CheckPrefix are not declared here and come from the
    /// base class.
    /// </summary>
    public class ETarif : RecordId
    {
        #region Constructors 
        /// <summary>
        /// The base constructor runs first, then the defaults are written to the data item. The
        /// first touch of Ditem here creates the DiTarif, so every new instance starts with an item
        /// already in place rather than a null field.
        /// </summary>
        public ETarif()
            : base()
        {
            // Defaults are written straight to Ditem rather than through the public setters, so
            // SetPropValue is not called for any of them.
            Ditem.Tarifnr = null;
            // Each of the twelve flag fields that LoadProperty decodes from text is set to false
            // here, the same value a NULL or non-J column produces when loaded.
            Ditem.Kehrbuchdruck = false;
            Ditem.Kehrlistendruck = false;
            Ditem.Rechdruck = false;
            Ditem.Verwendemindest = false;
            // Jahresmodus starts at 0, the lowest value InternalCheckValue accepts for that name.
            Ditem.Jahresmodus = 0;
            Ditem.Kehrschema = null;
            Ditem.Aliquot = false;
            Ditem.Quittierung = false;
            Ditem.Vonrechts = false;
            Ditem.Terminevergeben = false;
            Ditem.Aktiviert = false;
            // Kontoname and the price and surcharge fields below start at zero rather than null,
            // so a new record reports 0 for them until a value is set or loaded.
            Ditem.Kontoname = 0;
            Ditem.Artikelmatchcode = null;
            // Ekpreis and Eknebenpreis are double while Zuschlag and Schmutzarbeit are float,
            // matching the GetDouble and GetFloat calls LoadProperty uses for those columns.
            Ditem.Ekpreis = 0.0;
            Ditem.Eknebenpreis = 0.0;
            Ditem.Lagerbar = false;
            Ditem.Zuschlag = 0F;
            Ditem.Schmutzarbeit = 0F;
            Ditem.Fuerleistung = false;
            Ditem.Fuermobile = false;
            // Fields not named here, such as Hauptzeit, Name or Route, keep whatever DiTarif
            // itself initialises them to.
            Ditem.Mobilepflicht = null;
        }
        #endregion

        #region Public Properties          
        /// <summary>
        /// Backing field for the data item. It stays null until the first access to Ditem and is
        /// then reused for the life of the object.
        /// </summary>
        private DiTarif ditem = null;
        /// <summary>
        /// Creates the item lazily through the virtual CreateDataItem and caches it, so the
        /// properties, the id accessors and LoadProperty all work on one shared instance.
        /// </summary>
        public DiTarif Ditem
        {
            get
            {
                // The cast to DiTarif holds because CreateDataItem below returns a DiTarif; a
                // subclass override returning another DiBase type would throw InvalidCastException
                // here.
                if (ditem == null)
                    ditem = (DiTarif)CreateDataItem();

                return ditem;
            }
        }
        #endregion

        #region Protected Methods 
        /// <summary>
        /// Factory used only by the Ditem getter. It returns a new object on every call, so the
        /// caching in Ditem is what keeps one item per entity.
        /// </summary>
        protected override DiBase CreateDataItem() { return (DiBase)new DiTarif(); }

        /// <summary>
        /// Returns the cached data item itself, so changes made through the returned reference show
        /// up in this entity's properties. If T is neither DiTarif nor a type it derives from, the
        /// as cast yields null.
        /// </summary>
        public override T GetData<T>() { return this.Ditem as T; }

        /// <summary>
        /// The record id lives on the data item, so reading it creates the item if needed and
        /// reflects any Id already placed there.
        /// </summary>
        protected override int? IdGetter()
        {
            return this.Ditem.Id;
        }

        /// <summary>
        /// Writes the id straight to Ditem.Id without calling SetPropValue, unlike the public
        /// property setters.
        /// </summary>
        protected override void IdSetter(int? value)
        {
            this.Ditem.Id = value;
        }
        #endregion

        #region Access Properties
        /// <summary>
        /// Every property below follows one pattern: the getter reads the matching Ditem field, and
        /// the setter passes the name, the current value, the new value and true to SetPropValue
        /// and stores what it returns. Each name string is spelled exactly like its property, so
        /// renaming a property means updating that string too.
        /// </summary>
        public string Tarifnr
        {
            get { return Ditem.Tarifnr; }
            set
            {
                Ditem.Tarifnr = SetPropValue("Tarifnr", Ditem.Tarifnr, value, true);
            }
        }

        public string Name2
        {
            get { return Ditem.Name2; }
            set
            {
                Ditem.Name2 = SetPropValue("Name2", Ditem.Name2, value, true);
            }
        }

        public short? Firma
        {
            get { return Ditem.Firma; }
            set
            {
                Ditem.Firma = SetPropValue("Firma", Ditem.Firma, value, true);
            }
        }

        public string Mitarbeiter
        {
            get { return Ditem.Mitarbeiter; }
            set
            {
                Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value, true);
            }
        }

        /// <summary>
        /// Flag properties are plain bool here. In the database the flag is text, which
        /// LoadProperty turns into true only for J.
        /// </summary>
        public bool Kehrbuchdruck
        {
            get { return Ditem.Kehrbuchdruck; }
            set
            {
                Ditem.Kehrbuchdruck = SetPropValue("Kehrbuchdruck", Ditem.Kehrbuchdruck, value, true);
            }
        }

        public bool Kehrlistendruck
        {
            get { return Ditem.Kehrlistendruck; }
            set
            {
                Ditem.Kehrlistendruck = SetPropValue("Kehrlistendruck", Ditem.Kehrlistendruck, value, true);
            }
        }

        public bool Rechdruck
        {
            get { return Ditem.Rechdruck; }
            set
            {
                Ditem.Rechdruck = SetPropValue("Rechdruck", Ditem.Rechdruck, value, true);
            }
        }

        /// <summary>
        /// Hauptzeit and Nebenzeit are nullable, and LoadProperty maps a NULL column to null rather
        /// than 0, so callers must handle the missing case.
        /// </summary>
        public float? Hauptzeit
        {
            get { return Ditem.Hauptzeit; }
            set
            {
                Ditem.Hauptzeit = SetPropValue("Hauptzeit", Ditem.Hauptzeit, value, true);
            }
        }

        public float? Nebenzeit
        {
            get { return Ditem.Nebenzeit; }
            set
            {
                Ditem.Nebenzeit = SetPropValue("Nebenzeit", Ditem.Nebenzeit, value, true);
            }
        }

        public bool Verwendemindest
        {
            get { return Ditem.Verwendemindest; }
            set
            {
                Ditem.Verwendemindest = SetPropValue("Verwendemindest", Ditem.Verwendemindest, value, true);
            }
        }

        /// <summary>
        /// This setter applies no range check of its own; InternalCheckValue below is where only 0
        /// to 30 is accepted for this name.
        /// </summary>
        public short? Jahresmodus
        {
            get { return Ditem.Jahresmodus; }
            set
            {
                Ditem.Jahresmodus = SetPropValue("Jahresmodus", Ditem.Jahresmodus, value, true);
            }
        }

        public string Kehrschema
        {
            get { return Ditem.Kehrschema; }
            set
            {
                Ditem.Kehrschema = SetPropValue("Kehrschema", Ditem.Kehrschema, value, true);
            }
        }

        public bool Aliquot
        {
            get { return Ditem.Aliquot; }
            set
            {
                Ditem.Aliquot = SetPropValue("Aliquot", Ditem.Aliquot, value, true);
            }
        }

        public bool Quittierung
        {
            get { return Ditem.Quittierung; }
            set
            {
                Ditem.Quittierung = SetPropValue("Quittierung", Ditem.Quittierung, value, true);
            }
        }

        public bool Vonrechts
        {
            get { return Ditem.Vonrechts; }
            set
            {
                Ditem.Vonrechts = SetPropValue("Vonrechts", Ditem.Vonrechts, value, true);
            }
        }

        public string Einheithl
        {
            get { return Ditem.Einheithl; }
            set
            {
                Ditem.Einheithl = SetPropValue("Einheithl", Ditem.Einheithl, value, true);
            }
        }

        public string Einheitnl
        {
            get { return Ditem.Einheitnl; }
            set
            {
                Ditem.Einheitnl = SetPropValue("Einheitnl", Ditem.Einheitnl, value, true);
            }
        }

        public string Name
        {
            get { return Ditem.Name; }
            set
            {
                Ditem.Name = SetPropValue("Name", Ditem.Name, value, true);
            }
        }

        public int? Route
        {
            get { return Ditem.Route; }
            set
            {
                Ditem.Route = SetPropValue("Route", Ditem.Route, value, true);
            }
        }

        public bool Terminevergeben
        {
            get { return Ditem.Terminevergeben; }
            set
            {
                Ditem.Terminevergeben = SetPropValue("Terminevergeben", Ditem.Terminevergeben, value, true);
            }
        }

        public string Namekehrbuch
        {
            get { return Ditem.Namekehrbuch; }
            set
            {
                Ditem.Namekehrbuch = SetPropValue("Namekehrbuch", Ditem.Namekehrbuch, value, true);
            }
        }

        public string Kategorie
        {
            get { return Ditem.Kategorie; }
            set
            {
                Ditem.Kategorie = SetPropValue("Kategorie", Ditem.Kategorie, value, true);
            }
        }

        public short? Grundgeschosse
        {
            get { return Ditem.Grundgeschosse; }
            set
            {
                Ditem.Grundgeschosse = SetPropValue("Grundgeschosse", Ditem.Grundgeschosse, value, true);
            }
        }

        public string Namerech
        {
            get { return Ditem.Namerech; }
            set
            {
                Ditem.Namerech = SetPropValue("Namerech", Ditem.Namerech, value, true);
            }
        }

        /// <summary>
        /// Read-only, with no setter, so the only assignment to Sorttarif in this class is the
        /// SORTTARIF case in LoadProperty.
        /// </summary>
        public string Sorttarif
        {
            get { return Ditem.Sorttarif; }
        }

        /// <summary>
        /// InternalCheckValue accepts only J, N or X (or null) for Extra, even though the property
        /// is a plain string.
        /// </summary>
        public string Extra
        {
            get { return Ditem.Extra; }
            set
            {
                Ditem.Extra = SetPropValue("Extra", Ditem.Extra, value, true);
            }
        }

        public bool Aktiviert
        {
            get { return Ditem.Aktiviert; }
            set
            {
                Ditem.Aktiviert = SetPropValue("Aktiviert", Ditem.Aktiviert, value, true);
            }
        }

        public string Gruppentext
        {
            get { return Ditem.Gruppentext; }
            set
            {
                Ditem.Gruppentext = SetPropValue("Gruppentext", Ditem.Gruppentext, value, true);
            }
        }

        public short? Filternr
        {
            get { return Ditem.Filternr; }
            set
            {
                Ditem.Filternr = SetPropValue("Filternr", Ditem.Filternr, value, true);
            }
        }

        public short? Tariftyp
        {
            get { return Ditem.Tariftyp; }
            set
            {
                Ditem.Tariftyp = SetPropValue("Tariftyp", Ditem.Tariftyp, value, true);
            }
        }

        /// <summary>
        /// Although the constructor seeds 0, loading a NULL column later sets null, so after a load
        /// 0 and null are distinct states.
        /// </summary>
        public int? Kontoname
        {
            get { return Ditem.Kontoname; }
            set
            {
                Ditem.Kontoname = SetPropValue("Kontoname", Ditem.Kontoname, value, true);
            }
        }

        public string Artikelmatchcode
        {
            get { return Ditem.Artikelmatchcode; }
            set
            {
                Ditem.Artikelmatchcode = SetPropValue("Artikelmatchcode", Ditem.Artikelmatchcode, value, true);
            }
        }

        public int? Lieferid
        {
            get { return Ditem.Lieferid; }
            set
            {
                Ditem.Lieferid = SetPropValue("Lieferid", Ditem.Lieferid, value, true);
            }
        }

        /// <summary>
        /// Ekpreis and Eknebenpreis are double? unlike the float? fields, and the constructor seeds
        /// both with 0.0.
        /// </summary>
        public double? Ekpreis
        {
            get { return Ditem.Ekpreis; }
            set
            {
                Ditem.Ekpreis = SetPropValue("Ekpreis", Ditem.Ekpreis, value, true);
            }
        }

        public double? Eknebenpreis
        {
            get { return Ditem.Eknebenpreis; }
            set
            {
                Ditem.Eknebenpreis = SetPropValue("Eknebenpreis", Ditem.Eknebenpreis, value, true);
            }
        }

        /// <summary>
        /// Stored as short? and read with GetInt16, so quantities such as this one are limited to
        /// the Int16 range of -32768 to 32767.
        /// </summary>
        public short? Bestellmenge
        {
            get { return Ditem.Bestellmenge; }
            set
            {
                Ditem.Bestellmenge = SetPropValue("Bestellmenge", Ditem.Bestellmenge, value, true);
            }
        }

        public short? Lagermenge
        {
            get { return Ditem.Lagermenge; }
            set
            {
                Ditem.Lagermenge = SetPropValue("Lagermenge", Ditem.Lagermenge, value, true);
            }
        }

        public bool Lagerbar
        {
            get { return Ditem.Lagerbar; }
            set
            {
                Ditem.Lagerbar = SetPropValue("Lagerbar", Ditem.Lagerbar, value, true);
            }
        }

        public string Lagerort
        {
            get { return Ditem.Lagerort; }
            set
            {
                Ditem.Lagerort = SetPropValue("Lagerort", Ditem.Lagerort, value, true);
            }
        }

        public float? Zuschlag
        {
            get { return Ditem.Zuschlag; }
            set
            {
                Ditem.Zuschlag = SetPropValue("Zuschlag", Ditem.Zuschlag, value, true);
            }
        }

        public int? Statusid
        {
            get { return Ditem.Statusid; }
            set
            {
                Ditem.Statusid = SetPropValue("Statusid", Ditem.Statusid, value, true);
            }
        }

        public float? Sonderzeit
        {
            get { return Ditem.Sonderzeit; }
            set
            {
                Ditem.Sonderzeit = SetPropValue("Sonderzeit", Ditem.Sonderzeit, value, true);
            }
        }

        public float? Schmutzarbeit
        {
            get { return Ditem.Schmutzarbeit; }
            set
            {
                Ditem.Schmutzarbeit = SetPropValue("Schmutzarbeit", Ditem.Schmutzarbeit, value, true);
            }
        }

        public bool Fuerleistung
        {
            get { return Ditem.Fuerleistung; }
            set
            {
                Ditem.Fuerleistung = SetPropValue("Fuerleistung", Ditem.Fuerleistung, value, true);
            }
        }

        public string Ean
        {
            get { return Ditem.Ean; }
            set
            {
                Ditem.Ean = SetPropValue("Ean", Ditem.Ean, value, true);
            }
        }

        public short? Palmenge
        {
            get { return Ditem.Palmenge; }
            set
            {
                Ditem.Palmenge = SetPropValue("Palmenge", Ditem.Palmenge, value, true);
            }
        }

        public short? Rabgruppe
        {
            get { return Ditem.Rabgruppe; }
            set
            {
                Ditem.Rabgruppe = SetPropValue("Rabgruppe", Ditem.Rabgruppe, value, true);
            }
        }

        public float? Gewicht
        {
            get { return Ditem.Gewicht; }
            set
            {
                Ditem.Gewicht = SetPropValue("Gewicht", Ditem.Gewicht, value, true);
            }
        }

        public string Text
        {
            get { return Ditem.Text; }
            set
            {
                Ditem.Text = SetPropValue("Text", Ditem.Text, value, true);
            }
        }

        public string Textintern
        {
            get { return Ditem.Textintern; }
            set
            {
                Ditem.Textintern = SetPropValue("Textintern", Ditem.Textintern, value, true);
            }
        }

        public string Orgtxt1
        {
            get { return Ditem.Orgtxt1; }
            set
            {
                Ditem.Orgtxt1 = SetPropValue("Orgtxt1", Ditem.Orgtxt1, value, true);
            }
        }

        public string Orgtxt2
        {
            get { return Ditem.Orgtxt2; }
            set
            {
                Ditem.Orgtxt2 = SetPropValue("Orgtxt2", Ditem.Orgtxt2, value, true);
            }
        }

        public string Orgtxt3
        {
            get { return Ditem.Orgtxt3; }
            set
            {
                Ditem.Orgtxt3 = SetPropValue("Orgtxt3", Ditem.Orgtxt3, value, true);
            }
        }

        public string Arttxt1
        {
            get { return Ditem.Arttxt1; }
            set
            {
                Ditem.Arttxt1 = SetPropValue("Arttxt1", Ditem.Arttxt1, value, true);
            }
        }

        public string Arttxt2
        {
            get { return Ditem.Arttxt2; }
            set
            {
                Ditem.Arttxt2 = SetPropValue("Arttxt2", Ditem.Arttxt2, value, true);
            }
        }

        public string Arttxt3
        {
            get { return Ditem.Arttxt3; }
            set
            {
                Ditem.Arttxt3 = SetPropValue("Arttxt3", Ditem.Arttxt3, value, true);
            }
        }

        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set
            {
                Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true);
            }
        }

        public string Brennstoff
        {
            get { return Ditem.Brennstoff; }
            set
            {
                Ditem.Brennstoff = SetPropValue("Brennstoff", Ditem.Brennstoff, value, true);
            }
        }

        public bool Fuermobile
        {
            get { return Ditem.Fuermobile; }
            set
            {
                Ditem.Fuermobile = SetPropValue("Fuermobile", Ditem.Fuermobile, value, true);
            }
        }

        /// <summary>
        /// Routenindex is a string, yet InternalCheckValue converts it with Convert.ToInt16 and
        /// accepts only 1, 2 or 3. For example, "2" passes, "4" fails the range, and "A" throws
        /// inside the try and so yields false.
        /// </summary>
        public string Routenindex
        {
            get { return Ditem.Routenindex; }
            set
            {
                Ditem.Routenindex = SetPropValue("Routenindex", Ditem.Routenindex, value, true);
            }
        }

        public int? Rabattid
        {
            get { return Ditem.Rabattid; }
            set
            {
                Ditem.Rabattid = SetPropValue("Rabattid", Ditem.Rabattid, value, true);
            }
        }

        public string Mobilepflicht
        {
            get { return Ditem.Mobilepflicht; }
            set
            {
                Ditem.Mobilepflicht = SetPropValue("Mobilepflicht", Ditem.Mobilepflicht, value, true);
            }
        }

        public string Verbundtarif
        {
            get { return Ditem.Verbundtarif; }
            set
            {
                Ditem.Verbundtarif = SetPropValue("Verbundtarif", Ditem.Verbundtarif, value, true);
            }
        }

        public short? Termintyp
        {
            get { return Ditem.Termintyp; }
            set
            {
                Ditem.Termintyp = SetPropValue("Termintyp", Ditem.Termintyp, value, true);
            }
        }

        public short? Rechtexttyp
        {
            get { return Ditem.Rechtexttyp; }
            set
            {
                Ditem.Rechtexttyp = SetPropValue("Rechtexttyp", Ditem.Rechtexttyp, value, true);
            }
        }

        public string Formular
        {
            get { return Ditem.Formular; }
            set
            {
                Ditem.Formular = SetPropValue("Formular", Ditem.Formular, value, true);
            }
        }

        /// <summary>
        /// Like the other short? fields, Katart is loaded with GetInt16 and keeps null for a NULL
        /// column.
        /// </summary>
        public short? Katart
        {
            get { return Ditem.Katart; }
            set
            {
                Ditem.Katart = SetPropValue("Katart", Ditem.Katart, value, true);
            }
        }

        #endregion 

        #region Public Methods 
        /// <summary>
        /// Called with one column at a time. propName goes through CheckPrefix and is matched
        /// against upper-case column names, and the value at index is copied into the matching
        /// Ditem field, bypassing SetPropValue. Returns true when this class handled the column;
        /// otherwise it defers to the base class and returns that answer.
        /// </summary>
        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // A switch on a string compares ordinally and case-sensitively, so only a CheckPrefix
            // result exactly equal to one of these upper-case labels reaches a case. Anything else
            // falls to the default branch.
            switch (this.CheckPrefix(propName))
            {
                case "TARIFNR":
                    // String columns map NULL to null and otherwise take the text as it is.
                    this.Ditem.Tarifnr = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "NAME2":
                    this.Ditem.Name2 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "FIRMA":
                    // Numeric columns use the getter that matches the property type: GetInt16 for
                    // short?, GetInt32 for int?, GetFloat for float? and GetDouble for double?.
                    // The cast on null gives both branches of the conditional the same nullable
                    // type.
                    this.Ditem.Firma = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "MITARBEITER":
                    this.Ditem.Mitarbeiter = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "KEHRBUCHDRUCK":
                    // Flags are stored as text. Only an exact, case-sensitive "J" gives true, so
                    // NULL, "N", "j" or "J " with a trailing space all give false.
                    this.Ditem.Kehrbuchdruck = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "KEHRLISTENDRUCK":
                    this.Ditem.Kehrlistendruck = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "RECHDRUCK":
                    this.Ditem.Rechdruck = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "HAUPTZEIT":
                    this.Ditem.Hauptzeit = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    break;
                case "NEBENZEIT":
                    this.Ditem.Nebenzeit = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    break;
                case "VERWENDEMINDEST":
                    this.Ditem.Verwendemindest = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "JAHRESMODUS":
                    this.Ditem.Jahresmodus = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "KEHRSCHEMA":
                    this.Ditem.Kehrschema = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ALIQUOT":
                    this.Ditem.Aliquot = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "QUITTIERUNG":
                    this.Ditem.Quittierung = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "VONRECHTS":
                    this.Ditem.Vonrechts = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "EINHEITHL":
                    this.Ditem.Einheithl = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "EINHEITNL":
                    this.Ditem.Einheitnl = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "NAME":
                    this.Ditem.Name = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ROUTE":
                    this.Ditem.Route = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "TERMINEVERGEBEN":
                    this.Ditem.Terminevergeben = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "NAMEKEHRBUCH":
                    this.Ditem.Namekehrbuch = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "KATEGORIE":
                    this.Ditem.Kategorie = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "GRUNDGESCHOSSE":
                    this.Ditem.Grundgeschosse = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "NAMERECH":
                    this.Ditem.Namerech = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "SORTTARIF":
                    // The only place in the class that assigns Sorttarif, since the property has
                    // no setter.
                    this.Ditem.Sorttarif = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "EXTRA":
                    // Extra is read as raw text. This method does not call InternalCheckValue, so
                    // a stored value other than J, N or X still loads.
                    this.Ditem.Extra = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "AKTIVIERT":
                    this.Ditem.Aktiviert = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "GRUPPENTEXT":
                    this.Ditem.Gruppentext = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "FILTERNR":
                    this.Ditem.Filternr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "TARIFTYP":
                    this.Ditem.Tariftyp = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "KONTONAME":
                    this.Ditem.Kontoname = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "ARTIKELMATCHCODE":
                    this.Ditem.Artikelmatchcode = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "LIEFERID":
                    this.Ditem.Lieferid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "EKPREIS":
                    this.Ditem.Ekpreis = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    break;
                case "EKNEBENPREIS":
                    this.Ditem.Eknebenpreis = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
                    break;
                case "BESTELLMENGE":
                    this.Ditem.Bestellmenge = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "LAGERMENGE":
                    this.Ditem.Lagermenge = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "LAGERBAR":
                    this.Ditem.Lagerbar = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "LAGERORT":
                    this.Ditem.Lagerort = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ZUSCHLAG":
                    this.Ditem.Zuschlag = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    break;
                case "STATUSID":
                    this.Ditem.Statusid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "SONDERZEIT":
                    this.Ditem.Sonderzeit = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    break;
                case "SCHMUTZARBEIT":
                    this.Ditem.Schmutzarbeit = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    break;
                case "FUERLEISTUNG":
                    this.Ditem.Fuerleistung = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "EAN":
                    this.Ditem.Ean = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "PALMENGE":
                    this.Ditem.Palmenge = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "RABGRUPPE":
                    this.Ditem.Rabgruppe = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "GEWICHT":
                    this.Ditem.Gewicht = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
                    break;
                case "TEXT":
                    this.Ditem.Text = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "TEXTINTERN":
                    this.Ditem.Textintern = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ORGTXT1":
                    this.Ditem.Orgtxt1 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ORGTXT2":
                    this.Ditem.Orgtxt2 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ORGTXT3":
                    this.Ditem.Orgtxt3 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ARTTXT1":
                    this.Ditem.Arttxt1 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ARTTXT2":
                    this.Ditem.Arttxt2 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ARTTXT3":
                    this.Ditem.Arttxt3 = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "LASTCHANGEID":
                    this.Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "BRENNSTOFF":
                    this.Ditem.Brennstoff = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "FUERMOBILE":
                    this.Ditem.Fuermobile = !reader.IsDBNull(index) && reader.GetString(index) == "J";
                    break;
                case "ROUTENINDEX":
                    // Loaded as a string without the 1 to 3 check that InternalCheckValue applies
                    // to this name.
                    this.Ditem.Routenindex = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "RABATTID":
                    this.Ditem.Rabattid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "MOBILEPFLICHT":
                    this.Ditem.Mobilepflicht = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "VERBUNDTARIF":
                    this.Ditem.Verbundtarif = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "TERMINTYP":
                    this.Ditem.Termintyp = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "RECHTEXTTYP":
                    this.Ditem.Rechtexttyp = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                case "FORMULAR":
                    this.Ditem.Formular = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "KATART":
                    this.Ditem.Katart = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;
                default:
                    // Unmatched names go to the base class and its return value is passed back
                    // unchanged, so a false result from this method can only come from there.
                    return base.LoadProperty(reader, propName, index);
            }
            // Reached only after one of the cases above has assigned a field.
            return true;
        }
        #endregion 
        #region Internals

        /// <summary>
        /// Checks a candidate value by parameter name and turns any failure into false instead of
        /// an exception. Null is accepted for every name, and names other than the three handled
        /// here fall through to the base class.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                // Null passes before any conversion, so any field can be cleared whatever its
                // range rule.
                if (value == null)
                    return true;

                // ToUpper makes the name match case-insensitive, so "Jahresmodus" and
                // "JAHRESMODUS" reach the same case. A null paramName throws here, and the catch
                // below turns that into false.
                switch (paramName.ToUpper())
                {
                    case "JAHRESMODUS":
                        // Convert.ToInt16 accepts numeric types and numeric strings. For example,
                        // 12 passes, while 31 and -1 fail; 40000 overflows Int16, and the
                        // exception makes the result false.
                        int tag = System.Convert.ToInt16(value);
                        if (tag >= 0 && tag <= 30)
                            return true;
                        else
                            return false;
                    case "EXTRA":
                        // object.Equals compares strings by value, so a "J" built at run time
                        // matches. A char 'J' or a lower-case "j" does not, and only J, N and X
                        // are accepted.
                        if (object.Equals(value, "J"))
                            return true;
                        if (object.Equals(value, "N"))
                            return true;
                        if (object.Equals(value, "X"))
                            return true;

                        return false;
                    case "ROUTENINDEX":
                        // Same conversion as for Jahresmodus but with the range 1 to 3. Since the
                        // property is a string, "3" converts and passes, while "0" or "X" fail.
                        short ri = System.Convert.ToInt16(value);
                        if (ri >= 1 && ri <= 3)
                            return true;
                        else
                            return false;
                    default:
                        // Other names get the base class rule, and any exception it throws is also
                        // caught below.
                        return base.InternalCheckValue(value, paramName);
                }
            }
            catch (System.Exception)
            {
                // Conversion errors such as FormatException or OverflowException, and any other
                // exception raised in the try, all report the value as invalid.
                return false;
            }
        }
        #endregion
    }
}
