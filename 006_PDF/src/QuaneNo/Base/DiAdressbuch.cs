/*
 * Maps one address-book row. DiAdressbuch holds the column values as DbProperty-tagged properties,
 * and EAdressbuch wraps a single lazily created instance of it. The wrapper's getters read that
 * instance directly, while its setters pass the old and new value through SetPropValue and store
 * what comes back. LoadProperty fills the instance from an IDataReader one column at a time, keyed
 * by the name CheckPrefix yields. The record id lives on the same instance.
 */
using System.Data;
using MeldaVex.DBConnection;


namespace QuaneNo.Base
{

    /// <summary>
    /// Column container; nullable values stay null until set or loaded, and Aktiviert is tagged as
    /// a database boolean.
    /// </summary>
    public class DiAdressbuch : DiId
    {
        [DbProperty]
        public string Bezeichnung { get; set; }
        [DbProperty]
        public int? Person { get; set; }
        [DbProperty]
        public string Eintragstyp { get; set; }
        [DbProperty]
        public int? Lastchangeid { get; set; }
        [DbProperty]
        public int? Personhistoryid { get; set; }
        [DbProperty]
        public int? Verwendung { get; set; }
        [DbProperty(DataBaseTypes.dbtBoolean)]
        public bool Aktiviert { get; set; }

    }

    public class EAdressbuch : RecordId
    {
        #region Data access properties
        private DiAdressbuch ditem;
        public DiAdressbuch Ditem
        {
            get
            {
                // Created on first access and cached, so the constructor, the property wrappers
                // and LoadProperty all work on the same object.
                return ditem ?? (ditem = this.CreateDataItem() as DiAdressbuch);
            }
        }

        protected override DiBase CreateDataItem()
        {
            return new DiAdressbuch();
        }

        public override T GetData<T>()
        {
            // Yields null when the data item is not a T.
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
        public EAdressbuch() : base()
        {
            // Defaults are written straight to the data item, not through SetPropValue; Person,
            // Personhistoryid and Verwendung start at 0 rather than null, while Eintragstyp and
            // Lastchangeid stay null.
            Ditem.Bezeichnung = null;
            Ditem.Person = 0;
            Ditem.Personhistoryid = 0;
            Ditem.Verwendung = 0;
            Ditem.Aktiviert = false;
        }
        public string Bezeichnung
        {
            get { return Ditem.Bezeichnung; }
            set { Ditem.Bezeichnung = SetPropValue<string>("Bezeichnung", Ditem.Bezeichnung, value); }
        }
        public int? Person
        {
            get { return Ditem.Person; }
            set { Ditem.Person = SetPropValue<int?>("Person", Ditem.Person, value); }
        }
        public string Eintragstyp
        {
            get { return Ditem.Eintragstyp; }
            set { Ditem.Eintragstyp = SetPropValue<string>("Eintragstyp", Ditem.Eintragstyp, value); }
        }
        public int? Lastchangeid
        {
            get { return Ditem.Lastchangeid; }
            set { Ditem.Lastchangeid = SetPropValue<int?>("Lastchangeid", Ditem.Lastchangeid, value); }
        }
        public int? Personhistoryid
        {
            get { return Ditem.Personhistoryid; }
            set { Ditem.Personhistoryid = SetPropValue<int?>("Personhistoryid", Ditem.Personhistoryid, value); }
        }
        public int? Verwendung
        {
            get { return Ditem.Verwendung; }
            set { Ditem.Verwendung = SetPropValue<int?>("Verwendung", Ditem.Verwendung, value); }
        }
        public bool Aktiviert
        {
            get { return Ditem.Aktiviert; }
            set { Ditem.Aktiviert = SetPropValue<bool>("Aktiviert", Ditem.Aktiviert, value); }
        }

        #endregion


        #region DbDataReader load helper
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // A matched column returns true. NULL sets a nullable property to null, so a PERSON
            // value of 42 gives Person 42, and a NULL gives null.
            switch (CheckPrefix(propName))
            {
                case "BEZEICHNUNG":
                    Ditem.Bezeichnung = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    return true;

                case "PERSON":
                    Ditem.Person = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                case "EINTRAGSTYP":
                    Ditem.Eintragstyp = reader.IsDBNull(index) ? (string)null : reader.GetString(index);
                    return true;

                case "LASTCHANGEID":
                    Ditem.Lastchangeid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                case "PERSONHISTORYID":
                    Ditem.Personhistoryid = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;

                case "VERWENDUNG":
                    Ditem.Verwendung = reader.IsDBNull(index) ? (int?)null : reader.GetInt32(index);
                    return true;
                case "AKTIVIERT":
                    // Read as text: only the exact string J gives true, and NULL or any other
                    // text, such as j or N, gives false.
                    Ditem.Aktiviert = (!reader.IsDBNull(index) && reader.GetString(index) == "J");
                    return true;

                default:
                    // Names not listed here go to the base record, whose result is returned.
                    return base.LoadProperty(reader, propName, index);
            }
        }

        #endregion
    }
}
