/*
 * A data class with no methods that extends DiId and adds only auto-implemented public properties,
 * each tagged with the DbProperty attribute from MeldaVex.DBConnection. Any loading, saving or
 * checking must come from code that reads those attributes. The class itself enforces no rule
 * between properties. Most value-type properties are nullable and start as null, while every
 * Boolean one is non-nullable, starts as false and passes DataBaseTypes.dbtBoolean to the
 * attribute. Numbered families such as B01 to B15, Z01 to Z15 and Frei1 to Frei15 are separate
 * properties, not arrays.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// No constructor is declared, so a new instance comes from the implicit parameterless
    /// constructor with every property added here at its default: null for strings and nullable
    /// types, false for Boolean.
    /// </summary>
    public class DiObjekt : DiId
    {
        #region db properties
        #region Basic
        /// <summary>
        /// A string with no validation, so null, empty and any length are all accepted here.
        /// </summary>
        [DbProperty]
        public string Nummer { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays null and is distinct from 0.
        /// </summary>
        [DbProperty]
        public int? Bewohner { get; set; }

        [DbProperty]
        public string Kunde { get; set; }

        #endregion

        #region Additional
        /// <summary>
        /// A short holds -32768 to 32767, and an int above that needs an explicit cast that wraps
        /// in an unchecked context. For example, (short)40000 becomes 40000 - 65536 = -25536.
        /// </summary>
        [DbProperty]
        public short? Preisklasse { get; set; }

        [DbProperty]
        public DateTime? Bearbeitung { get; set; }

        /// <summary>
        /// Unlike the nullable properties, this Boolean cannot hold an absent value. A fresh object
        /// reads false, and that looks the same as a value explicitly set to false.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Aliquot { get; set; }

        [DbProperty]
        public short? Firma { get; set; }

        [DbProperty]
        public short? Modus { get; set; }

        [DbProperty]
        public string Kehrbuch { get; set; }

        [DbProperty]
        public string Mitarbeiter { get; set; }

        /// <summary>
        /// A float keeps about seven significant digits. For example, 0.1f is stored as roughly
        /// 0.100000001, so exact equality tests on read-back values can fail.
        /// </summary>
        [DbProperty]
        public float? Wegzeit { get; set; }

        /// <summary>
        /// A double, not a decimal, so binary rounding applies. For example, 0.1 + 0.2 yields
        /// 0.30000000000000004, and totals summed from this property can drift in the last digits.
        /// </summary>
        [DbProperty]
        public double? Pauschalbetrag { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Abrechnen { get; set; }

        [DbProperty]
        public string Suchcode { get; set; }

        [DbProperty]
        public string Freitext { get; set; }

        [DbProperty]
        public int? Baujahr { get; set; }

        [DbProperty]
        public short? Geohoehe { get; set; }

        [DbProperty]
        public string Objekttyp { get; set; }

        [DbProperty]
        public int? Besitzer { get; set; }

        [DbProperty]
        public float? Objgeb { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Kehrkarte { get; set; }

        [DbProperty]
        public string Text { get; set; }

        [DbProperty]
        public DateTime? Aufnahme { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Jahresabschluss { get; set; }

        [DbProperty]
        public int? Route { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Quittierung { get; set; }

        [DbProperty]
        public int? Gemeindenr { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Drucktermine { get; set; }

        [DbProperty]
        public DateTime? Feuerbeschau { get; set; }

        [DbProperty]
        public DateTime? Messung { get; set; }

        [DbProperty]
        public string Vereinbarung { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Druckkehrtermine { get; set; }

        [DbProperty]
        public short? Hk { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Aktiviert { get; set; }

        [DbProperty]
        public short? Jahr { get; set; }

        [DbProperty]
        public string Sammelnr { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Kehrkunde { get; set; }

        /// <summary>
        /// Vonzeit and Biszeit are independent nullable shorts. Nothing here requires Vonzeit to be
        /// at most Biszeit, or requires both to be set together.
        /// </summary>
        [DbProperty]
        public short? Vonzeit { get; set; }

        [DbProperty]
        public short? Biszeit { get; set; }

        [DbProperty]
        public string Outlookid { get; set; }

        [DbProperty]
        public string Objektart { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Peradresse { get; set; }

        [DbProperty]
        public string Internebezeichnung { get; set; }
        #endregion

        #region Extra
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Ktmail { get; set; }
        #endregion

        #region Autocreated
        /// <summary>
        /// The properties from here on follow the same pattern as above: plain DbProperty for most,
        /// and the dbtBoolean argument only for the Boolean ones.
        /// </summary>
        [DbProperty]
        public int? Lastchangeid { get; set; }

        [DbProperty]
        public string Stringfeld { get; set; }

        [DbProperty]
        public DateTime? Letztekehrung { get; set; }

        [DbProperty]
        public int? Statusid { get; set; }

        /// <summary>
        /// Route, Route2 and Route3 are unrelated as far as this class goes. Setting one does not
        /// touch the others, and any may be null while another is set.
        /// </summary>
        [DbProperty]
        public int? Route2 { get; set; }

        [DbProperty]
        public int? Route3 { get; set; }

        [DbProperty]
        public string Mitarbeiter2 { get; set; }

        [DbProperty]
        public string Mitarbeiter3 { get; set; }

        [DbProperty]
        public int? Kennfarbe { get; set; }

        [DbProperty]
        public short? Fbjahr { get; set; }

        [DbProperty]
        public string Fbart { get; set; }

        [DbProperty]
        public short? Fbintervall { get; set; }

        [DbProperty]
        public int? Gwz1 { get; set; }

        [DbProperty]
        public int? Gwz2 { get; set; }

        [DbProperty]
        public int? Gwz3 { get; set; }

        /// <summary>
        /// Letztertermin1 to Letztertermin7 are seven separate DateTime? slots. No ordering or
        /// uniqueness between them is kept here, so two slots may hold the same value or be out of
        /// order.
        /// </summary>
        [DbProperty]
        public DateTime? Letztertermin1 { get; set; }

        [DbProperty]
        public DateTime? Letztertermin2 { get; set; }

        [DbProperty]
        public DateTime? Letztertermin3 { get; set; }

        [DbProperty]
        public DateTime? Letztertermin4 { get; set; }

        [DbProperty]
        public DateTime? Letztertermin5 { get; set; }

        [DbProperty]
        public DateTime? Letztertermin6 { get; set; }

        [DbProperty]
        public DateTime? Letztertermin7 { get; set; }

        [DbProperty]
        public string Selektion { get; set; }

        /// <summary>
        /// B01 to B15 are fifteen separate string properties. Supporting a sixteenth means adding a
        /// new property with its own DbProperty attribute, since there is no collection to grow.
        /// </summary>
        [DbProperty]
        public string B01 { get; set; }

        [DbProperty]
        public string B02 { get; set; }

        [DbProperty]
        public string B03 { get; set; }

        [DbProperty]
        public string B04 { get; set; }

        [DbProperty]
        public string B05 { get; set; }

        [DbProperty]
        public string B06 { get; set; }

        [DbProperty]
        public string B07 { get; set; }

        [DbProperty]
        public string B08 { get; set; }

        [DbProperty]
        public string B09 { get; set; }

        [DbProperty]
        public string B10 { get; set; }

        [DbProperty]
        public string B11 { get; set; }

        [DbProperty]
        public string B12 { get; set; }

        [DbProperty]
        public string B13 { get; set; }

        [DbProperty]
        public string B14 { get; set; }

        [DbProperty]
        public string B15 { get; set; }

        /// <summary>
        /// Z01 to Z15 mirror the B01 to B15 numbering but are nullable floats. They carry the same
        /// seven-digit precision limit noted for Wegzeit.
        /// </summary>
        [DbProperty]
        public float? Z01 { get; set; }

        [DbProperty]
        public float? Z02 { get; set; }

        [DbProperty]
        public float? Z03 { get; set; }

        [DbProperty]
        public float? Z04 { get; set; }

        [DbProperty]
        public float? Z05 { get; set; }

        [DbProperty]
        public float? Z06 { get; set; }

        [DbProperty]
        public float? Z07 { get; set; }

        [DbProperty]
        public float? Z08 { get; set; }

        [DbProperty]
        public float? Z09 { get; set; }

        [DbProperty]
        public float? Z10 { get; set; }

        [DbProperty]
        public float? Z11 { get; set; }

        [DbProperty]
        public float? Z12 { get; set; }

        [DbProperty]
        public float? Z13 { get; set; }

        [DbProperty]
        public float? Z14 { get; set; }

        [DbProperty]
        public float? Z15 { get; set; }

        /// <summary>
        /// Frei1 to Frei15 are fifteen more independent strings. Any of them may be null, and no
        /// length limit is applied in this class.
        /// </summary>
        [DbProperty]
        public string Frei1 { get; set; }

        [DbProperty]
        public string Frei2 { get; set; }

        [DbProperty]
        public string Frei3 { get; set; }

        [DbProperty]
        public string Frei4 { get; set; }

        [DbProperty]
        public string Frei5 { get; set; }

        [DbProperty]
        public string Frei6 { get; set; }

        [DbProperty]
        public string Frei7 { get; set; }

        [DbProperty]
        public string Frei8 { get; set; }

        [DbProperty]
        public string Frei9 { get; set; }

        [DbProperty]
        public string Frei10 { get; set; }

        [DbProperty]
        public string Frei11 { get; set; }

        [DbProperty]
        public string Frei12 { get; set; }

        [DbProperty]
        public string Frei13 { get; set; }

        [DbProperty]
        public string Frei14 { get; set; }

        [DbProperty]
        public string Frei15 { get; set; }

        [DbProperty]
        public string Subdir { get; set; }

        /// <summary>
        /// Subdircreated is typed as a string rather than a Boolean or DateTime, so it accepts any
        /// text, and callers must agree on its format themselves.
        /// </summary>
        [DbProperty]
        public string Subdircreated { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Kehrplanankunde { get; set; }

        [DbProperty]
        public string Terminanmerkung { get; set; }

        [DbProperty]
        public string Kehrplantext { get; set; }

        [DbProperty]
        public short? Wunschtag { get; set; }

        [DbProperty]
        public int? Bezirkskennziffer { get; set; }

        [DbProperty]
        public string Gwrcode { get; set; }

         [DbProperty]
        public string Mitarbeiternotiz { get; set; }

        [DbProperty]
        public DateTime? Bestelldatum { get; set; }

        /// <summary>
        /// Bestellung1 to Bestellung4 are four independent strings beside the single Bestelldatum.
        /// No link between the date and these slots is kept here.
        /// </summary>
        [DbProperty]
        public string Bestellung1 { get; set; }

        [DbProperty]
        public string Bestellung2 { get; set; }

        [DbProperty]
        public string Bestellung3 { get; set; }

        [DbProperty]
        public string Bestellung4 { get; set; }

        [DbProperty]
        public string Agwrobjnr { get; set; }

        /// <summary>
        /// The last property in the Autocreated region. A new mapped property is added by declaring
        /// it with the DbProperty attribute, plus the dbtBoolean argument if it is a Boolean.
        /// </summary>
        [DbProperty]
        public string Agwrsubcode { get; set; }
        #endregion
        #endregion
    }
}
