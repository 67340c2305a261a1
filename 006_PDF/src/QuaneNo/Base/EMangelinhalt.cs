/*
 * Defines DiMangelinhalt, a plain data item whose properties carry [DbProperty] attributes, and
 * EMangelinhalt, a RecordId entity that exposes those properties and loads them from a database
 * reader. Five bool properties (Feuerbeschau, Mobile, Befund, Hinweis, Aktiv) are tagged with
 * DataBaseTypes.dbtBoolean. When read from the database, these are string columns where "J" means
 * true. The entity creates its data item lazily and keeps it for its whole lifetime, and every
 * getter, setter and loader branch reads or writes that single instance. Unlike the other
 * entities, EMangelinhalt has no date fields and does not override InternalCheckValue, so value
 * checks come entirely from the base class.
 */
using System.Data;
using MeldaVex;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// DataItem-Class für den MangelInhalt
	/// </summary>
	public class DiMangelinhalt : DiId
	{
		/// <summary>
		/// NUMMER (string)
		/// </summary>
		[DbProperty]
		public string Nummer { get; set; }
		/// <summary>
		/// TITEL (string)
		/// </summary>
		[DbProperty]
		public string Titel { get; set; }
		/// <summary>
		/// INHALT (string)
		/// </summary>
		[DbProperty]
		public string Inhalt { get; set; }
		/// <summary>
		/// VORSCHLAG (string)
		/// </summary>
		[DbProperty]
		public string Vorschlag { get; set; }
		/// <summary>
		/// GRUPPE (short)
		/// </summary>
		[DbProperty]
		public short? Gruppe { get; set; }
		/// <summary>
		/// FRIST (short)
		/// </summary>
		[DbProperty]
		public short? Frist { get; set; }
		/// <summary>
		/// FEUERBESCHAU (bool)
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Feuerbeschau { get; set; }
		/// <summary>
		/// LASTCHANGEID (int)
		/// </summary>
		[DbProperty]
		public int? Lastchangeid { get; set; }
		/// <summary>
		/// SORTNR (string)
		/// </summary>
		[DbProperty]
		public string Sortnr { get; set; }
		/// <summary>
		/// GESETZ (string)
		/// </summary>
		[DbProperty]
		public string Gesetz { get; set; }
		/// <summary>
		/// MOBILE (bool)
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Mobile { get; set; }
		/// <summary>
		/// KATALOGID (int)
		/// </summary>
		[DbProperty]
		public int? Katalogid { get; set; }
		/// <summary>
		/// BEFUND (bool)
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Befund { get; set; }
		/// <summary>
		/// KATEGORIE (string)
		/// </summary>
		[DbProperty]
		public string Kategorie { get; set; }
		/// <summary>
		/// HINWEIS (bool)
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Hinweis { get; set; }
		/// <summary>
		/// ZUORDNUNG (string)
		/// </summary>
		[DbProperty]
		public string Zuordnung { get; set; }
		/// <summary>
		/// TEXTCHKLISTE (string)
		/// </summary>
		[DbProperty]
		public string Textchkliste { get; set; }
		/// <summary>
		/// FILTERCHKLISTE (string)
		/// </summary>
		[DbProperty]
		public string Filterchkliste { get; set; }
		/// <summary>
		/// SORTIERUNG (int)
		/// </summary>
		[DbProperty]
		public int? Sortierung { get; set; }
		/// <summary>
		/// AKTIV (bool)
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Aktiv { get; set; }
	};

	/// <summary>
	/// ControlEntity-Class für Entity EMangelinhalt
	/// </summary>
	public class EMangelinhalt : RecordId
	{
		/// <summary>
		/// Holds the lazily created DiMangelinhalt; it is null before the first Ditem access.
		/// </summary>
		DiMangelinhalt ditem;
		/// <summary>
		/// On first access this calls CreateDataItem, casts the result with as, and stores it, so
		/// every later access returns the same data item.
		/// </summary>
		public DiMangelinhalt Ditem => ditem ??= CreateDataItem() as DiMangelinhalt;
		protected override DiBase CreateDataItem()  { return new DiMangelinhalt(); }
		/// <summary>
		/// Returns the shared data item cast to T with as. If T does not fit, the result is null.
		/// </summary>
		public override T GetData<T>() { return Ditem as T; }
		/// <summary>
		/// The id getter and setter delegate to Ditem.Id, so the entity keeps no separate copy of
		/// the id.
		/// </summary>
		protected override int? IdGetter() => Ditem.Id;
		protected override void IdSetter(int? value) => Ditem.Id = value;
		/// <summary>
		/// Sets initial values directly on the data item, which bypasses SetPropValue. Titel,
		/// Frist, Sortierung and the other fields not named here keep whatever DiMangelinhalt gives
		/// them by default.
		/// </summary>
		public EMangelinhalt()
		{
			Ditem.Nummer = null;  
			// The cast is needed because 0 is an int literal and Gruppe is a short?. The stored
			// default is therefore 0 rather than null.
			Ditem.Gruppe = (short)0;  
			Ditem.Feuerbeschau = false;  
			Ditem.Mobile = false;  
			// Katalogid starts at 0 rather than null, so a new, unloaded entity reports 0 for it.
			Ditem.Katalogid = 0;  
			Ditem.Befund = false;  
			Ditem.Hinweis = false;  
			// Every dbtBoolean flag starts as false, which matches what LoadProperty stores for a
			// DBNull column.
			Ditem.Aktiv = false;  
		}
		#region Basis-Member
		
		/// <summary>
		/// NUMMER (string)
		/// </summary>
		public string Nummer
		{
			get => Ditem.Nummer;  
			// The field receives the return value of SetPropValue, not necessarily the value
			// passed in. The property name comes from nameof on DiMangelinhalt, so renaming the
			// data item property keeps the two in step.
			set => Ditem.Nummer = SetPropValue(nameof(DiMangelinhalt.Nummer), Ditem.Nummer, value);
		}

		/// <summary>
		/// TITEL (string)
		/// </summary>
		public string Titel
		{
			get => Ditem.Titel;  
			set => Ditem.Titel = SetPropValue(nameof(DiMangelinhalt.Titel), Ditem.Titel, value);
		}

		/// <summary>
		/// INHALT (string)
		/// </summary>
		public string Inhalt
		{
			get => Ditem.Inhalt;  
			set => Ditem.Inhalt = SetPropValue(nameof(DiMangelinhalt.Inhalt), Ditem.Inhalt, value);
		}

		/// <summary>
		/// VORSCHLAG (string)
		/// </summary>
		public string Vorschlag
		{
			get => Ditem.Vorschlag;  
			set => Ditem.Vorschlag = SetPropValue(nameof(DiMangelinhalt.Vorschlag), Ditem.Vorschlag, value);
		}

		/// <summary>
		/// GRUPPE (short)
		/// </summary>
		public short? Gruppe
		{
			get => Ditem.Gruppe;  
			// A null value can be set, even though the constructor starts Gruppe at 0.
			set => Ditem.Gruppe = SetPropValue(nameof(DiMangelinhalt.Gruppe), Ditem.Gruppe, value);
		}

		/// <summary>
		/// FRIST (short)
		/// </summary>
		public short? Frist
		{
			get => Ditem.Frist;  
			set => Ditem.Frist = SetPropValue(nameof(DiMangelinhalt.Frist), Ditem.Frist, value);
		}

		/// <summary>
		/// FEUERBESCHAU (bool)
		/// </summary>
		public bool Feuerbeschau
		{
			get => Ditem.Feuerbeschau;  
			// Bool properties go through the same SetPropValue path as the nullable ones, with
			// false and true as the old and new values.
			set => Ditem.Feuerbeschau = SetPropValue(nameof(DiMangelinhalt.Feuerbeschau), Ditem.Feuerbeschau, value);
		}

		/// <summary>
		/// LASTCHANGEID (int)
		/// </summary>
		public int? Lastchangeid
		{
			get => Ditem.Lastchangeid;  
			set => Ditem.Lastchangeid = SetPropValue(nameof(DiMangelinhalt.Lastchangeid), Ditem.Lastchangeid, value);
		}

		/// <summary>
		/// SORTNR (string)
		/// </summary>
		public string Sortnr
		{
			get => Ditem.Sortnr;  
			set => Ditem.Sortnr = SetPropValue(nameof(DiMangelinhalt.Sortnr), Ditem.Sortnr, value);
		}

		/// <summary>
		/// GESETZ (string)
		/// </summary>
		public string Gesetz
		{
			get => Ditem.Gesetz;  
			set => Ditem.Gesetz = SetPropValue(nameof(DiMangelinhalt.Gesetz), Ditem.Gesetz, value);
		}

		/// <summary>
		/// MOBILE (bool)
		/// </summary>
		public bool Mobile
		{
			get => Ditem.Mobile;  
			set => Ditem.Mobile = SetPropValue(nameof(DiMangelinhalt.Mobile), Ditem.Mobile, value);
		}

		/// <summary>
		/// KATALOGID (int)
		/// </summary>
		public int? Katalogid
		{
			get => Ditem.Katalogid;  
			set => Ditem.Katalogid = SetPropValue(nameof(DiMangelinhalt.Katalogid), Ditem.Katalogid, value);
		}

		/// <summary>
		/// BEFUND (bool)
		/// </summary>
		public bool Befund
		{
			get => Ditem.Befund;  
			set => Ditem.Befund = SetPropValue(nameof(DiMangelinhalt.Befund), Ditem.Befund, value);
		}

		/// <summary>
		/// KATEGORIE (string)
		/// </summary>
		public string Kategorie
		{
			get => Ditem.Kategorie;  
			set => Ditem.Kategorie = SetPropValue(nameof(DiMangelinhalt.Kategorie), Ditem.Kategorie, value);
		}

		/// <summary>
		/// HINWEIS (bool)
		/// </summary>
		public bool Hinweis
		{
			get => Ditem.Hinweis;  
			set => Ditem.Hinweis = SetPropValue(nameof(DiMangelinhalt.Hinweis), Ditem.Hinweis, value);
		}

		/// <summary>
		/// ZUORDNUNG (string)
		/// </summary>
		public string Zuordnung
		{
			get => Ditem.Zuordnung;  
			set => Ditem.Zuordnung = SetPropValue(nameof(DiMangelinhalt.Zuordnung), Ditem.Zuordnung, value);
		}

		/// <summary>
		/// TEXTCHKLISTE (string)
		/// </summary>
		public string Textchkliste
		{
			get => Ditem.Textchkliste;  
			set => Ditem.Textchkliste = SetPropValue(nameof(DiMangelinhalt.Textchkliste), Ditem.Textchkliste, value);
		}

		/// <summary>
		/// FILTERCHKLISTE (string)
		/// </summary>
		public string Filterchkliste
		{
			get => Ditem.Filterchkliste;  
			set => Ditem.Filterchkliste = SetPropValue(nameof(DiMangelinhalt.Filterchkliste), Ditem.Filterchkliste, value);
		}

		/// <summary>
		/// SORTIERUNG (int)
		/// </summary>
		public int? Sortierung
		{
			get => Ditem.Sortierung;  
			set => Ditem.Sortierung = SetPropValue(nameof(DiMangelinhalt.Sortierung), Ditem.Sortierung, value);
		}

		/// <summary>
		/// AKTIV (bool)
		/// </summary>
		public bool Aktiv
		{
			get => Ditem.Aktiv;  
			set => Ditem.Aktiv = SetPropValue(nameof(DiMangelinhalt.Aktiv), Ditem.Aktiv, value);
		}

		#endregion //Basis-Member
		

		#region Entity-Funktionen
		
		/// <summary>
		/// Maps one reader column into the data item by matching CheckPrefix(propName) against
		/// upper-case field names. It returns true once a field is set. Nullable columns become
		/// null on DBNull, and bool columns become false.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index ) 
		{
			switch(CheckPrefix(propName))
			{
				case "NUMMER":
				{	Ditem.Nummer = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "TITEL":
				{	Ditem.Titel = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "INHALT":
				{	Ditem.Inhalt = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "VORSCHLAG":
				{	Ditem.Vorschlag = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "GRUPPE":
				{	Ditem.Gruppe = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); return true;  }
				case "FRIST":
				{	Ditem.Frist = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); return true;  }
				// The column is read as a string and compared to "J" case-sensitively. For
				// example, "J" sets Feuerbeschau to true, while "N", "j" or an empty string set it
				// to false. Mobile, Befund, Hinweis and Aktiv follow the same rule.
				case "FEUERBESCHAU":
				{	Ditem.Feuerbeschau = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "LASTCHANGEID":
				{	Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "SORTNR":
				{	Ditem.Sortnr = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "GESETZ":
				{	Ditem.Gesetz = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "MOBILE":
				{	Ditem.Mobile = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "KATALOGID":
				{	Ditem.Katalogid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "BEFUND":
				{	Ditem.Befund = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "KATEGORIE":
				{	Ditem.Kategorie = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "HINWEIS":
				{	Ditem.Hinweis = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "ZUORDNUNG":
				{	Ditem.Zuordnung = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "TEXTCHKLISTE":
				{	Ditem.Textchkliste = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "FILTERCHKLISTE":
				{	Ditem.Filterchkliste = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "SORTIERUNG":
				{	Ditem.Sortierung = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "AKTIV":
				{	Ditem.Aktiv = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
			}
			// A column name not listed above, such as the id, is passed to RecordId.LoadProperty,
			// and its result is returned.
			return base.LoadProperty(reader, propName, index);
		}
		

		#endregion //Entity-Funktionen
	}
}
