/*
 * Wraps a DiBrennstoff data item in a record object. The item is created lazily on first use of
 * Ditem, and the Id accessors and every public property read from and write into that single item.
 * Writes go through SetPropValue with the property name. LoadProperty fills the item column by
 * column from an IDataReader, and InternalCheckValue limits Brennstoffart to a fixed set of codes
 * while passing other names to the base class.
 */
using System;
using System.Text;
using MeldaVex.DBConnection;
using System.Data;

namespace QuaneNo.Base
{
    public class EBrennstoff : RecordId
    {
        private DiBrennstoff ditem;

        public DiBrennstoff Ditem
        {
            // Creates the item on first access and caches it in ditem. If CreateDataItem returns
            // another type, the 'as' cast gives null, nothing is cached and Ditem returns null.
            get { return ditem ?? (ditem = CreateDataItem() as DiBrennstoff); }
        }

        protected override DiBase CreateDataItem()
        {
            return new DiBrennstoff();
        }

        public override T GetData<T>()
        {
            // Returns null when T is unrelated to DiBrennstoff; for example, GetData<DiEingabe>()
            // yields null while GetData<DiBrennstoff>() yields the cached item.
            return Ditem as T;
        }

        protected override int? IdGetter()
        {
            // The Id is stored on the data item, so the record and its item always report the same
            // Id.
            return Ditem.Id;
        }

        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        /// <summary>
        /// Kennung is assigned on the item directly, not through the Kennung setter, so this
        /// default bypasses SetPropValue. Reading Ditem here also creates the item.
        /// </summary>
        public EBrennstoff()
            : base()
        {
            // Defaults
            Ditem.Kennung = null;
        }

        public string Kennung
        {
            get
            {
                return Ditem.Kennung;
            }
            // Whatever SetPropValue returns is what gets stored in the item, so that call decides
            // the final value.
            set
            {
                // comparison for strings!!!
                Ditem.Kennung = SetPropValue("Kennung", Ditem.Kennung, value, true);
            }
        }
        public string Text
        {
            get
            {
                return Ditem.Text;
            }
            set
            {
                // comparison for strings!!!
                Ditem.Text = SetPropValue("Text", Ditem.Text, value, true);
            }
        }
        public short? Anzahlkehrungen
        {
            get
            {
                return Ditem.Anzahlkehrungen;
            }
            set
            {
                Ditem.Anzahlkehrungen = SetPropValue("Anzahlkehrungen", Ditem.Anzahlkehrungen, value, true);
            }
        }

        public int? Lastchangeid
        {
            get
            {
                return Ditem.Lastchangeid;
            }
            set
            {
                Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true);
            }
        }

        public string Brennstoffart
        {
            get
            {
                return Ditem.Brennstoffart;
            }
            set
            {
                // comparison for strings!!!
                Ditem.Brennstoffart = SetPropValue("Brennstoffart", Ditem.Brennstoffart, value, true);
            }
        }

        public string Koeffizienten
        {
            get
            {
                return Ditem.Koeffizienten;
            }
            set
            {
                // comparison for strings!!!
                Ditem.Koeffizienten = SetPropValue("Koeffizienten", Ditem.Koeffizienten, value, true);
            }
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // CheckPrefix turns the column name into the key matched below. Handled columns return
            // true, and any other name is passed to the base class.
            switch (CheckPrefix(propName))
            {
                case "KENNUNG":
                    Ditem.Kennung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                case "TEXT":
                    Ditem.Text = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                case "ANZAHLKEHRUNGEN":
                    // IsDBNull turns a NULL column into null before the typed getter runs. The
                    // cast to short? gives both branches of the conditional the same type.
                    Ditem.Anzahlkehrungen = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;

                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    break;

                case "BRENNSTOFFART":
                    Ditem.Brennstoffart = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                case "KOEFFIZIENTEN":
                    Ditem.Koeffizienten = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                default:
                    return base.LoadProperty(reader, propName, index);
            }
            return true;
        }

        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                // Null is accepted for any parameter, before any name is checked.
                if (value == null)
                {
                    return true;
                }
                // ToUpper makes the name match case-insensitive, but the value match is exact.
                // object.Equals on two strings compares their content, so "F" passes while "f" or
                // the char 'F' returns false.
                if (paramName.ToUpper() == "BRENNSTOFFART")
                {
                    if (object.Equals(value, "F"))
                    {
                        return true;
                    }
                    if (object.Equals(value, "Ö"))
                    {
                        return true;
                    }
                    if (object.Equals(value, "G"))
                    {
                        return true;
                    }
                    if (object.Equals(value, "?"))
                    {
                        return true;
                    }
                    if (object.Equals(value, "-"))
                    {
                        return true;
                    }
                    return false;
                }
                return base.InternalCheckValue(value, paramName);
            }
            catch (Exception)
            {
                // Any exception yields false. For example, a null paramName with a non-null value
                // makes ToUpper throw, so the check fails instead of the exception propagating.
                return false;
            }
        }
    }
}
