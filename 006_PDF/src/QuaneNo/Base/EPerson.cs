/*
 * Defines the person data item and the entity that wraps it. The entity's typed properties read
 * from one lazily created DiPerson and write through SetPropValue. LoadProperty fills that data
 * item from a data reader by matching the CheckPrefix result against upper-case column names.
 * Computed properties build display names from Titel, Vorname and Name1, and split or join the
 * house number. Smsindex is a bit field: Sms1, Sms2, Sms3 and SmsEmail each read and write one bit
 * of it. DoBeforePost clears any of those bits whose phone number or e-mail is missing before the
 * base post runs.
 */
using System;
using System.Data;
using LorleVel;
using MeldaVex.DBConnection;
using System.ComponentModel.DataAnnotations;

namespace QuaneNo.Base {

	/// <summary>
	/// person
	/// </summary>
	public class DiPerson : DiId {

		///<summary>
		///name line 1
		/// </summary>
		[DbProperty]
		public string Name1 { get; set; }
		///<summary>
		///name line 2
		/// </summary>
		[DbProperty]
		public string Name2 { get; set; }
		///<summary>
		///name line 3
		/// </summary>
		[DbProperty]
		public string Name3 { get; set; }
		///<summary>
		///address id
		/// </summary>
		[DbProperty]
		public int? Adresse { get; set; }
		///<summary>
		///phone 1
		/// </summary>
		[DbProperty]
		public string Tel1 { get; set; }
		///<summary>
		///phone 2
		/// </summary>
		[DbProperty]
		public string Tel2 { get; set; }
		///<summary>
		///e-mail
		/// </summary>
		[DbProperty]
		public string Email { get; set; }
		///<summary>
		///bank code
		/// </summary>
		[DbProperty]
		public int? Blz { get; set; }
		///<summary>
		///account number
		/// </summary>
		[DbProperty]
		public string Ktonr { get; set; }
		///<summary>
		///telefax
		/// </summary>
		[DbProperty]
		public string Fax { get; set; }
		///<summary>
		///Person title
		/// </summary>
		[DbProperty]
		public string Titel { get; set; }
		///<summary>
		///address title 
		/// </summary>
		[DbProperty]
		public string Anrede { get; set; }
		///<summary>
		///first name
		/// </summary>
		[DbProperty]
		public string Vorname { get; set; }
		///<summary>
		///housenum
		/// </summary>
		[DbProperty]
		public short? Hnr { get; set; }
		///<summary>
		///housenum extension
		/// </summary>
		[DbProperty]
		public string Hnrtxt { get; set; }
		///<summary>
		///Website
		/// </summary>
		[DbProperty]
		public string Www { get; set; }
		///<summary>
		///password
		/// </summary>
		[DbProperty]
		public string Kennwort { get; set; }
		///<summary>
		///last change id
		/// </summary>
		[DbProperty]
		public int? Lastchangeid { get; set; }
		///<summary>
		///phone 3
		/// </summary>
		[DbProperty]
		public string Tel3 { get; set; }
		///<summary>
		///binary combination for sms options, phone 1,2,3 and email
		/// </summary>
		[DbProperty]
		public short? Smsindex { get; set; }
		///<summary>
		///email 2
		/// </summary>
		[DbProperty]
		public string Email2 { get; set; }
		///<summary>
		///flag whether or not one (or both, 0/1) emails may receive newsletter
		/// </summary>
		[DbProperty]
		public short? Emailpermission { get; set; }
	}


	/// <summary>
	/// person
	/// </summary>
	public class EPerson : RecordId, IRecChangeInfo {

		/// <summary>
		/// Backing field for Ditem; it stays null until the first access creates it through
		/// CreateDataItem.
		/// </summary>
		DiPerson ditem;
		/// <summary>
		/// All property accessors, the Id accessors and LoadProperty share this one DiPerson
		/// instance.
		/// </summary>
		public DiPerson Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiPerson); } }
		/// <summary>
		/// create data item
		/// </summary>
		protected override DiBase CreateDataItem() {
			return new DiPerson();
		}

		/// <summary>
		/// Returns the data item cast with as, so a T that DiPerson is not gives null.
		/// </summary>
		public override T GetData<T>() {
			return Ditem as T;
		}

		/// <summary>
		/// get object Id
		/// </summary>
		protected override int? IdGetter() {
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
		/// Setting Name1 directly on Ditem bypasses SetPropValue, but touching Ditem here also
		/// creates the data item during construction.
		/// </summary>
		public EPerson() {
			Ditem.Name1 = null;
		}
		public string Name1 {
			get { return Ditem.Name1; }
			set {
				Ditem.Name1 = SetPropValue("Name1", Ditem.Name1, value);
			}
		}
		public string Name2 {
			get { return Ditem.Name2; }
			set {
				Ditem.Name2 = SetPropValue("Name2", Ditem.Name2, value);
			}
		}
		public string Name3 {
			get { return Ditem.Name3; }
			set {
				Ditem.Name3 = SetPropValue("Name3", Ditem.Name3, value);
			}
		}
		public int? Adresse {
			get { return Ditem.Adresse; }
			set {
				Ditem.Adresse = SetPropValue("Adresse", Ditem.Adresse, value);
			}
		}
		public string Tel1 {
			get { return Ditem.Tel1; }
			set {
				Ditem.Tel1 = SetPropValue("Tel1", Ditem.Tel1, value);
			}
		}
		public string Tel2 {
			get { return Ditem.Tel2; }
			set {
				Ditem.Tel2 = SetPropValue("Tel2", Ditem.Tel2, value);
			}
		}
		public string Email {
			get { return Ditem.Email; }
			set {
				Ditem.Email = SetPropValue("Email", Ditem.Email, value);
			}
		}
		public int? Blz {
			get { return Ditem.Blz; }
			set {
				Ditem.Blz = SetPropValue("Blz", Ditem.Blz, value);
			}
		}
		public string Ktonr {
			get { return Ditem.Ktonr; }
			set {
				Ditem.Ktonr = SetPropValue("Ktonr", Ditem.Ktonr, value);
			}
		}
		public string Fax {
			get { return Ditem.Fax; }
			set {
				Ditem.Fax = SetPropValue("Fax", Ditem.Fax, value);
			}
		}
		public string Titel {
			get { return Ditem.Titel; }
			set {
				Ditem.Titel = SetPropValue("Titel", Ditem.Titel, value);
			}
		}
		public string Anrede {
			get { return Ditem.Anrede; }
			set {
				Ditem.Anrede = SetPropValue("Anrede", Ditem.Anrede, value);
			}
		}
		public string Vorname {
			get { return Ditem.Vorname; }
			set {
				Ditem.Vorname = SetPropValue("Vorname", Ditem.Vorname, value);
			}
		}
		public short? Hnr {
			get { return Ditem.Hnr; }
			set {
				Ditem.Hnr = SetPropValue("Hnr", Ditem.Hnr, value);
			}
		}
		public string Hnrtxt {
			get { return Ditem.Hnrtxt; }
			set {
				Ditem.Hnrtxt = SetPropValue("Hnrtxt", Ditem.Hnrtxt, value);
			}
		}
		public string Www {
			get { return Ditem.Www; }
			set {
				Ditem.Www = SetPropValue("Www", Ditem.Www, value);
			}
		}
		public string Kennwort {
			get { return Ditem.Kennwort; }
			set {
				Ditem.Kennwort = SetPropValue("Kennwort", Ditem.Kennwort, value);
			}
		}
		public int? Lastchangeid {
			get { return Ditem.Lastchangeid; }
			set {
				Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value);
			}
		}
		public string Tel3 {
			get { return Ditem.Tel3; }
			set {
				Ditem.Tel3 = SetPropValue("Tel3", Ditem.Tel3, value);
			}
		}
		public short? Smsindex {
			get { return Ditem.Smsindex; }
			set {
				Ditem.Smsindex = SetPropValue("Smsindex", Ditem.Smsindex, value);
			}
		}
		public string Email2 {
			get { return Ditem.Email2; }
			set {
				Ditem.Email2 = SetPropValue("Email2", Ditem.Email2, value);
			}
		}
		public short? Emailpermission {
			get { return Ditem.Emailpermission; }
			set {
				Ditem.Emailpermission = SetPropValue("Emailpermission", Ditem.Emailpermission, value);
			}
		}

		/// <summary>
		/// Returns true when the column was handled here. Nullable columns map DBNull to null, and
		/// unknown names go to the base implementation. SMSINDEX and EMAILPERMISSION are read as
		/// 16-bit integers, so the column must hold a value GetInt16 accepts.
		/// </summary>
		public override bool LoadProperty(IDataReader reader, string propName, int index) {
			switch (CheckPrefix(propName)) {			
			case "NAME1":
				Ditem.Name1 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "NAME2":
				Ditem.Name2 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "NAME3":
				Ditem.Name3 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "ADRESSE":
				Ditem.Adresse = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "TEL1":
				Ditem.Tel1 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "TEL2":
				Ditem.Tel2 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "EMAIL":
				Ditem.Email = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "BLZ":
				Ditem.Blz = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "KTONR":
				Ditem.Ktonr = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "FAX":
				Ditem.Fax = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "TITEL":
				Ditem.Titel = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "ANREDE":
				Ditem.Anrede = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "VORNAME":
				Ditem.Vorname = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "HNR":
				Ditem.Hnr = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
				return true;
			case "HNRTXT":
				Ditem.Hnrtxt = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "WWW":
				Ditem.Www = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "KENNWORT":
				Ditem.Kennwort = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "LASTCHANGEID":
				Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
				return true;
			case "TEL3":
				Ditem.Tel3 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "SMSINDEX":
				Ditem.Smsindex = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
				return true;
			case "EMAIL2":
				Ditem.Email2 = reader.IsDBNull(index) ? null : reader.GetString(index);
				return true;
			case "EMAILPERMISSION":
				Ditem.Emailpermission = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
				return true;
			default:
				return base.LoadProperty(reader, propName, index);
			}
		}

		/// <summary>
		/// Orders the name surname first: Name1 "N", Vorname "V", Titel null gives "N V". Null
		/// parts concatenate as empty text, and Trim only strips the ends, so a missing Vorname
		/// leaves two inner spaces, as in "N  T".
		/// </summary>
		public string Suchname {
			get {
				return (Name1 + " " + Vorname + " " + Titel).Trim();
			}
		}
		/// <summary>
		/// Orders the name title first: Titel "T", Vorname "V", Name1 "N" gives "T V N", with the
		/// same trimming as Suchname.
		/// </summary>
		public string Titelname {
			get {
				return (Titel + " " + Vorname + " " + Name1).Trim();
			}
		}
		public string TitelVorname {
			get {
				return (Titel + " " + Vorname).Trim();
			}
		}
		/// <summary>
		/// Same value as Titelname.
		/// </summary>
		public string Name {
			get {
				return Titelname;
			}
		}

		/// <summary>
		/// Joins the numeric and text parts. A null Hnr prints as empty text, so Hnr 12 with Hnrtxt
		/// "a" gives "12a", and a null Hnr with "a" gives just "a".
		/// </summary>
		public string Hausnr {
			get {
				return Hnr.ToString() + Hnrtxt;
			}
			// Passes the value to MhFunctions.Str2NrUnit, which returns a number and a text part.
			// The number is cast to short for Hnr and the text is stored as Hnrtxt, both through
			// their setters so SetPropValue sees the change.
			set {
				int? n; string unit;
				MhFunctions.Str2NrUnit(value, out n, out unit);
				Hnr = n.HasValue ? (short)n : (short?)null;
				Hnrtxt = unit;
			}
		}

		/// <summary>
		/// Read-only test of bit 0x0010. CheckSmsIndex never touches this bit, and a null Smsindex
		/// counts as 0, which gives false.
		/// </summary>
		public bool SmsIndexNurHk { get => (Smsindex.GetValueOrDefault() & 0x0010) == 0x0010; }
		/// <summary>
		/// Always null for a person.
		/// </summary>
		public string Objekt {
			get {
				return null;
			}
		}

		/// <summary>
		/// Virtual; the change text for a person is its Suchname.
		/// </summary>
		public virtual string GetChangeInfo() {
			return Suchname;
		}

		/// <summary>
		/// CheckSmsIndex must run first so that the base post sees the cleaned Smsindex. The base
		/// result is passed through unchanged.
		/// </summary>
		public override bool DoBeforePost(IWorkingDataTransaction trans) {
			CheckSmsIndex();
			return base.DoBeforePost(trans);
		}

		/// <summary>
		/// Bit 1 der combination smsindex
		/// </summary>
		public bool Sms1 {
			// A null Smsindex reads as 0, so every bit getter returns false until a value is set.
			get { return (Smsindex.GetValueOrDefault() & 0x0001) == 0x0001; }
			set {
				// Writing goes through the Smsindex property and therefore through SetPropValue.
				// Setting ORs the bit in; clearing ANDs with a byte mask, for example 0x0B with
				// Sms2 cleared gives 0x0B & 0xFD = 0x09.
				var x = Smsindex.GetValueOrDefault();
				Smsindex = (short)(value ? x | 0x0001 : x & 0xFE);
			}
		}
		/// <summary>
		/// Bit 2 der combination smsindex
		/// </summary>
		public bool Sms2 {
			get { return (Smsindex.GetValueOrDefault() & 0x0002) == 0x0002; }
			set {
				var x = Smsindex.GetValueOrDefault();
				Smsindex = (short)(value ? x | 0x0002 : x & 0xFD);
			}
		}
		/// <summary>
		/// Bit 3 der combination smsindex
		/// </summary>
		public bool Sms3 {
			get { return (Smsindex.GetValueOrDefault() & 0x0004) == 0x0004; }
			set {
				var x = Smsindex.GetValueOrDefault();
				Smsindex = (short)(value ? x | 0x0004 : x & 0xFB);
			}
		}
		/// <summary>
		/// Bit 4 der combination smsindex
		/// </summary>
		public bool SmsEmail {
			get { return (Smsindex.GetValueOrDefault() & 0x0008) == 0x0008; }
			set {
				var x = Smsindex.GetValueOrDefault();
				Smsindex = (short)(value ? x | 0x0008 : x & 0xF7);
			}
		}
		/// <summary>
		/// Drops each SMS target that has nothing to send to: bits 1 to 3 need the matching Tel1 to
		/// Tel3 to be non-empty, and the e-mail bit needs Email to pass IsValidEmail. Bits that are
		/// already clear are left alone.
		/// </summary>
		void CheckSmsIndex() {
			if (Sms1 && string.IsNullOrEmpty(Tel1))
				Sms1 = false;
			if (Sms2 && string.IsNullOrEmpty(Tel2))
				Sms2 = false;
			if (Sms3 && string.IsNullOrEmpty(Tel3))
				Sms3 = false;
			if (SmsEmail && !Email.IsValidEmail())
				SmsEmail = false;
		}
	}
}
