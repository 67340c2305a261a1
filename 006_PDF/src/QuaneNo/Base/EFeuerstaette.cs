/*
 * Maps one table row onto a DiFeuerstaette data item and exposes each column as a typed property
 * of this entity. The data item is created lazily the first time Ditem is read. From then on every
 * getter, setter and loader works on that one shared instance, so the entity holds no column
 * values of its own. LoadProperty fills the item straight from an IDataReader, matching on a key
 * derived from the column name. Setters send each new value through the inherited SetPropValue and
 * store whatever it returns. InternalCheckValue applies value rules to some names (a fixed set of
 * letters, or a lower year bound for dates) and passes every other name to the base class.
 */
using System;
using System.Data;
using System.ComponentModel.DataAnnotations;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// Entity over DiFeuerstaette; IdGetter and IdSetter keep the RecordId identity in the data
	/// item's Id field, so the identity and the column values travel together in the same object
	/// returned by GetData.
	/// </summary>
	public class EFeuerstaette : RecordId
	{
		/// <summary>
		/// Cached data item. It stays null until Ditem is first read and then holds the instance
		/// CreateDataItem returned; nothing in this class replaces it, so every property read,
		/// write and load of one entity hits the same object.
		/// </summary>
		DiFeuerstaette ditem;
		/// <summary>DataEntity</summary>
		public DiFeuerstaette Ditem
		{ get { return ditem ?? (ditem = CreateDataItem() as DiFeuerstaette); } }

		#region DataEntity
		/// <summary>
		/// Factory behind the Ditem getter, which casts its result with as. An override in a
		/// subclass must therefore return a DiFeuerstaette; any other type makes the cast null,
		/// leaves ditem unset, and the first member access on Ditem throws NullReferenceException.
		/// </summary>
		protected override DiBase CreateDataItem()
		{ return new DiFeuerstaette(); }

		/// <summary>
		/// Hands out the shared data item cast with as, so a T that DiFeuerstaette is not
		/// assignable to yields null instead of throwing; reading Ditem here also creates the item
		/// if nothing has touched it yet.
		/// </summary>
		public override T GetData<T>()
		{ return Ditem as T; }

		/// <summary>
		/// Получить идентификатор текущей сущности по умолчанию
		/// </summary>
		/// <returns> Идентификатор текущей сущности </returns>
		protected override int? IdGetter()
		{ return Ditem.Id; }

		/// <summary>
		/// Установить идентификатор текущей сущности по умолчанию
		/// </summary>
		/// <param name="value"> Устанавливаемый идентификатор</param>
		protected override void IdSetter(Int32? value)
		{ Ditem.Id = value; }
		#endregion

		/// <summary>New</summary>
		public EFeuerstaette()
		 : base()
		{
			// Defaults go straight into the data item rather than through the property setters, so
			// SetPropValue is not called for them; base() has already finished when these lines
			// run, and the first Ditem access here creates the item if it does not exist yet.
			Ditem.Objekt = null;
			// Only these five fields receive explicit values here; every other field keeps
			// whatever value DiFeuerstaette itself starts with.
			Ditem.Bezeichnung = null;
			// These Boolean defaults equal what LoadProperty stores for a DB null in the same
			// columns, so a new entity and a loaded row with empty flags read the same.
			Ditem.Eigenpruefung = false;
			// Same false default that a NULL VBFIXVERLEGT column produces on load.
			Ditem.Vbfixverlegt = false;
			// Same false default that a NULL ALTANLAGE column produces on load; Pruefbar and
			// Pruefpflicht get no explicit default here.
			Ditem.Altanlage = false;
		}

		#region Номенклатурная статья feuerst
		//$E addproperty
		public String Objekt 
		{ 
			// Each getter reads the shared data item with no conversion or fallback, so a column
			// that was never loaded or set reads as the data item's own initial value.
			get { return Ditem.Objekt; }
			// Each setter passes the property name, the currently stored value and the new value
			// to SetPropValue and stores what it returns, so the base decides the final value. The
			// name literal, upper-cased, equals the LoadProperty case label ("Objekt" gives
			// "OBJEKT"); renaming one side without the other breaks that match.
			set { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value); }
		}
		//$E addproperty
		public String Bezeichnung 
		{ 
			get { return Ditem.Bezeichnung; }
			// Text property with no rule in InternalCheckValue, so any string or null is handed to
			// the base check.
			set { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value); }
		}
		//$E addproperty
		public Int32? Installationsfirma 
		{ 
			// Int32? column read with GetInt32; null means "no value" both in the database and in
			// memory, and there is no zero fallback.
			get { return Ditem.Installationsfirma; }
			// The setter stores the nullable int unchanged apart from what SetPropValue returns;
			// no range rule exists for this name here.
			set { Ditem.Installationsfirma = SetPropValue("Installationsfirma", Ditem.Installationsfirma, value); }
		}
		//$E addproperty
		public String Typbezeichnung 
		{ 
			get { return Ditem.Typbezeichnung; }
			// Free text with no value rule in this class.
			set { Ditem.Typbezeichnung = SetPropValue("Typbezeichnung", Ditem.Typbezeichnung, value); }
		}
		//$E addproperty
		public String Rauchfang 
		{ 
			get { return Ditem.Rauchfang; }
			// Free text with no value rule in this class; the column is read with GetString and no
			// trimming.
			set { Ditem.Rauchfang = SetPropValue("Rauchfang", Ditem.Rauchfang, value); }
		}
		//$E addproperty
		public Int32? Parteiid 
		{ 
			// Int32? id-style column, loaded with GetInt32; null stays null.
			get { return Ditem.Parteiid; }
			set { Ditem.Parteiid = SetPropValue("Parteiid", Ditem.Parteiid, value); }
		}
		//$E addproperty
		public Int16? Betrieb 
		{ 
			// Int16? column loaded with GetInt16, so only values from -32768 to 32767 fit; a DB
			// null reads back as null, not 0.
			get { return Ditem.Betrieb; }
			set { Ditem.Betrieb = SetPropValue("Betrieb", Ditem.Betrieb, value); }
		}
		//$E addproperty
		public String Notiz 
		{ 
			get { return Ditem.Notiz; }
			// Notes text, stored exactly as GetString returns it.
			set { Ditem.Notiz = SetPropValue("Notiz", Ditem.Notiz, value); }
		}
		//$E addproperty
		public Int16? W_baujahr 
		{ 
			// Int16? year column; no range check is applied in InternalCheckValue, so any short
			// value, including 0 or negative numbers, is accepted.
			get { return Ditem.W_baujahr; }
			set { Ditem.W_baujahr = SetPropValue("W_baujahr", Ditem.W_baujahr, value); }
		}
		//$E addproperty
		public String Rueckbrandsich 
		{ 
			get { return Ditem.Rueckbrandsich; }
			set { Ditem.Rueckbrandsich = SetPropValue("Rueckbrandsich", Ditem.Rueckbrandsich, value); }
		}
		//$E addproperty
		public Single? Wassergehalt 
		{ 
			// Single? column loaded with GetFloat; single precision keeps about seven significant
			// decimal digits, so larger or finer values come back rounded.
			get { return Ditem.Wassergehalt; }
			set { Ditem.Wassergehalt = SetPropValue("Wassergehalt", Ditem.Wassergehalt, value); }
		}
		//$E addproperty
		public Single? Luftquerschnitt 
		{ 
			// Single? with no value rule here; null, zero and negative values all pass
			// InternalCheckValue through its default branch.
			get { return Ditem.Luftquerschnitt; }
			set { Ditem.Luftquerschnitt = SetPropValue("Luftquerschnitt", Ditem.Luftquerschnitt, value); }
		}
		//$E addproperty
		public String Geraetetyp 
		{ 
			get { return Ditem.Geraetetyp; }
			set { Ditem.Geraetetyp = SetPropValue("Geraetetyp", Ditem.Geraetetyp, value); }
		}
		//$E addproperty
		public Int16? V_baujahr 
		{ 
			// Int16? year column, handled the same way as W_baujahr.
			get { return Ditem.V_baujahr; }
			set { Ditem.V_baujahr = SetPropValue("V_baujahr", Ditem.V_baujahr, value); }
		}
		//$E addproperty
		public Single? V_durchsatz 
		{ 
			// Single? column; the setter passes the float through SetPropValue unchanged by this
			// class.
			get { return Ditem.V_durchsatz; }
			set { Ditem.V_durchsatz = SetPropValue("V_durchsatz", Ditem.V_durchsatz, value); }
		}
		//$E addproperty
		public String T_nummer 
		{ 
			// Text column; it is a string even though its name suggests a number, so leading zeros
			// and letters are kept.
			get { return Ditem.T_nummer; }
			set { Ditem.T_nummer = SetPropValue("T_nummer", Ditem.T_nummer, value); }
		}
		//$E addproperty
		public Int16? T_baujahr 
		{ 
			// Int16? year column, read with GetInt16.
			get { return Ditem.T_baujahr; }
			set { Ditem.T_baujahr = SetPropValue("T_baujahr", Ditem.T_baujahr, value); }
		}
		//$E addproperty
		public Int16? T_gefaesse 
		{ 
			// Int16? count-like column; values outside the Int16 range cannot be represented in
			// this field.
			get { return Ditem.T_gefaesse; }
			set { Ditem.T_gefaesse = SetPropValue("T_gefaesse", Ditem.T_gefaesse, value); }
		}
		//$E addproperty
		public Single? T_volumen 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.T_volumen; }
			set { Ditem.T_volumen = SetPropValue("T_volumen", Ditem.T_volumen, value); }
		}
		//$E addproperty
		public String T_tempwaechter 
		{ 
			// InternalCheckValue accepts only null, "J", "N" or "X" for this name; LoadProperty
			// applies no such check, so a stored value outside that set still loads and can be
			// read here.
			get { return Ditem.T_tempwaechter; }
			set { Ditem.T_tempwaechter = SetPropValue("T_tempwaechter", Ditem.T_tempwaechter, value); }
		}
		//$E addproperty
		public String T_tagesbehaelter 
		{ 
			// Same J/N/X rule in InternalCheckValue as T_tempwaechter; loading does not enforce
			// it.
			get { return Ditem.T_tagesbehaelter; }
			set { Ditem.T_tagesbehaelter = SetPropValue("T_tagesbehaelter", Ditem.T_tagesbehaelter, value); }
		}
		//$E addproperty
		public Single? Vb_innenlichte 
		{ 
			// Single? column with no value rule here.
			get { return Ditem.Vb_innenlichte; }
			set { Ditem.Vb_innenlichte = SetPropValue("Vb_innenlichte", Ditem.Vb_innenlichte, value); }
		}
		//$E addproperty
		public Single? Vb_rohrgesamt 
		{ 
			// Single? column with no value rule here.
			get { return Ditem.Vb_rohrgesamt; }
			set { Ditem.Vb_rohrgesamt = SetPropValue("Vb_rohrgesamt", Ditem.Vb_rohrgesamt, value); }
		}
		//$E addproperty
		public Single? Vb_anschlusshoehe 
		{ 
			// Single? column with no value rule here.
			get { return Ditem.Vb_anschlusshoehe; }
			set { Ditem.Vb_anschlusshoehe = SetPropValue("Vb_anschlusshoehe", Ditem.Vb_anschlusshoehe, value); }
		}
		//$E addproperty
		public String Vb_bogen 
		{ 
			get { return Ditem.Vb_bogen; }
			// Free text with no value rule in this class.
			set { Ditem.Vb_bogen = SetPropValue("Vb_bogen", Ditem.Vb_bogen, value); }
		}
		//$E addproperty
		public String T_behaelterart 
		{ 
			get { return Ditem.T_behaelterart; }
			set { Ditem.T_behaelterart = SetPropValue("T_behaelterart", Ditem.T_behaelterart, value); }
		}
		//$E addproperty
		public String T_lagerung 
		{ 
			get { return Ditem.T_lagerung; }
			set { Ditem.T_lagerung = SetPropValue("T_lagerung", Ditem.T_lagerung, value); }
		}
		//$E addproperty
		public String Rauchgasueberw 
		{ 
			get { return Ditem.Rauchgasueberw; }
			// Free text; it has no J/N/X rule, unlike several neighbouring flag-style columns.
			set { Ditem.Rauchgasueberw = SetPropValue("Rauchgasueberw", Ditem.Rauchgasueberw, value); }
		}
		//$E addproperty
		public String W_lage 
		{ 
			get { return Ditem.W_lage; }
			set { Ditem.W_lage = SetPropValue("W_lage", Ditem.W_lage, value); }
		}
		//$E addproperty
		public String Beschickung 
		{ 
			get { return Ditem.Beschickung; }
			set { Ditem.Beschickung = SetPropValue("Beschickung", Ditem.Beschickung, value); }
		}
		//$E addproperty
		public String Luftzufuhr 
		{ 
			get { return Ditem.Luftzufuhr; }
			set { Ditem.Luftzufuhr = SetPropValue("Luftzufuhr", Ditem.Luftzufuhr, value); }
		}
		//$E addproperty
		public String Warmwasser 
		{ 
			// Text flag checked by InternalCheckValue against "J", "N" or "X", case-sensitive, so
			// "j" is refused.
			get { return Ditem.Warmwasser; }
			set { Ditem.Warmwasser = SetPropValue("Warmwasser", Ditem.Warmwasser, value); }
		}
		//$E addproperty
		public String Heizung 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Heizung; }
			set { Ditem.Heizung = SetPropValue("Heizung", Ditem.Heizung, value); }
		}
		//$E addproperty
		public String Vb_waermedaemmung 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Vb_waermedaemmung; }
			set { Ditem.Vb_waermedaemmung = SetPropValue("Vb_waermedaemmung", Ditem.Vb_waermedaemmung, value); }
		}
		//$E addproperty
		public String Vb_pruefoeffnung 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Vb_pruefoeffnung; }
			set { Ditem.Vb_pruefoeffnung = SetPropValue("Vb_pruefoeffnung", Ditem.Vb_pruefoeffnung, value); }
		}
		//$E addproperty
		public String Vb_waermeerf 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Vb_waermeerf; }
			set { Ditem.Vb_waermeerf = SetPropValue("Vb_waermeerf", Ditem.Vb_waermeerf, value); }
		}
		//$E addproperty
		public String Vb_prueferf 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Vb_prueferf; }
			set { Ditem.Vb_prueferf = SetPropValue("Vb_prueferf", Ditem.Vb_prueferf, value); }
		}
		//$E addproperty
		public String Absperr 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Absperr; }
			set { Ditem.Absperr = SetPropValue("Absperr", Ditem.Absperr, value); }
		}
		//$E addproperty
		public String V_type 
		{ 
			get { return Ditem.V_type; }
			// Free text with no value rule in this class.
			set { Ditem.V_type = SetPropValue("V_type", Ditem.V_type, value); }
		}
		//$E addproperty
		public String W_type 
		{ 
			get { return Ditem.W_type; }
			set { Ditem.W_type = SetPropValue("W_type", Ditem.W_type, value); }
		}
		//$E addproperty
		public String W_bauart 
		{ 
			get { return Ditem.W_bauart; }
			set { Ditem.W_bauart = SetPropValue("W_bauart", Ditem.W_bauart, value); }
		}
		//$E addproperty
		public Single? Nennleistung_min 
		{ 
			// Single? lower bound of a pair stored independently of Nennleistung_max; neither the
			// setters nor InternalCheckValue relate the two values.
			get { return Ditem.Nennleistung_min; }
			set { Ditem.Nennleistung_min = SetPropValue("Nennleistung_min", Ditem.Nennleistung_min, value); }
		}
		//$E addproperty
		public Single? Nennleistung_max 
		{ 
			// Single? stored independently of Nennleistung_min.
			get { return Ditem.Nennleistung_max; }
			set { Ditem.Nennleistung_max = SetPropValue("Nennleistung_max", Ditem.Nennleistung_max, value); }
		}
		//$E addproperty
		public Single? Nennbelastung_min 
		{ 
			// Single? lower value of a pair stored independently of Nennbelastung_max; no rule
			// here relates the two.
			get { return Ditem.Nennbelastung_min; }
			set { Ditem.Nennbelastung_min = SetPropValue("Nennbelastung_min", Ditem.Nennbelastung_min, value); }
		}
		//$E addproperty
		public Single? Nennbelastung_max 
		{ 
			// Single? stored independently of Nennbelastung_min.
			get { return Ditem.Nennbelastung_max; }
			set { Ditem.Nennbelastung_max = SetPropValue("Nennbelastung_max", Ditem.Nennbelastung_max, value); }
		}
		//$E addproperty
		public String Dimensionierung 
		{ 
			get { return Ditem.Dimensionierung; }
			set { Ditem.Dimensionierung = SetPropValue("Dimensionierung", Ditem.Dimensionierung, value); }
		}
		//$E addproperty
		public String Aufstellung 
		{ 
			get { return Ditem.Aufstellung; }
			set { Ditem.Aufstellung = SetPropValue("Aufstellung", Ditem.Aufstellung, value); }
		}
		//$E addproperty
		public String Lastausgleich 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Lastausgleich; }
			set { Ditem.Lastausgleich = SetPropValue("Lastausgleich", Ditem.Lastausgleich, value); }
		}
		//$E addproperty
		public Single? V_duesengroesse 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.V_duesengroesse; }
			set { Ditem.V_duesengroesse = SetPropValue("V_duesengroesse", Ditem.V_duesengroesse, value); }
		}
		//$E addproperty
		public Single? V_duesenwinkel 
		{ 
			// Single? column read with GetFloat; no range is enforced in this class.
			get { return Ditem.V_duesenwinkel; }
			set { Ditem.V_duesenwinkel = SetPropValue("V_duesenwinkel", Ditem.V_duesenwinkel, value); }
		}
		//$E addproperty
		public String Waermedaemmung 
		{ 
			get { return Ditem.Waermedaemmung; }
			set { Ditem.Waermedaemmung = SetPropValue("Waermedaemmung", Ditem.Waermedaemmung, value); }
		}
		//$E addproperty
		public String Waermesaniert 
		{ 
			get { return Ditem.Waermesaniert; }
			set { Ditem.Waermesaniert = SetPropValue("Waermesaniert", Ditem.Waermesaniert, value); }
		}
		//$E addproperty
		public String Regelung_auto 
		{ 
			get { return Ditem.Regelung_auto; }
			set { Ditem.Regelung_auto = SetPropValue("Regelung_auto", Ditem.Regelung_auto, value); }
		}
		//$E addproperty
		public String Kondensatablauf 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Kondensatablauf; }
			set { Ditem.Kondensatablauf = SetPropValue("Kondensatablauf", Ditem.Kondensatablauf, value); }
		}
		//$E addproperty
		public String Regelung_man 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue, unlike Regelung_auto, which has
			// no rule here.
			get { return Ditem.Regelung_man; }
			set { Ditem.Regelung_man = SetPropValue("Regelung_man", Ditem.Regelung_man, value); }
		}
		//$E addproperty
		public String Temperaturgefuehrt 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Temperaturgefuehrt; }
			set { Ditem.Temperaturgefuehrt = SetPropValue("Temperaturgefuehrt", Ditem.Temperaturgefuehrt, value); }
		}
		//$E addproperty
		public String Sommerwasser 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Sommerwasser; }
			set { Ditem.Sommerwasser = SetPropValue("Sommerwasser", Ditem.Sommerwasser, value); }
		}
		//$E addproperty
		public Boolean Pruefbar 
		{ 
			// Boolean in memory but text in the database: on load, exactly "J" becomes true, while
			// any other text ("N", "j", "J " with a trailing space) or a DB null becomes false.
			get { return Ditem.Pruefbar; }
			set { Ditem.Pruefbar = SetPropValue("Pruefbar", Ditem.Pruefbar, value); }
		}
		//$E addproperty
		public Boolean Pruefpflicht 
		{ 
			// Uses the same "J"-to-true load mapping as Pruefbar; the constructor gives neither of
			// them an explicit default.
			get { return Ditem.Pruefpflicht; }
			set { Ditem.Pruefpflicht = SetPropValue("Pruefpflicht", Ditem.Pruefpflicht, value); }
		}
		//$E addproperty
		public String Beschickungsart 
		{ 
			get { return Ditem.Beschickungsart; }
			set { Ditem.Beschickungsart = SetPropValue("Beschickungsart", Ditem.Beschickungsart, value); }
		}
		//$E addproperty
		public String Abzug 
		{ 
			get { return Ditem.Abzug; }
			set { Ditem.Abzug = SetPropValue("Abzug", Ditem.Abzug, value); }
		}
		//$E addproperty
		public String Luftverbund 
		{ 
			get { return Ditem.Luftverbund; }
			set { Ditem.Luftverbund = SetPropValue("Luftverbund", Ditem.Luftverbund, value); }
		}
		//$E addproperty
		public String Vb_einbauten 
		{ 
			get { return Ditem.Vb_einbauten; }
			set { Ditem.Vb_einbauten = SetPropValue("Vb_einbauten", Ditem.Vb_einbauten, value); }
		}
		//$E addproperty
		public Single? Raumgroesse 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Raumgroesse; }
			set { Ditem.Raumgroesse = SetPropValue("Raumgroesse", Ditem.Raumgroesse, value); }
		}
		//$E addproperty
		public DateTime? Letztepruefung 
		{ 
			// InternalCheckValue rejects a non-null date whose year is before 1940: 1939-12-31
			// fails, 1940-01-01 passes; a loaded value is not checked.
			get { return Ditem.Letztepruefung; }
			set { Ditem.Letztepruefung = SetPropValue("Letztepruefung", Ditem.Letztepruefung, value); }
		}
		//$E addproperty
		public DateTime? Naechstepruefung 
		{ 
			// Same 1940 lower bound as Letztepruefung; no rule here compares the two dates, so
			// either order passes.
			get { return Ditem.Naechstepruefung; }
			set { Ditem.Naechstepruefung = SetPropValue("Naechstepruefung", Ditem.Naechstepruefung, value); }
		}
		//$E addproperty
		public String Brennstoff 
		{ 
			// Free text with no value rule in this class.
			get { return Ditem.Brennstoff; }
			set { Ditem.Brennstoff = SetPropValue("Brennstoff", Ditem.Brennstoff, value); }
		}
		//$E addproperty
		public String Kesselart 
		{ 
			get { return Ditem.Kesselart; }
			set { Ditem.Kesselart = SetPropValue("Kesselart", Ditem.Kesselart, value); }
		}
		//$E addproperty
		public String Brennerart 
		{ 
			get { return Ditem.Brennerart; }
			set { Ditem.Brennerart = SetPropValue("Brennerart", Ditem.Brennerart, value); }
		}
		//$E addproperty
		public String Frei1 
		{ 
			// Frei1 to Frei9, and later Frei10 to Frei20, are plain text columns with no value
			// rule here; each is loaded and set the same way.
			get { return Ditem.Frei1; }
			set { Ditem.Frei1 = SetPropValue("Frei1", Ditem.Frei1, value); }
		}
		//$E addproperty
		public String Frei2 
		{ 
			get { return Ditem.Frei2; }
			set { Ditem.Frei2 = SetPropValue("Frei2", Ditem.Frei2, value); }
		}
		//$E addproperty
		public String Frei3 
		{ 
			get { return Ditem.Frei3; }
			set { Ditem.Frei3 = SetPropValue("Frei3", Ditem.Frei3, value); }
		}
		//$E addproperty
		public String Frei4 
		{ 
			get { return Ditem.Frei4; }
			set { Ditem.Frei4 = SetPropValue("Frei4", Ditem.Frei4, value); }
		}
		//$E addproperty
		public String Frei5 
		{ 
			get { return Ditem.Frei5; }
			set { Ditem.Frei5 = SetPropValue("Frei5", Ditem.Frei5, value); }
		}
		//$E addproperty
		public String Frei6 
		{ 
			get { return Ditem.Frei6; }
			set { Ditem.Frei6 = SetPropValue("Frei6", Ditem.Frei6, value); }
		}
		//$E addproperty
		public String Frei7 
		{ 
			get { return Ditem.Frei7; }
			set { Ditem.Frei7 = SetPropValue("Frei7", Ditem.Frei7, value); }
		}
		//$E addproperty
		public String Frei8 
		{ 
			get { return Ditem.Frei8; }
			set { Ditem.Frei8 = SetPropValue("Frei8", Ditem.Frei8, value); }
		}
		//$E addproperty
		public String Frei9 
		{ 
			get { return Ditem.Frei9; }
			set { Ditem.Frei9 = SetPropValue("Frei9", Ditem.Frei9, value); }
		}
		//$E addproperty
		public String Anlagennummer 
		{ 
			// Text column with no value rule in this class; compare Anlnr further down, which is a
			// separate column.
			get { return Ditem.Anlagennummer; }
			set { Ditem.Anlagennummer = SetPropValue("Anlagennummer", Ditem.Anlagennummer, value); }
		}
		//$E addproperty
		public Int16? Pruefintervall 
		{ 
			// Int16? interval column; nothing in this class ties it to Letztepruefung or
			// Naechstepruefung.
			get { return Ditem.Pruefintervall; }
			set { Ditem.Pruefintervall = SetPropValue("Pruefintervall", Ditem.Pruefintervall, value); }
		}
		//$E addproperty
		public String Duesenfabr 
		{ 
			get { return Ditem.Duesenfabr; }
			set { Ditem.Duesenfabr = SetPropValue("Duesenfabr", Ditem.Duesenfabr, value); }
		}
		//$E addproperty
		public Boolean Eigenpruefung 
		{ 
			// Boolean loaded from text, where only "J" gives true; the constructor default is
			// false, which matches the value loaded for NULL.
			get { return Ditem.Eigenpruefung; }
			set { Ditem.Eigenpruefung = SetPropValue("Eigenpruefung", Ditem.Eigenpruefung, value); }
		}
		//$E addproperty
		public Single? Strahlung 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Strahlung; }
			set { Ditem.Strahlung = SetPropValue("Strahlung", Ditem.Strahlung, value); }
		}
		//$E addproperty
		public String V_duese 
		{ 
			// Free text, separate from the numeric V_duesengroesse and V_duesenwinkel.
			get { return Ditem.V_duese; }
			set { Ditem.V_duese = SetPropValue("V_duese", Ditem.V_duese, value); }
		}
		//$E addproperty
		public Single? Vb_abgasstutzen 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Vb_abgasstutzen; }
			set { Ditem.Vb_abgasstutzen = SetPropValue("Vb_abgasstutzen", Ditem.Vb_abgasstutzen, value); }
		}
		//$E addproperty
		public String Vb_bauart 
		{ 
			get { return Ditem.Vb_bauart; }
			set { Ditem.Vb_bauart = SetPropValue("Vb_bauart", Ditem.Vb_bauart, value); }
		}
		//$E addproperty
		public String Vb_type 
		{ 
			get { return Ditem.Vb_type; }
			set { Ditem.Vb_type = SetPropValue("Vb_type", Ditem.Vb_type, value); }
		}
		//$E addproperty
		public String Vb_baustoff 
		{ 
			get { return Ditem.Vb_baustoff; }
			set { Ditem.Vb_baustoff = SetPropValue("Vb_baustoff", Ditem.Vb_baustoff, value); }
		}
		//$E addproperty
		public DateTime? Basisdatum 
		{ 
			// Date with the 1940 lower bound in InternalCheckValue; a year of 1940 or later, or
			// null, passes.
			get { return Ditem.Basisdatum; }
			set { Ditem.Basisdatum = SetPropValue("Basisdatum", Ditem.Basisdatum, value); }
		}
		//$E addproperty
		public Int16? Koordinaten1 
		{ 
			// Koordinaten1, 2 and 3 are three independent Int16? columns, each read with GetInt16;
			// nothing combines them here.
			get { return Ditem.Koordinaten1; }
			set { Ditem.Koordinaten1 = SetPropValue("Koordinaten1", Ditem.Koordinaten1, value); }
		}
		//$E addproperty
		public Int16? Koordinaten2 
		{ 
			get { return Ditem.Koordinaten2; }
			set { Ditem.Koordinaten2 = SetPropValue("Koordinaten2", Ditem.Koordinaten2, value); }
		}
		//$E addproperty
		public Int16? Koordinaten3 
		{ 
			get { return Ditem.Koordinaten3; }
			set { Ditem.Koordinaten3 = SetPropValue("Koordinaten3", Ditem.Koordinaten3, value); }
		}
		//$E addproperty
		public String Messungperiodisch 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Messungperiodisch; }
			set { Ditem.Messungperiodisch = SetPropValue("Messungperiodisch", Ditem.Messungperiodisch, value); }
		}
		//$E addproperty
		public Int32? Terminid 
		{ 
			// Int32? column read with GetInt32.
			get { return Ditem.Terminid; }
			set { Ditem.Terminid = SetPropValue("Terminid", Ditem.Terminid, value); }
		}
		//$E addproperty
		public String Kesselhersteller 
		{ 
			get { return Ditem.Kesselhersteller; }
			set { Ditem.Kesselhersteller = SetPropValue("Kesselhersteller", Ditem.Kesselhersteller, value); }
		}
		//$E addproperty
		public String Brennerhersteller 
		{ 
			get { return Ditem.Brennerhersteller; }
			set { Ditem.Brennerhersteller = SetPropValue("Brennerhersteller", Ditem.Brennerhersteller, value); }
		}
		//$E addproperty
		public Boolean Vbfixverlegt 
		{ 
			// Boolean loaded from text, where only "J" gives true; the constructor default is
			// false.
			get { return Ditem.Vbfixverlegt; }
			set { Ditem.Vbfixverlegt = SetPropValue("Vbfixverlegt", Ditem.Vbfixverlegt, value); }
		}
		//$E addpropertyro
		public String Sortfeuer 
		{ 
			// There is no setter, so the only way a value arrives is the SORTFEUER case in
			// LoadProperty; code holding this entity cannot change it.
			get { return Ditem.Sortfeuer; }
		}
		//$E addproperty
		public Boolean Altanlage 
		{ 
			// Boolean loaded from text, where only "J" gives true; the constructor default is
			// false.
			get { return Ditem.Altanlage; }
			set { Ditem.Altanlage = SetPropValue("Altanlage", Ditem.Altanlage, value); }
		}
		//$E addproperty
		public Int32? Lastchangeid 
		{ 
			// Int32? column read with GetInt32.
			get { return Ditem.Lastchangeid; }
			set { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value); }
		}
		//$E addproperty
		public String Stringfeld 
		{ 
			get { return Ditem.Stringfeld; }
			set { Ditem.Stringfeld = SetPropValue("Stringfeld", Ditem.Stringfeld, value); }
		}
		//$E addproperty
		public Int32? Oldid 
		{ 
			// Int32? column read with GetInt32.
			get { return Ditem.Oldid; }
			set { Ditem.Oldid = SetPropValue("Oldid", Ditem.Oldid, value); }
		}
		//$E addproperty
		public String Brennstoffart 
		{ 
			// InternalCheckValue allows only null or one of the single-character strings F, Ö, G,
			// ? and -, compared exactly.
			get { return Ditem.Brennstoffart; }
			set { Ditem.Brennstoffart = SetPropValue("Brennstoffart", Ditem.Brennstoffart, value); }
		}
		//$E addproperty
		public String Brennstofftyp 
		{ 
			get { return Ditem.Brennstofftyp; }
			set { Ditem.Brennstofftyp = SetPropValue("Brennstofftyp", Ditem.Brennstofftyp, value); }
		}
		//$E addproperty
		public String Brennertyp 
		{ 
			// InternalCheckValue allows only null or "G", "B" or "A"; lower-case letters are
			// refused.
			get { return Ditem.Brennertyp; }
			set { Ditem.Brennertyp = SetPropValue("Brennertyp", Ditem.Brennertyp, value); }
		}
		//$E addproperty
		public String Cezeichen 
		{ 
			// Free text with no value rule in this class.
			get { return Ditem.Cezeichen; }
			set { Ditem.Cezeichen = SetPropValue("Cezeichen", Ditem.Cezeichen, value); }
		}
		//$E addproperty
		public String Herstellernr 
		{ 
			get { return Ditem.Herstellernr; }
			set { Ditem.Herstellernr = SetPropValue("Herstellernr", Ditem.Herstellernr, value); }
		}
		//$E addpropertyro
		public String Brennwert 
		{ 
			// No setter, so the value comes only from the BRENNWERT column during LoadProperty.
			get { return Ditem.Brennwert; }
		}
		//$E addpropertyro
		public String Aggregatszustand 
		{ 
			// No setter, so the value comes only from the AGGREGATSZUSTAND column during
			// LoadProperty.
			get { return Ditem.Aggregatszustand; }
		}
		//$E addproperty
		public String Pruefername 
		{ 
			// Free text with no value rule in this class.
			get { return Ditem.Pruefername; }
			set { Ditem.Pruefername = SetPropValue("Pruefername", Ditem.Pruefername, value); }
		}
		//$E addproperty
		public String Fav 
		{ 
			// Text flag with the J/N/X rule in InternalCheckValue.
			get { return Ditem.Fav; }
			set { Ditem.Fav = SetPropValue("Fav", Ditem.Fav, value); }
		}
		//$E addproperty
		public String B01 
		{ 
			// B01 to B15 are fifteen text columns, each loaded with GetString and stored through
			// SetPropValue; none has a value rule here.
			get { return Ditem.B01; }
			set { Ditem.B01 = SetPropValue("B01", Ditem.B01, value); }
		}
		//$E addproperty
		public String B02 
		{ 
			get { return Ditem.B02; }
			set { Ditem.B02 = SetPropValue("B02", Ditem.B02, value); }
		}
		//$E addproperty
		public String B03 
		{ 
			get { return Ditem.B03; }
			set { Ditem.B03 = SetPropValue("B03", Ditem.B03, value); }
		}
		//$E addproperty
		public String B04 
		{ 
			get { return Ditem.B04; }
			set { Ditem.B04 = SetPropValue("B04", Ditem.B04, value); }
		}
		//$E addproperty
		public String B05 
		{ 
			get { return Ditem.B05; }
			set { Ditem.B05 = SetPropValue("B05", Ditem.B05, value); }
		}
		//$E addproperty
		public String B06 
		{ 
			get { return Ditem.B06; }
			set { Ditem.B06 = SetPropValue("B06", Ditem.B06, value); }
		}
		//$E addproperty
		public String B07 
		{ 
			get { return Ditem.B07; }
			set { Ditem.B07 = SetPropValue("B07", Ditem.B07, value); }
		}
		//$E addproperty
		public String B08 
		{ 
			get { return Ditem.B08; }
			set { Ditem.B08 = SetPropValue("B08", Ditem.B08, value); }
		}
		//$E addproperty
		public String B09 
		{ 
			get { return Ditem.B09; }
			set { Ditem.B09 = SetPropValue("B09", Ditem.B09, value); }
		}
		//$E addproperty
		public String B10 
		{ 
			get { return Ditem.B10; }
			set { Ditem.B10 = SetPropValue("B10", Ditem.B10, value); }
		}
		//$E addproperty
		public String B11 
		{ 
			get { return Ditem.B11; }
			set { Ditem.B11 = SetPropValue("B11", Ditem.B11, value); }
		}
		//$E addproperty
		public String B12 
		{ 
			get { return Ditem.B12; }
			set { Ditem.B12 = SetPropValue("B12", Ditem.B12, value); }
		}
		//$E addproperty
		public String B13 
		{ 
			get { return Ditem.B13; }
			set { Ditem.B13 = SetPropValue("B13", Ditem.B13, value); }
		}
		//$E addproperty
		public String B14 
		{ 
			get { return Ditem.B14; }
			set { Ditem.B14 = SetPropValue("B14", Ditem.B14, value); }
		}
		//$E addproperty
		public String B15 
		{ 
			get { return Ditem.B15; }
			set { Ditem.B15 = SetPropValue("B15", Ditem.B15, value); }
		}
		//$E addproperty
		public Single? Z01 
		{ 
			// Z01 to Z15 are fifteen Single? columns, each loaded with GetFloat; null is kept as
			// null, not turned into 0.
			get { return Ditem.Z01; }
			set { Ditem.Z01 = SetPropValue("Z01", Ditem.Z01, value); }
		}
		//$E addproperty
		public Single? Z02 
		{ 
			get { return Ditem.Z02; }
			set { Ditem.Z02 = SetPropValue("Z02", Ditem.Z02, value); }
		}
		//$E addproperty
		public Single? Z03 
		{ 
			get { return Ditem.Z03; }
			set { Ditem.Z03 = SetPropValue("Z03", Ditem.Z03, value); }
		}
		//$E addproperty
		public Single? Z04 
		{ 
			get { return Ditem.Z04; }
			set { Ditem.Z04 = SetPropValue("Z04", Ditem.Z04, value); }
		}
		//$E addproperty
		public Single? Z05 
		{ 
			get { return Ditem.Z05; }
			set { Ditem.Z05 = SetPropValue("Z05", Ditem.Z05, value); }
		}
		//$E addproperty
		public Single? Z06 
		{ 
			get { return Ditem.Z06; }
			set { Ditem.Z06 = SetPropValue("Z06", Ditem.Z06, value); }
		}
		//$E addproperty
		public Single? Z07 
		{ 
			get { return Ditem.Z07; }
			set { Ditem.Z07 = SetPropValue("Z07", Ditem.Z07, value); }
		}
		//$E addproperty
		public Single? Z08 
		{ 
			get { return Ditem.Z08; }
			set { Ditem.Z08 = SetPropValue("Z08", Ditem.Z08, value); }
		}
		//$E addproperty
		public Single? Z09 
		{ 
			get { return Ditem.Z09; }
			set { Ditem.Z09 = SetPropValue("Z09", Ditem.Z09, value); }
		}
		//$E addproperty
		public Single? Z10 
		{ 
			get { return Ditem.Z10; }
			set { Ditem.Z10 = SetPropValue("Z10", Ditem.Z10, value); }
		}
		//$E addproperty
		public Single? Z11 
		{ 
			get { return Ditem.Z11; }
			set { Ditem.Z11 = SetPropValue("Z11", Ditem.Z11, value); }
		}
		//$E addproperty
		public Single? Z12 
		{ 
			get { return Ditem.Z12; }
			set { Ditem.Z12 = SetPropValue("Z12", Ditem.Z12, value); }
		}
		//$E addproperty
		public Single? Z13 
		{ 
			get { return Ditem.Z13; }
			set { Ditem.Z13 = SetPropValue("Z13", Ditem.Z13, value); }
		}
		//$E addproperty
		public Single? Z14 
		{ 
			get { return Ditem.Z14; }
			set { Ditem.Z14 = SetPropValue("Z14", Ditem.Z14, value); }
		}
		//$E addproperty
		public Single? Z15 
		{ 
			get { return Ditem.Z15; }
			set { Ditem.Z15 = SetPropValue("Z15", Ditem.Z15, value); }
		}
		//$E addproperty
		public String Frei10 
		{ 
			// Continues the Frei text series; the same load and set path applies.
			get { return Ditem.Frei10; }
			set { Ditem.Frei10 = SetPropValue("Frei10", Ditem.Frei10, value); }
		}
		//$E addproperty
		public String Frei11 
		{ 
			get { return Ditem.Frei11; }
			set { Ditem.Frei11 = SetPropValue("Frei11", Ditem.Frei11, value); }
		}
		//$E addproperty
		public String Frei12 
		{ 
			get { return Ditem.Frei12; }
			set { Ditem.Frei12 = SetPropValue("Frei12", Ditem.Frei12, value); }
		}
		//$E addproperty
		public String Frei13 
		{ 
			get { return Ditem.Frei13; }
			set { Ditem.Frei13 = SetPropValue("Frei13", Ditem.Frei13, value); }
		}
		//$E addproperty
		public String Frei14 
		{ 
			get { return Ditem.Frei14; }
			set { Ditem.Frei14 = SetPropValue("Frei14", Ditem.Frei14, value); }
		}
		//$E addproperty
		public String Frei15 
		{ 
			get { return Ditem.Frei15; }
			set { Ditem.Frei15 = SetPropValue("Frei15", Ditem.Frei15, value); }
		}
		//$E addproperty
		public String Frei16 
		{ 
			get { return Ditem.Frei16; }
			set { Ditem.Frei16 = SetPropValue("Frei16", Ditem.Frei16, value); }
		}
		//$E addproperty
		public String Frei17 
		{ 
			get { return Ditem.Frei17; }
			set { Ditem.Frei17 = SetPropValue("Frei17", Ditem.Frei17, value); }
		}
		//$E addproperty
		public String Frei18 
		{ 
			get { return Ditem.Frei18; }
			set { Ditem.Frei18 = SetPropValue("Frei18", Ditem.Frei18, value); }
		}
		//$E addproperty
		public String Frei19 
		{ 
			get { return Ditem.Frei19; }
			set { Ditem.Frei19 = SetPropValue("Frei19", Ditem.Frei19, value); }
		}
		//$E addproperty
		public String Frei20 
		{ 
			get { return Ditem.Frei20; }
			set { Ditem.Frei20 = SetPropValue("Frei20", Ditem.Frei20, value); }
		}
		//$E addproperty
		public String Bez1 
		{ 
			// Bez1 to Bez3 are plain text columns, separate from Bezeichnung.
			get { return Ditem.Bez1; }
			set { Ditem.Bez1 = SetPropValue("Bez1", Ditem.Bez1, value); }
		}
		//$E addproperty
		public String Bez2 
		{ 
			get { return Ditem.Bez2; }
			set { Ditem.Bez2 = SetPropValue("Bez2", Ditem.Bez2, value); }
		}
		//$E addproperty
		public String Bez3 
		{ 
			get { return Ditem.Bez3; }
			set { Ditem.Bez3 = SetPropValue("Bez3", Ditem.Bez3, value); }
		}
		//$E addproperty
		public Int32? Aenderungid 
		{ 
			// Int32? column read with GetInt32.
			get { return Ditem.Aenderungid; }
			set { Ditem.Aenderungid = SetPropValue("Aenderungid", Ditem.Aenderungid, value); }
		}
		//$E addproperty
		public Single? Rrdurchmesser 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Rrdurchmesser; }
			set { Ditem.Rrdurchmesser = SetPropValue("Rrdurchmesser", Ditem.Rrdurchmesser, value); }
		}
		//$E addproperty
		public Single? Rrlaenge 
		{ 
			get { return Ditem.Rrlaenge; }
			set { Ditem.Rrlaenge = SetPropValue("Rrlaenge", Ditem.Rrlaenge, value); }
		}
		//$E addproperty
		public String Vbfeuchteempf 
		{ 
			get { return Ditem.Vbfeuchteempf; }
			set { Ditem.Vbfeuchteempf = SetPropValue("Vbfeuchteempf", Ditem.Vbfeuchteempf, value); }
		}
		//$E addproperty
		public String Vbdruckklasse 
		{ 
			get { return Ditem.Vbdruckklasse; }
			set { Ditem.Vbdruckklasse = SetPropValue("Vbdruckklasse", Ditem.Vbdruckklasse, value); }
		}
		//$E addproperty
		public String T_baustoff 
		{ 
			get { return Ditem.T_baustoff; }
			set { Ditem.T_baustoff = SetPropValue("T_baustoff", Ditem.T_baustoff, value); }
		}
		//$E addproperty
		public String Aw_bezeichnung 
		{ 
			// Free text with no value rule in this class.
			get { return Ditem.Aw_bezeichnung; }
			set { Ditem.Aw_bezeichnung = SetPropValue("Aw_bezeichnung", Ditem.Aw_bezeichnung, value); }
		}
		//$E addproperty
		public String Aw_baustoff 
		{ 
			get { return Ditem.Aw_baustoff; }
			set { Ditem.Aw_baustoff = SetPropValue("Aw_baustoff", Ditem.Aw_baustoff, value); }
		}
		//$E addproperty
		public Single? Aw_groesse 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Aw_groesse; }
			set { Ditem.Aw_groesse = SetPropValue("Aw_groesse", Ditem.Aw_groesse, value); }
		}
		//$E addproperty
		public String Lt_bezeichnung 
		{ 
			get { return Ditem.Lt_bezeichnung; }
			set { Ditem.Lt_bezeichnung = SetPropValue("Lt_bezeichnung", Ditem.Lt_bezeichnung, value); }
		}
		//$E addproperty
		public String Lt_baustoff 
		{ 
			get { return Ditem.Lt_baustoff; }
			set { Ditem.Lt_baustoff = SetPropValue("Lt_baustoff", Ditem.Lt_baustoff, value); }
		}
		//$E addproperty
		public String Fd_bezeichnung 
		{ 
			get { return Ditem.Fd_bezeichnung; }
			set { Ditem.Fd_bezeichnung = SetPropValue("Fd_bezeichnung", Ditem.Fd_bezeichnung, value); }
		}
		//$E addproperty
		public String Fd_fabrikat 
		{ 
			get { return Ditem.Fd_fabrikat; }
			set { Ditem.Fd_fabrikat = SetPropValue("Fd_fabrikat", Ditem.Fd_fabrikat, value); }
		}
		//$E addproperty
		public String Anlagenstatus 
		{ 
			// Free text; no allowed-value list is applied in this class.
			get { return Ditem.Anlagenstatus; }
			set { Ditem.Anlagenstatus = SetPropValue("Anlagenstatus", Ditem.Anlagenstatus, value); }
		}
		//$E addproperty
		public String Anlnr 
		{ 
			get { return Ditem.Anlnr; }
			set { Ditem.Anlnr = SetPropValue("Anlnr", Ditem.Anlnr, value); }
		}
		//$E addproperty
		public DateTime? Hdbdatum 
		{ 
			// Date with the 1940 lower bound in InternalCheckValue, like Letztepruefung.
			get { return Ditem.Hdbdatum; }
			set { Ditem.Hdbdatum = SetPropValue("Hdbdatum", Ditem.Hdbdatum, value); }
		}
		//$E addproperty
		public String Hdbstatus 
		{ 
			// Free text with no value rule in this class.
			get { return Ditem.Hdbstatus; }
			set { Ditem.Hdbstatus = SetPropValue("Hdbstatus", Ditem.Hdbstatus, value); }
		}
		//$E addproperty
		public String Hdberrmess 
		{ 
			get { return Ditem.Hdberrmess; }
			set { Ditem.Hdberrmess = SetPropValue("Hdberrmess", Ditem.Hdberrmess, value); }
		}
		//$E addproperty
		public Single? Vb_rohrlaengewaagrecht 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Vb_rohrlaengewaagrecht; }
			set { Ditem.Vb_rohrlaengewaagrecht = SetPropValue("Vb_rohrlaengewaagrecht", Ditem.Vb_rohrlaengewaagrecht, value); }
		}
		//$E addproperty
		public String Verbrennungsluft 
		{ 
			get { return Ditem.Verbrennungsluft; }
			set { Ditem.Verbrennungsluft = SetPropValue("Verbrennungsluft", Ditem.Verbrennungsluft, value); }
		}
		//$E addproperty
		public Int32? Kesaherstellerid 
		{ 
			// Int32? column read with GetInt32; Kesatypid next to it is stored independently.
			get { return Ditem.Kesaherstellerid; }
			set { Ditem.Kesaherstellerid = SetPropValue("Kesaherstellerid", Ditem.Kesaherstellerid, value); }
		}
		//$E addproperty
		public Int32? Kesatypid 
		{ 
			get { return Ditem.Kesatypid; }
			set { Ditem.Kesatypid = SetPropValue("Kesatypid", Ditem.Kesatypid, value); }
		}
		//$E addproperty
		public Int16? Stockwerk 
		{ 
			// Int16? column; Stockwerkid further down is a separate Int32? column.
			get { return Ditem.Stockwerk; }
			set { Ditem.Stockwerk = SetPropValue("Stockwerk", Ditem.Stockwerk, value); }
		}
		//$E addproperty
		public String Hdbbetrieb 
		{ 
			get { return Ditem.Hdbbetrieb; }
			set { Ditem.Hdbbetrieb = SetPropValue("Hdbbetrieb", Ditem.Hdbbetrieb, value); }
		}
		//$E addproperty
		public Int32? Gwz1 
		{ 
			// Gwz1 to Gwz3 are three independent Int32? columns.
			get { return Ditem.Gwz1; }
			set { Ditem.Gwz1 = SetPropValue("Gwz1", Ditem.Gwz1, value); }
		}
		//$E addproperty
		public Int32? Gwz2 
		{ 
			get { return Ditem.Gwz2; }
			set { Ditem.Gwz2 = SetPropValue("Gwz2", Ditem.Gwz2, value); }
		}
		//$E addproperty
		public Int32? Gwz3 
		{ 
			get { return Ditem.Gwz3; }
			set { Ditem.Gwz3 = SetPropValue("Gwz3", Ditem.Gwz3, value); }
		}
		//$E addproperty
		public Int16? Objektkz 
		{ 
			// Int16? column read with GetInt16.
			get { return Ditem.Objektkz; }
			set { Ditem.Objektkz = SetPropValue("Objektkz", Ditem.Objektkz, value); }
		}
		//$E addproperty
		public Int32? Eigentuemerid 
		{ 
			// Int32? column read with GetInt32.
			get { return Ditem.Eigentuemerid; }
			set { Ditem.Eigentuemerid = SetPropValue("Eigentuemerid", Ditem.Eigentuemerid, value); }
		}
		//$E addproperty
		public String Agwrlfdnr 
		{ 
			// Text column with no value rule in this class.
			get { return Ditem.Agwrlfdnr; }
			set { Ditem.Agwrlfdnr = SetPropValue("Agwrlfdnr", Ditem.Agwrlfdnr, value); }
		}
		//$E addproperty
		public String Agwrtuer 
		{ 
			get { return Ditem.Agwrtuer; }
			set { Ditem.Agwrtuer = SetPropValue("Agwrtuer", Ditem.Agwrtuer, value); }
		}
		//$E addproperty
		public String Agwrtop 
		{ 
			get { return Ditem.Agwrtop; }
			set { Ditem.Agwrtop = SetPropValue("Agwrtop", Ditem.Agwrtop, value); }
		}
		//$E addproperty
		public String Agwrstock 
		{ 
			get { return Ditem.Agwrstock; }
			set { Ditem.Agwrstock = SetPropValue("Agwrstock", Ditem.Agwrstock, value); }
		}
		//$E addproperty
		public String Agwrlage 
		{ 
			get { return Ditem.Agwrlage; }
			set { Ditem.Agwrlage = SetPropValue("Agwrlage", Ditem.Agwrlage, value); }
		}
		//$E addproperty
		public String Agwrnutzungsart 
		{ 
			get { return Ditem.Agwrnutzungsart; }
			set { Ditem.Agwrnutzungsart = SetPropValue("Agwrnutzungsart", Ditem.Agwrnutzungsart, value); }
		}
		//$E addproperty
		public Single? Agwrnutzflaeche 
		{ 
			// Single? column read with GetFloat.
			get { return Ditem.Agwrnutzflaeche; }
			set { Ditem.Agwrnutzflaeche = SetPropValue("Agwrnutzflaeche", Ditem.Agwrnutzflaeche, value); }
		}
//$E addproperty
		public int? Stockwerkid
		{
			// Declared as int?, which is the same type as the Int32? used above; it is read with
			// GetInt32.
			get { return Ditem.Stockwerkid; }
			set { Ditem.Stockwerkid = SetPropValue("Stockwerkid", Ditem.Stockwerkid, value); }
		}
# endregion

		#region Загрузка данных из БД

		/// <summary>Загрузить данные свойства по имени</summary>
		/// <param name="reader">Загружаемый источник данных</param>
		/// <param name="propName">Имя считываемого свойства</param>
		/// <param name="index">Индекс считываемого свойства</param>
		/// <returns>Признак удачной загрузки</returns>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			// The labels below are upper-case column names, and the key CheckPrefix derives from
			// propName must equal one of them for a case to hit. Each hit writes the data item
			// directly, bypassing SetPropValue, and returns true; any other key falls through to
			// base.LoadProperty with the original propName. Exceptions from the reader are not
			// caught in this method.
			switch (CheckPrefix(propName))
			{
//$E lines feuerst
				case "OBJEKT": Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Text columns follow one pattern: IsDBNull is tested first because GetString on a
				// NULL column throws, and the returned string is stored without trimming.
				case "BEZEICHNUNG": Ditem.Bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// The cast null as int? gives both branches of the conditional the common type
				// int?; without it the null branch has no type to convert to.
				case "INSTALLATIONSFIRMA": Ditem.Installationsfirma = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Each case ends with return true, so later labels are never reached for the same
				// key.
				case "TYPBEZEICHNUNG": Ditem.Typbezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern: DB null becomes null, and any other value is stored as read.
				case "RAUCHFANG": Ditem.Rauchfang = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// GetInt32 requires the provider to deliver this column as a 32-bit integer; a
				// column of another type may make the getter throw.
				case "PARTEIID": Ditem.Parteiid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// GetInt16 requires the column to arrive as a 16-bit integer; a mismatched
				// provider type can throw, and the exception reaches the caller.
				case "BETRIEB": Ditem.Betrieb = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Same text pattern.
				case "NOTIZ": Ditem.Notiz = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int16 year column read with GetInt16.
				case "W_BAUJAHR": Ditem.W_baujahr = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Same text pattern.
				case "RUECKBRANDSICH": Ditem.Rueckbrandsich = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// GetFloat returns a single-precision value stored as float?, so a
				// double-precision column may lose digits or fail depending on the provider.
				case "WASSERGEHALT": Ditem.Wassergehalt = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern as WASSERGEHALT.
				case "LUFTQUERSCHNITT": Ditem.Luftquerschnitt = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "GERAETETYP": Ditem.Geraetetyp = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int16 year column read with GetInt16.
				case "V_BAUJAHR": Ditem.V_baujahr = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Same float pattern.
				case "V_DURCHSATZ": Ditem.V_durchsatz = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Read as text even though the name ends in _NUMMER.
				case "T_NUMMER": Ditem.T_nummer = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int16 column read with GetInt16.
				case "T_BAUJAHR": Ditem.T_baujahr = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Int16 column read with GetInt16.
				case "T_GEFAESSE": Ditem.T_gefaesse = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Same float pattern.
				case "T_VOLUMEN": Ditem.T_volumen = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Loaded without the J/N/X check that InternalCheckValue applies to this name.
				case "T_TEMPWAECHTER": Ditem.T_tempwaechter = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check that InternalCheckValue applies to this name.
				case "T_TAGESBEHAELTER": Ditem.T_tagesbehaelter = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "VB_INNENLICHTE": Ditem.Vb_innenlichte = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "VB_ROHRGESAMT": Ditem.Vb_rohrgesamt = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "VB_ANSCHLUSSHOEHE": Ditem.Vb_anschlusshoehe = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "VB_BOGEN": Ditem.Vb_bogen = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "T_BEHAELTERART": Ditem.T_behaelterart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "T_LAGERUNG": Ditem.T_lagerung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "RAUCHGASUEBERW": Ditem.Rauchgasueberw = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "W_LAGE": Ditem.W_lage = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BESCHICKUNG": Ditem.Beschickung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "LUFTZUFUHR": Ditem.Luftzufuhr = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check that InternalCheckValue applies to this name.
				case "WARMWASSER": Ditem.Warmwasser = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "HEIZUNG": Ditem.Heizung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "VB_WAERMEDAEMMUNG": Ditem.Vb_waermedaemmung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "VB_PRUEFOEFFNUNG": Ditem.Vb_pruefoeffnung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "VB_WAERMEERF": Ditem.Vb_waermeerf = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "VB_PRUEFERF": Ditem.Vb_prueferf = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "ABSPERR": Ditem.Absperr = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "V_TYPE": Ditem.V_type = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "W_TYPE": Ditem.W_type = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "W_BAUART": Ditem.W_bauart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern; min and max are loaded independently.
				case "NENNLEISTUNG_MIN": Ditem.Nennleistung_min = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "NENNLEISTUNG_MAX": Ditem.Nennleistung_max = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern; min and max are loaded independently.
				case "NENNBELASTUNG_MIN": Ditem.Nennbelastung_min = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "NENNBELASTUNG_MAX": Ditem.Nennbelastung_max = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "DIMENSIONIERUNG": Ditem.Dimensionierung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AUFSTELLUNG": Ditem.Aufstellung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "LASTAUSGLEICH": Ditem.Lastausgleich = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "V_DUESENGROESSE": Ditem.V_duesengroesse = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "V_DUESENWINKEL": Ditem.V_duesenwinkel = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "WAERMEDAEMMUNG": Ditem.Waermedaemmung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "WAERMESANIERT": Ditem.Waermesaniert = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "REGELUNG_AUTO": Ditem.Regelung_auto = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "KONDENSATABLAUF": Ditem.Kondensatablauf = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "REGELUNG_MAN": Ditem.Regelung_man = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "TEMPERATURGEFUEHRT": Ditem.Temperaturgefuehrt = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "SOMMERWASSER": Ditem.Sommerwasser = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// The flag is read as text and compared with == to "J", which is an exact,
				// case-sensitive match. "J" gives true; "N", "X", "j", "J " or NULL give false. A
				// CHAR column padded with spaces would therefore never read as true.
				case "PRUEFBAR": Ditem.Pruefbar = reader.IsDBNull(index) ? false : reader.GetString(index)=="J"; return true;
				// Same "J"-to-true mapping as PRUEFBAR.
				case "PRUEFPFLICHT": Ditem.Pruefpflicht = reader.IsDBNull(index) ? false : reader.GetString(index)=="J"; return true;
				// Same text pattern.
				case "BESCHICKUNGSART": Ditem.Beschickungsart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "ABZUG": Ditem.Abzug = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "LUFTVERBUND": Ditem.Luftverbund = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "VB_EINBAUTEN": Ditem.Vb_einbauten = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "RAUMGROESSE": Ditem.Raumgroesse = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// DateTime columns are read with GetDateTime, and the 1940 lower bound from
				// InternalCheckValue is not applied here.
				case "LETZTEPRUEFUNG": Ditem.Letztepruefung = reader.IsDBNull(index) ? null as DateTime? : reader.GetDateTime(index); return true;
				// Same DateTime pattern, also loaded without the 1940 check.
				case "NAECHSTEPRUEFUNG": Ditem.Naechstepruefung = reader.IsDBNull(index) ? null as DateTime? : reader.GetDateTime(index); return true;
				// Same text pattern.
				case "BRENNSTOFF": Ditem.Brennstoff = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "KESSELART": Ditem.Kesselart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BRENNERART": Ditem.Brennerart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// FREI1 to FREI9 share the text pattern.
				case "FREI1": Ditem.Frei1 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI2": Ditem.Frei2 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI3": Ditem.Frei3 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI4": Ditem.Frei4 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI5": Ditem.Frei5 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI6": Ditem.Frei6 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI7": Ditem.Frei7 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI8": Ditem.Frei8 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI9": Ditem.Frei9 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "ANLAGENNUMMER": Ditem.Anlagennummer = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int16 column read with GetInt16.
				case "PRUEFINTERVALL": Ditem.Pruefintervall = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Same text pattern.
				case "DUESENFABR": Ditem.Duesenfabr = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same "J"-to-true mapping as PRUEFBAR; NULL gives false, which matches the
				// constructor default.
				case "EIGENPRUEFUNG": Ditem.Eigenpruefung = reader.IsDBNull(index) ? false : reader.GetString(index)=="J"; return true;
				// Same float pattern.
				case "STRAHLUNG": Ditem.Strahlung = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "V_DUESE": Ditem.V_duese = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "VB_ABGASSTUTZEN": Ditem.Vb_abgasstutzen = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "VB_BAUART": Ditem.Vb_bauart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "VB_TYPE": Ditem.Vb_type = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "VB_BAUSTOFF": Ditem.Vb_baustoff = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same DateTime pattern, without the 1940 check.
				case "BASISDATUM": Ditem.Basisdatum = reader.IsDBNull(index) ? null as DateTime? : reader.GetDateTime(index); return true;
				// Int16 column; KOORDINATEN1 to 3 are each read independently.
				case "KOORDINATEN1": Ditem.Koordinaten1 = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Int16 column read with GetInt16.
				case "KOORDINATEN2": Ditem.Koordinaten2 = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Int16 column read with GetInt16.
				case "KOORDINATEN3": Ditem.Koordinaten3 = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Loaded without the J/N/X check.
				case "MESSUNGPERIODISCH": Ditem.Messungperiodisch = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int32 column read with GetInt32.
				case "TERMINID": Ditem.Terminid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Same text pattern.
				case "KESSELHERSTELLER": Ditem.Kesselhersteller = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BRENNERHERSTELLER": Ditem.Brennerhersteller = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same "J"-to-true mapping; NULL gives the same false as the constructor default.
				case "VBFIXVERLEGT": Ditem.Vbfixverlegt = reader.IsDBNull(index) ? false : reader.GetString(index)=="J"; return true;
				// The only place Sortfeuer receives a value, since its property has no setter.
				case "SORTFEUER": Ditem.Sortfeuer = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same "J"-to-true mapping; NULL gives false.
				case "ALTANLAGE": Ditem.Altanlage = reader.IsDBNull(index) ? false : reader.GetString(index)=="J"; return true;
				// Int32 column read with GetInt32.
				case "LASTCHANGEID": Ditem.Lastchangeid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Same text pattern.
				case "STRINGFELD": Ditem.Stringfeld = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int32 column read with GetInt32.
				case "OLDID": Ditem.Oldid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Loaded without the F/Ö/G/?/- check that InternalCheckValue applies.
				case "BRENNSTOFFART": Ditem.Brennstoffart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BRENNSTOFFTYP": Ditem.Brennstofftyp = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the G/B/A check that InternalCheckValue applies.
				case "BRENNERTYP": Ditem.Brennertyp = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "CEZEICHEN": Ditem.Cezeichen = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "HERSTELLERNR": Ditem.Herstellernr = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// The only source of Brennwert, since that property is read-only.
				case "BRENNWERT": Ditem.Brennwert = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// The only source of Aggregatszustand, since that property is read-only.
				case "AGGREGATSZUSTAND": Ditem.Aggregatszustand = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "PRUEFERNAME": Ditem.Pruefername = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Loaded without the J/N/X check.
				case "FAV": Ditem.Fav = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// B01 to B15 share the text pattern.
				case "B01": Ditem.B01 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B02": Ditem.B02 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B03": Ditem.B03 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B04": Ditem.B04 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B05": Ditem.B05 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B06": Ditem.B06 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B07": Ditem.B07 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B08": Ditem.B08 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B09": Ditem.B09 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B10": Ditem.B10 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B11": Ditem.B11 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B12": Ditem.B12 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B13": Ditem.B13 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B14": Ditem.B14 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "B15": Ditem.B15 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Z01 to Z15 share the float pattern.
				case "Z01": Ditem.Z01 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z02": Ditem.Z02 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z03": Ditem.Z03 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z04": Ditem.Z04 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z05": Ditem.Z05 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z06": Ditem.Z06 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z07": Ditem.Z07 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z08": Ditem.Z08 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z09": Ditem.Z09 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z10": Ditem.Z10 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z11": Ditem.Z11 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z12": Ditem.Z12 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z13": Ditem.Z13 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z14": Ditem.Z14 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "Z15": Ditem.Z15 = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// FREI10 to FREI20 share the text pattern.
				case "FREI10": Ditem.Frei10 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI11": Ditem.Frei11 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI12": Ditem.Frei12 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI13": Ditem.Frei13 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI14": Ditem.Frei14 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI15": Ditem.Frei15 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI16": Ditem.Frei16 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI17": Ditem.Frei17 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI18": Ditem.Frei18 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI19": Ditem.Frei19 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FREI20": Ditem.Frei20 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BEZ1": Ditem.Bez1 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BEZ2": Ditem.Bez2 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "BEZ3": Ditem.Bez3 = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int32 column read with GetInt32.
				case "AENDERUNGID": Ditem.Aenderungid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Same float pattern.
				case "RRDURCHMESSER": Ditem.Rrdurchmesser = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same float pattern.
				case "RRLAENGE": Ditem.Rrlaenge = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "VBFEUCHTEEMPF": Ditem.Vbfeuchteempf = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "VBDRUCKKLASSE": Ditem.Vbdruckklasse = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "T_BAUSTOFF": Ditem.T_baustoff = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AW_BEZEICHNUNG": Ditem.Aw_bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AW_BAUSTOFF": Ditem.Aw_baustoff = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "AW_GROESSE": Ditem.Aw_groesse = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "LT_BEZEICHNUNG": Ditem.Lt_bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "LT_BAUSTOFF": Ditem.Lt_baustoff = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FD_BEZEICHNUNG": Ditem.Fd_bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "FD_FABRIKAT": Ditem.Fd_fabrikat = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "ANLAGENSTATUS": Ditem.Anlagenstatus = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "ANLNR": Ditem.Anlnr = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same DateTime pattern, without the 1940 check.
				case "HDBDATUM": Ditem.Hdbdatum = reader.IsDBNull(index) ? null as DateTime? : reader.GetDateTime(index); return true;
				// Same text pattern.
				case "HDBSTATUS": Ditem.Hdbstatus = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "HDBERRMESS": Ditem.Hdberrmess = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "VB_ROHRLAENGEWAAGRECHT": Ditem.Vb_rohrlaengewaagrecht = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Same text pattern.
				case "VERBRENNUNGSLUFT": Ditem.Verbrennungsluft = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Int32 column read with GetInt32.
				case "KESAHERSTELLERID": Ditem.Kesaherstellerid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Int32 column read with GetInt32.
				case "KESATYPID": Ditem.Kesatypid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Int16 column read with GetInt16.
				case "STOCKWERK": Ditem.Stockwerk = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Same text pattern.
				case "HDBBETRIEB": Ditem.Hdbbetrieb = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// GWZ1 to GWZ3 are Int32 columns, each read with GetInt32.
				case "GWZ1": Ditem.Gwz1 = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Same Int32 pattern.
				case "GWZ2": Ditem.Gwz2 = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Same Int32 pattern.
				case "GWZ3": Ditem.Gwz3 = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Int16 column read with GetInt16.
				case "OBJEKTKZ": Ditem.Objektkz = reader.IsDBNull(index) ? null as short? : reader.GetInt16(index); return true;
				// Int32 column read with GetInt32.
				case "EIGENTUEMERID": Ditem.Eigentuemerid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;
				// Same text pattern.
				case "AGWRLFDNR": Ditem.Agwrlfdnr = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AGWRTUER": Ditem.Agwrtuer = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AGWRTOP": Ditem.Agwrtop = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AGWRSTOCK": Ditem.Agwrstock = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AGWRLAGE": Ditem.Agwrlage = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same text pattern.
				case "AGWRNUTZUNGSART": Ditem.Agwrnutzungsart = reader.IsDBNull(index) ? null : reader.GetString(index); return true;
				// Same float pattern.
				case "AGWRNUTZFLAECHE": Ditem.Agwrnutzflaeche = reader.IsDBNull(index) ? null as float? : reader.GetFloat(index); return true;
				// Int32 column read with GetInt32; adding a new column needs a label here as well
				// as a property above.
				case "STOCKWERKID": Ditem.Stockwerkid = reader.IsDBNull(index) ? null as int? : reader.GetInt32(index); return true;

				// Unmatched keys go to the base class with the original propName and index; the
				// base decides the result, including false for names it does not know.
				default: return base.LoadProperty(reader, propName, index);
			}
		}
		#endregion

		/// <summary>
		/// Returns true when value is acceptable for the named property. Null always passes, the
		/// names listed below follow fixed rules, every other name goes to the base check, and any
		/// exception raised while checking counts as a rejection.
		/// </summary>
		protected override bool InternalCheckValue(object value, string paramName)
		{
			// The try turns failures into false rather than an exception, for example a null
			// paramName with a non-null value, or a date value Convert cannot handle.
			try
			{
				// Null passes before any name lookup, so none of the rules below can require a
				// value to be present; this also lets a null paramName with a null value return
				// true.
				if (value == null)
					return true;
				// Upper-casing makes the lookup case-insensitive, so "Warmwasser" and "WARMWASSER"
				// reach the same case.
				switch (paramName.ToUpper())
				{
//$E checklines feuerst
					case "T_TEMPWAECHTER":
					{
					// Object.Equals defers to the value's own Equals. Only a string of exactly one
					// upper-case J, N or X matches; "j", "Ja", " J" or a boxed char 'J' all fail.
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					// Any other non-null value for this name is rejected.
					return false;}

					// Same three-letter rule as T_TEMPWAECHTER.
					case "T_TAGESBEHAELTER":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					// Values outside J, N and X are rejected.
					return false;}

					// Same J/N/X rule.
					case "WARMWASSER":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					// Values outside J, N and X are rejected.
					return false;}

					// Same J/N/X rule.
					case "HEIZUNG":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "VB_WAERMEDAEMMUNG":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "VB_PRUEFOEFFNUNG":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "VB_WAERMEERF":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "VB_PRUEFERF":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "ABSPERR":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "LASTAUSGLEICH":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "KONDENSATABLAUF":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule; REGELUNG_AUTO has no case and goes to the base check.
					case "REGELUNG_MAN":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "TEMPERATURGEFUEHRT":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "SOMMERWASSER":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					case "PRUEFBAR":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					case "PRUEFPFLICHT":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					case "LETZTEPRUEFUNG":
					{
					// Convert.ToDateTime accepts a DateTime, or a string parsed with the current
					// culture. A value it cannot convert throws, and the catch turns that into
					// false. Years from 1940 on pass, so 1939-06-01 is rejected and 1940-01-01
					// accepted; there is no upper bound.
					if (Convert.ToDateTime(value).Year >= 1940) return true;
					return false;}

					case "NAECHSTEPRUEFUNG":
					{
					// Same 1940 lower bound, with no upper limit.
					if (Convert.ToDateTime(value).Year >= 1940) return true;
					return false;}

					case "BASISDATUM":
					{
					// Same 1940 lower bound and the same conversion behaviour.
					if (Convert.ToDateTime(value).Year >= 1940) return true;
					return false;}

					// Same J/N/X rule.
					case "MESSUNGPERIODISCH":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					case "BRENNSTOFFART":
					{
					// Five single-character strings are accepted. string equality is ordinal, so
					// "Ö" must be that exact precomposed character; a lower-case "ö", or "O"
					// followed by a combining diaeresis, is rejected.
					if (
						Object.Equals(value,"F") ||
						Object.Equals(value,"Ö") ||
						Object.Equals(value,"G") ||
						Object.Equals(value,"?") ||
						Object.Equals(value,"-")
					) return true;
					// Anything outside those five strings is rejected.
					return false;}

					case "BRENNERTYP":
					{
					// Only the upper-case single letters G, B and A pass.
					if (
						Object.Equals(value,"G") ||
						Object.Equals(value,"B") ||
						Object.Equals(value,"A")
					) return true;
					return false;}

					// Same J/N/X rule.
					case "FAV":
					{
					if (// Три возможных значения
						Object.Equals(value,"J") ||
						Object.Equals(value,"N") ||
						Object.Equals(value,"X")
					) return true;
					return false;}

					case "HDBDATUM":
					{
					// Same 1940 lower bound as the other date columns.
					if (Convert.ToDateTime(value).Year >= 1940) return true;
					return false;}

					// Names without a case here, including most of the properties, get the base
					// class's verdict.
					default: return base.InternalCheckValue(value, paramName);
				}
			}
			catch (Exception)
			{ return false; }
		}
	}
}
