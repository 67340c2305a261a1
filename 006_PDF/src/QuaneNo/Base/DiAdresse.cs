/*
 * Maps one address row. DiAdresse holds the columns, and EAdresse wraps one lazily created
 * DiAdresse. Its properties read that instance directly and write through SetPropValue, keeping
 * the value it returns. LoadProperty copies reader columns into the instance by the name
 * CheckPrefix yields and passes unknown names to the base record.
 */
using System.Data;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{

    /// <summary>
    /// Column container; every value is nullable and stays null until it is set or loaded.
    /// </summary>
    public class DiAdresse : DiId
    {
        [DbProperty]
        public string Strasse { get; set; }
        [DbProperty]
        public int? Ort { get; set; }
        [DbProperty]
        public string Gebiet { get; set; }
        [DbProperty]
        public int? Lastchangeid { get; set; }
        [DbProperty]
        public int? Gemeindenr { get; set; }
        [DbProperty]
        public int? Strassenkennziffer { get; set; }

    }

    public class EAdresse : RecordId
    {
        #region Data access properties
        private DiAdresse ditem;
        public DiAdresse Ditem
        {
            get
            {
                // Built on first use and kept, so the constructor already creates it and every
                // later access shares it.
                return ditem ?? (ditem = this.CreateDataItem() as DiAdresse);
            }
        }

        protected override DiBase CreateDataItem()
        {
            return new DiAdresse();
        }

        public override T GetData<T>()
        {
            // Null when the data item is not a T.
            return Ditem as T;
        }
        /// <summary>
        /// The record id is the data item's Id, so setting or loading one changes the other.
        /// </summary>
        protected override int? IdGetter()
        {
            return Ditem.Id;
        }
        protected override void IdSetter(int? value)
        {
            Ditem.Id = value;
        }
        public EAdresse() : base()
        {
            // Only Strasse and Ort get defaults, and they are written straight to the data item;
            // Ort starts at 0, while Gebiet, Lastchangeid, Gemeindenr and Strassenkennziffer start
            // null.
            Ditem.Strasse = null;
            Ditem.Ort = 0;
        }
        public string Strasse
        {
            get { return Ditem.Strasse; }
            set { Ditem.Strasse = SetPropValue<string>("Strasse", Ditem.Strasse, value); }
        }
        public int? Ort
        {
            get { return Ditem.Ort; }
            set { Ditem.Ort = SetPropValue<int?>("Ort", Ditem.Ort, value); }
        }
        public string Gebiet
        {
            get { return Ditem.Gebiet; }
            set { Ditem.Gebiet = SetPropValue<string>("Gebiet", Ditem.Gebiet, value); }
        }
        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue<int?>("Lastchangeid", Ditem.Lastchangeid, value); }
        }
        public int? Gemeindenr
        {
            get { return Ditem.Gemeindenr; }
            set { Ditem.Gemeindenr = SetPropValue<int?>("Gemeindenr", Ditem.Gemeindenr, value); }
        }
        public int? Strassenkennziffer
        {
            get { return Ditem.Strassenkennziffer; }
            set { Ditem.Strassenkennziffer = SetPropValue<int?>("Strassenkennziffer", Ditem.Strassenkennziffer, value); }
        }

        #endregion


        #region DbDataReader load helper
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // Each matched column returns true, and NULL becomes null; for example, a GEMEINDENR
            // of 5 gives Gemeindenr 5.
            switch (CheckPrefix(propName))
            {
                case "STRASSE":
                    Ditem.Strasse = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    return true;

                case "ORT":
                    Ditem.Ort = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                case "GEBIET":
                    Ditem.Gebiet = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    return true;

                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                case "GEMEINDENR":
                    Ditem.Gemeindenr = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                case "STRASSENKENNZIFFER":
                    Ditem.Strassenkennziffer = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                default:
                    // Other names go to the base record, whose result is returned.
                    return base.LoadProperty(reader, propName, index);
            }
        }

        #endregion
    }
}
