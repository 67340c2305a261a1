/*
 * DiErschwernis holds five mapped fields, and EErschwernis is a RecordId that owns one such item.
 * EErschwernis creates the item lazily on first access and routes property writes through
 * SetPropValue. LoadProperty fills the item from an IDataReader one column at a time. A new
 * instance starts with Kennung null, and with Betrag and Zuschlag at zero rather than null.
 */
using System;
using System.Data;
using System.Text;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiErschwernis: DiId
    {
        [DbPropertyAttribute]
        public String Kennung { get; set; }
        [DbPropertyAttribute]
        public String Text { get; set; }
        [DbPropertyAttribute]
        public Nullable<Double> Betrag { get; set; }
        [DbPropertyAttribute]
        public Nullable<Single> Zuschlag { get; set; }
        [DbPropertyAttribute]
        public Nullable<Int32> Lastchangeid { get; set; }
    }

    public class EErschwernis : RecordId
    {
        #region Properties
        /// <summary>
        /// This is the backing item. It stays null until Ditem is first read.
        /// </summary>
        DiErschwernis ditem;
        public DiErschwernis Ditem
        {
            get
            {
                // Creation goes through the virtual CreateDataItem, which is overridden below to
                // return DiErschwernis, so the cast holds. A subclass returning another type would
                // make this cast throw.
                if (ditem == null) ditem = (DiErschwernis)CreateDataItem();
                return ditem;
            }
        }
        #endregion

        #region Constructors
        public EErschwernis()
            : base()
        {
            // The base constructor runs first, and reading Ditem here creates the item. These
            // writes go straight to the item and skip the SetPropValue call that the public
            // setters use.
            Ditem.Kennung = null;
            Ditem.Betrag = (Double)0;
            Ditem.Zuschlag = (Single)0;
        }

        #endregion

        #region Overrides

        protected override DiBase CreateDataItem()
        {
            return new DiErschwernis();
        }
        /// <summary>
        /// "as" yields null when T is not DiErschwernis or one of its base types, rather than
        /// throwing.
        /// </summary>
        public override T GetData<T>()
        {
            DiErschwernis result = Ditem;
            return result as T;
        }
        /// <summary>
        /// The Id is stored on the data item itself, so the record's Id and Ditem.Id are always the
        /// same value.
        /// </summary>
        protected override Int32? IdGetter()
        {
            return Ditem.Id;
        }
        protected override void IdSetter(Int32? value)
        {
            Ditem.Id = value;
        }
        #endregion

        public String Kennung
        {
            get { return Ditem.Kennung; }
            set
            {
                Ditem.Kennung = SetPropValue<String>("Kennung", Ditem.Kennung, value);
            }
        }
        public String Text
        {
            get { return Ditem.Text; }
            set
            {
                Ditem.Text = SetPropValue<String>("Text", Ditem.Text, value);
            }
        }

        public Nullable<Double> Betrag
        {
            get { return Ditem.Betrag; }
            set
            {
                // The generic argument is inferred as Nullable<Double> from the arguments.
                Ditem.Betrag = SetPropValue("Betrag", Ditem.Betrag, value);
            }
        }

        public Nullable<Single> Zuschlag
        {
            get { return Ditem.Zuschlag; }
            set
            {
                Ditem.Zuschlag = SetPropValue<Nullable<Single>>("Zuschlag", Ditem.Zuschlag, value);
            }
        }



        public Nullable<Int32> Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set 
            {
                Ditem.Lastchangeid = SetPropValue<Nullable<Int32>>("Lastchangeid", Ditem.Lastchangeid, value);
            }
        }



        #region IRecordset Members
        public override Boolean LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // The cases below are upper-case column names, matched against the name returned by
            // CheckPrefix.
            String pn = CheckPrefix(propName);
            switch (pn)
            {
                case "KENNUNG":
                    // IsDBNull is tested first because the typed getters fail on a NULL column.
                    Ditem.Kennung = (reader.IsDBNull(index)) ? null : reader.GetString(index);
                    break;
                case "TEXT":
                    Ditem.Text = (reader.IsDBNull(index)) ? null : reader.GetString(index);
                    break;
                case "BETRAG":
                    Ditem.Betrag = (reader.IsDBNull(index)) ? null : new Nullable<Double>(reader.GetDouble(index));
                    break;
                case "ZUSCHLAG":
                    // GetFloat requires a single-precision-compatible column.
                    Ditem.Zuschlag = (reader.IsDBNull(index)) ? null : new Nullable<Single>(reader.GetFloat(index));
                    break;
                case "LASTCHANGEID":
                    Ditem.Lastchangeid = (reader.IsDBNull(index)) ? null : new Nullable<Int32>(reader.GetInt32(index));
                    break;
                
                // Names that match no case go to the base, and its result is returned. Each
                // matched case returns true.
                default: return base.LoadProperty(reader, propName, index);
            }
            return true;
        }
        #endregion



    }
}
