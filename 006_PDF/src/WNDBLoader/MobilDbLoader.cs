/*
 * Record types fill their fields from an IDataReader by column name, returning true for a column
 * they handle and passing every other column to the base LoadProperty. They cover object status
 * texts, change rows with their activity and field-change variants, code and name lookup entries
 * with a route selection flag, and input value entries. NULL handling is set per column: some
 * columns become empty strings, 0 or null.
 */
using System;
using System.Data;
using System.Security.Authentication;
using System.Text;
using BraneRa;
using LorleVel;
using QuaneNo.Base;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace WNDBLoader
{
    /// <summary>
    /// Both status strings become empty rather than null when the column is NULL.
    /// </summary>
    public class RecordObjektStatus : RecordId
    {
        private string arbeitsStatus;
        private string terminStatus;
        public string ArbeitsStatus => arbeitsStatus;
        public string TerminStatus => terminStatus;
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "ARBEITSSTATUS":
                    arbeitsStatus = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "TERMINSTATUS":
                    terminStatus = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }
    /// <summary>
    /// LoadProperty writes State straight to its field, so loaded values skip the Changed check
    /// that the setter applies.
    /// </summary>
    [Serializable]
    public class RecordChange : RecordId
     {
        private short state;
        private short logStatus;
        /// <summary>
        /// Excluded from binary serialization and, through ErrorMess, from XML; no column is read
        /// into it, so only the ErrorMess setter assigns it.
        /// </summary>
        [NonSerialized]
        private string errorMess;
        public RecordChange()
        {
            // State is set through the setter, so Changed sees the initial value 0.
            State = 0;
            errorMess = null;
        }
        [System.Xml.Serialization.XmlIgnore]
        public short? Cnt { get; set; }

        public short Tabid { get; set; }
        public int Transid { get; set; }
        public short State
        {
            get => state;
            set { if (Changed("State", value, true)) state = value; }
        }
        public int? Referenzid { get; set; }
        public string Data { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public string ErrorMess
        {
            get => errorMess;
            set { if (Changed("ErrorMess", value, true)) errorMess = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public short LogStatus { get => logStatus; set => logStatus = value; }

        /// <summary>
        /// No property of a change row is treated as a blob.
        /// </summary>
        protected override bool IsBlob(string propName)
        {
            return false;
        }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "TABID":
                    Tabid = reader.GetInt16(index);
                    return true;
                case "TRANSID":
                    Transid = reader.GetInt32(index);
                    return true;
                case "STATE":
                    state = reader.GetInt16(index);
                    return true;
                case "CNT":
                    // A NULL count becomes null instead of 0.
                    Cnt = reader.IsDBNull(index) ? null : new short?(reader.GetInt16(index));
                    return true;
                case "REFERENZID":
                    Referenzid = reader.GetInt32(index);
                    return true;
                case "DATA":
                    Data = reader.GetString(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }
    /// <summary>
    /// Change row extended by a table name and a year that may be NULL.
    /// </summary>
    public class RecordActivity : RecordChange
    {
        public string Tabname { get; set; }
        public short? Jahr { get; set; }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "TABNAME":
                    Tabname = reader.GetString(index);
                    return true;
                case "JAHR":
                    Jahr = reader.IsDBNull(index) ? null : new short?(reader.GetInt16(index));
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }
    /// <summary>
    /// Single field change whose NEWVALUE column is kept as a raw object.
    /// </summary>
    public class RecordLogField : RecordId
    {
        private int state;
        public RecordLogField()
        { State = 0; }

        public int State
        {
            get => state;
            set { if (Changed("State", value, true)) state = value; }
        }
        public string Fieldname { get; set; }
        public object Fieldvalue { get; set; }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "STATE":
                    // STATE is read as 16 bits and widened to int.
                    state = reader.GetInt16(index);
                    return true;
                case "FIELDNAME":
                    Fieldname = reader.GetString(index);
                    return true;
                case "NEWVALUE":
                    Fieldvalue = reader.GetValue(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }

    /// <summary>
    /// Lookup entry keyed by Kennung: GetKey, ToString and Kurz return it, while GetName and Lang
    /// return Name.
    /// </summary>
    public class RecordKennung : RecordId, IRecKennung, ISelectable
    {
        private string kennung;
        private string name;
        private string zusatz;

        public override object GetKey()
        {
            return Kennung;
        }
        public override object GetName()
        {
            return Name;
        }
        public string Name { get => name; set => name = value; }
        public string Kennung { get => kennung; set => kennung = value; }
        public string Zusatz { get => zusatz; set => zusatz = value; }

        public override string ToString()
        {
            return Kennung;
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                // Any of these three columns becomes the code, trimmed, with NULL turned into an
                // empty string; if a query selects more than one, the last one read wins.
                case "KENNUNG":
                case "BEZEICHNUNG":
                case "KURZBEZEICHNUNG":
                    kennung = reader.IsDBNull(index) ? "" : reader.GetString(index).Trim();
                    return true;
                // The name columns follow the same rule.
                case "TEXT":
                case "NAME":
                case "ROUTENNAME":
                    name = reader.IsDBNull(index) ? "" : reader.GetString(index).Trim();
                    return true;
                case "ZUSATZ":
                    zusatz = reader.IsDBNull(index) ? "" : reader.GetString(index).Trim();
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }

        /// <summary>
        /// A missing id yields -1, while RecordEingabe returns 0.
        /// </summary>
        public int RecId()
        {
            return Id ?? -1;
        }
        public string Kurz()
        {
            return Kennung;
        }
        public string Lang()
        {
            return Name;
        }
    }

    /// <summary>
    /// Adds a selection flag that no column loads.
    /// </summary>
    public class RecordRoutenAuswahl : RecordKennung
    {
        public bool Checked { get; set; }
    }

    /// <summary>
    /// Input value entry whose key text, short text and long text are all Wert; a NULL WERT becomes
    /// empty and a NULL TYP becomes 0.
    /// </summary>
    public class RecordEingabe : RecordId, IRecKennung, ISelectable
    {
        private short typ;
        private string wert;

        public string Wert { get => wert; set => wert = value; }
        public short Typ { get => typ; set => typ = value; }
        public override string ToString()
        {
            return Wert;
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "WERT":
                    wert = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "TYP":
                    typ = reader.IsDBNull(index) ? (short)0 : reader.GetInt16(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }

        public override object GetName() => Wert;
        public int RecId() => Id ?? 0;
        public string Kurz() => Wert;
        public string Lang() => Wert;
    }
}
