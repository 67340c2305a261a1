/*
 * Holds one record as a flat set of public auto-properties, with no methods, validation or state
 * beyond the values themselves, and extends DiId with its own fields. Every property carries the
 * DbProperty attribute from MeldaVex.DBConnection. The twelve bool properties pass
 * DataBaseTypes.dbtBoolean, and all the others use the parameterless form. Apart from those bools,
 * every value-type property is nullable, so an unset number or date stays null instead of becoming
 * zero. Several fields come as numbered series kept as separate properties rather than
 * collections.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// No constructor is declared, so the implicit parameterless one leaves every string and
    /// nullable property null and every bool false until a caller or loader assigns them.
    /// </summary>
    public class DiVwObjekt : DiId
    {
        #region Properties

        /// <summary>
        /// Strings are reference types, so an unset Nummer reads back as null, and callers that
        /// format or compare it should test for null first.
        /// </summary>
        [DbProperty]
        public string Nummer
        { get; set; }

        [DbProperty]
        public string Objekt
        { get; set; }

        /// <summary>
        /// Lifted comparisons on int? yield false when the value is null, so a check such as
        /// Bewohner &gt; 0 treats a missing value the same as zero or a negative one; HasValue
        /// tells them apart.
        /// </summary>
        [DbProperty]
        public int? Bewohner
        { get; set; }

        [DbProperty]
        public string Kunde
        { get; set; }

        /// <summary>
        /// A short holds -32768 to 32767. Assigning a wider int needs an explicit cast, and in an
        /// unchecked context (short)40000 wraps to -25536, so range-check before narrowing into
        /// this or the other short? properties.
        /// </summary>
        [DbProperty]
        public short? Preisklasse
        { get; set; }

        [DbProperty]
        public DateTime? Bearbeitung
        { get; set; }

        /// <summary>
        /// The bool properties differ from the rest only by passing DataBaseTypes.dbtBoolean to the
        /// attribute. Being non-nullable, they cannot record an absent value and read as false by
        /// default.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aliquot
        { get; set; }

        [DbProperty]
        public short? Firma
        { get; set; }

        [DbProperty]
        public short? Modus
        { get; set; }

        [DbProperty]
        public string Kehrbuch
        { get; set; }

        /// <summary>
        /// float keeps 24 bits of mantissa, about seven significant digits, so 16777217 assigned
        /// here reads back as 16777216, and sums of many such values can drift.
        /// </summary>
        [DbProperty]
        public float? Wegzeit
        { get; set; }

        /// <summary>
        /// Pauschalbetrag is the only double? here, with about fifteen to sixteen significant
        /// digits. Mixing it with the float? fields promotes them to double, but precision they
        /// lost when stored is not recovered.
        /// </summary>
        [DbProperty]
        public double? Pauschalbetrag
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Abrechnen
        { get; set; }

        [DbProperty]
        public string Suchcode
        { get; set; }

        [DbProperty]
        public string Freitext
        { get; set; }

        [DbProperty]
        public int? Baujahr
        { get; set; }

        [DbProperty]
        public short? Geohoehe
        { get; set; }

        [DbProperty]
        public string Objekttyp
        { get; set; }

        [DbProperty]
        public int? Besitzer
        { get; set; }

        [DbProperty]
        public float? Objgeb
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Kehrkarte
        { get; set; }

        [DbProperty]
        public string Text
        { get; set; }

        [DbProperty]
        public DateTime? Aufnahme
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Jahresabschluss
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Quittierung
        { get; set; }

        [DbProperty]
        public int? Gemeindenr
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Drucktermine
        { get; set; }

        [DbProperty]
        public DateTime? Feuerbeschau
        { get; set; }

        [DbProperty]
        public DateTime? Messung
        { get; set; }

        [DbProperty]
        public string Vereinbarung
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Druckkehrtermine
        { get; set; }

        [DbProperty]
        public short? Hk
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aktiviert
        { get; set; }

        [DbProperty]
        public short? Jahr
        { get; set; }

        [DbProperty]
        public string Sammelnr
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Kehrkunde
        { get; set; }

        [DbProperty]
        public short? Vonzeit
        { get; set; }

        [DbProperty]
        public short? Biszeit
        { get; set; }

        [DbProperty]
        public string Outlookid
        { get; set; }

        [DbProperty]
        public string Objektart
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Peradresse
        { get; set; }

        [DbProperty]
        public string Internebezeichnung
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Ktmail
        { get; set; }

        [DbProperty]
        public int? Lastchangeid
        { get; set; }

        [DbProperty]
        public string Stringfeld
        { get; set; }

        [DbProperty]
        public DateTime? Letztekehrung
        { get; set; }

        [DbProperty]
        public int? Statusid
        { get; set; }

        /// <summary>
        /// Route, Route2 and Route3 are separate properties with no indexer or array behind them,
        /// so code handling all three must name each one; the same holds for Mitarbeiter to
        /// Mitarbeiter3 and Gwz1 to Gwz3.
        /// </summary>
        [DbProperty]
        public int? Route
        { get; set; }

        [DbProperty]
        public int? Route2
        { get; set; }

        [DbProperty]
        public int? Route3
        { get; set; }

        [DbProperty]
        public string Mitarbeiter
        { get; set; }

        [DbProperty]
        public string Mitarbeiter2
        { get; set; }

        [DbProperty]
        public string Mitarbeiter3
        { get; set; }

        [DbProperty]
        public int? Kennfarbe
        { get; set; }

        [DbProperty]
        public short? Fbjahr
        { get; set; }

        [DbProperty]
        public string Fbart
        { get; set; }

        [DbProperty]
        public short? Fbintervall
        { get; set; }

        [DbProperty]
        public int? Gwz1
        { get; set; }

        [DbProperty]
        public int? Gwz2
        { get; set; }

        [DbProperty]
        public int? Gwz3
        { get; set; }

        [DbProperty]
        public string Kehrbuchtext
        { get; set; }

        [DbProperty]
        public string Arbeitsstatus
        { get; set; }

        [DbProperty]
        public string Terminstatus
        { get; set; }

        [DbProperty]
        public short? Terminfixierung
        { get; set; }

        [DbProperty]
        public short? Kontrollekehrung
        { get; set; }

        [DbProperty]
        public string Selektion
        { get; set; }

        /// <summary>
        /// Letztertermin1 to Letztertermin7 are seven independent nullable dates. Nothing here
        /// keeps them ordered or filled without gaps, so a null in the middle of the series is
        /// possible.
        /// </summary>
        [DbProperty]
        public DateTime? Letztertermin1
        { get; set; }

        [DbProperty]
        public DateTime? Letztertermin2
        { get; set; }

        [DbProperty]
        public DateTime? Letztertermin3
        { get; set; }

        [DbProperty]
        public DateTime? Letztertermin4
        { get; set; }

        [DbProperty]
        public DateTime? Letztertermin5
        { get; set; }

        [DbProperty]
        public DateTime? Letztertermin6
        { get; set; }

        [DbProperty]
        public DateTime? Letztertermin7
        { get; set; }

        [DbProperty]
        public int? Oj_id
        { get; set; }

        /// <summary>
        /// B01 to B15 are fifteen string slots with two-digit suffixes, so sorting their names as
        /// text keeps them in numeric order, with B10 after B09.
        /// </summary>
        [DbProperty]
        public string B01
        { get; set; }

        [DbProperty]
        public string B02
        { get; set; }

        [DbProperty]
        public string B03
        { get; set; }

        [DbProperty]
        public string B04
        { get; set; }

        [DbProperty]
        public string B05
        { get; set; }

        [DbProperty]
        public string B06
        { get; set; }

        [DbProperty]
        public string B07
        { get; set; }

        [DbProperty]
        public string B08
        { get; set; }

        [DbProperty]
        public string B09
        { get; set; }

        [DbProperty]
        public string B10
        { get; set; }

        [DbProperty]
        public string B11
        { get; set; }

        [DbProperty]
        public string B12
        { get; set; }

        [DbProperty]
        public string B13
        { get; set; }

        [DbProperty]
        public string B14
        { get; set; }

        [DbProperty]
        public string B15
        { get; set; }

        /// <summary>
        /// Z01 to Z15 match B01 to B15 in count and suffix style but are float?, so the seven-digit
        /// precision limit applies to each of them.
        /// </summary>
        [DbProperty]
        public float? Z01
        { get; set; }

        [DbProperty]
        public float? Z02
        { get; set; }

        [DbProperty]
        public float? Z03
        { get; set; }

        [DbProperty]
        public float? Z04
        { get; set; }

        [DbProperty]
        public float? Z05
        { get; set; }

        [DbProperty]
        public float? Z06
        { get; set; }

        [DbProperty]
        public float? Z07
        { get; set; }

        [DbProperty]
        public float? Z08
        { get; set; }

        [DbProperty]
        public float? Z09
        { get; set; }

        [DbProperty]
        public float? Z10
        { get; set; }

        [DbProperty]
        public float? Z11
        { get; set; }

        [DbProperty]
        public float? Z12
        { get; set; }

        [DbProperty]
        public float? Z13
        { get; set; }

        [DbProperty]
        public float? Z14
        { get; set; }

        [DbProperty]
        public float? Z15
        { get; set; }

        /// <summary>
        /// Frei1 to Frei15 use unpadded suffixes, so an ordinal text sort of their names puts
        /// Frei10 to Frei15 between Frei1 and Frei2; order them by the parsed number instead.
        /// </summary>
        [DbProperty]
        public string Frei1
        { get; set; }

        [DbProperty]
        public string Frei2
        { get; set; }

        [DbProperty]
        public string Frei3
        { get; set; }

        [DbProperty]
        public string Frei4
        { get; set; }

        [DbProperty]
        public string Frei5
        { get; set; }

        [DbProperty]
        public string Frei6
        { get; set; }

        [DbProperty]
        public string Frei7
        { get; set; }

        [DbProperty]
        public string Frei8
        { get; set; }

        [DbProperty]
        public string Frei9
        { get; set; }

        [DbProperty]
        public string Frei10
        { get; set; }

        [DbProperty]
        public string Frei11
        { get; set; }

        [DbProperty]
        public string Frei12
        { get; set; }

        [DbProperty]
        public string Frei13
        { get; set; }

        [DbProperty]
        public string Frei14
        { get; set; }

        [DbProperty]
        public string Frei15
        { get; set; }

        [DbProperty]
        public string Subdir
        { get; set; }

        /// <summary>
        /// Subdircreated is typed string rather than bool or DateTime, so any test of it works on
        /// its text.
        /// </summary>
        [DbProperty]
        public string Subdircreated
        { get; set; }

        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Kehrplanankunde
        { get; set; }

        [DbProperty]
        public string Terminanmerkung
        { get; set; }

        [DbProperty]
        public string Kehrplantext
        { get; set; }

        [DbProperty]
        public short? Wunschtag
        { get; set; }

        /// <summary>
        /// A new field added after Mitarbeiternotiz needs the same DbProperty tag, with
        /// DataBaseTypes.dbtBoolean for a bool, to match how every existing property is declared.
        /// </summary>
        [DbProperty]
        public string Mitarbeiternotiz
        { get; set; }

        #endregion
    }
}
