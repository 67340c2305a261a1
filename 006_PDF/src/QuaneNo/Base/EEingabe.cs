/*
 * Defines DiEingabe, a data item with Wert, Typ and Kennung plus the Id from DiId. It also defines
 * EEingabe, a record that creates one DiEingabe lazily and routes its Id, properties and column
 * loading through that item. Property writes go through SetPropValue, and LoadProperty maps the
 * three columns from an IDataReader, leaving any other name to the base class.
 */
using System.Text;
using MeldaVex.DBConnection;
using System.Data;

namespace QuaneNo.Base
{
    public class DiEingabe : DiId
    {
        [DbProperty]
        public string Wert { get; set; }
        [DbProperty]
        public short? Typ { get; set; }
        [DbProperty]
        public string Kennung { get; set; }
    }

    public class EEingabe : RecordId
    {
        private DiEingabe ditem;

        public DiEingabe Ditem
        {
            get { return ditem ?? (ditem = CreateDataItem() as DiEingabe); }
        }

        protected override DiBase CreateDataItem()
        {
            return new DiEingabe();
        }

        public override T GetData<T>()
        {
            return Ditem as T;
        }

        protected override int? IdGetter()
        {
            return Ditem.Id;
        }

        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }

        /// <summary>
        /// Typ starts at 0 rather than null and is set directly on the item, so SetPropValue is not
        /// involved; Wert and Kennung stay null.
        /// </summary>
        public EEingabe()
            : base()
        {
            // Defaults
            Ditem.Typ = 0;
        }

        public string Wert
        {
            get
            {
                return Ditem.Wert;
            }
            set
            {
                // comparison for strings!!!
                Ditem.Wert = SetPropValue("Wert", Ditem.Wert, value, true);
            }
        }
        public short? Typ
        {
            get
            {
                return Ditem.Typ;
            }
            set
            {
                Ditem.Typ = SetPropValue("Typ", Ditem.Typ, value, true);
            }
        }
        public string Kennung
        {
            get
            {
                return Ditem.Kennung;
            }
            set
            {
                // comparison for strings!!!
                Ditem.Kennung = SetPropValue("Kennung", Ditem.Kennung, value, true);
            }
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (CheckPrefix(propName))
            {
                case "WERT":
                    Ditem.Wert = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                case "TYP":
                    // A NULL TYP column replaces the constructor's default of 0 with null, so a
                    // loaded record can have Typ null.
                    Ditem.Typ = reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index);
                    break;

                case "KENNUNG":
                    Ditem.Kennung = reader.IsDBNull(index) ? null : reader.GetString(index);
                    break;

                default:
                    return base.LoadProperty(reader, propName, index);
            }
            return true;
        }
    }
}
