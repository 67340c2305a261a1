/*
 * Defines DiMessgeraet, a data item with [DbProperty]-tagged fields, and EMessgeraet, a RecordId
 * entity over it. The entity's properties route writes through SetPropValue into one lazily
 * created data item. LoadProperty fills that same item from a reader, one column at a time.
 * InternalCheckValue rejects a Pruefdatum whose year is before 1940 and leaves every other field
 * to the base check.
 */
using System;
using System.Data;
using MeldaVex;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// DataItem-Class für das Messgerät
	/// </summary>
	public class DiMessgeraet : DiId
	{
		/// <summary>
		/// ZWECK (string)
		/// </summary>
		[DbProperty]
		public string Zweck { get; set; }
		/// <summary>
		/// NAME (string)
		/// </summary>
		[DbProperty]
		public string Name { get; set; }
		/// <summary>
		/// PRUEFSTELLE (string)
		/// </summary>
		[DbProperty]
		public string Pruefstelle { get; set; }
		/// <summary>
		/// PRUEFDATUM (DateTime)
		/// </summary>
		[DbProperty]
		public DateTime? Pruefdatum { get; set; }
		/// <summary>
		/// PRUEFER (int)
		/// </summary>
		[DbProperty]
		public int? Pruefer { get; set; }
		/// <summary>
		/// LASTCHANGEID (int)
		/// </summary>
		[DbProperty]
		public int? Lastchangeid { get; set; }
		/// <summary>
		/// KONSTANTEN (string)
		/// </summary>
		[DbProperty]
		public string Konstanten { get; set; }
		/// <summary>
		/// NR (short)
		/// </summary>
		[DbProperty]
		public short? Nr { get; set; }
		/// <summary>
		/// AKTIV (bool)
		/// </summary>
		[DbProperty(DataBaseTypes.dbtBoolean)]
		public bool Aktiv { get; set; }
		/// <summary>
		/// TYPE (string)
		/// </summary>
		[DbProperty]
		public string Type { get; set; }
		/// <summary>
		/// SERNO (string)
		/// </summary>
		[DbProperty]
		public string Serno { get; set; }
	};

	/// <summary>
	/// ControlEntity-Class für Entity EMessgeraet
	/// </summary>
	public class EMessgeraet : RecordId
	{
		/// <summary>
		/// Null until Ditem is first read, and reused after that.
		/// </summary>
		DiMessgeraet ditem;
		/// <summary>
		/// Creates the DiMessgeraet through CreateDataItem on first use and caches it.
		/// </summary>
		public DiMessgeraet Ditem => ditem ??= CreateDataItem() as DiMessgeraet;
		protected override DiBase CreateDataItem()  { return new DiMessgeraet(); }
		public override T GetData<T>() { return Ditem as T; }
		protected override int? IdGetter() => Ditem.Id;
		protected override void IdSetter(int? value) => Ditem.Id = value;
		/// <summary>
		/// Assigns defaults directly to the data item without calling SetPropValue. Only Zweck,
		/// Name and Aktiv are set here, and the remaining fields keep the data item's defaults.
		/// </summary>
		public EMessgeraet()
		{
			Ditem.Zweck = null;  
			Ditem.Name = null;  
			Ditem.Aktiv = false;  
		}
		#region Basis-Member
		
		/// <summary>
		/// ZWECK (string)
		/// </summary>
		public string Zweck
		{
			get => Ditem.Zweck;  
			set => Ditem.Zweck = SetPropValue(nameof(DiMessgeraet.Zweck), Ditem.Zweck, value);
		}

		/// <summary>
		/// NAME (string)
		/// </summary>
		public string Name
		{
			get => Ditem.Name;  
			// Stores the value SetPropValue returns for the old and new Name. The other properties
			// follow the same pattern.
			set => Ditem.Name = SetPropValue(nameof(DiMessgeraet.Name), Ditem.Name, value);
		}

		/// <summary>
		/// PRUEFSTELLE (string)
		/// </summary>
		public string Pruefstelle
		{
			get => Ditem.Pruefstelle;  
			set => Ditem.Pruefstelle = SetPropValue(nameof(DiMessgeraet.Pruefstelle), Ditem.Pruefstelle, value);
		}

		/// <summary>
		/// PRUEFDATUM (DateTime)
		/// </summary>
		public DateTime? Pruefdatum
		{
			get => Ditem.Pruefdatum;  
			set => Ditem.Pruefdatum = SetPropValue(nameof(DiMessgeraet.Pruefdatum), Ditem.Pruefdatum, value);
		}

		/// <summary>
		/// PRUEFER (int)
		/// </summary>
		public int? Pruefer
		{
			get => Ditem.Pruefer;  
			set => Ditem.Pruefer = SetPropValue(nameof(DiMessgeraet.Pruefer), Ditem.Pruefer, value);
		}

		/// <summary>
		/// LASTCHANGEID (int)
		/// </summary>
		public int? Lastchangeid
		{
			get => Ditem.Lastchangeid;  
			set => Ditem.Lastchangeid = SetPropValue(nameof(DiMessgeraet.Lastchangeid), Ditem.Lastchangeid, value);
		}

		/// <summary>
		/// KONSTANTEN (string)
		/// </summary>
		public string Konstanten
		{
			get => Ditem.Konstanten;  
			set => Ditem.Konstanten = SetPropValue(nameof(DiMessgeraet.Konstanten), Ditem.Konstanten, value);
		}

		/// <summary>
		/// NR (short)
		/// </summary>
		public short? Nr
		{
			get => Ditem.Nr;  
			set => Ditem.Nr = SetPropValue(nameof(DiMessgeraet.Nr), Ditem.Nr, value);
		}

		/// <summary>
		/// AKTIV (bool)
		/// </summary>
		public bool Aktiv
		{
			get => Ditem.Aktiv;  
			set => Ditem.Aktiv = SetPropValue(nameof(DiMessgeraet.Aktiv), Ditem.Aktiv, value);
		}

		/// <summary>
		/// TYPE (string)
		/// </summary>
		public string Type
		{
			get => Ditem.Type;  
			set => Ditem.Type = SetPropValue(nameof(DiMessgeraet.Type), Ditem.Type, value);
		}

		/// <summary>
		/// SERNO (string)
		/// </summary>
		public string Serno
		{
			get => Ditem.Serno;  
			set => Ditem.Serno = SetPropValue(nameof(DiMessgeraet.Serno), Ditem.Serno, value);
		}

		#endregion //Basis-Member
		

		#region Entity-Funktionen
		
		/// <summary>
		/// Copies a reader column into the matching data item field, chosen by the upper-case name
		/// returned from CheckPrefix(propName). It returns true when a case here handled the
		/// column.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index ) 
		{
			switch(CheckPrefix(propName))
			{
				case "ZWECK":
				{	Ditem.Zweck = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "NAME":
				{	Ditem.Name = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "PRUEFSTELLE":
				{	Ditem.Pruefstelle = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "PRUEFDATUM":
				{	Ditem.Pruefdatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index); return true;  }
				case "PRUEFER":
				{	Ditem.Pruefer = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "LASTCHANGEID":
				{	Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index); return true;  }
				case "KONSTANTEN":
				{	Ditem.Konstanten = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				// Nr is read with GetInt16, matching its short? type, and becomes null on DBNull.
				case "NR":
				{	Ditem.Nr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index); return true;  }
				// Only the exact string "J" makes Aktiv true, and a DBNull column gives false.
				case "AKTIV":
				{	Ditem.Aktiv = reader.IsDBNull(index) ? false : reader.GetString(index) == "J"; return true;  }
				case "TYPE":
				{	Ditem.Type = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
				case "SERNO":
				{	Ditem.Serno = reader.IsDBNull(index) ? (string)null : reader.GetString(index); return true;  }
			}
			// Unmatched columns are handed to the base class.
			return base.LoadProperty(reader, propName, index);
		}
		
		/// <summary>
		/// Returns true for a null value. Otherwise it upper-cases the name, so "Pruefdatum"
		/// matches the PRUEFDATUM case, and checks the date. Any other name is left to the base
		/// class.
		/// </summary>
		protected override bool InternalCheckValue(object value, string paramName)
		{
			try
			{
				if( value == null )
					return true;
				switch (paramName.ToUpper())
				{
					case "PRUEFDATUM":
					{
						DateTime dt = Convert.ToDateTime(value);
						// The check looks only at the year, so a Pruefdatum of 1939-06-01 fails
						// and one of 1940-01-01 passes.
						if (dt.Year < 1940)
							return false;
						break;
					}
					default:
						return base.InternalCheckValue(value, paramName);
				}
				return true;
			}
			catch( Exception ) { }
			// Reached after a caught exception, for example when the value cannot be converted to
			// a DateTime, so the value counts as invalid.
			return false;
		}

		#endregion //Entity-Funktionen
	}
}
