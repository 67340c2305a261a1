/*
 * Holds one row of the view VW_LEISTUNG as a record. Every value lives in a lazily created
 * DiVwLeistung, which GetData, the Id accessors and each property read and write. Each property
 * setter passes its own name, the old value and the new value to SetPropValue and stores what
 * comes back, while LoadProperty fills the item straight from a data reader by upper-case column
 * name. Adding a column means a DiVwLeistung member, a property here and a case in LoadProperty.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// Entity for the view VW_LEISTUNG: one service (Leistung) of an object with its sweeping plan.
	/// </summary>
	public class EVwLeistung : RecordId
	{
		/// <summary>
		/// Created on first use by Ditem from CreateDataItem; if an override returned another
		/// DiBase type, the as cast would leave this null and every property access would throw.
		/// </summary>
		private DiVwLeistung ditem;
		/// <summary>
		/// Every property goes through this getter, so the item is created on the first read or
		/// write of any value, including during LoadProperty.
		/// </summary>
		public DiVwLeistung Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiVwLeistung); } }

		/// <summary>
		/// Ditem calls this whenever the field is still null.
		/// </summary>
		protected override DiBase CreateDataItem()
		{
			return new DiVwLeistung();
		}

		/// <summary>
		/// The as cast returns null when the item is not a T.
		/// </summary>
		public override T GetData<T>()
		{
			return Ditem as T;
		}

		/// <summary>
		/// The id is kept in the data item, so it is read and loaded like every other value.
		/// </summary>
		protected override int? IdGetter()
		{
			return Ditem.Id;
		}

		/// <summary>
		/// Writes the item directly, without SetPropValue.
		/// </summary>
		protected override void IdSetter(int? value)
		{
			Ditem.Id = value;
		}

		/// <summary>
		/// Kbid, Route and Parteiid are int? and are loaded with GetInt32.
		/// </summary>
		public int? Kbid
		{
			get { return Ditem.Kbid; }
			// The literal passed to SetPropValue matches the property name; renaming a property
			// means changing this string too, and the same holds for every setter below.
			set { Ditem.Kbid = SetPropValue("Kbid", Ditem.Kbid, value); }
		}

		public short? Jahr
		{
			get { return Ditem.Jahr; }
			set { Ditem.Jahr = SetPropValue("Jahr", Ditem.Jahr, value); }
		}

		public string Tarif
		{
			get { return Ditem.Tarif; }
			set { Ditem.Tarif = SetPropValue("Tarif", Ditem.Tarif, value); }
		}

		public string Kehrung
		{
			get { return Ditem.Kehrung; }
			set { Ditem.Kehrung = SetPropValue("Kehrung", Ditem.Kehrung, value); }
		}

		public string Mitarbeiter
		{
			get { return Ditem.Mitarbeiter; }
			set { Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value); }
		}

		public string Plantag
		{
			get { return Ditem.Plantag; }
			set { Ditem.Plantag = SetPropValue("Plantag", Ditem.Plantag, value); }
		}

		/// <summary>
		/// Kehrtag is the text that GetKehrTag indexes by month.
		/// </summary>
		public string Kehrtag
		{
			get { return Ditem.Kehrtag; }
			set { Ditem.Kehrtag = SetPropValue("Kehrtag", Ditem.Kehrtag, value); }
		}

		public string Versuche
		{
			get { return Ditem.Versuche; }
			set { Ditem.Versuche = SetPropValue("Versuche", Ditem.Versuche, value); }
		}

		/// <summary>
		/// Stored as a bool here but held as text in the row: LoadProperty sets it true only for
		/// exactly "J".
		/// </summary>
		public bool Aktiviert
		{
			get { return Ditem.Aktiviert; }
			set { Ditem.Aktiviert = SetPropValue("Aktiviert", Ditem.Aktiviert, value); }
		}

		public string Kehrinfo
		{
			get { return Ditem.Kehrinfo; }
			set { Ditem.Kehrinfo = SetPropValue("Kehrinfo", Ditem.Kehrinfo, value); }
		}

		public int? Route
		{
			get { return Ditem.Route; }
			set { Ditem.Route = SetPropValue("Route", Ditem.Route, value); }
		}

		public string Planmitarbeiter
		{
			get { return Ditem.Planmitarbeiter; }
			set { Ditem.Planmitarbeiter = SetPropValue("Planmitarbeiter", Ditem.Planmitarbeiter, value); }
		}

		public string Objekt
		{
			get { return Ditem.Objekt; }
			set { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value); }
		}

		public string Rauchfang
		{
			get { return Ditem.Rauchfang; }
			set { Ditem.Rauchfang = SetPropValue("Rauchfang", Ditem.Rauchfang, value); }
		}

		public string Feuerstaette
		{
			get { return Ditem.Feuerstaette; }
			set { Ditem.Feuerstaette = SetPropValue("Feuerstaette", Ditem.Feuerstaette, value); }
		}

		public string Tarifplan
		{
			get { return Ditem.Tarifplan; }
			set { Ditem.Tarifplan = SetPropValue("Tarifplan", Ditem.Tarifplan, value); }
		}

		public string Kunde
		{
			get { return Ditem.Kunde; }
			set { Ditem.Kunde = SetPropValue("Kunde", Ditem.Kunde, value); }
		}

		public short? Jahresmodus
		{
			get { return Ditem.Jahresmodus; }
			set { Ditem.Jahresmodus = SetPropValue("Jahresmodus", Ditem.Jahresmodus, value); }
		}

		public short? Jahrnext
		{
			get { return Ditem.Jahrnext; }
			set { Ditem.Jahrnext = SetPropValue("Jahrnext", Ditem.Jahrnext, value); }
		}

		public string Jahresplankehrung
		{
			get { return Ditem.Jahresplankehrung; }
			set { Ditem.Jahresplankehrung = SetPropValue("Jahresplankehrung", Ditem.Jahresplankehrung, value); }
		}

		public string Kehrungplan
		{
			get { return Ditem.Kehrungplan; }
			set { Ditem.Kehrungplan = SetPropValue("Kehrungplan", Ditem.Kehrungplan, value); }
		}

		public int? Parteiid
		{
			get { return Ditem.Parteiid; }
			set { Ditem.Parteiid = SetPropValue("Parteiid", Ditem.Parteiid, value); }
		}

		public short? Lfdnr
		{
			get { return Ditem.Lfdnr; }
			set { Ditem.Lfdnr = SetPropValue("Lfdnr", Ditem.Lfdnr, value); }
		}

		public string Erschwernis
		{
			get { return Ditem.Erschwernis; }
			set { Ditem.Erschwernis = SetPropValue("Erschwernis", Ditem.Erschwernis, value); }
		}

		public string Brennstoff
		{
			get { return Ditem.Brennstoff; }
			set { Ditem.Brennstoff = SetPropValue("Brennstoff", Ditem.Brennstoff, value); }
		}

		public string Text
		{
			get { return Ditem.Text; }
			set { Ditem.Text = SetPropValue("Text", Ditem.Text, value); }
		}

		/// <summary>
		/// Stk, Gm, Zuschlag and Gebzuschlag are single precision and are read with GetFloat.
		/// </summary>
		public float? Stk
		{
			get { return Ditem.Stk; }
			set { Ditem.Stk = SetPropValue("Stk", Ditem.Stk, value); }
		}

		public float? Gm
		{
			get { return Ditem.Gm; }
			set { Ditem.Gm = SetPropValue("Gm", Ditem.Gm, value); }
		}

		/// <summary>
		/// The only double? among the numbers, so LoadProperty reads it with GetDouble.
		/// </summary>
		public double? Pauschale
		{
			get { return Ditem.Pauschale; }
			set { Ditem.Pauschale = SetPropValue("Pauschale", Ditem.Pauschale, value); }
		}

		public float? Zuschlag
		{
			get { return Ditem.Zuschlag; }
			set { Ditem.Zuschlag = SetPropValue("Zuschlag", Ditem.Zuschlag, value); }
		}

		public float? Gebzuschlag
		{
			get { return Ditem.Gebzuschlag; }
			set { Ditem.Gebzuschlag = SetPropValue("Gebzuschlag", Ditem.Gebzuschlag, value); }
		}

		public string Bezeichnung
		{
			get { return Ditem.Bezeichnung; }
			set { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value); }
		}

		public string Sortfang
		{
			get { return Ditem.Sortfang; }
			set { Ditem.Sortfang = SetPropValue("Sortfang", Ditem.Sortfang, value); }
		}

		public string Sortfeuer
		{
			get { return Ditem.Sortfeuer; }
			set { Ditem.Sortfeuer = SetPropValue("Sortfeuer", Ditem.Sortfeuer, value); }
		}

		/// <summary>
		/// Read the same way as Aktiviert: a NULL column or any text but "J" gives false.
		/// </summary>
		public bool Geloescht
		{
			get { return Ditem.Geloescht; }
			set { Ditem.Geloescht = SetPropValue("Geloescht", Ditem.Geloescht, value); }
		}

		public string Rechnungstext
		{
			get { return Ditem.Rechnungstext; }
			set { Ditem.Rechnungstext = SetPropValue("Rechnungstext", Ditem.Rechnungstext, value); }
		}

		public string Extra
		{
			get { return Ditem.Extra; }
			set { Ditem.Extra = SetPropValue("Extra", Ditem.Extra, value); }
		}

		/// <summary>
		/// The only date value; a NULL column loads as null.
		/// </summary>
		public DateTime? Letztekehrung
		{
			get { return Ditem.Letztekehrung; }
			set { Ditem.Letztekehrung = SetPropValue("Letztekehrung", Ditem.Letztekehrung, value); }
		}

		public short? Abrstatus
		{
			get { return Ditem.Abrstatus; }
			set { Ditem.Abrstatus = SetPropValue("Abrstatus", Ditem.Abrstatus, value); }
		}

		public string Gruppe
		{
			get { return Ditem.Gruppe; }
			set { Ditem.Gruppe = SetPropValue("Gruppe", Ditem.Gruppe, value); }
		}

		public string Kurztext
		{
			get { return Ditem.Kurztext; }
			set { Ditem.Kurztext = SetPropValue("Kurztext", Ditem.Kurztext, value); }
		}

		/// <summary>
		/// Textfeld1 to Textfeld3 are three separate text columns, each loaded by its own case.
		/// </summary>
		public string Textfeld1
		{
			get { return Ditem.Textfeld1; }
			set { Ditem.Textfeld1 = SetPropValue("Textfeld1", Ditem.Textfeld1, value); }
		}

		public string Textfeld2
		{
			get { return Ditem.Textfeld2; }
			set { Ditem.Textfeld2 = SetPropValue("Textfeld2", Ditem.Textfeld2, value); }
		}

		public string Textfeld3
		{
			get { return Ditem.Textfeld3; }
			set { Ditem.Textfeld3 = SetPropValue("Textfeld3", Ditem.Textfeld3, value); }
		}

		public string Zusatzinfo
		{
			get { return Ditem.Zusatzinfo; }
			set { Ditem.Zusatzinfo = SetPropValue("Zusatzinfo", Ditem.Zusatzinfo, value); }
		}

		public string Anmerkung
		{
			get { return Ditem.Anmerkung; }
			set { Ditem.Anmerkung = SetPropValue("Anmerkung", Ditem.Anmerkung, value); }
		}

		/// <summary>
		/// The last property; each property above has a matching case in LoadProperty.
		/// </summary>
		public string Verbergen
		{
			get { return Ditem.Verbergen; }
			set { Ditem.Verbergen = SetPropValue("Verbergen", Ditem.Verbergen, value); }
		}

		/// <summary>
		/// The day the service was done in the month (1-12), "" when not yet.
		/// </summary>
		public string GetKehrTag(int monat)
		{
			// Kehrtag is null when its column was NULL; GetIndexString is an extension method, so
			// the call is still made with a null receiver.
			return Kehrtag.GetIndexString(monat);
		}

		/// <summary>
		/// The service's tariff and name, as the change log shows it.
		/// </summary>
		public virtual string GetChangeInfo()
		{
			// String concatenation turns null into empty text: Tarif "A" and Bezeichnung "B" give
			// "A B", and a null Tarif gives " B". Being virtual, a derived class may return other
			// text.
			return Tarif + " " + Bezeichnung;
		}

		/// <summary>
		/// Fills the data item straight from a row, bypassing SetPropValue. Names not matched here
		/// are left to the base class.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			// The result of CheckPrefix is compared with upper-case column names; each case sets
			// the item field directly and returns true.
			switch (CheckPrefix(propName))
			{
				case "KBID":
					// A NULL column gives null; any other value goes through GetInt32, and the
					// cast makes it a nullable int.
					Ditem.Kbid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "JAHR":
					// Jahr, Jahresmodus, Jahrnext, Lfdnr and Abrstatus use GetInt16 to match their
					// short? properties.
					Ditem.Jahr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "TARIF":
					// Text columns are read with GetString; NULL stays null, so an empty string
					// comes only from stored empty text.
					Ditem.Tarif = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KEHRUNG":
					Ditem.Kehrung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "MITARBEITER":
					Ditem.Mitarbeiter = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "PLANTAG":
					Ditem.Plantag = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KEHRTAG":
					Ditem.Kehrtag = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "VERSUCHE":
					Ditem.Versuche = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "AKTIVIERT":
					// Only the exact text "J" counts as true; "j", "N", any other text and NULL
					// all give false.
					Ditem.Aktiviert = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "KEHRINFO":
					Ditem.Kehrinfo = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "ROUTE":
					// ROUTE and PARTEIID, like KBID, are 32-bit integers.
					Ditem.Route = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "PLANMITARBEITER":
					Ditem.Planmitarbeiter = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "OBJEKT":
					Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "RAUCHFANG":
					Ditem.Rauchfang = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FEUERSTAETTE":
					Ditem.Feuerstaette = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TARIFPLAN":
					Ditem.Tarifplan = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KUNDE":
					Ditem.Kunde = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "JAHRESMODUS":
					Ditem.Jahresmodus = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "JAHRNEXT":
					Ditem.Jahrnext = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "JAHRESPLANKEHRUNG":
					Ditem.Jahresplankehrung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KEHRUNGPLAN":
					Ditem.Kehrungplan = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "PARTEIID":
					Ditem.Parteiid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "LFDNR":
					Ditem.Lfdnr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "ERSCHWERNIS":
					Ditem.Erschwernis = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "BRENNSTOFF":
					Ditem.Brennstoff = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TEXT":
					Ditem.Text = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "STK":
					// GetFloat serves the single-precision values, while PAUSCHALE below uses
					// GetDouble for its double? property.
					Ditem.Stk = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "GM":
					Ditem.Gm = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "PAUSCHALE":
					// Double precision, unlike the four float values around it.
					Ditem.Pauschale = reader.IsDBNull(index) ? null : (double?)reader.GetDouble(index);
					return true;
				case "ZUSCHLAG":
					Ditem.Zuschlag = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "GEBZUSCHLAG":
					Ditem.Gebzuschlag = reader.IsDBNull(index) ? null : (float?)reader.GetFloat(index);
					return true;
				case "BEZEICHNUNG":
					Ditem.Bezeichnung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "SORTFANG":
					Ditem.Sortfang = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "SORTFEUER":
					Ditem.Sortfeuer = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "GELOESCHT":
					// Same rule as AKTIVIERT: only "J" gives true.
					Ditem.Geloescht = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "RECHNUNGSTEXT":
					Ditem.Rechnungstext = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "EXTRA":
					Ditem.Extra = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "LETZTEKEHRUNG":
					// GetDateTime fills Letztekehrung; NULL leaves it null.
					Ditem.Letztekehrung = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "ABRSTATUS":
					Ditem.Abrstatus = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "GRUPPE":
					Ditem.Gruppe = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KURZTEXT":
					Ditem.Kurztext = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TEXTFELD1":
					Ditem.Textfeld1 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TEXTFELD2":
					Ditem.Textfeld2 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "TEXTFELD3":
					Ditem.Textfeld3 = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "ZUSATZINFO":
					Ditem.Zusatzinfo = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "ANMERKUNG":
					Ditem.Anmerkung = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "VERBERGEN":
					// The last case; a new column needs a case here as well as a property, or its
					// value is left to the base class.
					Ditem.Verbergen = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				default:
					// Any other name goes to the base class, whose result is returned unchanged,
					// so false can come back from here.
					return base.LoadProperty(reader, propName, index);
			}
		}
	}
}

