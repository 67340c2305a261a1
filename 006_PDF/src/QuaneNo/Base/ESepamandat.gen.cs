/*
 * Represents one Sepamandat row: DiSepamandat carries the column values, and ESepamandat wraps it
 * as a record with tracked setters, database loading and value checks. Each getter reads the
 * lazily created Ditem, and each setter stores whatever SetPropValue returns for the old and new
 * value. LoadProperty maps reader columns onto the item, turning DB NULL into null or false and
 * the text J into true for the flag columns. InternalCheckValue adds a lower year bound for the
 * two date properties before deferring to the base checks.
 */
using System;
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    public class DiSepamandat:DiId
    {
        [DbProperty]
        public DateTime? Datumunterschrift{get;set; }
        
        [DbProperty]
        public DateTime? Datumlastused{get;set; }
        
        /// <summary>
        /// Flag properties are tagged dbtBoolean. LoadProperty reads their columns as strings and
        /// treats only an exact "J" as true.
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Aktiv{get;set; }
        
        /// <summary>
        /// Loaded from the column named CHANGED, not ISCHANGED (see LoadProperty).
        /// </summary>
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Ischanged{get;set; }
        
        [DbProperty]
        public String Iban{get;set; }
        
        [DbProperty]
        public String Bic{get;set; }
        
        [DbProperty]
        public String Oldiban{get;set; }
        
        [DbProperty]
        public String Oldbic{get;set; }
        
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public Boolean Changed2{get;set; }
        
        [DbProperty]
        public String Iban2{get;set; }
        
        [DbProperty]
        public String Bic2{get;set; }
        
        [DbProperty]
        public String Name{get;set; }
        
        [DbProperty]
        public String Adresse{get;set; }
        
        [DbProperty]
        public String Plz{get;set; }
        
        [DbProperty]
        public String Ort{get;set; }
        
        [DbProperty]
        public String Staat{get;set; }
        
        /// <summary>
        /// Raw bytes are read with GetBlob in LoadProperty, and the value is null when the column
        /// is NULL.
        /// </summary>
        [DbProperty]
        public byte[] Vertrag{get;set; }
        
        [DbProperty]
        public Int32? Einzugid{get;set; }
        
        [DbProperty]
        public Int32? Lastchangeid{get;set; }
        
    }
    
    public class ESepamandat:RecordId
    {
        private DiSepamandat ditem;

        /// <summary>
        /// Lazily creates the item on first access. The constructor's default assignments are what
        /// trigger it for a new record.
        /// </summary>
        public DiSepamandat Ditem { get { return ditem ?? (ditem = CreateDataItem() as DiSepamandat); } }
       
        protected override DiBase CreateDataItem()
        {
            return new DiSepamandat();
        }

        /// <summary>
        /// Returns the data item cast to T, or null when a DiSepamandat cannot be cast to T.
        /// </summary>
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
        /// A new record starts with no Datumunterschrift, all three flags false, and Plz and Staat
        /// null. These values are written to the item directly, not through the setters, so they do
        /// not pass through SetPropValue.
        /// </summary>
        public ESepamandat() : base()
        {
            Ditem.Datumunterschrift=null;
            Ditem.Aktiv=false;
            Ditem.Ischanged=false;
            Ditem.Changed2=false;
            Ditem.Plz=null;
            Ditem.Staat=null;
        }
        
        public DateTime? Datumunterschrift
        {
            get { return Ditem.Datumunterschrift; }
            // Every setter follows this pattern: SetPropValue receives the property name, the
            // current value, the new value and a flag. Its return value is what gets stored in the
            // item.
            set { Ditem.Datumunterschrift = SetPropValue("Datumunterschrift", Ditem.Datumunterschrift, value, true); }
        }

        public DateTime? Datumlastused
        {
            get { return Ditem.Datumlastused; }
            set { Ditem.Datumlastused = SetPropValue("Datumlastused", Ditem.Datumlastused, value, true); }
        }

        public Boolean Aktiv
        {
            get { return Ditem.Aktiv; }
            set { Ditem.Aktiv = SetPropValue("Aktiv", Ditem.Aktiv, value, true); }
        }

        public Boolean Ischanged
        {
            get { return Ditem.Ischanged; }
            set { Ditem.Ischanged = SetPropValue("Ischanged", Ditem.Ischanged, value, true); }
        }

        public String Iban
        {
            get { return Ditem.Iban; }
            set { Ditem.Iban = SetPropValue("Iban", Ditem.Iban, value, true); }
        }

        public String Bic
        {
            get { return Ditem.Bic; }
            set { Ditem.Bic = SetPropValue("Bic", Ditem.Bic, value, true); }
        }

        public String Oldiban
        {
            get { return Ditem.Oldiban; }
            set { Ditem.Oldiban = SetPropValue("Oldiban", Ditem.Oldiban, value, true); }
        }

        public String Oldbic
        {
            get { return Ditem.Oldbic; }
            set { Ditem.Oldbic = SetPropValue("Oldbic", Ditem.Oldbic, value, true); }
        }

        public Boolean Changed2
        {
            get { return Ditem.Changed2; }
            set { Ditem.Changed2 = SetPropValue("Changed2", Ditem.Changed2, value, true); }
        }

        public String Iban2
        {
            get { return Ditem.Iban2; }
            set { Ditem.Iban2 = SetPropValue("Iban2", Ditem.Iban2, value, true); }
        }

        public String Bic2
        {
            get { return Ditem.Bic2; }
            set { Ditem.Bic2 = SetPropValue("Bic2", Ditem.Bic2, value, true); }
        }

        public String Name
        {
            get { return Ditem.Name; }
            set { Ditem.Name = SetPropValue("Name", Ditem.Name, value, true); }
        }

        public String Adresse
        {
            get { return Ditem.Adresse; }
            set { Ditem.Adresse = SetPropValue("Adresse", Ditem.Adresse, value, true); }
        }

        public String Plz
        {
            get { return Ditem.Plz; }
            set { Ditem.Plz = SetPropValue("Plz", Ditem.Plz, value, true); }
        }

        public String Ort
        {
            get { return Ditem.Ort; }
            set { Ditem.Ort = SetPropValue("Ort", Ditem.Ort, value, true); }
        }

        public String Staat
        {
            get { return Ditem.Staat; }
            set { Ditem.Staat = SetPropValue("Staat", Ditem.Staat, value, true); }
        }

        public byte[] Vertrag
        {
            get { return Ditem.Vertrag; }
            set { Ditem.Vertrag = SetPropValue("Vertrag", Ditem.Vertrag, value, true); }
        }

        public Int32? Einzugid
        {
            get { return Ditem.Einzugid; }
            set { Ditem.Einzugid = SetPropValue("Einzugid", Ditem.Einzugid, value, true); }
        }

        public Int32? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue("Lastchangeid", Ditem.Lastchangeid, value, true); }
        }
        
        
        /// <summary>
        /// Called per column of a reader row, and returns true when the column was handled. The
        /// name from CheckPrefix is matched against upper-case column names, and anything unmatched
        /// goes to base.LoadProperty.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch(CheckPrefix(propName))
			{
                case "DATUMUNTERSCHRIFT": Ditem.Datumunterschrift = !reader.IsDBNull(index) ? reader.GetDateTime(index):(DateTime?)null; return true;
                case "DATUMLASTUSED": Ditem.Datumlastused = !reader.IsDBNull(index) ? reader.GetDateTime(index):(DateTime?)null; return true;
                // NULL and any text other than "J" both load as false; for example "N" or "j"
                // gives false.
                case "AKTIV": Ditem.Aktiv = !reader.IsDBNull(index) ? reader.GetString(index)=="J":false; return true;
                // The column CHANGED fills Ischanged, while CHANGED2 fills Changed2, so these two
                // mappings must not be swapped when renaming.
                case "CHANGED": Ditem.Ischanged = !reader.IsDBNull(index) ? reader.GetString(index)=="J":false; return true;
                case "IBAN": Ditem.Iban = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "BIC": Ditem.Bic = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "OLDIBAN": Ditem.Oldiban = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "OLDBIC": Ditem.Oldbic = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "CHANGED2": Ditem.Changed2 = !reader.IsDBNull(index) ? reader.GetString(index)=="J":false; return true;
                case "IBAN2": Ditem.Iban2 = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "BIC2": Ditem.Bic2 = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "NAME": Ditem.Name = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "ADRESSE": Ditem.Adresse = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "PLZ": Ditem.Plz = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "ORT": Ditem.Ort = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                case "STAAT": Ditem.Staat = !reader.IsDBNull(index) ? reader.GetString(index):null; return true;
                // Byte columns use GetBlob rather than GetString, and NULL leaves Vertrag null
                // rather than an empty array.
                case "VERTRAG": Ditem.Vertrag = !reader.IsDBNull(index) ? reader.GetBlob(index) : null; return true;
                case "EINZUGID": Ditem.Einzugid = !reader.IsDBNull(index) ? reader.GetInt32(index):(Int32?)null; return true;
                case "LASTCHANGEID": Ditem.Lastchangeid = !reader.IsDBNull(index) ? reader.GetInt32(index):(Int32?)null; return true;
                default:return base.LoadProperty(reader, propName, index);
            }
        }
        
        /// <summary>
        /// Returns whether a value is acceptable for the named property. null always passes. The
        /// two date properties must convert to a DateTime whose Year is at least 1940: 1940-01-01
        /// passes and 1939-12-31 fails. Other names go to the base check. Any exception, from the
        /// conversion or from the base check, is swallowed and yields false, so text such as "abc"
        /// for Datumunterschrift is rejected instead of thrown.
        /// </summary>
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                if (value == null)
                    return true;

                // Upper-casing the name makes the match independent of how the caller cases the
                // property name.
                switch (paramName.ToUpper())
			    {
                    case "DATUMUNTERSCHRIFT": return ((Convert.ToDateTime(value).Year>=1940));
                    case "DATUMLASTUSED": return ((Convert.ToDateTime(value).Year>=1940));
                }
                return base.InternalCheckValue(value, paramName);
            }
            catch (Exception)
            {
            }
            // Reached only after an exception has been caught.
            return false;
        }        
    }
}
