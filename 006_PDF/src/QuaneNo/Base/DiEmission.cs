/*
 * Declares a flat data item for one emission record: every member is an auto-property tagged with
 * DbProperty, and the identity comes from DiId. It has no logic of its own, so any loading, saving
 * or checking of these values happens outside this class. Value-type members use nullable types,
 * so an absent value is held as null rather than a default such as 0. Fs_zug is the only property
 * whose attribute sets ReadOnly.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// A new column follows the same pattern: a DbProperty-tagged auto-property, with a nullable
    /// type when the value can be missing.
    /// </summary>
    public class DiEmission : DiId
    {
        [DbProperty]
        public string Objekt { get; set; }
        [DbProperty]
        public string Feuerstaette { get; set; }
        /// <summary>
        /// Datum, and Frist further down, are DateTime?, so a missing date stays null instead of
        /// becoming DateTime.MinValue.
        /// </summary>
        [DbProperty]
        public DateTime? Datum { get; set; }
        [DbProperty]
        public int? Pruefer { get; set; }
        /// <summary>
        /// Measurement values are float?, which is single precision, so a double needs an explicit
        /// cast when assigned, for example Belastung = (float)12.5.
        /// </summary>
        [DbProperty]
        public float? Belastung { get; set; }
        [DbProperty]
        public string Art { get; set; }
        [DbProperty]
        public float? Em_abgastemp { get; set; }
        [DbProperty]
        public float? Em_heizraumtemp { get; set; }
        [DbProperty]
        public float? Em_co2 { get; set; }
        /// <summary>
        /// Em_russzahl is short? while the neighbouring measurements are float?, so it holds only
        /// whole numbers from -32768 to 32767.
        /// </summary>
        [DbProperty]
        public short? Em_russzahl { get; set; }
        [DbProperty]
        public float? Em_staubgehalt { get; set; }
        [DbProperty]
        public float? Em_o2 { get; set; }
        /// <summary>
        /// Flags such as Oelfreiheit and Ok are strings rather than bool, so this class puts no
        /// limit on the values they take.
        /// </summary>
        [DbProperty]
        public string Oelfreiheit { get; set; }
        [DbProperty]
        public string Notiz { get; set; }
        [DbProperty]
        public float? Em_h2otemp { get; set; }
        [DbProperty]
        public float? Em_druck { get; set; }
        [DbProperty]
        public float? Em_co { get; set; }
        [DbProperty]
        public float? Em_nox { get; set; }
        [DbProperty]
        public float? Em_counverd { get; set; }
        [DbProperty]
        public float? Em_nounverd { get; set; }
        [DbProperty]
        public string Ok { get; set; }
        /// <summary>
        /// Frei1 to Frei9 are declared here and Frei10 to Frei15 further down, which gives fifteen
        /// Frei string properties in two separate blocks.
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
        public string Anlass { get; set; }
        [DbProperty]
        public string Kesseldicht { get; set; }
        [DbProperty]
        public string Regelung { get; set; }
        [DbProperty]
        public string Heizflaeche { get; set; }
        [DbProperty]
        public string Zuendvorgang { get; set; }
        [DbProperty]
        public string Rauchgasklappe { get; set; }
        [DbProperty]
        public string Explklappe { get; set; }
        [DbProperty]
        public string Russbelag { get; set; }
        [DbProperty]
        public string Stroemung { get; set; }
        [DbProperty]
        public string Schikane { get; set; }
        [DbProperty]
        public string Belueftung { get; set; }
        [DbProperty]
        public string Entlueftung { get; set; }
        [DbProperty]
        public string Rost { get; set; }
        [DbProperty]
        public string Brennstoffok { get; set; }
        [DbProperty]
        public string Lrg { get; set; }
        [DbProperty]
        public string Programm { get; set; }
        [DbProperty]
        public string Zusatzeinr { get; set; }
        /// <summary>
        /// Messgeraet1 to Messgeraet3 are int?, like Pruefer, while Russ1 to Russ3 below are
        /// short?, like Em_russzahl.
        /// </summary>
        [DbProperty]
        public int? Messgeraet1 { get; set; }
        [DbProperty]
        public int? Messgeraet2 { get; set; }
        [DbProperty]
        public int? Messgeraet3 { get; set; }
        [DbProperty]
        public float? Verlust { get; set; }
        [DbProperty]
        public string Verlustmanuell { get; set; }
        [DbProperty]
        public float? Verbrauch { get; set; }
        [DbProperty]
        public string Strahlung_jn { get; set; }
        [DbProperty]
        public float? O2_bezug { get; set; }
        [DbProperty]
        public short? Russ1 { get; set; }
        [DbProperty]
        public short? Russ2 { get; set; }
        [DbProperty]
        public short? Russ3 { get; set; }
        [DbProperty]
        public short? Einheit{ get; set; }
        /// <summary>
        /// Lastchangeid is int?, the same type as in the record classes, so a record that never had
        /// it set keeps null.
        /// </summary>
        [DbProperty]
        public int? Lastchangeid { get; set; }
        [DbProperty]
        public string Stringfeld { get; set; }
        [DbProperty]
        public DateTime? Frist { get; set; }
        /// <summary>
        /// The Tl_ properties repeat most Em_ suffixes (abgastemp, heizraumtemp, co2, o2, druck,
        /// co, nox, counverd, nounverd, h2otemp) and add Tl_verlust, all as float?. They have no
        /// counterpart for Em_russzahl or Em_staubgehalt.
        /// </summary>
        [DbProperty]
        public float? Tl_abgastemp { get; set; }
        [DbProperty]
        public float? Tl_heizraumtemp { get; set; }
        [DbProperty]
        public float? Tl_co2 { get; set; }
        [DbProperty]
        public float? Tl_o2 { get; set; }
        [DbProperty]
        public float? Tl_druck { get; set; }
        [DbProperty]
        public float? Tl_co { get; set; }
        [DbProperty]
        public float? Tl_nox { get; set; }
        [DbProperty]
        public float? Tl_counverd { get; set; }
        [DbProperty]
        public float? Tl_nounverd { get; set; }
        [DbProperty]
        public float? Tl_verlust { get; set; }
        [DbProperty]
        public float? Tl_h2otemp { get; set; }
        [DbProperty]
        public string Sicherheitok { get; set; }
        [DbProperty]
        public string Verbindungsstkok { get; set; }
        /// <summary>
        /// Archivid is short? while Pdfid is int?, so the two identifiers have different value
        /// ranges.
        /// </summary>
        [DbProperty]
        public short? Archivid { get; set; }
        [DbProperty]
        public int? Pdfid { get; set; }
        /// <summary>
        /// Unlike every other property here, its attribute sets ReadOnly = true, so any behaviour
        /// tied to that flag applies to Fs_zug alone.
        /// </summary>
        [DbProperty(ReadOnly = true)]
        public float? Fs_zug { get; set; }
        /// <summary>
        /// B01 to B15 are fifteen string properties, and Z01 to Z15 below are fifteen float?
        /// properties with the same numbering.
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
        /// <summary>
        /// Hdbdatum is DateTime? and Hdbstatus and Hdberrmess are strings, so all three can be null
        /// on a record that never set them.
        /// </summary>
        [DbProperty]
        public DateTime? Hdbdatum { get; set; }
        [DbProperty]
        public string Hdbstatus { get; set; }
        [DbProperty]
        public string Hdberrmess { get; set; }
   }
}
