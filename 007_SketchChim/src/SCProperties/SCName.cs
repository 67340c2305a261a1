using System;
using Newtonsoft.Json;
using LorleVel;
using MeldaVex.DBConnection;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// The name of a property: the name shown (VisibleName) and the database field it is read
    /// from and written to, which defaults to the shown name.
    /// </summary>
    public class SCName : ISCDBConnector
    {
        [JsonProperty]
        private string dbFieldName;

        public string VisibleName { get; set; }

        [JsonIgnore]
        public ISCDBConnector DBName => this;

        [JsonIgnore]
        public string OutGoingFieldName => dbFieldName ?? VisibleName;

        [JsonIgnore]
        public string IncomingFieldName => OutGoingFieldName;

        [JsonConstructor]
        public SCName()
        {
        }

        public SCName(string visibleName)
        {
            VisibleName = visibleName;
        }

        public SCName(string visibleName, string dbFieldName) : this(visibleName)
        {
            this.dbFieldName = dbFieldName;
        }

        /// <summary>
        /// The value of the record's field of that name in any case (the record's "Objektnr" for
        /// "ObjektNr"), or null without a record or field.
        /// </summary>
        public Object GetConnectedField(IRecId rec = null)
        {
            if (rec == null || OutGoingFieldName == null)
                return null;
            return rec.GetType().GetPropertyInfo(OutGoingFieldName)?.GetValue(rec);
        }

        public override string ToString()
        {
            return VisibleName;
        }
    }
}
