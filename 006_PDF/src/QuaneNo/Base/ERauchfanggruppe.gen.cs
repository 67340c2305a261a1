/*
 * Holds one Rauchfanggruppe row in a DiRauchfanggruppe data item and wraps it in the
 * ERauchfanggruppe record. The record's properties read straight from the item and write through
 * SetPropValue. Rows come in through LoadProperty, which fills the item column by column from an
 * IDataReader and passes unknown columns to the base record. The item is created lazily on first
 * Ditem access, so the constructor, the Id hooks and every property share that one instance.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiRauchfanggruppe:DiId
    {
        [DbProperty]
        public Int32? Gebaeudeid{get;set; }
        
        [DbProperty]
        public String Bezeichnung{get;set; }
        
    }
    
    public class ERauchfanggruppe:RecordId
    {
        private DiRauchfanggruppe ditem;

        /// <summary>
        /// The item is created on first use. The cast with as would yield null only if
        /// CreateDataItem returned a different type, so that override and this type must stay in
        /// step.
        /// </summary>
        public DiRauchfanggruppe Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiRauchfanggruppe); } }
       
        protected override DiBase CreateDataItem()
        {
            return new DiRauchfanggruppe();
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
        
        public ERauchfanggruppe() : base()
        {
            Ditem.Bezeichnung=null;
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
        
        
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch(CheckPrefix(propName))
			{
                case "GEBAEUDEID": Ditem.Gebaeudeid = !reader.IsDBNull(index) ? reader.GetInt32(index):(Int32?)null; return true;
                case "BEZEICHNUNG": Ditem.Bezeichnung = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                default:return base.LoadProperty(reader, propName, index);
            }
        }
        
    }
}
