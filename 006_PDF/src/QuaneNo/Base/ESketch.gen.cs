/*
 * Keeps one Sketch row: DiSketch carries a text Objektnr, two byte[] columns and a text Notiz, and
 * ESketch exposes them as record properties over the lazily created item, writing through
 * SetPropValue. LoadProperty fills the item from a reader, using GetBlob for Grundriss and Aufriss
 * and GetString for the text columns, with NULL giving null. Columns it does not recognise are
 * passed to the base record.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiSketch:DiId
    {
        [DbProperty]
        public String Objektnr{get;set; }
        
        [DbProperty]
        public byte[] Grundriss{get;set; }
        
        [DbProperty]
        public byte[] Aufriss{get;set; }
        
        [DbProperty]
        public String Notiz{get;set; }
        
    }
    
    public class ESketch:RecordId
    {
        private DiSketch ditem;

        public DiSketch Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiSketch); } }
       
        protected override DiBase CreateDataItem()
        {
            return new DiSketch();
        }

        public override T GetData<T>()
        {
            return Ditem as T;
        }

        protected override Int32? IdGetter()
        {
            return Ditem.Id;
        }

        protected override void IdSetter(Int32? value)
        {
            Ditem.Id = value;
        }        
        
        /// <summary>
        /// Only Objektnr is set explicitly. Grundriss, Aufriss and Notiz stay null until they are
        /// set or loaded.
        /// </summary>
        public ESketch() : base()
        {
            Ditem.Objektnr=null;
        }
        
        public String Objektnr
        {
            get { return Ditem.Objektnr; }
            set { Ditem.Objektnr = SetPropValue("Objektnr", Ditem.Objektnr, value, true); }
        }

        public byte[] Grundriss
        {
            get { return Ditem.Grundriss; }
            set { Ditem.Grundriss = SetPropValue("Grundriss", Ditem.Grundriss, value, true); }
        }

        public byte[] Aufriss
        {
            get { return Ditem.Aufriss; }
            set { Ditem.Aufriss = SetPropValue("Aufriss", Ditem.Aufriss, value, true); }
        }

        public String Notiz
        {
            get { return Ditem.Notiz; }
            set { Ditem.Notiz = SetPropValue("Notiz", Ditem.Notiz, value, true); }
        }
        
        
        /// <summary>
        /// Returns true when the column belongs to this class. Otherwise the base record gets the
        /// reader, the name and the index unchanged.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch(CheckPrefix(propName))
			{
                case "OBJEKTNR": Ditem.Objektnr = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                // A NULL column yields null, not an empty array, so code reading Grundriss or
                // Aufriss must check for null before using the bytes.
                case "GRUNDRISS": Ditem.Grundriss = !reader.IsDBNull(index) ? reader.GetBlob(index) : null; return true;
                case "AUFRISS": Ditem.Aufriss = !reader.IsDBNull(index) ? reader.GetBlob(index) : null; return true;
                case "NOTIZ": Ditem.Notiz = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                default:return base.LoadProperty(reader, propName, index);
            }
        }
        
    }
}
