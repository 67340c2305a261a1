/*
 * Maps one emission record onto a lazily created DiEmission data item and exposes each of its
 * columns as a typed nullable property. Values arrive by two routes. Property setters pass every
 * new value through SetPropValue together with the property's name. LoadProperty copies reader
 * columns straight into the data item without that call. InternalCheckValue holds the per-field
 * range and code checks and falls back to the base class for names it does not list. The Id the
 * base class works with is read from and written to the same data item, so this record's state
 * lives in one DiEmission instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Text;
using MeldaVex.DBConnection;
namespace QuaneNo.Base {
	public class EEmission : RecordId {
		/// <summary>
		/// Backing field for Ditem. It stays null until Ditem is first read, which fills it once
		/// and reuses it from then on. The properties, the Id accessors and LoadProperty therefore
		/// all share this one instance.
		/// </summary>
		private DiEmission ditem;
		/// <summary>
		/// The null-coalescing assignment creates the item on first read via CreateDataItem and
		/// caches it. The cast succeeds because the override below returns a DiEmission. If that
		/// override returned another type, this cast would throw InvalidCastException.
		/// </summary>
		public DiEmission Ditem { get { return ditem ?? (ditem = (DiEmission) CreateDataItem()); } }
		/// <summary>
		/// Factory used by the Ditem getter. It returns a fresh DiEmission on every call, so it is
		/// the caching in Ditem that keeps a single item per record.
		/// </summary>
		protected override DiBase CreateDataItem() => new DiEmission();

		/// <summary>
		/// Returns the cached data item when T is DiEmission or a type it converts to by reference.
		/// For any other T the as-cast yields null instead of throwing.
		/// </summary>
		public override T GetData<T>() => Ditem as T;
		/// <summary>
		/// Id has no field of its own in this class. Reading it goes to the data item, so whatever
		/// Id was loaded into or set on Ditem is what the base class sees.
		/// </summary>
		protected override int? IdGetter() => Ditem.Id;
		/// <summary>
		/// Counterpart of IdGetter, writing straight into Ditem.Id. A null value clears the Id on
		/// the data item.
		/// </summary>
		protected override void IdSetter(int? value) { Ditem.Id = value; }
		/// <summary>
		/// The first use of Ditem here creates the data item, and the constructor then presets four
		/// fields by writing to the item directly. These defaults therefore do not pass through
		/// SetPropValue. Every other field keeps whatever DiEmission gives it on construction.
		/// </summary>
		public EEmission() {
			Ditem.Objekt = null ;
			Ditem.Feuerstaette = null ;
			Ditem.Datum = null ;
			// Einheit is the only preset field that gets a value rather than null. The int literal
			// 0 converts implicitly to its short? type, so a new instance reports 0 for Einheit
			// until it is set or loaded.
			Ditem.Einheit = 0 ;
			return; }
// Properties 
#region Properties 
	public string Objekt {
		// Each property in this region follows one pattern. The getter returns the matching Ditem
		// field unchanged. The setter passes SetPropValue the property name, the current field
		// value, the new value and true, and stores whatever that call returns. The name literal
		// matches the property name, and the cases in InternalCheckValue use these same names in
		// upper case.
		get { return Ditem.Objekt; }
		set { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value, true); } }
	public string Feuerstaette {
		get { return Ditem.Feuerstaette; }
		set { Ditem.Feuerstaette = SetPropValue("Feuerstaette", Ditem.Feuerstaette, value, true); } }
	/// <summary>
	/// InternalCheckValue accepts a Datum only if its year is 1940 or later. For example,
	/// 1939-12-31 is rejected and 1940-01-01 passes. Null is accepted.
	/// </summary>
	public DateTime? Datum {
		get { return Ditem.Datum; }
		set { Ditem.Datum = SetPropValue("Datum", Ditem.Datum, value, true); } }
	/// <summary>
	/// Pruefer is an int? that LoadProperty reads with GetInt32. InternalCheckValue has no case for
	/// it, so only the base check applies.
	/// </summary>
	public int? Pruefer {
		get { return Ditem.Pruefer; }
		set { Ditem.Pruefer = SetPropValue("Pruefer", Ditem.Pruefer, value, true); } }
	public float? Belastung {
		get { return Ditem.Belastung; }
		set { Ditem.Belastung = SetPropValue("Belastung", Ditem.Belastung, value, true); } }
	public string Art {
		get { return Ditem.Art; }
		set { Ditem.Art = SetPropValue("Art", Ditem.Art, value, true); } }
	/// <summary>
	/// Every field in the Em_ group is a float? except Em_russzahl, which is short?. LoadProperty
	/// reads each with the matching typed reader call, GetFloat or GetInt16.
	/// </summary>
	public float? Em_abgastemp {
		get { return Ditem.Em_abgastemp; }
		set { Ditem.Em_abgastemp = SetPropValue("Em_abgastemp", Ditem.Em_abgastemp, value, true); } }
	public float? Em_heizraumtemp {
		get { return Ditem.Em_heizraumtemp; }
		set { Ditem.Em_heizraumtemp = SetPropValue("Em_heizraumtemp", Ditem.Em_heizraumtemp, value, true); } }
	public float? Em_co2 {
		get { return Ditem.Em_co2; }
		set { Ditem.Em_co2 = SetPropValue("Em_co2", Ditem.Em_co2, value, true); } }
	/// <summary>
	/// InternalCheckValue converts Em_russzahl with Convert.ToInt16 and accepts 0 to 10. A value
	/// too large for a short, such as 40000, throws OverflowException inside the check, and its
	/// catch turns that into false.
	/// </summary>
	public short? Em_russzahl {
		get { return Ditem.Em_russzahl; }
		set { Ditem.Em_russzahl = SetPropValue("Em_russzahl", Ditem.Em_russzahl, value, true); } }
	public float? Em_staubgehalt {
		get { return Ditem.Em_staubgehalt; }
		set { Ditem.Em_staubgehalt = SetPropValue("Em_staubgehalt", Ditem.Em_staubgehalt, value, true); } }
	public float? Em_o2 {
		get { return Ditem.Em_o2; }
		set { Ditem.Em_o2 = SetPropValue("Em_o2", Ditem.Em_o2, value, true); } }
	/// <summary>
	/// Oelfreiheit is one of the text fields that InternalCheckValue limits to exactly "J", "N" or
	/// "-". The comparison is case-sensitive, so "j" fails.
	/// </summary>
	public string Oelfreiheit {
		get { return Ditem.Oelfreiheit; }
		set { Ditem.Oelfreiheit = SetPropValue("Oelfreiheit", Ditem.Oelfreiheit, value, true); } }
	/// <summary>
	/// Notiz is free text with no case of its own in InternalCheckValue.
	/// </summary>
	public string Notiz {
		get { return Ditem.Notiz; }
		set { Ditem.Notiz = SetPropValue("Notiz", Ditem.Notiz, value, true); } }
	public float? Em_h2otemp {
		get { return Ditem.Em_h2otemp; }
		set { Ditem.Em_h2otemp = SetPropValue("Em_h2otemp", Ditem.Em_h2otemp, value, true); } }
	public float? Em_druck {
		get { return Ditem.Em_druck; }
		set { Ditem.Em_druck = SetPropValue("Em_druck", Ditem.Em_druck, value, true); } }
	public float? Em_co {
		get { return Ditem.Em_co; }
		set { Ditem.Em_co = SetPropValue("Em_co", Ditem.Em_co, value, true); } }
	public float? Em_nox {
		get { return Ditem.Em_nox; }
		set { Ditem.Em_nox = SetPropValue("Em_nox", Ditem.Em_nox, value, true); } }
	public float? Em_counverd {
		get { return Ditem.Em_counverd; }
		set { Ditem.Em_counverd = SetPropValue("Em_counverd", Ditem.Em_counverd, value, true); } }
	public float? Em_nounverd {
		get { return Ditem.Em_nounverd; }
		set { Ditem.Em_nounverd = SetPropValue("Em_nounverd", Ditem.Em_nounverd, value, true); } }
	/// <summary>
	/// Like Oelfreiheit, Ok passes InternalCheckValue only as "J", "N" or "-".
	/// </summary>
	public string Ok {
		get { return Ditem.Ok; }
		set { Ditem.Ok = SetPropValue("Ok", Ditem.Ok, value, true); } }
	/// <summary>
	/// Frei1 to Frei9 are plain string pass-throughs with no case in InternalCheckValue, so only
	/// the base implementation checks them. Frei10 to Frei15 further down follow the same pattern.
	/// </summary>
	public string Frei1 {
		get { return Ditem.Frei1; }
		set { Ditem.Frei1 = SetPropValue("Frei1", Ditem.Frei1, value, true); } }
	public string Frei2 {
		get { return Ditem.Frei2; }
		set { Ditem.Frei2 = SetPropValue("Frei2", Ditem.Frei2, value, true); } }
	public string Frei3 {
		get { return Ditem.Frei3; }
		set { Ditem.Frei3 = SetPropValue("Frei3", Ditem.Frei3, value, true); } }
	public string Frei4 {
		get { return Ditem.Frei4; }
		set { Ditem.Frei4 = SetPropValue("Frei4", Ditem.Frei4, value, true); } }
	public string Frei5 {
		get { return Ditem.Frei5; }
		set { Ditem.Frei5 = SetPropValue("Frei5", Ditem.Frei5, value, true); } }
	public string Frei6 {
		get { return Ditem.Frei6; }
		set { Ditem.Frei6 = SetPropValue("Frei6", Ditem.Frei6, value, true); } }
	public string Frei7 {
		get { return Ditem.Frei7; }
		set { Ditem.Frei7 = SetPropValue("Frei7", Ditem.Frei7, value, true); } }
	public string Frei8 {
		get { return Ditem.Frei8; }
		set { Ditem.Frei8 = SetPropValue("Frei8", Ditem.Frei8, value, true); } }
	public string Frei9 {
		get { return Ditem.Frei9; }
		set { Ditem.Frei9 = SetPropValue("Frei9", Ditem.Frei9, value, true); } }
	/// <summary>
	/// Anlass is free text with no check of its own. The fields that follow, Kesseldicht through
	/// Zusatzeinr, are each restricted to "J", "N" or "-".
	/// </summary>
	public string Anlass {
		get { return Ditem.Anlass; }
		set { Ditem.Anlass = SetPropValue("Anlass", Ditem.Anlass, value, true); } }
	public string Kesseldicht {
		get { return Ditem.Kesseldicht; }
		set { Ditem.Kesseldicht = SetPropValue("Kesseldicht", Ditem.Kesseldicht, value, true); } }
	public string Regelung {
		get { return Ditem.Regelung; }
		set { Ditem.Regelung = SetPropValue("Regelung", Ditem.Regelung, value, true); } }
	public string Heizflaeche {
		get { return Ditem.Heizflaeche; }
		set { Ditem.Heizflaeche = SetPropValue("Heizflaeche", Ditem.Heizflaeche, value, true); } }
	public string Zuendvorgang {
		get { return Ditem.Zuendvorgang; }
		set { Ditem.Zuendvorgang = SetPropValue("Zuendvorgang", Ditem.Zuendvorgang, value, true); } }
	public string Rauchgasklappe {
		get { return Ditem.Rauchgasklappe; }
		set { Ditem.Rauchgasklappe = SetPropValue("Rauchgasklappe", Ditem.Rauchgasklappe, value, true); } }
	public string Explklappe {
		get { return Ditem.Explklappe; }
		set { Ditem.Explklappe = SetPropValue("Explklappe", Ditem.Explklappe, value, true); } }
	public string Russbelag {
		get { return Ditem.Russbelag; }
		set { Ditem.Russbelag = SetPropValue("Russbelag", Ditem.Russbelag, value, true); } }
	public string Stroemung {
		get { return Ditem.Stroemung; }
		set { Ditem.Stroemung = SetPropValue("Stroemung", Ditem.Stroemung, value, true); } }
	public string Schikane {
		get { return Ditem.Schikane; }
		set { Ditem.Schikane = SetPropValue("Schikane", Ditem.Schikane, value, true); } }
	public string Belueftung {
		get { return Ditem.Belueftung; }
		set { Ditem.Belueftung = SetPropValue("Belueftung", Ditem.Belueftung, value, true); } }
	public string Entlueftung {
		get { return Ditem.Entlueftung; }
		set { Ditem.Entlueftung = SetPropValue("Entlueftung", Ditem.Entlueftung, value, true); } }
	public string Rost {
		get { return Ditem.Rost; }
		set { Ditem.Rost = SetPropValue("Rost", Ditem.Rost, value, true); } }
	public string Brennstoffok {
		get { return Ditem.Brennstoffok; }
		set { Ditem.Brennstoffok = SetPropValue("Brennstoffok", Ditem.Brennstoffok, value, true); } }
	public string Lrg {
		get { return Ditem.Lrg; }
		set { Ditem.Lrg = SetPropValue("Lrg", Ditem.Lrg, value, true); } }
	public string Programm {
		get { return Ditem.Programm; }
		set { Ditem.Programm = SetPropValue("Programm", Ditem.Programm, value, true); } }
	public string Zusatzeinr {
		get { return Ditem.Zusatzeinr; }
		set { Ditem.Zusatzeinr = SetPropValue("Zusatzeinr", Ditem.Zusatzeinr, value, true); } }
	/// <summary>
	/// Messgeraet1 to Messgeraet3 are int? values read with GetInt32. InternalCheckValue applies no
	/// range to them.
	/// </summary>
	public int? Messgeraet1 {
		get { return Ditem.Messgeraet1; }
		set { Ditem.Messgeraet1 = SetPropValue("Messgeraet1", Ditem.Messgeraet1, value, true); } }
	public int? Messgeraet2 {
		get { return Ditem.Messgeraet2; }
		set { Ditem.Messgeraet2 = SetPropValue("Messgeraet2", Ditem.Messgeraet2, value, true); } }
	public int? Messgeraet3 {
		get { return Ditem.Messgeraet3; }
		set { Ditem.Messgeraet3 = SetPropValue("Messgeraet3", Ditem.Messgeraet3, value, true); } }
	/// <summary>
	/// Verlust is a float? with no check of its own. Verlustmanuell, just below it, is one of the
	/// "J"/"N"/"-" fields.
	/// </summary>
	public float? Verlust {
		get { return Ditem.Verlust; }
		set { Ditem.Verlust = SetPropValue("Verlust", Ditem.Verlust, value, true); } }
	public string Verlustmanuell {
		get { return Ditem.Verlustmanuell; }
		set { Ditem.Verlustmanuell = SetPropValue("Verlustmanuell", Ditem.Verlustmanuell, value, true); } }
	public float? Verbrauch {
		get { return Ditem.Verbrauch; }
		set { Ditem.Verbrauch = SetPropValue("Verbrauch", Ditem.Verbrauch, value, true); } }
	/// <summary>
	/// InternalCheckValue restricts Strahlung_jn to "J", "N" or "-".
	/// </summary>
	public string Strahlung_jn {
		get { return Ditem.Strahlung_jn; }
		set { Ditem.Strahlung_jn = SetPropValue("Strahlung_jn", Ditem.Strahlung_jn, value, true); } }
	/// <summary>
	/// O2_bezug is a float? with no range check of its own.
	/// </summary>
	public float? O2_bezug {
		get { return Ditem.O2_bezug; }
		set { Ditem.O2_bezug = SetPropValue("O2_bezug", Ditem.O2_bezug, value, true); } }
	/// <summary>
	/// Russ1 to Russ3 share the Em_russzahl rule. After Convert.ToInt16, the value must lie between
	/// 0 and 10 inclusive.
	/// </summary>
	public short? Russ1 {
		get { return Ditem.Russ1; }
		set { Ditem.Russ1 = SetPropValue("Russ1", Ditem.Russ1, value, true); } }
	public short? Russ2 {
		get { return Ditem.Russ2; }
		set { Ditem.Russ2 = SetPropValue("Russ2", Ditem.Russ2, value, true); } }
	public short? Russ3 {
		get { return Ditem.Russ3; }
		set { Ditem.Russ3 = SetPropValue("Russ3", Ditem.Russ3, value, true); } }
	/// <summary>
	/// The constructor presets Einheit to 0. LoadProperty overwrites that with the column value,
	/// including null for a database null.
	/// </summary>
	public short? Einheit {
		get { return Ditem.Einheit; }
		set { Ditem.Einheit = SetPropValue("Einheit", Ditem.Einheit, value, true); } }
	/// <summary>
	/// Lastchangeid can be set like any other field. LoadProperty fills it from an int column when
	/// a row is read.
	/// </summary>
	public int? Lastchangeid {
		get { return Ditem.Lastchangeid; }
		set { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true); } }
	public string Stringfeld {
		get { return Ditem.Stringfeld; }
		set { Ditem.Stringfeld = SetPropValue("Stringfeld", Ditem.Stringfeld, value, true); } }
	/// <summary>
	/// Frist uses the same year-1940 lower bound as Datum in InternalCheckValue.
	/// </summary>
	public DateTime? Frist {
		get { return Ditem.Frist; }
		set { Ditem.Frist = SetPropValue("Frist", Ditem.Frist, value, true); } }
	/// <summary>
	/// The Tl_ group follows the Em_ measurement names, but every member is float? and none has a
	/// range check of its own.
	/// </summary>
	public float? Tl_abgastemp {
		get { return Ditem.Tl_abgastemp; }
		set { Ditem.Tl_abgastemp = SetPropValue("Tl_abgastemp", Ditem.Tl_abgastemp, value, true); } }
	public float? Tl_heizraumtemp {
		get { return Ditem.Tl_heizraumtemp; }
		set { Ditem.Tl_heizraumtemp = SetPropValue("Tl_heizraumtemp", Ditem.Tl_heizraumtemp, value, true); } }
	public float? Tl_co2 {
		get { return Ditem.Tl_co2; }
		set { Ditem.Tl_co2 = SetPropValue("Tl_co2", Ditem.Tl_co2, value, true); } }
	public float? Tl_o2 {
		get { return Ditem.Tl_o2; }
		set { Ditem.Tl_o2 = SetPropValue("Tl_o2", Ditem.Tl_o2, value, true); } }
	public float? Tl_druck {
		get { return Ditem.Tl_druck; }
		set { Ditem.Tl_druck = SetPropValue("Tl_druck", Ditem.Tl_druck, value, true); } }
	public float? Tl_co {
		get { return Ditem.Tl_co; }
		set { Ditem.Tl_co = SetPropValue("Tl_co", Ditem.Tl_co, value, true); } }
	public float? Tl_nox {
		get { return Ditem.Tl_nox; }
		set { Ditem.Tl_nox = SetPropValue("Tl_nox", Ditem.Tl_nox, value, true); } }
	public float? Tl_counverd {
		get { return Ditem.Tl_counverd; }
		set { Ditem.Tl_counverd = SetPropValue("Tl_counverd", Ditem.Tl_counverd, value, true); } }
	public float? Tl_nounverd {
		get { return Ditem.Tl_nounverd; }
		set { Ditem.Tl_nounverd = SetPropValue("Tl_nounverd", Ditem.Tl_nounverd, value, true); } }
	public float? Tl_verlust {
		get { return Ditem.Tl_verlust; }
		set { Ditem.Tl_verlust = SetPropValue("Tl_verlust", Ditem.Tl_verlust, value, true); } }
	public float? Tl_h2otemp {
		get { return Ditem.Tl_h2otemp; }
		set { Ditem.Tl_h2otemp = SetPropValue("Tl_h2otemp", Ditem.Tl_h2otemp, value, true); } }
	/// <summary>
	/// Sicherheitok and Verbindungsstkok are the last two fields that InternalCheckValue limits to
	/// "J", "N" or "-".
	/// </summary>
	public string Sicherheitok {
		get { return Ditem.Sicherheitok; }
		set { Ditem.Sicherheitok = SetPropValue("Sicherheitok", Ditem.Sicherheitok, value, true); } }
	public string Verbindungsstkok {
		get { return Ditem.Verbindungsstkok; }
		set { Ditem.Verbindungsstkok = SetPropValue("Verbindungsstkok", Ditem.Verbindungsstkok, value, true); } }
	/// <summary>
	/// Archivid is a short? read with GetInt16, while Pdfid below it is an int? read with GetInt32.
	/// </summary>
	public short? Archivid {
		get { return Ditem.Archivid; }
		set { Ditem.Archivid = SetPropValue("Archivid", Ditem.Archivid, value, true); } }
	public int? Pdfid {
		get { return Ditem.Pdfid; }
		set { Ditem.Pdfid = SetPropValue("Pdfid", Ditem.Pdfid, value, true); } }
	/// <summary>
	/// Fs_zug is read-only here because it has no setter. The only code in this class that writes
	/// it is the FS_ZUG case of LoadProperty.
	/// </summary>
	public float? Fs_zug {
		get { return Ditem.Fs_zug; } }
	/// <summary>
	/// B01 to B15 are string pass-throughs with no check of their own in InternalCheckValue.
	/// </summary>
	public string B01 {
		get { return Ditem.B01; }
		set { Ditem.B01 = SetPropValue("B01", Ditem.B01, value, true); } }
	public string B02 {
		get { return Ditem.B02; }
		set { Ditem.B02 = SetPropValue("B02", Ditem.B02, value, true); } }
	public string B03 {
		get { return Ditem.B03; }
		set { Ditem.B03 = SetPropValue("B03", Ditem.B03, value, true); } }
	public string B04 {
		get { return Ditem.B04; }
		set { Ditem.B04 = SetPropValue("B04", Ditem.B04, value, true); } }
	public string B05 {
		get { return Ditem.B05; }
		set { Ditem.B05 = SetPropValue("B05", Ditem.B05, value, true); } }
	public string B06 {
		get { return Ditem.B06; }
		set { Ditem.B06 = SetPropValue("B06", Ditem.B06, value, true); } }
	public string B07 {
		get { return Ditem.B07; }
		set { Ditem.B07 = SetPropValue("B07", Ditem.B07, value, true); } }
	public string B08 {
		get { return Ditem.B08; }
		set { Ditem.B08 = SetPropValue("B08", Ditem.B08, value, true); } }
	public string B09 {
		get { return Ditem.B09; }
		set { Ditem.B09 = SetPropValue("B09", Ditem.B09, value, true); } }
	public string B10 {
		get { return Ditem.B10; }
		set { Ditem.B10 = SetPropValue("B10", Ditem.B10, value, true); } }
	public string B11 {
		get { return Ditem.B11; }
		set { Ditem.B11 = SetPropValue("B11", Ditem.B11, value, true); } }
	public string B12 {
		get { return Ditem.B12; }
		set { Ditem.B12 = SetPropValue("B12", Ditem.B12, value, true); } }
	public string B13 {
		get { return Ditem.B13; }
		set { Ditem.B13 = SetPropValue("B13", Ditem.B13, value, true); } }
	public string B14 {
		get { return Ditem.B14; }
		set { Ditem.B14 = SetPropValue("B14", Ditem.B14, value, true); } }
	public string B15 {
		get { return Ditem.B15; }
		set { Ditem.B15 = SetPropValue("B15", Ditem.B15, value, true); } }
	/// <summary>
	/// Z01 to Z15 are float? pass-throughs loaded with GetFloat, with no range check of their own.
	/// </summary>
	public float? Z01 {
		get { return Ditem.Z01; }
		set { Ditem.Z01 = SetPropValue("Z01", Ditem.Z01, value, true); } }
	public float? Z02 {
		get { return Ditem.Z02; }
		set { Ditem.Z02 = SetPropValue("Z02", Ditem.Z02, value, true); } }
	public float? Z03 {
		get { return Ditem.Z03; }
		set { Ditem.Z03 = SetPropValue("Z03", Ditem.Z03, value, true); } }
	public float? Z04 {
		get { return Ditem.Z04; }
		set { Ditem.Z04 = SetPropValue("Z04", Ditem.Z04, value, true); } }
	public float? Z05 {
		get { return Ditem.Z05; }
		set { Ditem.Z05 = SetPropValue("Z05", Ditem.Z05, value, true); } }
	public float? Z06 {
		get { return Ditem.Z06; }
		set { Ditem.Z06 = SetPropValue("Z06", Ditem.Z06, value, true); } }
	public float? Z07 {
		get { return Ditem.Z07; }
		set { Ditem.Z07 = SetPropValue("Z07", Ditem.Z07, value, true); } }
	public float? Z08 {
		get { return Ditem.Z08; }
		set { Ditem.Z08 = SetPropValue("Z08", Ditem.Z08, value, true); } }
	public float? Z09 {
		get { return Ditem.Z09; }
		set { Ditem.Z09 = SetPropValue("Z09", Ditem.Z09, value, true); } }
	public float? Z10 {
		get { return Ditem.Z10; }
		set { Ditem.Z10 = SetPropValue("Z10", Ditem.Z10, value, true); } }
	public float? Z11 {
		get { return Ditem.Z11; }
		set { Ditem.Z11 = SetPropValue("Z11", Ditem.Z11, value, true); } }
	public float? Z12 {
		get { return Ditem.Z12; }
		set { Ditem.Z12 = SetPropValue("Z12", Ditem.Z12, value, true); } }
	public float? Z13 {
		get { return Ditem.Z13; }
		set { Ditem.Z13 = SetPropValue("Z13", Ditem.Z13, value, true); } }
	public float? Z14 {
		get { return Ditem.Z14; }
		set { Ditem.Z14 = SetPropValue("Z14", Ditem.Z14, value, true); } }
	public float? Z15 {
		get { return Ditem.Z15; }
		set { Ditem.Z15 = SetPropValue("Z15", Ditem.Z15, value, true); } }
	public string Frei10 {
		get { return Ditem.Frei10; }
		set { Ditem.Frei10 = SetPropValue("Frei10", Ditem.Frei10, value, true); } }
	public string Frei11 {
		get { return Ditem.Frei11; }
		set { Ditem.Frei11 = SetPropValue("Frei11", Ditem.Frei11, value, true); } }
	public string Frei12 {
		get { return Ditem.Frei12; }
		set { Ditem.Frei12 = SetPropValue("Frei12", Ditem.Frei12, value, true); } }
	public string Frei13 {
		get { return Ditem.Frei13; }
		set { Ditem.Frei13 = SetPropValue("Frei13", Ditem.Frei13, value, true); } }
	public string Frei14 {
		get { return Ditem.Frei14; }
		set { Ditem.Frei14 = SetPropValue("Frei14", Ditem.Frei14, value, true); } }
	public string Frei15 {
		get { return Ditem.Frei15; }
		set { Ditem.Frei15 = SetPropValue("Frei15", Ditem.Frei15, value, true); } }
	/// <summary>
	/// Hdbdatum shares the year-1940 lower bound with Datum and Frist. Hdbstatus and Hdberrmess
	/// below it are free text.
	/// </summary>
	public DateTime? Hdbdatum {
		get { return Ditem.Hdbdatum; }
		set { Ditem.Hdbdatum = SetPropValue("Hdbdatum", Ditem.Hdbdatum, value, true); } }
	public string Hdbstatus {
		get { return Ditem.Hdbstatus; }
		set { Ditem.Hdbstatus = SetPropValue("Hdbstatus", Ditem.Hdbstatus, value, true); } }
	public string Hdberrmess {
		get { return Ditem.Hdberrmess; }
		set { Ditem.Hdberrmess = SetPropValue("Hdberrmess", Ditem.Hdberrmess, value, true); } }
#endregion Properties 
		/// <summary>
		/// Copies one reader column into Ditem. CheckPrefix turns propName into the key that the
		/// cases are compared against, and all cases are written in upper case. A matched case
		/// writes the field directly, without SetPropValue, and returns true. A database null
		/// becomes a null field instead of reaching the typed getter, which would typically throw
		/// on DBNull. Any name with no case here goes to base.LoadProperty.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index) {
			switch (CheckPrefix(propName)) {
				// Every case has the same shape: IsDBNull first, then a typed read matching the
				// field's type. Casts such as (DateTime?)null or (float?)null give the conditional
				// expression a nullable type. String cases need no cast because null already
				// converts to string.
				case "OBJEKT" : Ditem.Objekt =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FEUERSTAETTE" : Ditem.Feuerstaette =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "DATUM" : Ditem.Datum =  reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index) ; return true ;
				case "PRUEFER" : Ditem.Pruefer =  reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index) ; return true ;
				case "BELASTUNG" : Ditem.Belastung =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "ART" : Ditem.Art =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "EM_ABGASTEMP" : Ditem.Em_abgastemp =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_HEIZRAUMTEMP" : Ditem.Em_heizraumtemp =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_CO2" : Ditem.Em_co2 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				// Em_russzahl and the other short? fields use GetInt16, so the reader column must
				// yield a 16-bit integer.
				case "EM_RUSSZAHL" : Ditem.Em_russzahl =  reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index) ; return true ;
				case "EM_STAUBGEHALT" : Ditem.Em_staubgehalt =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_O2" : Ditem.Em_o2 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "OELFREIHEIT" : Ditem.Oelfreiheit =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "NOTIZ" : Ditem.Notiz =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "EM_H2OTEMP" : Ditem.Em_h2otemp =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_DRUCK" : Ditem.Em_druck =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_CO" : Ditem.Em_co =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_NOX" : Ditem.Em_nox =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_COUNVERD" : Ditem.Em_counverd =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "EM_NOUNVERD" : Ditem.Em_nounverd =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "OK" : Ditem.Ok =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI1" : Ditem.Frei1 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI2" : Ditem.Frei2 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI3" : Ditem.Frei3 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI4" : Ditem.Frei4 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI5" : Ditem.Frei5 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI6" : Ditem.Frei6 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI7" : Ditem.Frei7 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI8" : Ditem.Frei8 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI9" : Ditem.Frei9 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "ANLASS" : Ditem.Anlass =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "KESSELDICHT" : Ditem.Kesseldicht =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "REGELUNG" : Ditem.Regelung =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "HEIZFLAECHE" : Ditem.Heizflaeche =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "ZUENDVORGANG" : Ditem.Zuendvorgang =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "RAUCHGASKLAPPE" : Ditem.Rauchgasklappe =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "EXPLKLAPPE" : Ditem.Explklappe =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "RUSSBELAG" : Ditem.Russbelag =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "STROEMUNG" : Ditem.Stroemung =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "SCHIKANE" : Ditem.Schikane =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "BELUEFTUNG" : Ditem.Belueftung =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "ENTLUEFTUNG" : Ditem.Entlueftung =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "ROST" : Ditem.Rost =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "BRENNSTOFFOK" : Ditem.Brennstoffok =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "LRG" : Ditem.Lrg =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "PROGRAMM" : Ditem.Programm =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "ZUSATZEINR" : Ditem.Zusatzeinr =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "MESSGERAET1" : Ditem.Messgeraet1 =  reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index) ; return true ;
				case "MESSGERAET2" : Ditem.Messgeraet2 =  reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index) ; return true ;
				case "MESSGERAET3" : Ditem.Messgeraet3 =  reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index) ; return true ;
				case "VERLUST" : Ditem.Verlust =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "VERLUSTMANUELL" : Ditem.Verlustmanuell =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "VERBRAUCH" : Ditem.Verbrauch =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "STRAHLUNG_JN" : Ditem.Strahlung_jn =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "O2_BEZUG" : Ditem.O2_bezug =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "RUSS1" : Ditem.Russ1 =  reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index) ; return true ;
				case "RUSS2" : Ditem.Russ2 =  reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index) ; return true ;
				case "RUSS3" : Ditem.Russ3 =  reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index) ; return true ;
				case "EINHEIT" : Ditem.Einheit =  reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index) ; return true ;
				case "LASTCHANGEID" : Ditem.Lastchangeid =  reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index) ; return true ;
				case "STRINGFELD" : Ditem.Stringfeld =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FRIST" : Ditem.Frist =  reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index) ; return true ;
				case "TL_ABGASTEMP" : Ditem.Tl_abgastemp =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_HEIZRAUMTEMP" : Ditem.Tl_heizraumtemp =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_CO2" : Ditem.Tl_co2 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_O2" : Ditem.Tl_o2 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_DRUCK" : Ditem.Tl_druck =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_CO" : Ditem.Tl_co =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_NOX" : Ditem.Tl_nox =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_COUNVERD" : Ditem.Tl_counverd =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_NOUNVERD" : Ditem.Tl_nounverd =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_VERLUST" : Ditem.Tl_verlust =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "TL_H2OTEMP" : Ditem.Tl_h2otemp =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "SICHERHEITOK" : Ditem.Sicherheitok =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "VERBINDUNGSSTKOK" : Ditem.Verbindungsstkok =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "ARCHIVID" : Ditem.Archivid =  reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index) ; return true ;
				case "PDFID" : Ditem.Pdfid =  reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index) ; return true ;
				// This case is the only place in the class that writes Fs_zug, since that property
				// has no setter.
				case "FS_ZUG" : Ditem.Fs_zug =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "B01" : Ditem.B01 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B02" : Ditem.B02 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B03" : Ditem.B03 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B04" : Ditem.B04 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B05" : Ditem.B05 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B06" : Ditem.B06 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B07" : Ditem.B07 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B08" : Ditem.B08 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B09" : Ditem.B09 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B10" : Ditem.B10 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B11" : Ditem.B11 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B12" : Ditem.B12 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B13" : Ditem.B13 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B14" : Ditem.B14 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "B15" : Ditem.B15 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "Z01" : Ditem.Z01 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z02" : Ditem.Z02 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z03" : Ditem.Z03 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z04" : Ditem.Z04 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z05" : Ditem.Z05 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z06" : Ditem.Z06 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z07" : Ditem.Z07 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z08" : Ditem.Z08 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z09" : Ditem.Z09 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z10" : Ditem.Z10 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z11" : Ditem.Z11 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z12" : Ditem.Z12 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z13" : Ditem.Z13 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z14" : Ditem.Z14 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "Z15" : Ditem.Z15 =  reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index) ; return true ;
				case "FREI10" : Ditem.Frei10 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI11" : Ditem.Frei11 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI12" : Ditem.Frei12 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI13" : Ditem.Frei13 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI14" : Ditem.Frei14 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "FREI15" : Ditem.Frei15 =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "HDBDATUM" : Ditem.Hdbdatum =  reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index) ; return true ;
				case "HDBSTATUS" : Ditem.Hdbstatus =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				case "HDBERRMESS" : Ditem.Hdberrmess =  reader.IsDBNull(index) ? null : reader.GetString(index) ; return true ;
				// Names not listed above go to the base class, and its result is returned
				// unchanged.
				default : return base.LoadProperty(reader, propName, index);
			}	} 
		/// <summary>
		/// Checks one value for the named field and returns false instead of throwing. A null value
		/// passes for every field before the name is looked at. The name is upper-cased, so "datum"
		/// and "Datum" reach the same case. Conversion errors, such as Convert.ToDateTime("abc")
		/// throwing FormatException, land in the catch and yield false. So does any exception from
		/// the base call.
		/// </summary>
		protected override bool InternalCheckValue(object value, string paramName) {
			try {
				// This early return matters for the conversions below. Without it,
				// Convert.ToDateTime(null) would give DateTime.MinValue with year 1, and a null
				// Datum would be rejected.
				if (value == null) return true;
				// ToUpper uses the current culture. A null paramName with a non-null value throws
				// NullReferenceException here, which the catch turns into false.
				switch (paramName.ToUpper()) {
					case "DATUM": 
						// Convert.ToDateTime accepts a DateTime or a parsable string. A year of
						// 1940 or later passes, so 1940-01-01 is valid and 1939-12-31 is not.
						if (Convert.ToDateTime(value).Year >= 1940) return true; else return false;
					case "BELASTUNG": 
						// The range is inclusive at both ends. So 0 and 100 pass, while -0.1 and
						// 100.1 fail. A non-numeric string fails through the catch.
						if (Convert.ToDouble(value) >= 0 && Convert.ToDouble(value) <= 100) return true; else return false;
					case "EM_RUSSZAHL": 
						// Convert.ToInt16 rounds a fractional input to a whole number before the
						// comparison. So 10.4 becomes 10 and passes, while 10.6 becomes 11 and
						// fails. The string "7" converts to 7 and passes.
						if (Convert.ToInt16(value) >= 0 && Convert.ToInt16(value) <= 10) return true; else return false;
					case "OELFREIHEIT": 
						// object.Equals compares both type and content, so only the exact strings
						// "J", "N" and "-" pass. Lower-case "j", " J" with a leading space, or the
						// char 'J' all return false.
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "OK": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "KESSELDICHT": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "REGELUNG": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "HEIZFLAECHE": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "ZUENDVORGANG": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "RAUCHGASKLAPPE": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "EXPLKLAPPE": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					// The same three-code rule repeats unchanged for every flag field down to
					// STRAHLUNG_JN. A new flag field needs its own case with the same three
					// comparisons.
					case "STROEMUNG": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "SCHIKANE": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "BELUEFTUNG": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "ENTLUEFTUNG": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "ROST": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "BRENNSTOFFOK": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "LRG": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "PROGRAMM": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "ZUSATZEINR": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "VERLUSTMANUELL": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "STRAHLUNG_JN": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					// RUSS1 to RUSS3 reuse the EM_RUSSZAHL rule of 0 to 10, including its rounding
					// and its overflow-to-false behaviour.
					case "RUSS1": 
						if (Convert.ToInt16(value) >= 0 && Convert.ToInt16(value) <= 10) return true; else return false;
					case "RUSS2": 
						if (Convert.ToInt16(value) >= 0 && Convert.ToInt16(value) <= 10) return true; else return false;
					case "RUSS3": 
						if (Convert.ToInt16(value) >= 0 && Convert.ToInt16(value) <= 10) return true; else return false;
					case "FRIST": 
						// FRIST, and HDBDATUM further down, apply the same year-1940 floor as
						// DATUM.
						if (Convert.ToDateTime(value).Year >= 1940) return true; else return false;
					case "SICHERHEITOK": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "VERBINDUNGSSTKOK": 
						if (object.Equals(value, "J")) return true;
						if (object.Equals(value, "N")) return true;
						if (object.Equals(value, "-")) return true;
						return false;
					case "HDBDATUM": 
						if (Convert.ToDateTime(value).Year >= 1940) return true; else return false;
					// Any field not named above, including numeric ones such as Em_co2 or Z01, is
					// checked only by the base implementation, and its answer is returned as is.
					default: return base.InternalCheckValue(value, paramName);
				}
			} catch (Exception) { return false; }
		}
		
	}
}
