/*
 * A plain data holder for one database record with a large set of columns. Every public
 * auto-property is tagged with DbPropertyAttribute from MeldaVex.DBConnection, and the record Id
 * comes from the DiId base. The class has no logic of its own, so callers read and write the
 * values directly. Columns that may be empty use nullable value types or a null string. The five
 * Boolean flags are non-nullable and pass DataBaseTypes.dbtBoolean to the attribute. Three strings
 * carry ReadOnly = true.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// DiId is the same base DiErschwernis uses, and EErschwernis reads and writes Ditem.Id through
    /// it, so an Id property comes from there. Nothing here checks that it is set.
    /// </summary>
    public class DiFeuerstaette : DiId
    {
        /// <summary>
        /// Strings carry no length limit in this class, so an over-long value is not caught until
        /// it reaches whatever stores it.
        /// </summary>
        [DbPropertyAttribute]
        public String Objekt { get; set; }
        [DbPropertyAttribute]
        public String Bezeichnung { get; set; }
        /// <summary>
        /// Nullable&lt;Int32&gt; keeps an unset value (null) apart from a stored 0, so code that
        /// tests HasValue must not treat 0 as missing.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Installationsfirma { get; set; }
        [DbPropertyAttribute]
        public String Typbezeichnung { get; set; }
        [DbPropertyAttribute]
        public String Rauchfang { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int32> Parteiid { get; set; }
        /// <summary>
        /// Int16 columns hold -32768 to 32767. A larger number assigned from elsewhere needs an
        /// explicit cast, and an unchecked cast wraps silently; for example, 40000 becomes -25536.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int16> Betrieb { get; set; }
        [DbPropertyAttribute]
        public String Notiz { get; set; }
        /// <summary>
        /// A four-digit year such as 1998 fits easily in Int16.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int16> W_baujahr { get; set; }
        [DbPropertyAttribute]
        public String Rueckbrandsich { get; set; }
        /// <summary>
        /// Single keeps about seven significant digits, so 12.3456789 is stored as roughly
        /// 12.34568. Compare these values with a tolerance rather than with ==.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Single> Wassergehalt { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Luftquerschnitt { get; set; }
        [DbPropertyAttribute]
        public String Geraetetyp { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int16> V_baujahr { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> V_durchsatz { get; set; }
        [DbPropertyAttribute]
        public String T_nummer { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int16> T_baujahr { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int16> T_gefaesse { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> T_volumen { get; set; }
        [DbPropertyAttribute]
        public String T_tempwaechter { get; set; }
        [DbPropertyAttribute]
        public String T_tagesbehaelter { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Vb_innenlichte { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Vb_rohrgesamt { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Vb_anschlusshoehe { get; set; }
        [DbPropertyAttribute]
        public String Vb_bogen { get; set; }
        [DbPropertyAttribute]
        public String T_behaelterart { get; set; }
        [DbPropertyAttribute]
        public String T_lagerung { get; set; }
        [DbPropertyAttribute]
        public String Rauchgasueberw { get; set; }
        [DbPropertyAttribute]
        public String W_lage { get; set; }
        [DbPropertyAttribute]
        public String Beschickung { get; set; }
        [DbPropertyAttribute]
        public String Luftzufuhr { get; set; }
        [DbPropertyAttribute]
        public String Warmwasser { get; set; }
        [DbPropertyAttribute]
        public String Heizung { get; set; }
        [DbPropertyAttribute]
        public String Vb_waermedaemmung { get; set; }
        [DbPropertyAttribute]
        public String Vb_pruefoeffnung { get; set; }
        [DbPropertyAttribute]
        public String Vb_waermeerf { get; set; }
        [DbPropertyAttribute]
        public String Vb_prueferf { get; set; }
        [DbPropertyAttribute]
        public String Absperr { get; set; }
        [DbPropertyAttribute]
        public String V_type { get; set; }
        [DbPropertyAttribute]
        public String W_type { get; set; }
        [DbPropertyAttribute]
        public String W_bauart { get; set; }
        /// <summary>
        /// The min and max pairs (here and the Nennbelastung pair below) are independent nullable
        /// fields. Nothing here requires min &lt;= max, or that both are set together.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Single> Nennleistung_min { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Nennleistung_max { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Nennbelastung_min { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Nennbelastung_max { get; set; }
        [DbPropertyAttribute]
        public String Dimensionierung { get; set; }
        [DbPropertyAttribute]
        public String Aufstellung { get; set; }
        [DbPropertyAttribute]
        public String Lastausgleich { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> V_duesengroesse { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> V_duesenwinkel { get; set; }
        [DbPropertyAttribute]
        public String Waermedaemmung { get; set; }
        [DbPropertyAttribute]
        public String Waermesaniert { get; set; }
        [DbPropertyAttribute]
        public String Regelung_auto { get; set; }
        [DbPropertyAttribute]
        public String Kondensatablauf { get; set; }
        [DbPropertyAttribute]
        public String Regelung_man { get; set; }
        [DbPropertyAttribute]
        public String Temperaturgefuehrt { get; set; }
        [DbPropertyAttribute]
        public String Sommerwasser { get; set; }
        /// <summary>
        /// This is the first of five Boolean flags; the others are Pruefpflicht, Eigenpruefung,
        /// Vbfixverlegt and Altanlage. They are the only properties that pass an explicit database
        /// type to the attribute. Being non-nullable, they default to false on a new instance, so
        /// "never set" and "false" look the same.
        /// </summary>
        [DbPropertyAttribute(DataBaseTypes.dbtBoolean)]
        public Boolean Pruefbar { get; set; }
        [DbPropertyAttribute(DataBaseTypes.dbtBoolean)]
        public Boolean Pruefpflicht { get; set; }
        [DbPropertyAttribute]
        public String Beschickungsart { get; set; }
        [DbPropertyAttribute]
        public String Abzug { get; set; }
        [DbPropertyAttribute]
        public String Luftverbund { get; set; }
        [DbPropertyAttribute]
        public String Vb_einbauten { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Raumgroesse { get; set; }
        /// <summary>
        /// Letztepruefung and Naechstepruefung are separate nullable dates. This class does not
        /// derive one from the other or from Pruefintervall, so code that changes one must update
        /// the others itself.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<DateTime> Letztepruefung { get; set; }
        [DbPropertyAttribute]
        public Nullable<DateTime> Naechstepruefung { get; set; }
        [DbPropertyAttribute]
        public String Brennstoff { get; set; }
        [DbPropertyAttribute]
        public String Kesselart { get; set; }
        [DbPropertyAttribute]
        public String Brennerart { get; set; }
        /// <summary>
        /// Frei1 to Frei9 continue as Frei10 to Frei20 further down, giving twenty untyped string
        /// slots with no meaning fixed in this class.
        /// </summary>
        [DbPropertyAttribute]
        public String Frei1 { get; set; }
        [DbPropertyAttribute]
        public String Frei2 { get; set; }
        [DbPropertyAttribute]
        public String Frei3 { get; set; }
        [DbPropertyAttribute]
        public String Frei4 { get; set; }
        [DbPropertyAttribute]
        public String Frei5 { get; set; }
        [DbPropertyAttribute]
        public String Frei6 { get; set; }
        [DbPropertyAttribute]
        public String Frei7 { get; set; }
        [DbPropertyAttribute]
        public String Frei8 { get; set; }
        [DbPropertyAttribute]
        public String Frei9 { get; set; }
        [DbPropertyAttribute]
        public String Anlagennummer { get; set; }
        /// <summary>
        /// Pruefintervall is an Int16 count with no unit shown here. It is not linked in code to
        /// the inspection dates above.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int16> Pruefintervall { get; set; }
        [DbPropertyAttribute]
        public String Duesenfabr { get; set; }
        [DbPropertyAttribute(DataBaseTypes.dbtBoolean)]
        public Boolean Eigenpruefung { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Strahlung { get; set; }
        [DbPropertyAttribute]
        public String V_duese { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Vb_abgasstutzen { get; set; }
        [DbPropertyAttribute]
        public String Vb_bauart { get; set; }
        [DbPropertyAttribute]
        public String Vb_type { get; set; }
        [DbPropertyAttribute]
        public String Vb_baustoff { get; set; }
        /// <summary>
        /// This is a third nullable date, independent of the two inspection dates.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<DateTime> Basisdatum { get; set; }
        /// <summary>
        /// Koordinaten1 to Koordinaten3 are Int16 and so limited to ±32767. Values outside that
        /// range cannot be held without changing the type.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int16> Koordinaten1 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int16> Koordinaten2 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int16> Koordinaten3 { get; set; }
        [DbPropertyAttribute]
        public String Messungperiodisch { get; set; }
        /// <summary>
        /// Terminid is an Int32 number that nothing in this class resolves to another record.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Terminid { get; set; }
        [DbPropertyAttribute]
        public String Kesselhersteller { get; set; }
        [DbPropertyAttribute]
        public String Brennerhersteller { get; set; }
        [DbPropertyAttribute(DataBaseTypes.dbtBoolean)]
        public Boolean Vbfixverlegt { get; set; }
        /// <summary>
        /// This is one of three ReadOnly = true properties; the others are Brennwert and
        /// Aggregatszustand. The flag exists only in the attribute. The C# setter stays public, so
        /// assignments compile and nothing in this class blocks them.
        /// </summary>
        [DbPropertyAttribute(ReadOnly = true)]
        public String Sortfeuer { get; set; }
        [DbPropertyAttribute(DataBaseTypes.dbtBoolean)]
        public Boolean Altanlage { get; set; }
        /// <summary>
        /// This property has the same name and type as Lastchangeid on DiErschwernis. It is a plain
        /// nullable Int32 here, with no change logic attached.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Lastchangeid { get; set; }
        [DbPropertyAttribute]
        public String Stringfeld { get; set; }
        /// <summary>
        /// Oldid is an Int32 value that is stored and never read by this class.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Oldid { get; set; }
        [DbPropertyAttribute]
        public String Brennstoffart { get; set; }
        [DbPropertyAttribute]
        public String Brennstofftyp { get; set; }
        [DbPropertyAttribute]
        public String Brennertyp { get; set; }
        [DbPropertyAttribute]
        public String Cezeichen { get; set; }
        [DbPropertyAttribute]
        public String Herstellernr { get; set; }
        /// <summary>
        /// Like Sortfeuer, this is ReadOnly in the attribute only. It is a string, although its
        /// name sounds numeric, so a numeric value has to be parsed by whoever reads it.
        /// </summary>
        [DbPropertyAttribute(ReadOnly = true)]
        public String Brennwert { get; set; }
        [DbPropertyAttribute(ReadOnly = true)]
        public String Aggregatszustand { get; set; }
        [DbPropertyAttribute]
        public String Pruefername { get; set; }
        [DbPropertyAttribute]
        public String Fav { get; set; }
        /// <summary>
        /// B01 to B15 are fifteen string slots. Their numbering matches Z01 to Z15 below, but the
        /// two sets are not tied together in code.
        /// </summary>
        [DbPropertyAttribute]
        public String B01 { get; set; }
        [DbPropertyAttribute]
        public String B02 { get; set; }
        [DbPropertyAttribute]
        public String B03 { get; set; }
        [DbPropertyAttribute]
        public String B04 { get; set; }
        [DbPropertyAttribute]
        public String B05 { get; set; }
        [DbPropertyAttribute]
        public String B06 { get; set; }
        [DbPropertyAttribute]
        public String B07 { get; set; }
        [DbPropertyAttribute]
        public String B08 { get; set; }
        [DbPropertyAttribute]
        public String B09 { get; set; }
        [DbPropertyAttribute]
        public String B10 { get; set; }
        [DbPropertyAttribute]
        public String B11 { get; set; }
        [DbPropertyAttribute]
        public String B12 { get; set; }
        [DbPropertyAttribute]
        public String B13 { get; set; }
        [DbPropertyAttribute]
        public String B14 { get; set; }
        [DbPropertyAttribute]
        public String B15 { get; set; }
        /// <summary>
        /// Z01 to Z15 are fifteen nullable Single slots, each null until it is set.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Single> Z01 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z02 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z03 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z04 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z05 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z06 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z07 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z08 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z09 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z10 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z11 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z12 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z13 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z14 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Z15 { get; set; }
        [DbPropertyAttribute]
        public String Frei10 { get; set; }
        [DbPropertyAttribute]
        public String Frei11 { get; set; }
        [DbPropertyAttribute]
        public String Frei12 { get; set; }
        [DbPropertyAttribute]
        public String Frei13 { get; set; }
        [DbPropertyAttribute]
        public String Frei14 { get; set; }
        [DbPropertyAttribute]
        public String Frei15 { get; set; }
        [DbPropertyAttribute]
        public String Frei16 { get; set; }
        [DbPropertyAttribute]
        public String Frei17 { get; set; }
        [DbPropertyAttribute]
        public String Frei18 { get; set; }
        [DbPropertyAttribute]
        public String Frei19 { get; set; }
        [DbPropertyAttribute]
        public String Frei20 { get; set; }
        /// <summary>
        /// Bez1 to Bez3 are three free strings next to Bezeichnung at the top. None of them is
        /// derived from another.
        /// </summary>
        [DbPropertyAttribute]
        public String Bez1 { get; set; }
        [DbPropertyAttribute]
        public String Bez2 { get; set; }
        [DbPropertyAttribute]
        public String Bez3 { get; set; }
        /// <summary>
        /// Aenderungid sits alongside Lastchangeid as a second nullable Int32. Nothing here keeps
        /// the two in step.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Aenderungid { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Rrdurchmesser { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Rrlaenge { get; set; }
        [DbPropertyAttribute]
        public String Vbfeuchteempf { get; set; }
        [DbPropertyAttribute]
        public String Vbdruckklasse { get; set; }
        [DbPropertyAttribute]
        public String T_baustoff { get; set; }
        [DbPropertyAttribute]
        public String Aw_bezeichnung { get; set; }
        [DbPropertyAttribute]
        public String Aw_baustoff { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Aw_groesse { get; set; }
        [DbPropertyAttribute]
        public String Lt_bezeichnung { get; set; }
        [DbPropertyAttribute]
        public String Lt_baustoff { get; set; }
        [DbPropertyAttribute]
        public String Fd_bezeichnung { get; set; }
        [DbPropertyAttribute]
        public String Fd_fabrikat { get; set; }
        [DbPropertyAttribute]
        public String Anlagenstatus { get; set; }
        [DbPropertyAttribute]
        public String Anlnr { get; set; }
        /// <summary>
        /// Hdbdatum, Hdbstatus, Hdberrmess and Hdbbetrieb form a group that shares a prefix. They
        /// are all independent fields, set one by one.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<DateTime> Hdbdatum { get; set; }
        [DbPropertyAttribute]
        public String Hdbstatus { get; set; }
        [DbPropertyAttribute]
        public String Hdberrmess { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Vb_rohrlaengewaagrecht { get; set; }
        [DbPropertyAttribute]
        public String Verbrennungsluft { get; set; }
        /// <summary>
        /// Kesaherstellerid and Kesatypid are nullable Int32 values next to the string fields
        /// Kesselhersteller and Brennerhersteller. This class keeps both forms without syncing
        /// them.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Kesaherstellerid { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int32> Kesatypid { get; set; }
        /// <summary>
        /// Stockwerk (Int16), Stockwerkid (Int32) and Agwrstock (string) each describe a
        /// floor-related value in a different type. Updating one leaves the others unchanged.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int16> Stockwerk { get; set; }
        [DbPropertyAttribute]
        public String Hdbbetrieb { get; set; }
        /// <summary>
        /// Gwz1 to Gwz3 are three nullable Int32 slots.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Gwz1 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int32> Gwz2 { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int32> Gwz3 { get; set; }
        /// <summary>
        /// Objektkz is a nullable Int16, unrelated in code to the Objekt string at the top.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int16> Objektkz { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int32> Eigentuemerid { get; set; }
        /// <summary>
        /// The properties that share the Agwr prefix are mostly strings, and only Agwrnutzflaeche
        /// is a nullable Single. Even number-like ones such as Agwrlfdnr are strings, so a leading
        /// zero is kept exactly as stored.
        /// </summary>
        [DbPropertyAttribute]
        public String Agwrlfdnr { get; set; }
        [DbPropertyAttribute]
        public String Agwrtuer { get; set; }
        [DbPropertyAttribute]
        public String Agwrtop { get; set; }
        [DbPropertyAttribute]
        public String Agwrstock { get; set; }
        [DbPropertyAttribute]
        public String Agwrlage { get; set; }
        [DbPropertyAttribute]
        public String Agwrnutzungsart { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Agwrnutzflaeche { get; set; }
        /// <summary>
        /// This is the last mapped property. Any added column needs its own property carrying
        /// DbPropertyAttribute, in the same pattern as the ones above.
        /// </summary>
        [DbPropertyAttribute]
        public Nullable<Int32> Stockwerkid { get; set; }


    }
}
