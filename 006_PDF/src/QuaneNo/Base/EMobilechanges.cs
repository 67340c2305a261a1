/*
 * Wraps one DiMobilechanges record in the RecordId machinery. A lazily created data item backs
 * every property, and each setter routes through the inherited SetPropValue. LoadProperty copies
 * reader columns straight into the data item. InternalCheckValue range-checks only the Datum field
 * and leaves every other field to the base class.
 */
namespace QuaneNo.Base
{
    using System;
    using System.Text;
    using System.Data;
    using MeldaVex.DBConnection;

    public class EMobilechanges : RecordId
    {

        #region Properties...


        /// <summary>
        /// Created on the first read of Ditem and reused afterwards, so the properties, GetData and
        /// the id accessors share one data item.
        /// </summary>
        private DiMobilechanges ditem;
        /// <summary>
        /// Datensatzdaten
        /// </summary>
        public DiMobilechanges Ditem
        {
            get
            {
                if (this.ditem == null)
                    this.ditem = CreateDataItem() as DiMobilechanges;

                return this.ditem;
            }
        }
        #endregion

        #region Methods...


        /// <summary>
        /// Gibt die Instanz der zugehörigen Datentabelle zurück
        /// </summary>
        protected override DiBase CreateDataItem()
        {
            return new DiMobilechanges();
        }
        /// <summary>
        /// Gibt die Instanz des zugehörigen Datensatzes zurück
        /// </summary>
        public override T GetData<T>()
        {
            // Yields null rather than throwing when the DiMobilechanges instance cannot be cast to
            // T.
            return this.Ditem as T;
        }

        /// <summary>
        /// Id maps to the Id field the data item inherits from DiId.
        /// </summary>
        protected override int? IdGetter()
        { return Ditem.Id; }

        protected override void IdSetter(int? value)
        { Ditem.Id = value; }
        #endregion

        #region Constructors...


        /// <summary>
        /// Initialisert alle Datenfelder
        /// </summary>
        public EMobilechanges()
        {
            // Written directly to the data item, bypassing SetPropValue. The numeric fields start
            // at 0, Datum at null and Quittiert at false, while Objekt and Msg keep the default
            // null.
            Ditem.Referenzid = 0;
            Ditem.Tabid = 0;
            Ditem.Datum = null;
            Ditem.State = 0;
            Ditem.Idrange = 0;
            Ditem.Quittiert = false;
        }
        #endregion
        public int? Referenzid
        {
            get { return Ditem.Referenzid; }
            // Each setter stores whatever SetPropValue returns for the named field, given its
            // current and new value.
            set { Ditem.Referenzid = SetPropValue("Referenzid", Ditem.Referenzid, value, true); }
        }

        public string Objekt
        {
            get { return Ditem.Objekt; }
            set { Ditem.Objekt = SetPropValue("Objekt", Ditem.Objekt, value, true); }
        }

        public short? Tabid
        {
            get { return Ditem.Tabid; }
            set { Ditem.Tabid = SetPropValue("Tabid", Ditem.Tabid, value, true); }
        }

        public DateTime? Datum
        {
            get { return Ditem.Datum; }
            set { Ditem.Datum = SetPropValue("Datum", Ditem.Datum, value, true); }
        }

        public short? State
        {
            get { return Ditem.State; }
            set { Ditem.State = SetPropValue("State", Ditem.State, value, true); }
        }

        public string Msg
        {
            get { return Ditem.Msg; }
            set { Ditem.Msg = SetPropValue("Msg", Ditem.Msg, value, true); }
        }

        public short? Idrange
        {
            get { return Ditem.Idrange; }
            set { Ditem.Idrange = SetPropValue("Idrange", Ditem.Idrange, value, true); }
        }

        public bool Quittiert
        {
            get { return Ditem.Quittiert; }
            set { Ditem.Quittiert = SetPropValue("Quittiert", Ditem.Quittiert, value, true); }
        }

        public override bool LoadProperty(System.Data.IDataReader reader, string propName, int index)
        {
            // The uppercase names from CheckPrefix select the column. Handled columns return true
            // and all others are delegated to the base class. A database NULL becomes null for
            // every nullable field.
            switch(CheckPrefix(propName))
            {
                case "REFERENZID":
                    Ditem.Referenzid = (reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index));
                    return true;
                case "OBJEKT":
                    Ditem.Objekt = (reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "TABID":
                    Ditem.Tabid = (reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index));
                    return true;
                case "DATUM":
                    Ditem.Datum = (reader.IsDBNull(index) ? (DateTime?)null : reader.GetDateTime(index));
                    return true;
                case "STATE":
                    Ditem.State = (reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index));
                    return true;
                case "MSG":
                    Ditem.Msg = (reader.IsDBNull(index) ? null : reader.GetString(index));
                    return true;
                case "IDRANGE":
                    Ditem.Idrange = (reader.IsDBNull(index) ? (short?)null : reader.GetInt16(index));
                    return true;
                case "QUITTIERT":
                    // Only the exact string "J" sets Quittiert to true; NULL or any other text
                    // leaves it false.
                    Ditem.Quittiert = (!reader.IsDBNull(index) && reader.GetString(index) == "J");
                    return true;
                default:
                    return base.LoadProperty(reader, propName, index);
            }
        }
        protected override bool InternalCheckValue(object value, string paramName)
        {
            try
            {
                // Null passes for every field without further checks.
                if (value == null)
                    return true;
                // Datum must fall in 1940 or later, so a year of 1939 fails and 1940 passes. Text
                // that Convert.ToDateTime cannot parse throws and is rejected by the catch.
                if (paramName.ToUpper() == "DATUM")
                {
                    if (Convert.ToDateTime(value).Year < 1940)
                    {
                        return false;
                    }
                    return true;
                }
                return base.InternalCheckValue(value, paramName);
            }
            catch (Exception)
            {
                // Conversion errors and exceptions from the base check end as false instead of
                // propagating.
                return false;
            }
        }

    }
}
