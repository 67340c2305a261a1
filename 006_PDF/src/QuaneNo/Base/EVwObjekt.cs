/*
 * Wraps one row of object data in a RecordId entity whose values all live in a single DiVwObjekt
 * data item, created on first use through CreateDataItem and kept in ditem. Every value property
 * reads straight from that item and writes through SetPropValue, passing its own name, the old
 * value and the new value, then stores whatever SetPropValue returns. LoadProperty is the bulk
 * path from an IDataReader: it maps a column name, after CheckPrefix, to one field and writes the
 * item directly. In that path database nulls become null or false, and the string "J" becomes
 * true. Names it does not know are handed to the base class. GetData and the Id hooks give the
 * base class the same item, so reads and writes from any side meet in one object.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// Entity for the view VW_OBJEKT: one object with its customer and billing data.
	/// </summary>
	public class EVwObjekt : RecordId
	{
		/// <summary>
		/// Stays null until Ditem is first read; from then on every property, the Id hooks, GetData
		/// and LoadProperty share this one instance for the life of the entity.
		/// </summary>
		private DiVwObjekt ditem;
		/// <summary>
		/// The ?? assignment runs CreateDataItem only while ditem is null, so the item is built at
		/// most once per entity in single-threaded use. The as cast yields null if CreateDataItem
		/// returns some other DiBase type; ditem would then stay null and each later access would
		/// call CreateDataItem again. With the override below, it always gets a DiVwObjekt.
		/// </summary>
		public DiVwObjekt Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiVwObjekt); } }

		/// <summary>
		/// Factory hook used by Ditem. It builds a fresh, empty DiVwObjekt on every call, so
		/// calling it directly does not reset or replace the cached item.
		/// </summary>
		protected override DiBase CreateDataItem()
		{
			return new DiVwObjekt();
		}

		/// <summary>
		/// Returns the cached item typed as T, creating it first if needed. The as cast returns
		/// null instead of throwing when T is not DiVwObjekt or one of its base types or
		/// interfaces. For example, GetData&lt;DiVwObjekt&gt;() and GetData&lt;DiBase&gt;() both
		/// return the same object, while an unrelated class yields null.
		/// </summary>
		public override T GetData<T>()
		{
			return Ditem as T;
		}

		/// <summary>
		/// The base class reads the record key through this hook. The key lives in Ditem.Id, not in
		/// a field of the entity, so any code that writes Ditem.Id directly changes the entity's Id
		/// as well.
		/// </summary>
		protected override int? IdGetter()
		{
			return Ditem.Id;
		}

		/// <summary>
		/// Writes the key straight into the data item without calling SetPropValue, unlike every
		/// value property below.
		/// </summary>
		protected override void IdSetter(int? value)
		{
			Ditem.Id = value;
		}

		/// <summary>
		/// Each property from here on follows one pattern. The getter reads the matching Ditem
		/// field. The setter hands SetPropValue the property's name as a string, the current item
		/// value and the incoming value, and the item keeps SetPropValue's return value rather than
		/// value itself. Each literal equals its own property's name, so a rename has to update
		/// both.
		/// </summary>
		public string Nummer
		{
			get { return Ditem.Nummer; }
			set { Ditem.Nummer = SetPropValue("Nummer", Ditem.Nummer, value); }
		}

		public string Objekt
		{
			get { return Ditem.Objekt; }
			set { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value); }
		}

		/// <summary>
		/// Nullable integers such as this one keep null for a missing value; LoadProperty sets null
		/// whenever the column is a database null.
		/// </summary>
		public int? Bewohner
		{
			get { return Ditem.Bewohner; }
			set { Ditem.Bewohner = SetPropValue("Bewohner", Ditem.Bewohner, value); }
		}

		public string Kunde
		{
			get { return Ditem.Kunde; }
			set { Ditem.Kunde = SetPropValue("Kunde", Ditem.Kunde, value); }
		}

		/// <summary>
		/// Short-typed fields like this one are read with GetInt16 in LoadProperty, so the column
		/// behind them has to hold a 16-bit integer.
		/// </summary>
		public short? Preisklasse
		{
			get { return Ditem.Preisklasse; }
			set { Ditem.Preisklasse = SetPropValue("Preisklasse", Ditem.Preisklasse, value); }
		}

		/// <summary>
		/// DateTime? fields keep null for a missing date, so callers must check HasValue rather
		/// than compare against DateTime.MinValue.
		/// </summary>
		public DateTime? Bearbeitung
		{
			get { return Ditem.Bearbeitung; }
			set { Ditem.Bearbeitung = SetPropValue("Bearbeitung", Ditem.Bearbeitung, value); }
		}

		/// <summary>
		/// This is the first of the bool flags. These hold plain bool, not bool?, so after
		/// LoadProperty a database null and any stored value other than "J" both show up here as
		/// false and cannot be told apart.
		/// </summary>
		public bool Aliquot
		{
			get { return Ditem.Aliquot; }
			set { Ditem.Aliquot = SetPropValue("Aliquot", Ditem.Aliquot, value); }
		}

		public short? Firma
		{
			get { return Ditem.Firma; }
			set { Ditem.Firma = SetPropValue("Firma", Ditem.Firma, value); }
		}

		public short? Modus
		{
			get { return Ditem.Modus; }
			set { Ditem.Modus = SetPropValue("Modus", Ditem.Modus, value); }
		}

		public string Kehrbuch
		{
			get { return Ditem.Kehrbuch; }
			set { Ditem.Kehrbuch = SetPropValue("Kehrbuch", Ditem.Kehrbuch, value); }
		}

		/// <summary>
		/// Float-typed values (Wegzeit, Objgeb, Z01 to Z15) are loaded with GetFloat.
		/// </summary>
		public float? Wegzeit
		{
			get { return Ditem.Wegzeit; }
			set { Ditem.Wegzeit = SetPropValue("Wegzeit", Ditem.Wegzeit, value); }
		}

		/// <summary>
		/// This is the only double-precision value in the entity; LoadProperty reads it with
		/// GetDouble, not GetFloat.
		/// </summary>
		public double? Pauschalbetrag
		{
			get { return Ditem.Pauschalbetrag; }
			set { Ditem.Pauschalbetrag = SetPropValue("Pauschalbetrag", Ditem.Pauschalbetrag, value); }
		}

		/// <summary>
		/// Another J-flag: true only when the loaded column held exactly "J".
		/// </summary>
		public bool Abrechnen
		{
			get { return Ditem.Abrechnen; }
			set { Ditem.Abrechnen = SetPropValue("Abrechnen", Ditem.Abrechnen, value); }
		}

		public string Suchcode
		{
			get { return Ditem.Suchcode; }
			set { Ditem.Suchcode = SetPropValue("Suchcode", Ditem.Suchcode, value); }
		}

		public string Freitext
		{
			get { return Ditem.Freitext; }
			set { Ditem.Freitext = SetPropValue("Freitext", Ditem.Freitext, value); }
		}

		public int? Baujahr
		{
			get { return Ditem.Baujahr; }
			set { Ditem.Baujahr = SetPropValue("Baujahr", Ditem.Baujahr, value); }
		}

		public short? Geohoehe
		{
			get { return Ditem.Geohoehe; }
			set { Ditem.Geohoehe = SetPropValue("Geohoehe", Ditem.Geohoehe, value); }
		}

		public string Objekttyp
		{
			get { return Ditem.Objekttyp; }
			set { Ditem.Objekttyp = SetPropValue("Objekttyp", Ditem.Objekttyp, value); }
		}

		public int? Besitzer
		{
			get { return Ditem.Besitzer; }
			set { Ditem.Besitzer = SetPropValue("Besitzer", Ditem.Besitzer, value); }
		}

		/// <summary>
		/// Float value loaded with GetFloat; a null column leaves it null.
		/// </summary>
		public float? Objgeb
		{
			get { return Ditem.Objgeb; }
			set { Ditem.Objgeb = SetPropValue("Objgeb", Ditem.Objgeb, value); }
		}

		/// <summary>
		/// J-flag like Aliquot; false covers both a null column and any value other than "J".
		/// </summary>
		public bool Kehrkarte
		{
			get { return Ditem.Kehrkarte; }
			set { Ditem.Kehrkarte = SetPropValue("Kehrkarte", Ditem.Kehrkarte, value); }
		}

		public string Text
		{
			get { return Ditem.Text; }
			set { Ditem.Text = SetPropValue("Text", Ditem.Text, value); }
		}

		public DateTime? Aufnahme
		{
			get { return Ditem.Aufnahme; }
			set { Ditem.Aufnahme = SetPropValue("Aufnahme", Ditem.Aufnahme, value); }
		}

		public bool Jahresabschluss
		{
			get { return Ditem.Jahresabschluss; }
			set { Ditem.Jahresabschluss = SetPropValue("Jahresabschluss", Ditem.Jahresabschluss, value); }
		}

		public bool Quittierung
		{
			get { return Ditem.Quittierung; }
			set { Ditem.Quittierung = SetPropValue("Quittierung", Ditem.Quittierung, value); }
		}

		public int? Gemeindenr
		{
			get { return Ditem.Gemeindenr; }
			set { Ditem.Gemeindenr = SetPropValue("Gemeindenr", Ditem.Gemeindenr, value); }
		}

		public bool Drucktermine
		{
			get { return Ditem.Drucktermine; }
			set { Ditem.Drucktermine = SetPropValue("Drucktermine", Ditem.Drucktermine, value); }
		}

		public DateTime? Feuerbeschau
		{
			get { return Ditem.Feuerbeschau; }
			set { Ditem.Feuerbeschau = SetPropValue("Feuerbeschau", Ditem.Feuerbeschau, value); }
		}

		public DateTime? Messung
		{
			get { return Ditem.Messung; }
			set { Ditem.Messung = SetPropValue("Messung", Ditem.Messung, value); }
		}

		public string Vereinbarung
		{
			get { return Ditem.Vereinbarung; }
			set { Ditem.Vereinbarung = SetPropValue("Vereinbarung", Ditem.Vereinbarung, value); }
		}

		public bool Druckkehrtermine
		{
			get { return Ditem.Druckkehrtermine; }
			set { Ditem.Druckkehrtermine = SetPropValue("Druckkehrtermine", Ditem.Druckkehrtermine, value); }
		}

		/// <summary>
		/// Short value read with GetInt16 from the column labelled HK.
		/// </summary>
		public short? Hk
		{
			get { return Ditem.Hk; }
			set { Ditem.Hk = SetPropValue("Hk", Ditem.Hk, value); }
		}

		public bool Aktiviert
		{
			get { return Ditem.Aktiviert; }
			set { Ditem.Aktiviert = SetPropValue("Aktiviert", Ditem.Aktiviert, value); }
		}

		public short? Jahr
		{
			get { return Ditem.Jahr; }
			set { Ditem.Jahr = SetPropValue("Jahr", Ditem.Jahr, value); }
		}

		public string Sammelnr
		{
			get { return Ditem.Sammelnr; }
			set { Ditem.Sammelnr = SetPropValue("Sammelnr", Ditem.Sammelnr, value); }
		}

		public bool Kehrkunde
		{
			get { return Ditem.Kehrkunde; }
			set { Ditem.Kehrkunde = SetPropValue("Kehrkunde", Ditem.Kehrkunde, value); }
		}

		/// <summary>
		/// Vonzeit and Biszeit are separate short? values; nothing here checks one against the
		/// other, so any pair of numbers, including nulls, is accepted.
		/// </summary>
		public short? Vonzeit
		{
			get { return Ditem.Vonzeit; }
			set { Ditem.Vonzeit = SetPropValue("Vonzeit", Ditem.Vonzeit, value); }
		}

		public short? Biszeit
		{
			get { return Ditem.Biszeit; }
			set { Ditem.Biszeit = SetPropValue("Biszeit", Ditem.Biszeit, value); }
		}

		public string Outlookid
		{
			get { return Ditem.Outlookid; }
			set { Ditem.Outlookid = SetPropValue("Outlookid", Ditem.Outlookid, value); }
		}

		public string Objektart
		{
			get { return Ditem.Objektart; }
			set { Ditem.Objektart = SetPropValue("Objektart", Ditem.Objektart, value); }
		}

		public bool Peradresse
		{
			get { return Ditem.Peradresse; }
			set { Ditem.Peradresse = SetPropValue("Peradresse", Ditem.Peradresse, value); }
		}

		public string Internebezeichnung
		{
			get { return Ditem.Internebezeichnung; }
			set { Ditem.Internebezeichnung = SetPropValue("Internebezeichnung", Ditem.Internebezeichnung, value); }
		}

		public bool Ktmail
		{
			get { return Ditem.Ktmail; }
			set { Ditem.Ktmail = SetPropValue("Ktmail", Ditem.Ktmail, value); }
		}

		/// <summary>
		/// Plain nullable int. It passes through SetPropValue like every other value here and gets
		/// no special handling in this class.
		/// </summary>
		public int? Lastchangeid
		{
			get { return Ditem.Lastchangeid; }
			set { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value); }
		}

		public string Stringfeld
		{
			get { return Ditem.Stringfeld; }
			set { Ditem.Stringfeld = SetPropValue("Stringfeld", Ditem.Stringfeld, value); }
		}

		public DateTime? Letztekehrung
		{
			get { return Ditem.Letztekehrung; }
			set { Ditem.Letztekehrung = SetPropValue("Letztekehrung", Ditem.Letztekehrung, value); }
		}

		public int? Statusid
		{
			get { return Ditem.Statusid; }
			set { Ditem.Statusid = SetPropValue("Statusid", Ditem.Statusid, value); }
		}

		/// <summary>
		/// Route, Route2 and Route3 form a numbered trio, as do Mitarbeiter to Mitarbeiter3 and
		/// Gwz1 to Gwz3. Each member is its own column and property, and nothing here links them,
		/// so setting one leaves the others unchanged.
		/// </summary>
		public int? Route
		{
			get { return Ditem.Route; }
			set { Ditem.Route = SetPropValue("Route", Ditem.Route, value); }
		}

		public int? Route2
		{
			get { return Ditem.Route2; }
			set { Ditem.Route2 = SetPropValue("Route2", Ditem.Route2, value); }
		}

		public int? Route3
		{
			get { return Ditem.Route3; }
			set { Ditem.Route3 = SetPropValue("Route3", Ditem.Route3, value); }
		}

		public string Mitarbeiter
		{
			get { return Ditem.Mitarbeiter; }
			set { Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value); }
		}

		public string Mitarbeiter2
		{
			get { return Ditem.Mitarbeiter2; }
			set { Ditem.Mitarbeiter2 = SetPropValue("Mitarbeiter2", Ditem.Mitarbeiter2, value); }
		}

		public string Mitarbeiter3
		{
			get { return Ditem.Mitarbeiter3; }
			set { Ditem.Mitarbeiter3 = SetPropValue("Mitarbeiter3", Ditem.Mitarbeiter3, value); }
		}

		public int? Kennfarbe
		{
			get { return Ditem.Kennfarbe; }
			set { Ditem.Kennfarbe = SetPropValue("Kennfarbe", Ditem.Kennfarbe, value); }
		}

		public short? Fbjahr
		{
			get { return Ditem.Fbjahr; }
			set { Ditem.Fbjahr = SetPropValue("Fbjahr", Ditem.Fbjahr, value); }
		}

		public string Fbart
		{
			get { return Ditem.Fbart; }
			set { Ditem.Fbart = SetPropValue("Fbart", Ditem.Fbart, value); }
		}

		public short? Fbintervall
		{
			get { return Ditem.Fbintervall; }
			set { Ditem.Fbintervall = SetPropValue("Fbintervall", Ditem.Fbintervall, value); }
		}

		public int? Gwz1
		{
			get { return Ditem.Gwz1; }
			set { Ditem.Gwz1 = SetPropValue("Gwz1", Ditem.Gwz1, value); }
		}

		public int? Gwz2
		{
			get { return Ditem.Gwz2; }
			set { Ditem.Gwz2 = SetPropValue("Gwz2", Ditem.Gwz2, value); }
		}

		public int? Gwz3
		{
			get { return Ditem.Gwz3; }
			set { Ditem.Gwz3 = SetPropValue("Gwz3", Ditem.Gwz3, value); }
		}

		public string Kehrbuchtext
		{
			get { return Ditem.Kehrbuchtext; }
			set { Ditem.Kehrbuchtext = SetPropValue("Kehrbuchtext", Ditem.Kehrbuchtext, value); }
		}

		public string Arbeitsstatus
		{
			get { return Ditem.Arbeitsstatus; }
			set { Ditem.Arbeitsstatus = SetPropValue("Arbeitsstatus", Ditem.Arbeitsstatus, value); }
		}

		public string Terminstatus
		{
			get { return Ditem.Terminstatus; }
			set { Ditem.Terminstatus = SetPropValue("Terminstatus", Ditem.Terminstatus, value); }
		}

		public short? Terminfixierung
		{
			get { return Ditem.Terminfixierung; }
			set { Ditem.Terminfixierung = SetPropValue("Terminfixierung", Ditem.Terminfixierung, value); }
		}

		public short? Kontrollekehrung
		{
			get { return Ditem.Kontrollekehrung; }
			set { Ditem.Kontrollekehrung = SetPropValue("Kontrollekehrung", Ditem.Kontrollekehrung, value); }
		}

		public string Selektion
		{
			get { return Ditem.Selektion; }
			set { Ditem.Selektion = SetPropValue("Selektion", Ditem.Selektion, value); }
		}

		/// <summary>
		/// Letztertermin1 to Letztertermin7 are seven independent DateTime? slots, each with its
		/// own property and its own case in LoadProperty. No ordering between them is enforced.
		/// </summary>
		public DateTime? Letztertermin1
		{
			get { return Ditem.Letztertermin1; }
			set { Ditem.Letztertermin1 = SetPropValue("Letztertermin1", Ditem.Letztertermin1, value); }
		}

		public DateTime? Letztertermin2
		{
			get { return Ditem.Letztertermin2; }
			set { Ditem.Letztertermin2 = SetPropValue("Letztertermin2", Ditem.Letztertermin2, value); }
		}

		public DateTime? Letztertermin3
		{
			get { return Ditem.Letztertermin3; }
			set { Ditem.Letztertermin3 = SetPropValue("Letztertermin3", Ditem.Letztertermin3, value); }
		}

		public DateTime? Letztertermin4
		{
			get { return Ditem.Letztertermin4; }
			set { Ditem.Letztertermin4 = SetPropValue("Letztertermin4", Ditem.Letztertermin4, value); }
		}

		public DateTime? Letztertermin5
		{
			get { return Ditem.Letztertermin5; }
			set { Ditem.Letztertermin5 = SetPropValue("Letztertermin5", Ditem.Letztertermin5, value); }
		}

		public DateTime? Letztertermin6
		{
			get { return Ditem.Letztertermin6; }
			set { Ditem.Letztertermin6 = SetPropValue("Letztertermin6", Ditem.Letztertermin6, value); }
		}

		public DateTime? Letztertermin7
		{
			get { return Ditem.Letztertermin7; }
			set { Ditem.Letztertermin7 = SetPropValue("Letztertermin7", Ditem.Letztertermin7, value); }
		}

		/// <summary>
		/// The underscore in Oj_id is kept in both the literal passed to SetPropValue and the
		/// LoadProperty label OJ_ID.
		/// </summary>
		public int? Oj_id
		{
			get { return Ditem.Oj_id; }
			set { Ditem.Oj_id = SetPropValue("Oj_id", Ditem.Oj_id, value); }
		}

		/// <summary>
		/// B01 to B15, Z01 to Z15 and Frei1 to Frei15 are three runs of fifteen numbered slots:
		/// strings, floats and strings. Each slot needs both a property here and a case in
		/// LoadProperty, so adding or removing a slot means changing both places.
		/// </summary>
		public string B01
		{
			get { return Ditem.B01; }
			set { Ditem.B01 = SetPropValue("B01", Ditem.B01, value); }
		}

		public string B02
		{
			get { return Ditem.B02; }
			set { Ditem.B02 = SetPropValue("B02", Ditem.B02, value); }
		}

		public string B03
		{
			get { return Ditem.B03; }
			set { Ditem.B03 = SetPropValue("B03", Ditem.B03, value); }
		}

		public string B04
		{
			get { return Ditem.B04; }
			set { Ditem.B04 = SetPropValue("B04", Ditem.B04, value); }
		}

		public string B05
		{
			get { return Ditem.B05; }
			set { Ditem.B05 = SetPropValue("B05", Ditem.B05, value); }
		}

		public string B06
		{
			get { return Ditem.B06; }
			set { Ditem.B06 = SetPropValue("B06", Ditem.B06, value); }
		}

		public string B07
		{
			get { return Ditem.B07; }
			set { Ditem.B07 = SetPropValue("B07", Ditem.B07, value); }
		}

		public string B08
		{
			get { return Ditem.B08; }
			set { Ditem.B08 = SetPropValue("B08", Ditem.B08, value); }
		}

		public string B09
		{
			get { return Ditem.B09; }
			set { Ditem.B09 = SetPropValue("B09", Ditem.B09, value); }
		}

		public string B10
		{
			get { return Ditem.B10; }
			set { Ditem.B10 = SetPropValue("B10", Ditem.B10, value); }
		}

		public string B11
		{
			get { return Ditem.B11; }
			set { Ditem.B11 = SetPropValue("B11", Ditem.B11, value); }
		}

		public string B12
		{
			get { return Ditem.B12; }
			set { Ditem.B12 = SetPropValue("B12", Ditem.B12, value); }
		}

		public string B13
		{
			get { return Ditem.B13; }
			set { Ditem.B13 = SetPropValue("B13", Ditem.B13, value); }
		}

		public string B14
		{
			get { return Ditem.B14; }
			set { Ditem.B14 = SetPropValue("B14", Ditem.B14, value); }
		}

		public string B15
		{
			get { return Ditem.B15; }
			set { Ditem.B15 = SetPropValue("B15", Ditem.B15, value); }
		}

		/// <summary>
		/// First of the fifteen float slots; each is nullable and loaded with GetFloat.
		/// </summary>
		public float? Z01
		{
			get { return Ditem.Z01; }
			set { Ditem.Z01 = SetPropValue("Z01", Ditem.Z01, value); }
		}

		public float? Z02
		{
			get { return Ditem.Z02; }
			set { Ditem.Z02 = SetPropValue("Z02", Ditem.Z02, value); }
		}

		public float? Z03
		{
			get { return Ditem.Z03; }
			set { Ditem.Z03 = SetPropValue("Z03", Ditem.Z03, value); }
		}

		public float? Z04
		{
			get { return Ditem.Z04; }
			set { Ditem.Z04 = SetPropValue("Z04", Ditem.Z04, value); }
		}

		public float? Z05
		{
			get { return Ditem.Z05; }
			set { Ditem.Z05 = SetPropValue("Z05", Ditem.Z05, value); }
		}

		public float? Z06
		{
			get { return Ditem.Z06; }
			set { Ditem.Z06 = SetPropValue("Z06", Ditem.Z06, value); }
		}

		public float? Z07
		{
			get { return Ditem.Z07; }
			set { Ditem.Z07 = SetPropValue("Z07", Ditem.Z07, value); }
		}

		public float? Z08
		{
			get { return Ditem.Z08; }
			set { Ditem.Z08 = SetPropValue("Z08", Ditem.Z08, value); }
		}

		public float? Z09
		{
			get { return Ditem.Z09; }
			set { Ditem.Z09 = SetPropValue("Z09", Ditem.Z09, value); }
		}

		public float? Z10
		{
			get { return Ditem.Z10; }
			set { Ditem.Z10 = SetPropValue("Z10", Ditem.Z10, value); }
		}

		public float? Z11
		{
			get { return Ditem.Z11; }
			set { Ditem.Z11 = SetPropValue("Z11", Ditem.Z11, value); }
		}

		public float? Z12
		{
			get { return Ditem.Z12; }
			set { Ditem.Z12 = SetPropValue("Z12", Ditem.Z12, value); }
		}

		public float? Z13
		{
			get { return Ditem.Z13; }
			set { Ditem.Z13 = SetPropValue("Z13", Ditem.Z13, value); }
		}

		public float? Z14
		{
			get { return Ditem.Z14; }
			set { Ditem.Z14 = SetPropValue("Z14", Ditem.Z14, value); }
		}

		public float? Z15
		{
			get { return Ditem.Z15; }
			set { Ditem.Z15 = SetPropValue("Z15", Ditem.Z15, value); }
		}

		/// <summary>
		/// First of the fifteen free string slots; each loads null from a database null and
		/// otherwise the stored string as is.
		/// </summary>
		public string Frei1
		{
			get { return Ditem.Frei1; }
			set { Ditem.Frei1 = SetPropValue("Frei1", Ditem.Frei1, value); }
		}

		public string Frei2
		{
			get { return Ditem.Frei2; }
			set { Ditem.Frei2 = SetPropValue("Frei2", Ditem.Frei2, value); }
		}

		public string Frei3
		{
			get { return Ditem.Frei3; }
			set { Ditem.Frei3 = SetPropValue("Frei3", Ditem.Frei3, value); }
		}

		public string Frei4
		{
			get { return Ditem.Frei4; }
			set { Ditem.Frei4 = SetPropValue("Frei4", Ditem.Frei4, value); }
		}

		public string Frei5
		{
			get { return Ditem.Frei5; }
			set { Ditem.Frei5 = SetPropValue("Frei5", Ditem.Frei5, value); }
		}

		public string Frei6
		{
			get { return Ditem.Frei6; }
			set { Ditem.Frei6 = SetPropValue("Frei6", Ditem.Frei6, value); }
		}

		public string Frei7
		{
			get { return Ditem.Frei7; }
			set { Ditem.Frei7 = SetPropValue("Frei7", Ditem.Frei7, value); }
		}

		public string Frei8
		{
			get { return Ditem.Frei8; }
			set { Ditem.Frei8 = SetPropValue("Frei8", Ditem.Frei8, value); }
		}

		public string Frei9
		{
			get { return Ditem.Frei9; }
			set { Ditem.Frei9 = SetPropValue("Frei9", Ditem.Frei9, value); }
		}

		public string Frei10
		{
			get { return Ditem.Frei10; }
			set { Ditem.Frei10 = SetPropValue("Frei10", Ditem.Frei10, value); }
		}

		public string Frei11
		{
			get { return Ditem.Frei11; }
			set { Ditem.Frei11 = SetPropValue("Frei11", Ditem.Frei11, value); }
		}

		public string Frei12
		{
			get { return Ditem.Frei12; }
			set { Ditem.Frei12 = SetPropValue("Frei12", Ditem.Frei12, value); }
		}

		public string Frei13
		{
			get { return Ditem.Frei13; }
			set { Ditem.Frei13 = SetPropValue("Frei13", Ditem.Frei13, value); }
		}

		public string Frei14
		{
			get { return Ditem.Frei14; }
			set { Ditem.Frei14 = SetPropValue("Frei14", Ditem.Frei14, value); }
		}

		public string Frei15
		{
			get { return Ditem.Frei15; }
			set { Ditem.Frei15 = SetPropValue("Frei15", Ditem.Frei15, value); }
		}

		/// <summary>
		/// String value; an empty string and null are kept distinct because LoadProperty only maps
		/// a database null to null.
		/// </summary>
		public string Subdir
		{
			get { return Ditem.Subdir; }
			set { Ditem.Subdir = SetPropValue("Subdir", Ditem.Subdir, value); }
		}

		/// <summary>
		/// Held as a string and loaded with GetString, not treated as a J-flag, even though its
		/// name reads like a yes/no value.
		/// </summary>
		public string Subdircreated
		{
			get { return Ditem.Subdircreated; }
			set { Ditem.Subdircreated = SetPropValue("Subdircreated", Ditem.Subdircreated, value); }
		}

		/// <summary>
		/// Last of the J-flags; the same "J"-only rule applies.
		/// </summary>
		public bool Kehrplanankunde
		{
			get { return Ditem.Kehrplanankunde; }
			set { Ditem.Kehrplanankunde = SetPropValue("Kehrplanankunde", Ditem.Kehrplanankunde, value); }
		}

		public string Terminanmerkung
		{
			get { return Ditem.Terminanmerkung; }
			set { Ditem.Terminanmerkung = SetPropValue("Terminanmerkung", Ditem.Terminanmerkung, value); }
		}

		public string Kehrplantext
		{
			get { return Ditem.Kehrplantext; }
			set { Ditem.Kehrplantext = SetPropValue("Kehrplantext", Ditem.Kehrplantext, value); }
		}

		/// <summary>
		/// Short value read with GetInt16; no range is enforced here, so any 16-bit number or null
		/// is accepted.
		/// </summary>
		public short? Wunschtag
		{
			get { return Ditem.Wunschtag; }
			set { Ditem.Wunschtag = SetPropValue("Wunschtag", Ditem.Wunschtag, value); }
		}

		/// <summary>
		/// Last value property; it follows the same SetPropValue pattern as the rest.
		/// </summary>
		public string Mitarbeiternotiz
		{
			get { return Ditem.Mitarbeiternotiz; }
			set { Ditem.Mitarbeiternotiz = SetPropValue("Mitarbeiternotiz", Ditem.Mitarbeiternotiz, value); }
		}

		/// <summary>
		/// Fills the data item straight from a row, bypassing SetPropValue. Names not matched here
		/// are left to the base class.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			// The inherited CheckPrefix turns propName into the key compared below. A C# string
			// switch compares ordinally and case-sensitively, so the key must come back in the
			// same upper case as the labels. For example, "NUMMER" matches, but "Nummer" falls
			// through to default.
			switch (CheckPrefix(propName))
			{
				// Each case reads only the column at index, writes one field of Ditem, and returns
				// true to show the name was handled.
				case "NUMMER":
					// String pattern: IsDBNull is checked first so GetString is only called on a
					// column that has a value. A null column becomes a null string, while an empty
					// string is stored as empty.
					Ditem.Nummer = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "OBJEKT":
					Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "BEWOHNER":
					// Integer pattern: the (int?) cast gives both branches of the conditional one
					// nullable type, so null and GetInt32's int can share it. The column has to
					// hold a 32-bit integer.
					Ditem.Bewohner = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "KUNDE":
					Ditem.Kunde = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "PREISKLASSE":
					// Every short? field uses GetInt16. A column of a wider integer type may not
					// be readable by it, depending on the data provider.
					Ditem.Preisklasse = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "BEARBEITUNG":
					// The DateTime? cast serves the same purpose as the int? cast above: it lets
					// null and GetDateTime's value form one expression.
					Ditem.Bearbeitung = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "ALIQUOT":
					// Flag pattern: && short-circuits, so a null column gives false without
					// calling GetString; otherwise only the exact string "J" gives true. For
					// example, "J" gives true, while "N", "j" and "J " (with a trailing blank, as
					// a padded CHAR column might return) all give false, because Equals compares
					// ordinally and does not trim.
					Ditem.Aliquot = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "FIRMA":
					Ditem.Firma = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "MODUS":
					Ditem.Modus = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "KEHRBUCH":
					Ditem.Kehrbuch = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "WEGZEIT":
					// Float pattern: GetFloat reads a single-precision value, and the float? cast
					// lets null share the expression.
					Ditem.Wegzeit = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "PAUSCHALBETRAG":
					// The only GetDouble in this switch, matching the double? type of
					// Pauschalbetrag.
					Ditem.Pauschalbetrag = reader.IsDBNull(index) ? null : (double?)reader.GetDouble(index);
					return true;
				case "ABRECHNEN":
					// Same J-flag rule as ALIQUOT.
					Ditem.Abrechnen = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "SUCHCODE":
					Ditem.Suchcode = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREITEXT":
					Ditem.Freitext = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "BAUJAHR":
					Ditem.Baujahr = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "GEOHOEHE":
					Ditem.Geohoehe = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "OBJEKTTYP":
					Ditem.Objekttyp = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "BESITZER":
					Ditem.Besitzer = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "OBJGEB":
					Ditem.Objgeb = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "KEHRKARTE":
					Ditem.Kehrkarte = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				// Whole-string matching means TEXT here is separate from KEHRBUCHTEXT,
				// KEHRPLANTEXT and FREITEXT; each of those has its own case.
				case "TEXT":
					Ditem.Text = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "AUFNAHME":
					Ditem.Aufnahme = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "JAHRESABSCHLUSS":
					Ditem.Jahresabschluss = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "QUITTIERUNG":
					Ditem.Quittierung = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "GEMEINDENR":
					Ditem.Gemeindenr = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "DRUCKTERMINE":
					Ditem.Drucktermine = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "FEUERBESCHAU":
					Ditem.Feuerbeschau = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "MESSUNG":
					Ditem.Messung = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "VEREINBARUNG":
					Ditem.Vereinbarung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "DRUCKKEHRTERMINE":
					Ditem.Druckkehrtermine = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "HK":
					Ditem.Hk = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "AKTIVIERT":
					Ditem.Aktiviert = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				// Short value via GetInt16; a null column keeps Jahr null rather than zero.
				case "JAHR":
					Ditem.Jahr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "SAMMELNR":
					Ditem.Sammelnr = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KEHRKUNDE":
					Ditem.Kehrkunde = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "VONZEIT":
					Ditem.Vonzeit = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "BISZEIT":
					Ditem.Biszeit = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "OUTLOOKID":
					Ditem.Outlookid = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "OBJEKTART":
					Ditem.Objektart = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "PERADRESSE":
					Ditem.Peradresse = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "INTERNEBEZEICHNUNG":
					Ditem.Internebezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KTMAIL":
					Ditem.Ktmail = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "LASTCHANGEID":
					Ditem.Lastchangeid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "STRINGFELD":
					Ditem.Stringfeld = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "LETZTEKEHRUNG":
					Ditem.Letztekehrung = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "STATUSID":
					Ditem.Statusid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				// ROUTE, ROUTE2 and ROUTE3 are distinct labels. A switch matches whole strings
				// only, so "ROUTE2" never lands in the ROUTE case, and likewise for the
				// MITARBEITER and GWZ groups.
				case "ROUTE":
					Ditem.Route = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "ROUTE2":
					Ditem.Route2 = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "ROUTE3":
					Ditem.Route3 = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "MITARBEITER":
					Ditem.Mitarbeiter = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "MITARBEITER2":
					Ditem.Mitarbeiter2 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "MITARBEITER3":
					Ditem.Mitarbeiter3 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KENNFARBE":
					Ditem.Kennfarbe = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "FBJAHR":
					Ditem.Fbjahr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "FBART":
					Ditem.Fbart = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FBINTERVALL":
					Ditem.Fbintervall = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "GWZ1":
					Ditem.Gwz1 = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "GWZ2":
					Ditem.Gwz2 = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "GWZ3":
					Ditem.Gwz3 = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "KEHRBUCHTEXT":
					Ditem.Kehrbuchtext = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "ARBEITSSTATUS":
					Ditem.Arbeitsstatus = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TERMINSTATUS":
					Ditem.Terminstatus = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TERMINFIXIERUNG":
					Ditem.Terminfixierung = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "KONTROLLEKEHRUNG":
					Ditem.Kontrollekehrung = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "SELEKTION":
					Ditem.Selektion = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				// Seven DateTime? cases follow, one per Letztertermin slot, each using the same
				// null-or-GetDateTime rule.
				case "LETZTERTERMIN1":
					Ditem.Letztertermin1 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "LETZTERTERMIN2":
					Ditem.Letztertermin2 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "LETZTERTERMIN3":
					Ditem.Letztertermin3 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "LETZTERTERMIN4":
					Ditem.Letztertermin4 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "LETZTERTERMIN5":
					Ditem.Letztertermin5 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "LETZTERTERMIN6":
					Ditem.Letztertermin6 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "LETZTERTERMIN7":
					Ditem.Letztertermin7 = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				// The label keeps the underscore, so the key returned by CheckPrefix must contain
				// it too.
				case "OJ_ID":
					Ditem.Oj_id = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				// Start of the fifteen B slots, each read with GetString under the string pattern.
				case "B01":
					Ditem.B01 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B02":
					Ditem.B02 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B03":
					Ditem.B03 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B04":
					Ditem.B04 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B05":
					Ditem.B05 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B06":
					Ditem.B06 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B07":
					Ditem.B07 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B08":
					Ditem.B08 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B09":
					Ditem.B09 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B10":
					Ditem.B10 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B11":
					Ditem.B11 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B12":
					Ditem.B12 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B13":
					Ditem.B13 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B14":
					Ditem.B14 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "B15":
					Ditem.B15 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				// Start of the fifteen Z slots, each read with GetFloat under the float pattern.
				case "Z01":
					Ditem.Z01 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z02":
					Ditem.Z02 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z03":
					Ditem.Z03 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z04":
					Ditem.Z04 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z05":
					Ditem.Z05 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z06":
					Ditem.Z06 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z07":
					Ditem.Z07 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z08":
					Ditem.Z08 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z09":
					Ditem.Z09 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z10":
					Ditem.Z10 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z11":
					Ditem.Z11 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z12":
					Ditem.Z12 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z13":
					Ditem.Z13 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z14":
					Ditem.Z14 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "Z15":
					Ditem.Z15 = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				// FREI1 does not catch FREI10 to FREI15, since each label is matched as a whole
				// string.
				case "FREI1":
					Ditem.Frei1 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI2":
					Ditem.Frei2 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI3":
					Ditem.Frei3 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI4":
					Ditem.Frei4 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI5":
					Ditem.Frei5 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI6":
					Ditem.Frei6 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI7":
					Ditem.Frei7 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI8":
					Ditem.Frei8 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI9":
					Ditem.Frei9 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI10":
					Ditem.Frei10 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI11":
					Ditem.Frei11 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI12":
					Ditem.Frei12 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI13":
					Ditem.Frei13 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI14":
					Ditem.Frei14 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FREI15":
					Ditem.Frei15 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "SUBDIR":
					Ditem.Subdir = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				// Read as a string, not through the J-flag rule, matching the string type of
				// Subdircreated.
				case "SUBDIRCREATED":
					Ditem.Subdircreated = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				// Last J-flag case; only an exact "J" sets it to true.
				case "KEHRPLANANKUNDE":
					Ditem.Kehrplanankunde = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "TERMINANMERKUNG":
					Ditem.Terminanmerkung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KEHRPLANTEXT":
					Ditem.Kehrplantext = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "WUNSCHTAG":
					Ditem.Wunschtag = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "MITARBEITERNOTIZ":
					Ditem.Mitarbeiternotiz = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				// No case here sets Ditem.Id, so loading the key, like any other unlisted name, is
				// left to base.LoadProperty. The base receives the original propName, not the
				// CheckPrefix result, and its return value is passed back unchanged.
				default:
					return base.LoadProperty(reader, propName, index);
			}
		}
	}
}

