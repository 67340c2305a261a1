/*
 * Wraps a DiBefund data item in a RecordId entity in the same way as EAuftrag. Public properties
 * read from the item and store what SetPropValue returns on write, and LoadProperty copies one
 * reader column at a time into the matching item field. InternalCheckValue rejects years before
 * 1940 for the three date columns. Unlike EAuftrag, the constructor sets no defaults, so the item
 * is only created when Ditem is first read and every field starts out null.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class EBefund : RecordId
    {
        /// <summary>
        /// Backing field for Ditem, null until Ditem is first read.
        /// </summary>
        private DiBefund ditem;

        public DiBefund Ditem
        {
            // Lazily creates the item through CreateDataItem and then reuses it, so Id access,
            // GetData and all properties work on one shared instance.
            get { return ditem ?? (ditem = CreateDataItem() as DiBefund); }
        }


        protected override DiBase CreateDataItem()
        {
            return new DiBefund();
        }

        public override T GetData<T>()
        {
            // Because of the as cast, this yields null when T is not a type DiBefund converts to
            // by reference.
            return Ditem as T;
        }

        protected override int? IdGetter()
        {
            return Ditem.Id;
        }

        /// <summary>
        /// Id is stored on the item itself, so setting Id on the entity creates the item if it does
        /// not exist yet.
        /// </summary>
        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        /// <summary>
        /// Leaves the item uncreated; no field gets a default value here.
        /// </summary>
        public EBefund()
        {
        }

        public string Objekt
        {
            get { return Ditem.Objekt; }
            // Setter pattern used by every property: SetPropValue gets the name, the current item
            // value and the new value, and its return value is what gets stored.
            set { Ditem.Objekt = SetPropValue(nameof(Objekt), Ditem.Objekt, value); }
        }

        public string Name
        {
            get { return Ditem.Name; }
            set { Ditem.Name = SetPropValue(nameof(Name), Ditem.Name, value); }
        }

        public string Art
        {
            get { return Ditem.Art; }
            set { Ditem.Art = SetPropValue(nameof(Art), Ditem.Art, value); }
        }

        public DateTime? Datum
        {
            get { return Ditem.Datum; }
            set { Ditem.Datum = SetPropValue(nameof(Datum), Ditem.Datum, value); }
        }

        public byte[] Inhalt
        {
            get { return Ditem.Inhalt; }
            set { Ditem.Inhalt = SetPropValue(nameof(Inhalt), Ditem.Inhalt, value); }
        }

        public Int16? Nr
        {
            get { return Ditem.Nr; }
            set { Ditem.Nr = SetPropValue(nameof(Nr), Ditem.Nr, value); }
        }

        public Int16? Jahr
        {
            get { return Ditem.Jahr; }
            set { Ditem.Jahr = SetPropValue(nameof(Jahr), Ditem.Jahr, value); }
        }

        public int? Referenzid
        {
            get { return Ditem.Referenzid; }
            set { Ditem.Referenzid = SetPropValue(nameof(Referenzid), Ditem.Referenzid, value); }
        }

        public DateTime? Letzteaenderung
        {
            get { return Ditem.Letzteaenderung; }
            set { Ditem.Letzteaenderung = SetPropValue(nameof(Letzteaenderung), Ditem.Letzteaenderung, value); }
        }

        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue(nameof(Lastchangeid), Ditem.Lastchangeid, value); }
        }

        public string Stringfeld
        {
            get { return Ditem.Stringfeld; }
            set { Ditem.Stringfeld = SetPropValue(nameof(Stringfeld), Ditem.Stringfeld, value); }
        }

        public Int16? Archivid
        {
            get { return Ditem.Archivid; }
            set { Ditem.Archivid = SetPropValue(nameof(Archivid), Ditem.Archivid, value); }
        }

        public Int16? Formulartyp
        {
            get { return Ditem.Formulartyp; }
            set { Ditem.Formulartyp = SetPropValue(nameof(Formulartyp), Ditem.Formulartyp, value); }
        }

        public int? Parteiid
        {
            get { return Ditem.Parteiid; }
            set { Ditem.Parteiid = SetPropValue(nameof(Parteiid), Ditem.Parteiid, value); }
        }

        public string Dateiname
        {
            get { return Ditem.Dateiname; }
            set { Ditem.Dateiname = SetPropValue(nameof(Dateiname), Ditem.Dateiname, value); }
        }

        public string Gruppe
        {
            get { return Ditem.Gruppe; }
            set { Ditem.Gruppe = SetPropValue(nameof(Gruppe), Ditem.Gruppe, value); }
        }

        public DateTime? Syncdatum
        {
            get { return Ditem.Syncdatum; }
            set { Ditem.Syncdatum = SetPropValue(nameof(Syncdatum), Ditem.Syncdatum, value); }
        }

        public Int16? Syncstatus
        {
            get { return Ditem.Syncstatus; }
            set { Ditem.Syncstatus = SetPropValue(nameof(Syncstatus), Ditem.Syncstatus, value); }
        }

        public Int16? Zuordnung
        {
            get { return Ditem.Zuordnung; }
            set { Ditem.Zuordnung = SetPropValue(nameof(Zuordnung), Ditem.Zuordnung, value); }
        }

        public string Notiz
        {
            get { return Ditem.Notiz; }
            set { Ditem.Notiz = SetPropValue(nameof(Notiz), Ditem.Notiz, value); }
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // Same scheme as in EAuftrag. The CheckPrefix result is matched against upper-case
            // column names, and a database NULL becomes null. Otherwise the reader getter matching
            // the field type is used, such as GetInt16 for the Int16 fields, and a handled column
            // returns true.
            switch (CheckPrefix(propName))
            {
                case "OBJEKT":
                    Ditem.Objekt = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "NAME":
                    Ditem.Name = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ART":
                    Ditem.Art = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "DATUM":
                    // Datum, Letzteaenderung and Syncdatum are read as DateTime, and these are the
                    // fields InternalCheckValue checks by year.
                    Ditem.Datum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    break;
                case "INHALT":
                    // Binary content is read with GetBlob; the byte[] cast gives the null branch
                    // the array type so both arms of the conditional agree.
                    Ditem.Inhalt = reader.IsDBNull(index) ? (byte[])null : reader.GetBlob(index);
                    break;
                case "NR":
                    Ditem.Nr = reader.IsDBNull(index) ? (Int16?)null : reader.GetInt16(index);
                    break;
                case "JAHR":
                    Ditem.Jahr = reader.IsDBNull(index) ? (Int16?)null : reader.GetInt16(index);
                    break;
                case "REFERENZID":
                    Ditem.Referenzid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "LETZTEAENDERUNG":
                    Ditem.Letzteaenderung = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    break;
                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "STRINGFELD":
                    Ditem.Stringfeld = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "ARCHIVID":
                    Ditem.Archivid = reader.IsDBNull(index) ? (Int16?)null : reader.GetInt16(index);
                    break;
                case "FORMULARTYP":
                    Ditem.Formulartyp = reader.IsDBNull(index) ? (Int16?)null : reader.GetInt16(index);
                    break;
                case "PARTEIID":
                    Ditem.Parteiid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;
                case "DATEINAME":
                    Ditem.Dateiname = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "GRUPPE":
                    Ditem.Gruppe = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;
                case "SYNCDATUM":
                    Ditem.Syncdatum = reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index);
                    break;
                case "SYNCSTATUS":
                    Ditem.Syncstatus = reader.IsDBNull(index) ? (Int16?)null : reader.GetInt16(index);
                    break;
                case "ZUORDNUNG":
                    Ditem.Zuordnung = reader.IsDBNull(index) ? (Int16?)null : reader.GetInt16(index);
                    break;
                case "NOTIZ":
                    Ditem.Notiz = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                default:
                    // Column names not listed above are handed to the base class, whose result is
                    // returned.
                    return base.LoadProperty(reader, propName, index);
            }
            return true;
        }

        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                // A null value is accepted at once, so clearing any of the date fields never fails
                // here.
                if (value == null)
                    return true;

                // Upper-casing the name makes the match case-insensitive, so "Datum" and "DATUM"
                // take the same branch.
                switch (paramName.ToUpper())
                {
                    case "DATUM":
                        {
                            // Convert.ToDateTime accepts DateTime values and parses strings, and
                            // text that cannot be read as a date throws, which the catch turns
                            // into false. Example: 1939-12-31 fails the year test and falls to the
                            // final false, while 1940-01-01 passes.
                            DateTime dt = Convert.ToDateTime(value);
                            if (dt.Year >= 1940)
                                return true;
                        }
                        break;
                    case "LETZTEAENDERUNG":
                        {
                            // Same year rule as for Datum.
                            DateTime dt = Convert.ToDateTime(value);
                            if (dt.Year >= 1940)
                                return true;
                        }
                        break;
                    case "SYNCDATUM":
                        {
                            // Same year rule again, for the sync date.
                            DateTime dt = Convert.ToDateTime(value);
                            if (dt.Year >= 1940)
                                return true;
                        }
                        break;
                    default:
                        // Every other name gets the base class's check.
                        return base.InternalCheckValue(value, paramName);
                }
            }
            catch (Exception)
            { }

            // Reached after a failed year test or a swallowed conversion error; either way the
            // value is rejected.
            return false;
        }
    }
}
