/*
 * Wraps a DiPartei record as an entity. Each typed property reads straight from one lazily created
 * data item and writes through SetPropValue with the property's name, storing whatever that call
 * returns. LoadProperty fills the same data item from a data reader column by column, matching the
 * name returned by CheckPrefix and handing unmatched columns to the base class. StiegeGeschossTuer
 * joins three location fields into one slash-separated label, which GetChangeInfo returns.
 */
using System.Data;
using System.ComponentModel.DataAnnotations;

using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base {
	/// <summary>
	/// Partei
	/// </summary>
	public class EPartei : RecordId, IPartei {
		/// <summary>
		/// Backing field for Ditem; it stays null until the first access creates it through
		/// CreateDataItem.
		/// </summary>
		DiPartei ditem;
		/// <summary>
		/// Every getter, setter, Id accessor and LoadProperty goes through this property, so all of
		/// them share the single DiPartei instance held in ditem.
		/// </summary>
		public DiPartei Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiPartei); } }
		/// <summary>
		/// create data item
		/// </summary>
		protected override DiBase CreateDataItem() {
			return new DiPartei();
		}

		/// <summary>
		/// Returns the data item cast with as, so asking for a T that DiPartei is not gives null
		/// instead of throwing.
		/// </summary>
		public override T GetData<T>() {
			return Ditem as T;
		}

		/// <summary>
		/// get object Id
		/// </summary>
		protected override int? IdGetter() {
			// The entity's Id lives only in the data item; IdGetter and IdSetter just forward to
			// Ditem.Id.
			return Ditem.Id;
		}
		/// <summary>
		/// Set object Id
		/// </summary>
		/// <param name="value">Id value</param>
		protected override void IdSetter(int? value) {
			Ditem.Id = value;
		}

		/// <summary>
		/// These defaults are written straight to Ditem and so bypass SetPropValue; touching Ditem
		/// here also creates the data item at construction time.
		/// </summary>
		public EPartei() {
			Ditem.Objekt = null;
			Ditem.Wgsnr = null;
			Ditem.Kehrkarte = false;
			Ditem.Parteinameaufrechnung = false;
		}
		public string Objekt {
			get { return Ditem.Objekt; }
			set {
				Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value);
			}
		}
		public string Wgsnr {
			get { return Ditem.Wgsnr; }
			set {
				Ditem.Wgsnr = SetPropValue("Wgsnr", Ditem.Wgsnr, value);
			}
		}
		public int? Person {
			get { return Ditem.Person; }
			set {
				Ditem.Person = SetPropValue("Person", Ditem.Person, value);
			}
		}
		public string Kunde {
			get { return Ditem.Kunde;; }
			set {
				Ditem.Kunde = SetPropValue("Kunde", Ditem.Kunde, value);
			}
		}
		public string Stiege {
			get { return Ditem.Stiege; }
			set {
				Ditem.Stiege = SetPropValue("Stiege", Ditem.Stiege, value);
			}
		}
		public string Geschoss {
			get { return Ditem.Geschoss; }
			set {
				Ditem.Geschoss = SetPropValue("Geschoss", Ditem.Geschoss, value);
			}
		}
		/// <summary>
		/// No setter: this value only arrives from the SORTWGSNR column in LoadProperty.
		/// </summary>
		public string Sortwgsnr {
			get { return Ditem.Sortwgsnr; }
		}

		public string Outlookid {
			get { return Ditem.Outlookid; }
			set {
				Ditem.Outlookid = SetPropValue("Outlookid", Ditem.Outlookid, value);
			}
		}
		public short? Lfdnr {
			get { return Ditem.Lfdnr; }
			set {
				Ditem.Lfdnr = SetPropValue("Lfdnr", Ditem.Lfdnr, value);
			}
		}
		public bool Kehrkarte {
			get { return Ditem.Kehrkarte; }
			set {
				Ditem.Kehrkarte = SetPropValue("Kehrkarte", Ditem.Kehrkarte, value);
			}
		}
		public int? Lastchangeid {
			get { return Ditem.Lastchangeid; }
			set {
				Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value);
			}
		}
		public string Objekttyp {
			get { return Ditem.Objekttyp; }
			set {
				Ditem.Objekttyp = SetPropValue("Objekttyp", Ditem.Objekttyp, value);
			}
		}
		public string Freitext {
			get { return Ditem.Freitext; }
			set {
				Ditem.Freitext = SetPropValue("Freitext", Ditem.Freitext, value);
			}
		}
		public int? Gwz1 {
			get { return Ditem.Gwz1; }
			set {
				Ditem.Gwz1 = SetPropValue("Gwz1", Ditem.Gwz1, value);
			}
		}
		public int? Gwz2 {
			get { return Ditem.Gwz2; }
			set {
				Ditem.Gwz2 = SetPropValue("Gwz2", Ditem.Gwz2, value);
			}
		}
		public int? Gwz3 {
			get { return Ditem.Gwz3; }
			set {
				Ditem.Gwz3 = SetPropValue("Gwz3", Ditem.Gwz3, value);
			}
		}
		public bool Parteinameaufrechnung {
			get { return Ditem.Parteinameaufrechnung; }
			set {
				Ditem.Parteinameaufrechnung = SetPropValue("Parteinameaufrechnung", Ditem.Parteinameaufrechnung, value);
			}
		}

		/// <summary>
		/// Returns true when the column was handled here. Every nullable column maps DBNull to
		/// null, and any other name falls through to the base implementation.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index) {
			switch (CheckPrefix(propName)) {
			case "OBJEKT":
				Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "WGSNR":
				Ditem.Wgsnr = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "PERSON":
				Ditem.Person = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "KUNDE":
				Ditem.Kunde = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "STIEGE":
				Ditem.Stiege = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "GESCHOSS":
				Ditem.Geschoss = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "SORTWGSNR":
				Ditem.Sortwgsnr = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;

			case "OUTLOOKID":
				Ditem.Outlookid = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "LFDNR":
				Ditem.Lfdnr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
				return true;
			case "KEHRKARTE":
				// The flag is stored as text: it is true only for a non-null value exactly equal
				// to "J", so "j", "N" or DBNull all give false.
				Ditem.Kehrkarte = !reader.IsDBNull(index) && reader.GetString(index) == "J";
				return true;
			case "LASTCHANGEID":
				Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "OBJEKTTYP":
				Ditem.Objekttyp = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "FREITEXT":
				Ditem.Freitext = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "GWZ1":
				Ditem.Gwz1 = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "GWZ2":
				Ditem.Gwz2 = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "GWZ3":
				Ditem.Gwz3 = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "PARTEINAMEAUFRECHNUNG":
				Ditem.Parteinameaufrechnung = !reader.IsDBNull(index) && reader.GetString(index) == "J";
				return true;
			default:
				return base.LoadProperty(reader, propName, index);
			}
		}
		/// <summary>
		/// Joins Stiege, Geschoss and Wgsnr with "/", dropping the front part when it is null or
		/// empty. "2", "3", "12" gives "2/3/12"; an empty Stiege gives "3/12"; and an empty Stiege
		/// and Geschoss give just "12". Only Stiege is tested for the first join, so "2" with no
		/// Geschoss gives "2//12".
		/// </summary>
		public string StiegeGeschossTuer {
			get {
				var t  = string.IsNullOrEmpty(Stiege) ? Geschoss : Stiege + "/" + Geschoss;
				return  string.IsNullOrEmpty(t) ? Wgsnr : t + "/" + Wgsnr;
			}
		}

		/// <summary>
		/// Virtual so subclasses can supply their own change text; here it is the location label.
		/// </summary>
		public virtual string GetChangeInfo() {
			return StiegeGeschossTuer;
		}
	}
}
