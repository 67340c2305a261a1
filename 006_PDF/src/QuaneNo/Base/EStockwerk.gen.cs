/*
 * Stores one Stockwerk row in DiStockwerk and presents it through EStockwerk. In that record,
 * getters read the lazily created item and setters store the result of SetPropValue. LoadProperty
 * copies reader columns into the item by upper-case name, using the reader getter that matches
 * each property type, and hands anything else to the base record.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiStockwerk:DiId
    {
        [DbProperty]
        public Int32? Gebaeudeid{get;set; }
        
        [DbProperty]
        public String Bezeichnung{get;set; }
        
        [DbProperty]
        public String Typ{get;set; }
        
        /// <summary>
        /// Declared as Int16?, so LoadProperty reads it with GetInt16. Changing the type here
        /// requires the matching reader call to change as well.
        /// </summary>
        [DbProperty]
        public Int16? Lfdnr{get;set; }
        
    }
    
    public class EStockwerk:RecordId
    {
        private DiStockwerk ditem;

        public DiStockwerk Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiStockwerk); } }
       
        protected override DiBase CreateDataItem()
        {
            return new DiStockwerk();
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
        /// A new record starts with Lfdnr 0 and Bezeichnung null, while Gebaeudeid and Typ keep
        /// their default null.
        /// </summary>
        public EStockwerk() : base()
        {
            Ditem.Bezeichnung=null;
            Ditem.Lfdnr=(Int16)0;
        }
        
        public Int32? Gebaeudeid
        {
            get { return Ditem.Gebaeudeid; }
            set { Ditem.Gebaeudeid = SetPropValue("Gebaeudeid", Ditem.Gebaeudeid, value, true); }
        }

        public String Bezeichnung
        {
            get { return Ditem.Bezeichnung; }
            set { Ditem.Bezeichnung = SetPropValue("Bezeichnung", Ditem.Bezeichnung, value, true); }
        }

        public String Typ
        {
            get { return Ditem.Typ; }
            set { Ditem.Typ = SetPropValue("Typ", Ditem.Typ, value, true); }
        }

        public Int16? Lfdnr
        {
            get { return Ditem.Lfdnr; }
            set { Ditem.Lfdnr = SetPropValue("Lfdnr", Ditem.Lfdnr, value, true); }
        }
        
        
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch(CheckPrefix(propName))
			{
                case "GEBAEUDEID": Ditem.Gebaeudeid = !reader.IsDBNull(index) ? reader.GetInt32(index):(Int32?)null; return true;
                case "BEZEICHNUNG": Ditem.Bezeichnung = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "TYP": Ditem.Typ = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                // A NULL column yields null here, unlike the 0 a new record starts with, so code
                // reading Lfdnr has to handle both null and 0.
                case "LFDNR": Ditem.Lfdnr = !reader.IsDBNull(index) ? reader.GetInt16(index):(Int16?)null; return true;
                default:return base.LoadProperty(reader, propName, index);
            }
        }
        
    }
}
