/*
 * Wraps a DiMangel data item in a RecordId entity. Each public property reads from or writes to a
 * field of that one data item. Loading from an IDataReader goes through LoadProperty, which fills
 * the data item directly by column name. Date values are checked in InternalCheckValue, which
 * rejects years before 1940. The data item is created lazily on first access and then shared by
 * the constructor, the properties, the id accessors and the loader.
 */
using System;
using System.Data;
using MeldaVex;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// ControlEntity-Class für Entity EMangel
	/// </summary>
	public class EMangel : RecordId
	{
		/// <summary>
		/// Backing field for Ditem; it stays null until Ditem is first read.
		/// </summary>
		DiMangel ditem;
		/// <summary>
		/// Creates the data item on first access through the overridable CreateDataItem and caches
		/// it. Later reads return the same instance, so properties, LoadProperty and the id
		/// accessors all work on one object.
		/// </summary>
		public DiMangel Ditem => ditem ??= CreateDataItem() as DiMangel;
		protected override DiBase CreateDataItem()  { return new DiMangel(); }
		/// <summary>
		/// Hands out the cached data item cast with as, so a T the DiMangel cannot be cast to
		/// yields null rather than an exception.
		/// </summary>
		public override T GetData<T>() { return Ditem as T; }
		/// <summary>
		/// The record id is stored on the data item itself, so reading or writing the entity's id
		/// and Ditem.Id touch the same value.
		/// </summary>
		protected override int? IdGetter() => Ditem.Id;
		protected override void IdSetter(int? value) => Ditem.Id = value;
		/// <summary>
		/// Writes defaults straight into the data item instead of going through the public setters,
		/// so SetPropValue is not called for these initial values. Fields not listed, such as
		/// Warndatum or Status, keep the data item's own defaults.
		/// </summary>
		public EMangel()
		{
			Ditem.Datensatz = 0;  
			Ditem.Objekt = null;  
			Ditem.Erstelldatum = null;  
			Ditem.Beanstandung = false;  
			Ditem.Tabelle = 0;  
			Ditem.Nummer = null;  
			Ditem.Lebensgefahr = false;  
			Ditem.Mangelid = 0;  
		}
		#region Basis-Member
		
		/// <summary>
		/// DATENSATZ (int)
		/// </summary>
		public int? Datensatz
		{
			get => Ditem.Datensatz;  
			// The value actually stored is whatever SetPropValue returns, given the data item's
			// property name, the current value and the new one. The same pattern repeats for every
			// property below.
			set => Ditem.Datensatz = SetPropValue(nameof(DiMangel.Datensatz), Ditem.Datensatz, value);
		}

		/// <summary>
		/// OBJEKT (string)
		/// </summary>
		public string Objekt
		{
			get => Ditem.Objekt;  
			set => Ditem.Objekt = SetPropValue(nameof(DiMangel.Objekt), Ditem.Objekt, value);
		}

		/// <summary>
		/// ERSTELLDATUM (DateTime)
		/// </summary>
		public DateTime? Erstelldatum
		{
			get => Ditem.Erstelldatum;  
			set => Ditem.Erstelldatum = SetPropValue(nameof(DiMangel.Erstelldatum), Ditem.Erstelldatum, value);
		}

		/// <summary>
		/// WARNDATUM (DateTime)
		/// </summary>
		public DateTime? Warndatum
		{
			get => Ditem.Warndatum;  
			set => Ditem.Warndatum = SetPropValue(nameof(DiMangel.Warndatum), Ditem.Warndatum, value);
		}

		/// <summary>
		/// BEHEBUNGSDATUM (DateTime)
		/// </summary>
		public DateTime? Behebungsdatum
		{
			get => Ditem.Behebungsdatum;  
			set => Ditem.Behebungsdatum = SetPropValue(nameof(DiMangel.Behebungsdatum), Ditem.Behebungsdatum, value);
		}

		/// <summary>
		/// BEANSTANDUNG (bool)
		/// </summary>
		public bool Beanstandung
		{
			get => Ditem.Beanstandung;  
			set => Ditem.Beanstandung = SetPropValue(nameof(DiMangel.Beanstandung), Ditem.Beanstandung, value);
		}

		/// <summary>
		/// TABELLE (int)
		/// </summary>
		public int? Tabelle
		{
			get => Ditem.Tabelle;  
			set => Ditem.Tabelle = SetPropValue(nameof(DiMangel.Tabelle), Ditem.Tabelle, value);
		}

		/// <summary>
		/// ZUSATZ (string)
		/// </summary>
		public string Zusatz
		{
			get => Ditem.Zusatz;  
			set => Ditem.Zusatz = SetPropValue(nameof(DiMangel.Zusatz), Ditem.Zusatz, value);
		}

		/// <summary>
		/// NUMMER (string)
		/// </summary>
		public string Nummer
		{
			get => Ditem.Nummer;  
			set => Ditem.Nummer = SetPropValue(nameof(DiMangel.Nummer), Ditem.Nummer, value);
		}

		/// <summary>
		/// TEXT (string)
		/// </summary>
		public string Text
		{
			get => Ditem.Text;  
			set => Ditem.Text = SetPropValue(nameof(DiMangel.Text), Ditem.Text, value);
		}

		/// <summary>
		/// LEBENSGEFAHR (bool)
		/// </summary>
		public bool Lebensgefahr
		{
			get => Ditem.Lebensgefahr;  
			set => Ditem.Lebensgefahr = SetPropValue(nameof(DiMangel.Lebensgefahr), Ditem.Lebensgefahr, value);
		}

		/// <summary>
		/// TERMINID (int)
		/// </summary>
		public int? Terminid
		{
			get => Ditem.Terminid;  
			set => Ditem.Terminid = SetPropValue(nameof(DiMangel.Terminid), Ditem.Terminid, value);
		}

		/// <summary>
		/// PARTEIID (int)
		/// </summary>
		public int? Parteiid
		{
			get => Ditem.Parteiid;  
			set => Ditem.Parteiid = SetPropValue(nameof(DiMangel.Parteiid), Ditem.Parteiid, value);
		}

		/// <summary>
		/// LASTCHANGEID (int)
		/// </summary>
		public int? Lastchangeid
		{
			get => Ditem.Lastchangeid;  
			set => Ditem.Lastchangeid = SetPropValue(nameof(DiMangel.Lastchangeid), Ditem.Lastchangeid, value);
		}

		/// <summary>
		/// STRINGFELD (string)
		/// </summary>
		public string Stringfeld
		{
			get => Ditem.Stringfeld;  
			set => Ditem.Stringfeld = SetPropValue(nameof(DiMangel.Stringfeld), Ditem.Stringfeld, value);
		}

		/// <summary>
		/// LFDNR (short)
		/// </summary>
		public short? Lfdnr
		{
			get => Ditem.Lfdnr;  
			set => Ditem.Lfdnr = SetPropValue(nameof(DiMangel.Lfdnr), Ditem.Lfdnr, value);
		}

		/// <summary>
		/// MANGELID (int)
		/// </summary>
		public int? Mangelid
		{
			get => Ditem.Mangelid;  
			set => Ditem.Mangelid = SetPropValue(nameof(DiMangel.Mangelid), Ditem.Mangelid, value);
		}

		/// <summary>
		/// ERLEDIGTID (int)
		/// </summary>
		public int? Erledigtid
		{
			get => Ditem.Erledigtid;  
			set => Ditem.Erledigtid = SetPropValue(nameof(DiMangel.Erledigtid), Ditem.Erledigtid, value);
		}

		/// <summary>
		/// ERFASSUNG (short)
		/// </summary>
		public short? Erfassung
		{
			get => Ditem.Erfassung;  
			set => Ditem.Erfassung = SetPropValue(nameof(DiMangel.Erfassung), Ditem.Erfassung, value);
		}

		/// <summary>
		/// STATUS (short)
		/// </summary>
		public short? Status
		{
			get => Ditem.Status;  
			set => Ditem.Status = SetPropValue(nameof(DiMangel.Status), Ditem.Status, value);
		}

		#endregion //Basis-Member
		

		#region Entity-Funktionen
		
		/// <summary>
		/// Fills one field from the current reader row. CheckPrefix(propName) is matched against
		/// upper-case column names. A match stores the column value, with DBNull becoming null or
		/// false, and returns true. Any other name falls through to the base class.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index ) 
		{
			switch(CheckPrefix(propName))
			{
				case "DATENSATZ":
				{	Ditem.Datensatz = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "OBJEKT":
				{	Ditem.Objekt = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "ERSTELLDATUM":
				{	Ditem.Erstelldatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index); return true;  }
				case "WARNDATUM":
				{	Ditem.Warndatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index); return true;  }
				case "BEHEBUNGSDATUM":
				{	Ditem.Behebungsdatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index); return true;  }
				// Boolean columns are read as strings, and only an exact, case-sensitive "J" gives
				// true. For example, "J" gives true, while "N", "j" or DBNull give false.
				case "BEANSTANDUNG":
				{	Ditem.Beanstandung = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "TABELLE":
				{	Ditem.Tabelle = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "ZUSATZ":
				{	Ditem.Zusatz = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "NUMMER":
				{	Ditem.Nummer = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "TEXT":
				{	Ditem.Text = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "LEBENSGEFAHR":
				{	Ditem.Lebensgefahr = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "TERMINID":
				{	Ditem.Terminid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "PARTEIID":
				{	Ditem.Parteiid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "LASTCHANGEID":
				{	Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "STRINGFELD":
				{	Ditem.Stringfeld = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "LFDNR":
				{	Ditem.Lfdnr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); return true;  }
				case "MANGELID":
				{	Ditem.Mangelid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "ERLEDIGTID":
				{	Ditem.Erledigtid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "ERFASSUNG":
				{	Ditem.Erfassung = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); return true;  }
				case "STATUS":
				{	Ditem.Status = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); return true;  }
			}
			// Columns this entity does not map, such as the id, are left to RecordId to handle.
			return base.LoadProperty(reader, propName, index);
		}
		
		/// <summary>
		/// Validates a single value by parameter name. A null value always passes. The name is
		/// upper-cased first, so "Erstelldatum" matches the ERSTELLDATUM case. Any exception, for
		/// instance from a value Convert.ToDateTime cannot convert, a null paramName with a
		/// non-null value, or a failure in the base check, is swallowed and reported as false.
		/// </summary>
		protected override bool InternalCheckValue(object value, string paramName)
		{
			try
			{
				if( value == null )
					return true;
				switch (paramName.ToUpper())
				{
					case "ERSTELLDATUM":
					{
						DateTime dt = Convert.ToDateTime(value);
						// Only the year is compared, so 1939-12-31 is rejected and 1940-01-01 is
						// accepted. Warndatum and Behebungsdatum below use the same rule.
						if (dt.Year < 1940)
							return false;
						break;
					}
					case "WARNDATUM":
					{
						DateTime dt = Convert.ToDateTime(value);
						if (dt.Year < 1940)
							return false;
						break;
					}
					case "BEHEBUNGSDATUM":
					{
						DateTime dt = Convert.ToDateTime(value);
						if (dt.Year < 1940)
							return false;
						break;
					}
					default:
						// Names other than the three date fields are judged only by the base
						// class, and its answer is returned as is.
						return base.InternalCheckValue(value, paramName);
				}
				return true;
			}
			catch( Exception ) { }
			// Reached only when an exception was caught above.
			return false;
		}

		#endregion //Entity-Funktionen
	}
}
