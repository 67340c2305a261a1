/*
 * Wraps a DiVwAdrbuch data item in a RecordId entity so rows can be loaded from a data reader and
 * edited through typed properties. The data item is created lazily on first use of Ditem and then
 * shared by every accessor, the Id overrides, GetData and LoadProperty. Loading goes through
 * LoadProperty, which copies one reader column at a time straight onto the item and never calls
 * SetPropValue. Edits by callers go through the public setters, which hand the old and new value
 * to SetPropValue first. The constructor seeds some fields, so a fresh entity does not start with
 * all of them null.
 */
using MeldaVex.DBConnection;
namespace QuaneNo.Base
{
    #region entity
	                
    /// <summary>
    /// Calls SetPropValue and CheckPrefix, which are not declared in this class and come from
    /// RecordId or above; this class only supplies the DiVwAdrbuch storage and the column mapping.
    /// </summary>
    public class EVwAdrbuch : RecordId
	{
		/// <summary>
		/// Stays null until the first read of Ditem; nothing else assigns it.
		/// </summary>
		private DiVwAdrbuch ditem = null;
		public DiVwAdrbuch Ditem
		{
			// Creates and caches the item on first access. Because the result goes through an
			// as-cast, the cache is filled only when CreateDataItem returns a DiVwAdrbuch;
			// otherwise Ditem yields null and the next access calls CreateDataItem again.
			get { return ditem ?? (ditem = CreateDataItem() as DiVwAdrbuch); }
		}

		/// <summary>
		/// Returns a new item on each call; the caching lives in Ditem, so calling this directly
		/// does not replace the item the entity uses.
		/// </summary>
		protected override DiBase CreateDataItem()
		{
			return new DiVwAdrbuch();
		}

		/// <summary>
		/// Hands out the same DiVwAdrbuch instance the entity edits, not a copy, so changes made
		/// through the result show up in the entity's properties; if T is not a type DiVwAdrbuch
		/// can be cast to, the as-cast returns null.
		/// </summary>
		public override T GetData<T>()
		{
			return Ditem as T;
		}

		/// <summary>
		/// The record's Id is stored on the data item, so even reading it forces the item to be
		/// created.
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
		/// Touching Ditem here creates the data item before any property is used. The defaults are
		/// written straight to the item, not through the public setters, so SetPropValue is not
		/// called for them. Properties not listed, such as Eintragstyp or Tel1, keep whatever value
		/// DiVwAdrbuch gives them.
		/// </summary>
		public EVwAdrbuch()
		{
			Ditem.Bezeichnung = null;
			// Person, Verwendung, Personhistoryid, Adresseid and Ortid start at 0, not null. A
			// NULL column read later by LoadProperty turns such a field back into null.
			Ditem.Person = 0;
			Ditem.Verwendung = 0;
			Ditem.Personhistoryid = 0;
			Ditem.Name1 = null;
			Ditem.Adresseid = 0;
			Ditem.Strasse = null;
			Ditem.Ortid = 0;
			Ditem.Plz = null;
			Ditem.Ort = null;
			Ditem.Staat = null;
		}

        /// <summary>
        /// Each getter reads straight from the data item. Each setter passes the property name, the
        /// current value and the new value to SetPropValue and stores whatever it returns, so
        /// SetPropValue decides the value that is kept.
        /// </summary>
        public string Bezeichnung
        {
            get => Ditem.Bezeichnung;
            set => Ditem.Bezeichnung = SetPropValue(nameof(Bezeichnung), Ditem.Bezeichnung, value);
        }
        
        /// <summary>
        /// Nullable int, so null and 0 are distinct states: a new entity holds 0, while a loaded
        /// row with NULL in this column holds null.
        /// </summary>
        public int? Person
        {
            get => Ditem.Person;
            set => Ditem.Person = SetPropValue(nameof(Person), Ditem.Person, value);
        }
        
        public string Eintragstyp
        {
            get => Ditem.Eintragstyp;
            set => Ditem.Eintragstyp = SetPropValue(nameof(Eintragstyp), Ditem.Eintragstyp, value);
        }
        
        public int? Verwendung
        {
            get => Ditem.Verwendung;
            set => Ditem.Verwendung = SetPropValue(nameof(Verwendung), Ditem.Verwendung, value);
        }
        
        public int? Personhistoryid
        {
            get => Ditem.Personhistoryid;
            set => Ditem.Personhistoryid = SetPropValue(nameof(Personhistoryid), Ditem.Personhistoryid, value);
        }
        
        public string Titelname
        {
            get => Ditem.Titelname;
            set => Ditem.Titelname = SetPropValue(nameof(Titelname), Ditem.Titelname, value);
        }
        
        public string Name1
        {
            get => Ditem.Name1;
            set => Ditem.Name1 = SetPropValue(nameof(Name1), Ditem.Name1, value);
        }
        
        public string Name2
        {
            get => Ditem.Name2;
            set => Ditem.Name2 = SetPropValue(nameof(Name2), Ditem.Name2, value);
        }
        
        public string Name3
        {
            get => Ditem.Name3;
            set => Ditem.Name3 = SetPropValue(nameof(Name3), Ditem.Name3, value);
        }
        
        public string Vorname
        {
            get => Ditem.Vorname;
            set => Ditem.Vorname = SetPropValue(nameof(Vorname), Ditem.Vorname, value);
        }

        public string Titel
        {
            get => Ditem.Titel;
            set => Ditem.Titel = SetPropValue(nameof(Titel), Ditem.Titel, value);
        }
        
        public string Anrede
        {
            get => Ditem.Anrede;
            set => Ditem.Anrede = SetPropValue(nameof(Anrede), Ditem.Anrede, value);
        }
        
        public int? Adresseid
        {
            get => Ditem.Adresseid;
            set => Ditem.Adresseid = SetPropValue(nameof(Adresseid), Ditem.Adresseid, value);
        }
        
        public string Tel1
        {
            get => Ditem.Tel1;
            set => Ditem.Tel1 = SetPropValue(nameof(Tel1), Ditem.Tel1, value);
        }
        
        public string Tel2
        {
            get => Ditem.Tel2;
            set => Ditem.Tel2 = SetPropValue(nameof(Tel2), Ditem.Tel2, value);
        }
        
        public string Tel3
        {
            get => Ditem.Tel3;
            set => Ditem.Tel3 = SetPropValue(nameof(Tel3), Ditem.Tel3, value);
        }
        
        public string Fax
        {
            get => Ditem.Fax;
            set => Ditem.Fax = SetPropValue(nameof(Fax), Ditem.Fax, value);
        }
        
        public string Www
        {
            get => Ditem.Www;
            set => Ditem.Www = SetPropValue(nameof(Www), Ditem.Www, value);
        }
        
        public string Email
        {
            get => Ditem.Email;
            set => Ditem.Email = SetPropValue(nameof(Email), Ditem.Email, value);
        }
        
        public string Email2
        {
            get => Ditem.Email2;
            set => Ditem.Email2 = SetPropValue(nameof(Email2), Ditem.Email2, value);
        }
        
        /// <summary>
        /// Emailpermission and Smsindex are short?; LoadProperty reads them with GetInt16, so the
        /// column must supply a 16-bit integer.
        /// </summary>
        public short? Emailpermission
        {
            get => Ditem.Emailpermission;
            set => Ditem.Emailpermission = SetPropValue(nameof(Emailpermission), Ditem.Emailpermission, value);
        }
        
        public short? Smsindex
        {
            get => Ditem.Smsindex;
            set => Ditem.Smsindex = SetPropValue(nameof(Smsindex), Ditem.Smsindex, value);
        }
        
        public string Strasse
        {
            get => Ditem.Strasse;
            set => Ditem.Strasse = SetPropValue(nameof(Strasse), Ditem.Strasse, value);
        }
        
        /// <summary>
        /// Hnr is numeric while Hnrtxt and Hausnr are strings; the three are stored independently,
        /// and nothing in this class keeps them in step.
        /// </summary>
        public short? Hnr
        {
            get => Ditem.Hnr;
            set => Ditem.Hnr = SetPropValue(nameof(Hnr), Ditem.Hnr, value);
        }
        
        public string Hnrtxt
        {
            get => Ditem.Hnrtxt;
            set => Ditem.Hnrtxt = SetPropValue(nameof(Hnrtxt), Ditem.Hnrtxt, value);
        }
        
        public string Hausnr
        {
            get => Ditem.Hausnr;
            set => Ditem.Hausnr = SetPropValue(nameof(Hausnr), Ditem.Hausnr, value);
        }
        
        public string Anschrift
        {
            get => Ditem.Anschrift;
            set => Ditem.Anschrift = SetPropValue(nameof(Anschrift), Ditem.Anschrift, value);
        }
        
        public int? Ortid
        {
            get => Ditem.Ortid;
            set => Ditem.Ortid = SetPropValue(nameof(Ortid), Ditem.Ortid, value);
        }
        
        public string Plz
        {
            get => Ditem.Plz;
            set => Ditem.Plz = SetPropValue(nameof(Plz), Ditem.Plz, value);
        }
        
        public string Ort
        {
            get => Ditem.Ort;
            set => Ditem.Ort = SetPropValue(nameof(Ort), Ditem.Ort, value);
        }
        
        public string Staat
        {
            get => Ditem.Staat;
            set => Ditem.Staat = SetPropValue(nameof(Staat), Ditem.Staat, value);
        }
        
        public string Bezirk
        {
            get => Ditem.Bezirk;
            set => Ditem.Bezirk = SetPropValue(nameof(Bezirk), Ditem.Bezirk, value);
        }
        
        public int? Gemeindenr
        {
            get => Ditem.Gemeindenr;
            set => Ditem.Gemeindenr = SetPropValue(nameof(Gemeindenr), Ditem.Gemeindenr, value);
        }
        
        public int? Strassenkennziffer
        {
            get => Ditem.Strassenkennziffer;
            set => Ditem.Strassenkennziffer = SetPropValue(nameof(Strassenkennziffer), Ditem.Strassenkennziffer, value);
        }
        
        public int? Ortkennziffer
        {
            get => Ditem.Ortkennziffer;
            set => Ditem.Ortkennziffer = SetPropValue(nameof(Ortkennziffer), Ditem.Ortkennziffer, value);
        }
        
        /// <summary>
        /// Called per column while a row is read. CheckPrefix(propName) must yield one of the
        /// upper-case names below, and a string switch matches ordinally and case-sensitively. A
        /// match reads the column at index into the data item and returns true. For example, a
        /// column that CheckPrefix turns into "ORT" and that holds NULL sets Ditem.Ort to null and
        /// returns true.
        /// </summary>
        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
		{
            switch (CheckPrefix(propName))
            {
                // String columns map DBNull to null; any other value is read with GetString, which
                // expects the column to hold text.
                case "BEZEICHNUNG":
                    Ditem.Bezeichnung =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "PERSON":
                    // Integer columns are read with GetInt32, with DBNull mapped to null; the
                    // (int?) cast gives the conditional the type int?, so both branches agree.
                    Ditem.Person = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "EINTRAGSTYP":
                    Ditem.Eintragstyp =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "VERWENDUNG":
                    Ditem.Verwendung = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "PERSONHISTORYID":
                    Ditem.Personhistoryid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "TITELNAME":
                    Ditem.Titelname =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "NAME1":
                    Ditem.Name1 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "NAME2":
                    Ditem.Name2 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "NAME3":
                    Ditem.Name3 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "VORNAME":
                    Ditem.Vorname =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "TITEL":
                    Ditem.Titel =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "ANREDE":
                    Ditem.Anrede =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "ADRESSEID":
                    Ditem.Adresseid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "TEL1":
                    Ditem.Tel1 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "TEL2":
                    Ditem.Tel2 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "TEL3":
                    Ditem.Tel3 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "FAX":
                    Ditem.Fax =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "WWW":
                    Ditem.Www =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "EMAIL":
                    Ditem.Email =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "EMAIL2":
                    Ditem.Email2 =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "EMAILPERMISSION":
                    // 16-bit columns use GetInt16 with the same DBNull handling as the int
                    // columns.
                    Ditem.Emailpermission = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
                    return true;
                case "SMSINDEX":
                    Ditem.Smsindex = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
                    return true;
                case "STRASSE":
                    Ditem.Strasse =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "HNR":
                    Ditem.Hnr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
                    return true;
                case "HNRTXT":
                    Ditem.Hnrtxt =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "HAUSNR":
                    Ditem.Hausnr =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "ANSCHRIFT":
                    Ditem.Anschrift =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "ORTID":
                    Ditem.Ortid = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "PLZ":
                    Ditem.Plz =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "ORT":
                    Ditem.Ort =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "STAAT":
                    Ditem.Staat =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "BEZIRK":
                    Ditem.Bezirk =(reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "GEMEINDENR":
                    Ditem.Gemeindenr = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "STRASSENKENNZIFFER":
                    Ditem.Strassenkennziffer = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                case "ORTKENNZIFFER":
                    Ditem.Ortkennziffer = reader.IsDBNull(index) ? null : (int?)reader.GetInt32(index);
                    return true;
                // Any name not listed, including those of inherited properties, is passed to the
                // base implementation with the original propName rather than the CheckPrefix
                // result, and its answer is returned.
                default:
                    return base.LoadProperty(reader, propName, index);
			}
		}
    }
	#endregion
}
