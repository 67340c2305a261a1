/*
 * Entity for the Anwender table that keeps all its column values in a DiAnwender data item created
 * on first use. Rows read from a data reader are written straight into that data item by
 * LoadProperty, one column per call. Values set through the public properties instead pass through
 * SetPropValue before they are stored. InternalCheckValue adds checks for a few columns. Static
 * helpers convert between a small id-range number and the block of integer ids, in steps of
 * 100,000,000, that it stands for.
 */
using System;
using System.Data;
using MeldaVex;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
	/// <summary>
	/// Entity-Klasse für die Tabelle Anwender
	/// </summary>
	public class EAnwender : RecordId
	{
		/// <summary>
		/// Backing field for Ditem; null until the first access creates it.
		/// </summary>
		private DiAnwender ditem;
		/// <summary>
		/// Creates the data item through CreateDataItem on first access, so every property reads
		/// and writes whatever that method returns. The constructor already touches it, so in
		/// practice it exists from construction on.
		/// </summary>
		public DiAnwender Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiAnwender); } }

		protected override DiBase CreateDataItem()
		{
			return new DiAnwender();
		}

		/// <summary>
		/// Uses the as operator, so asking for a type the DiAnwender cannot be cast to yields null
		/// instead of throwing.
		/// </summary>
		public override T GetData<T>()
		{
			return Ditem as T;
		}

		/// <summary>
		/// The id is kept in the data item together with the column values rather than in a
		/// separate field.
		/// </summary>
		protected override int? IdGetter()
		{
			return Ditem.Id;
		}

		protected override void IdSetter(int? value)
		{
			Ditem.Id = value;
		}

		/// <summary>
		/// Starting values go straight into the data item, not through the property setters, so
		/// SetPropValue is not called for them. Lastsync, Exchangepath, Dbversion, Deviceid,
		/// Kassakonto, Changed, Mitarbeiter, Farbe, Options, Archivpfad and Info are not set here
		/// and keep whatever DiAnwender starts with.
		/// </summary>
		public EAnwender()
		{
			Ditem.Name = null;
			Ditem.Aktiv = false;
			Ditem.Idrange = 0;
			Ditem.Akt_b = 0;
			Ditem.Akt_change = 0;
			Ditem.Akt_e = 0;
			Ditem.Akt_g = 0;
			Ditem.Akt_k = 0;
			Ditem.Akt_log = 0;
			Ditem.Akt_rep = 0;
			Ditem.Akt_sys = 0;
			Ditem.Akt_u = 0;
			Ditem.Akt_upd = 0;
			Ditem.Typ = null;
			Ditem.Jahr = 0;
			Ditem.Auftraglfdnr = 0;
			Ditem.Nr = 0;
		}

		public string Name
		{
			get { return Ditem.Name; }
			// Each setter below passes its property name with the current and the new value to
			// SetPropValue and stores what it returns. Upper-cased, these name strings match the
			// cases in InternalCheckValue, so renaming a property means changing both.
			set { Ditem.Name = SetPropValue("Name", Ditem.Name, value); }
		}

		public bool Aktiv
		{
			get { return Ditem.Aktiv; }
			set { Ditem.Aktiv = SetPropValue("Aktiv", Ditem.Aktiv, value); }
		}

		public DateTime? Lastsync
		{
			get { return Ditem.Lastsync; }
			set { Ditem.Lastsync = SetPropValue("Lastsync", Ditem.Lastsync, value); }
		}

		public short? Idrange
		{
			get { return Ditem.Idrange; }
			set { Ditem.Idrange = SetPropValue("Idrange", Ditem.Idrange, value); }
		}

		public int? Akt_b
		{
			get { return Ditem.Akt_b; }
			set { Ditem.Akt_b = SetPropValue("Akt_b", Ditem.Akt_b, value); }
		}

		public int? Akt_change
		{
			get { return Ditem.Akt_change; }
			set { Ditem.Akt_change = SetPropValue("Akt_change", Ditem.Akt_change, value); }
		}

		public int? Akt_e
		{
			get { return Ditem.Akt_e; }
			set { Ditem.Akt_e = SetPropValue("Akt_e", Ditem.Akt_e, value); }
		}

		public int? Akt_g
		{
			get { return Ditem.Akt_g; }
			set { Ditem.Akt_g = SetPropValue("Akt_g", Ditem.Akt_g, value); }
		}

		public int? Akt_k
		{
			get { return Ditem.Akt_k; }
			set { Ditem.Akt_k = SetPropValue("Akt_k", Ditem.Akt_k, value); }
		}

		public int? Akt_log
		{
			get { return Ditem.Akt_log; }
			set { Ditem.Akt_log = SetPropValue("Akt_log", Ditem.Akt_log, value); }
		}

		public int? Akt_rep
		{
			get { return Ditem.Akt_rep; }
			set { Ditem.Akt_rep = SetPropValue("Akt_rep", Ditem.Akt_rep, value); }
		}

		public int? Akt_sys
		{
			get { return Ditem.Akt_sys; }
			set { Ditem.Akt_sys = SetPropValue("Akt_sys", Ditem.Akt_sys, value); }
		}

		public int? Akt_u
		{
			get { return Ditem.Akt_u; }
			set { Ditem.Akt_u = SetPropValue("Akt_u", Ditem.Akt_u, value); }
		}

		public int? Akt_upd
		{
			get { return Ditem.Akt_upd; }
			set { Ditem.Akt_upd = SetPropValue("Akt_upd", Ditem.Akt_upd, value); }
		}

		public string Typ
		{
			get { return Ditem.Typ; }
			set { Ditem.Typ = SetPropValue("Typ", Ditem.Typ, value); }
		}

		public string Exchangepath
		{
			get { return Ditem.Exchangepath; }
			set { Ditem.Exchangepath = SetPropValue("Exchangepath", Ditem.Exchangepath, value); }
		}

		public short? Jahr
		{
			get { return Ditem.Jahr; }
			set { Ditem.Jahr = SetPropValue("Jahr", Ditem.Jahr, value); }
		}

		public string Dbversion
		{
			get { return Ditem.Dbversion; }
			set { Ditem.Dbversion = SetPropValue("Dbversion", Ditem.Dbversion, value); }
		}

		public string Deviceid
		{
			get { return Ditem.Deviceid; }
			set { Ditem.Deviceid = SetPropValue("Deviceid", Ditem.Deviceid, value); }
		}

		public int? Kassakonto
		{
			get { return Ditem.Kassakonto; }
			set { Ditem.Kassakonto = SetPropValue("Kassakonto", Ditem.Kassakonto, value); }
		}

		public int? Auftraglfdnr
		{
			get { return Ditem.Auftraglfdnr; }
			set { Ditem.Auftraglfdnr = SetPropValue("Auftraglfdnr", Ditem.Auftraglfdnr, value); }
		}

		public short? Nr
		{
			get { return Ditem.Nr; }
			set { Ditem.Nr = SetPropValue("Nr", Ditem.Nr, value); }
		}

		public string Changed
		{
			get { return Ditem.Changed; }
			set { Ditem.Changed = SetPropValue("Changed", Ditem.Changed, value); }
		}

		public string Mitarbeiter
		{
			get { return Ditem.Mitarbeiter; }
			set { Ditem.Mitarbeiter = SetPropValue("Mitarbeiter", Ditem.Mitarbeiter, value); }
		}

		public int? Farbe
		{
			get { return Ditem.Farbe; }
			set { Ditem.Farbe = SetPropValue("Farbe", Ditem.Farbe, value); }
		}

		public string Options
		{
			get { return Ditem.Options; }
			set { Ditem.Options = SetPropValue("Options", Ditem.Options, value); }
		}

		public string Archivpfad
		{
			get { return Ditem.Archivpfad; }
			set { Ditem.Archivpfad = SetPropValue("Archivpfad", Ditem.Archivpfad, value); }
		}

		public string Info
		{
			get { return Ditem.Info; }
			set { Ditem.Info = SetPropValue("Info", Ditem.Info, value); }
		}

		/// <summary>
		/// Handles one column per call. The result of CheckPrefix(propName) is compared with the
		/// upper-case keys below, and a match stores the converted value and returns true. Unknown
		/// names go to the base class. A database NULL becomes null for every nullable property.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			switch (CheckPrefix(propName))
			{
				case "NAME":
					Ditem.Name = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "AKTIV":
					// Aktiv is held as text in the database. Only the exact string "J" gives true;
					// NULL or any other text, including lower-case "j", gives false.
					Ditem.Aktiv = !reader.IsDBNull(index) && reader.GetString(index).Equals("J");
					return true;
				case "LASTSYNC":
					Ditem.Lastsync = reader.IsDBNull(index) ? null : (DateTime?)reader.GetDateTime(index);
					return true;
				case "IDRANGE":
					Ditem.Idrange = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "AKT_B":
					Ditem.Akt_b = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_CHANGE":
					Ditem.Akt_change = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_E":
					Ditem.Akt_e = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_G":
					Ditem.Akt_g = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_K":
					Ditem.Akt_k = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_LOG":
					Ditem.Akt_log = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_REP":
					Ditem.Akt_rep = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_SYS":
					Ditem.Akt_sys = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_U":
					Ditem.Akt_u = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AKT_UPD":
					Ditem.Akt_upd = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "TYP":
					Ditem.Typ = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "EXCHANGEPATH":
					Ditem.Exchangepath = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "JAHR":
					Ditem.Jahr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "DBVERSION":
					Ditem.Dbversion = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "DEVICEID":
					Ditem.Deviceid = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "KASSAKONTO":
					Ditem.Kassakonto = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "AUFTRAGLFDNR":
					Ditem.Auftraglfdnr = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "NR":
					Ditem.Nr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
					return true;
				case "CHANGED":
					Ditem.Changed = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "MITARBEITER":
					Ditem.Mitarbeiter = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "FARBE":
					Ditem.Farbe = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
					return true;
				case "OPTIONS":
					Ditem.Options = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "ARCHIVPFAD":
					Ditem.Archivpfad = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				case "INFO":
					Ditem.Info = reader.IsDBNull(index) ? null : reader.GetString(index);
					return true;
				default:
					return base.LoadProperty(reader, propName, index);
			}
		}

		/// <summary>
		/// A null value passes for every property. Any exception thrown while converting, such as a
		/// string that is not a date given for Lastsync, is caught and reported as false. Names
		/// without a rule here go to the base check.
		/// </summary>
		protected override bool InternalCheckValue(object value, string paramName)
		{
			try
			{
				if (value == null) return true;
				switch (paramName.ToUpper())
				{
					case "LASTSYNC":
						// Only the year is compared, so any moment in 1940 or later passes.
						return Convert.ToDateTime(value).Year >= 1940;
					case "JAHR":
						// Convert.ToInt16 throws for numbers outside the short range, for example
						// 40000. The catch turns that into false, so such a value is rejected
						// rather than wrapped.
						var tmp = Convert.ToInt16(value);
						return tmp >= 1800 && tmp <= 2200;

					case "CHANGED":
						// Equals(object, object) compares strings by value, but a char 'J' does
						// not equal the string "J" and so falls through to false.
						if (Equals(value, "J")) return true;
						if (Equals(value, "N")) return true;
						if (Equals(value, "X")) return true;
						return false;

					default:
						return base.InternalCheckValue(value, paramName);
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Range numbers up to 20 start a full block at idr*100,000,000, for example 3 gives
		/// 300,000,000. Numbers above 20 start in the upper half of block idr-20, for example 21
		/// gives 150,000,000.
		/// </summary>
		public static int RangeFrom(int idr)
		{
			if (idr > 20) return (idr - 20)*100000000 + 50000000;
			return idr*100000000;
		}

		/// <summary>
		/// Pairs with RangeFrom: 3 gives 400,000,000 and 21 gives 200,000,000. So 21 spans
		/// 150,000,000 to 200,000,000, the upper half of the block that 1 spans from 100,000,000.
		/// </summary>
		public static int RangeTo(int idr)
		{
			if (idr > 20) return (idr - 19)*100000000;
			return (idr + 1)*100000000;
		}

		/// <summary>
		/// Maps back from an id: null stays null, the block number is id / 100,000,000, and 20 is
		/// added when the remainder lies above 50,000,000. Example: 150,000,001 has remainder
		/// 50,000,001 and yields 21, while 120,000,000 yields 1.
		/// </summary>
		public static int? IdRangeFromId(int? id)
		{
			if (id == null) return null;
			int tmp = 50000000;
			// The ?? 0 only covers a null id, which has already returned above.
			var idr = id%100000000 ?? 0;
			if (idr > tmp) return id/100000000 + 20;
			return id/100000000;
		}

		/// <summary>
		/// Returns Name, which is null when no name has been set, since the constructor sets it to
		/// null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
