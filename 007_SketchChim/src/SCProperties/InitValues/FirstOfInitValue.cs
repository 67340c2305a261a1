/*
 * Supplies an initial value that is looked up at call time rather than stored: GetValue takes the
 * first record whose prop info type equals whichTable and returns the Value of its property named
 * whichProperty.
 */
using System;
using System.Linq;

using BraneRa;
using Newtonsoft.Json;

using SketchChim.Records;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;


namespace SketchChim.SCProperties.InitValues
{
    public class FirstOfInitValue : StandardInitValue
    {
        [JsonProperty]
        protected string whichProperty;

        [JsonProperty]
        protected StaticPropInfo whichTable;

        public FirstOfInitValue(StaticPropInfo table, string property) {
            
            whichProperty = property;
            whichTable = table;
        }

        public override void Prepare(ISCPropertyHolder iph) {
        }

        public override object GetValue() {
            try {
                var drawables = SketchDataObjekt.GetRecordsAsList();
                var recs = drawables.FirstOrDefault(x => x.GetPropInfoType() == this.whichTable);
                var prop = recs?.GetProperty(this.whichProperty);
                // Null when no record matches or the record has no such property; any exception is
                // logged and also yields null.
                return prop?.Value;
            }

            catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                return null;
            }
        }
   }
}
