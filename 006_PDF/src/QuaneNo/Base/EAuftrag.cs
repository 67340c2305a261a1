/*
 * Wraps a DiAuftrag data item in a RecordId entity. Every public property reads straight from the
 * item and, on write, stores whatever SetPropValue returns for the old and new value. LoadProperty
 * fills the item from a data reader one column at a time and falls back to the base class for
 * names it does not handle. InternalCheckValue adds a year-range rule for Jahr on top of the base
 * checks. The item is created lazily on first use of Ditem, and the constructor triggers that at
 * once when it seeds defaults.
 */
using System;
using System.Data;
using System.Text;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Auftrag/Kostenvoranschlag/Angebot
    /// </summary> 
	public class EAuftrag : RecordId
	{
		/// <summary>
		/// Backing field for Ditem; stays null until Ditem is first read.
		/// </summary>
		private DiAuftrag ditem;
		public DiAuftrag Ditem
		{
			// Creates the item through CreateDataItem on first access and reuses it afterwards, so
			// IdGetter, IdSetter, GetData and all properties share one instance.
			get { return ditem ?? (ditem = CreateDataItem() as DiAuftrag); }
		}

		protected override DiBase CreateDataItem()
		{
			return new DiAuftrag();
		}

		public override T GetData<T>()
		{
			// Because of the as cast, this yields null when T is not a type DiAuftrag converts to
			// by reference.
			return Ditem as T;
		}

		/// <summary>
		/// The record id lives on the data item, so reading or writing Id on the entity goes
		/// through these two overrides.
		/// </summary>
		protected override int? IdGetter()
		{
			return Ditem.Id;
		}

		protected override void IdSetter(int? value)
		{
			Ditem.Id = value;
		}

		public EAuftrag()
		{
			// Writes the defaults straight to the item rather than through the property setters,
			// so SetPropValue is not called for them. Jahr, Firma, Termintyp and Isbrutto start at
			// 0, Objekt and Kunde start null, and every other field keeps its null default.
			Ditem.Objekt = null;
			Ditem.Jahr = 0;
			Ditem.Firma = 0;
			Ditem.Kunde = null;
			Ditem.Termintyp = 0;
			Ditem.Isbrutto = 0;
		}


		public string Objekt
		{
			get { return Ditem.Objekt; }
			// Each setter passes the property name, the current item value and the new value to
			// SetPropValue and stores its result; every property below follows the same pattern.
			set { Ditem.Objekt = SetPropValue(nameof(Objekt), Ditem.Objekt, value); }
		}

		public short? Jahr
		{
			get { return Ditem.Jahr; }
			set { Ditem.Jahr = SetPropValue(nameof(Jahr), Ditem.Jahr, value); }
		}

		public int? Parteiid
		{
			get { return Ditem.Parteiid; }
			set { Ditem.Parteiid = SetPropValue(nameof(Parteiid), Ditem.Parteiid, value); }
		}

		public short? Firma
		{
			get { return Ditem.Firma; }
			set { Ditem.Firma = SetPropValue(nameof(Firma), Ditem.Firma, value); }
		}

		public string Kunde
		{
			get { return Ditem.Kunde; }
			set { Ditem.Kunde = SetPropValue(nameof(Kunde), Ditem.Kunde, value); }
		}

		public short? Status
		{
			get { return Ditem.Status; }
			set { Ditem.Status = SetPropValue(nameof(Status), Ditem.Status, value); }
		}

		public int? Terminid
		{
			get { return Ditem.Terminid; }
			set { Ditem.Terminid = SetPropValue(nameof(Terminid), Ditem.Terminid, value); }
		}

		public int? Erledigtid
		{
			get { return Ditem.Erledigtid; }
			set { Ditem.Erledigtid = SetPropValue(nameof(Erledigtid), Ditem.Erledigtid, value); }
		}

		public int? Rechnungid
		{
			get { return Ditem.Rechnungid; }
			set { Ditem.Rechnungid = SetPropValue(nameof(Rechnungid), Ditem.Rechnungid, value); }
		}

		public string Text
		{
			get { return Ditem.Text; }
			set { Ditem.Text = SetPropValue(nameof(Text), Ditem.Text, value); }
		}

		public string Fusstext
		{
			get { return Ditem.Fusstext; }
			set { Ditem.Fusstext = SetPropValue(nameof(Fusstext), Ditem.Fusstext, value); }
		}

		public string Beitext
		{
			get { return Ditem.Beitext; }
			set { Ditem.Beitext = SetPropValue(nameof(Beitext), Ditem.Beitext, value); }
		}

		public float? Skonto
		{
			get { return Ditem.Skonto; }
			set { Ditem.Skonto = SetPropValue(nameof(Skonto), Ditem.Skonto, value); }
		}

		public int? Ertragsgruppe
		{
			get { return Ditem.Ertragsgruppe; }
			set { Ditem.Ertragsgruppe = SetPropValue(nameof(Ertragsgruppe), Ditem.Ertragsgruppe, value); }
		}

		public string Auftragsnr
		{
			get { return Ditem.Auftragsnr; }
			set { Ditem.Auftragsnr = SetPropValue(nameof(Auftragsnr), Ditem.Auftragsnr, value); }
		}

		public string Belegnr
		{
			get { return Ditem.Belegnr; }
			set { Ditem.Belegnr = SetPropValue(nameof(Belegnr), Ditem.Belegnr, value); }
		}

		public short? Termintyp
		{
			get { return Ditem.Termintyp; }
			set { Ditem.Termintyp = SetPropValue(nameof(Termintyp), Ditem.Termintyp, value); }
		}

		public short? Isbrutto
		{
			get { return Ditem.Isbrutto; }
			set { Ditem.Isbrutto = SetPropValue(nameof(Isbrutto), Ditem.Isbrutto, value); }
		}

		public short? Vonmonat
		{
			get { return Ditem.Vonmonat; }
			set { Ditem.Vonmonat = SetPropValue(nameof(Vonmonat), Ditem.Vonmonat, value); }
		}

		public short? Bismonat
		{
			get { return Ditem.Bismonat; }
			set { Ditem.Bismonat = SetPropValue(nameof(Bismonat), Ditem.Bismonat, value); }
		}

		public short? Objgebmonat
		{
			get { return Ditem.Objgebmonat; }
			set { Ditem.Objgebmonat = SetPropValue(nameof(Objgebmonat), Ditem.Objgebmonat, value); }
		}

		public double? Bezahlt
		{
			get { return Ditem.Bezahlt; }
			set { Ditem.Bezahlt = SetPropValue(nameof(Bezahlt), Ditem.Bezahlt, value); }
		}

		public int? Kassakonto
		{
			get { return Ditem.Kassakonto; }
			set { Ditem.Kassakonto = SetPropValue(nameof(Kassakonto), Ditem.Kassakonto, value); }
		}

		public int? Lastchangeid
		{
			get { return Ditem.Lastchangeid; }
			set { Ditem.Lastchangeid = SetPropValue(nameof(Lastchangeid), Ditem.Lastchangeid, value); }
		}

		public override bool LoadProperty(IDataReader reader, string propName, int index)
		{
			// The name returned by CheckPrefix is matched against upper-case column names. Each
			// handled case stores null for a database NULL and otherwise reads with the getter
			// that matches the field type, such as GetInt16 for short fields or GetFloat for
			// Skonto, then returns true.
			switch (CheckPrefix(propName))
			{
				case "OBJEKT":
					Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "JAHR":
					Ditem.Jahr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "PARTEIID":
					Ditem.Parteiid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				case "FIRMA":
					Ditem.Firma = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "KUNDE":
					Ditem.Kunde = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "STATUS":
					Ditem.Status = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "TERMINID":
					Ditem.Terminid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				case "ERLEDIGTID":
					Ditem.Erledigtid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				case "RECHNUNGID":
					Ditem.Rechnungid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				case "TEXT":
					Ditem.Text = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "FUSSTEXT":
					Ditem.Fusstext = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "BEITEXT":
					Ditem.Beitext = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "SKONTO":
					Ditem.Skonto = reader.IsDBNull(index) ? (float?)null : reader.GetFloat(index);
					break;
				case "ERTRAGSGRUPPE":
					Ditem.Ertragsgruppe = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				case "AUFTRAGSNR":
					Ditem.Auftragsnr = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "BELEGNR":
					Ditem.Belegnr = reader.IsDBNull(index) ? null : reader.GetString(index);
					break;
				case "TERMINTYP":
					Ditem.Termintyp = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "ISBRUTTO":
					Ditem.Isbrutto = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "VONMONAT":
					Ditem.Vonmonat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "BISMONAT":
					Ditem.Bismonat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "OBJGEBMONAT":
					Ditem.Objgebmonat = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
					break;
				case "BEZAHLT":
					Ditem.Bezahlt = reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
					break;
				case "KASSAKONTO":
					Ditem.Kassakonto = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				case "LASTCHANGEID":
					Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
					break;
				default:
					// Unmatched names go to the base class, whose result is returned unchanged.
					return base.LoadProperty(reader, propName, index);
			}
			return true;
		}

		protected override bool InternalCheckValue(object value, string paramName)
		{
			try 
			{ 
				// A null value passes before any column rule is applied, including the rules in
				// the base class.
				if (value == null)
					return true;

				// Names are upper-cased here, so "jahr" and "Jahr" both reach the Jahr rule.
				switch (paramName.ToUpper())
				{
					case "JAHR":
						{
							// Convert.ToInt16 throws for text that is not a number or for a value
							// outside -32768..32767, and the catch below turns that into false.
							// Example: 2023 passes, while 1799 or 2201 falls to the break and
							// returns false.
							int jahr = Convert.ToInt16(value);
							if (jahr >= 1800 && jahr <= 2200)
								return true;
						}
						break;
					default:
						// Other names take the base class's verdict.
						return base.InternalCheckValue(value, paramName);
				}
			}
			catch(Exception)
			{ }

			// Reached after a failed range test or a swallowed conversion error; either way the
			// value is rejected.
			return false;
		}
	}
}
