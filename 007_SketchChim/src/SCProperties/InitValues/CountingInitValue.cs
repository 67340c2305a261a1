using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Init value that numbers records: the prefix followed by the next free number among the
    /// records of the holder's type, e.g. "F1", "F2" for fireplaces. Prepare works the number out
    /// for the holder about to get the property. With a group property ("Gebäude") set on the
    /// holder, only the records of the same group count.
    /// </summary>
    public class CountingInitValue : InitValues.StandardInitValue
    {
        [JsonProperty]
        private string prefix;

        [JsonProperty]
        private string countedProperty;

        [JsonProperty]
        private string groupProperty;

        [JsonConstructor]
        public CountingInitValue()
        {
        }

        /// <summary>
        /// countedProperty names what is counted: "COUNT" counts records, any other name counts
        /// the numbers already used in that property.
        /// </summary>
        public CountingInitValue(string prefix, string countedProperty, string groupProperty)
        {
            this.prefix = prefix;
            this.countedProperty = countedProperty;
            this.groupProperty = groupProperty;
        }

        public override void Prepare(ISCPropertyHolder iph)
        {
            var group = groupProperty == null ? null : iph?.GetProperty(groupProperty)?.Value;
            var others = SCViewModel.SketchDataObjekt.GetRecordsAsList()?
                .Where(x => x != iph && x.GetPropInfoType() == iph?.GetPropInfoType())
                .Where(x => group == null || Equals(x.GetProperty(groupProperty)?.Value, group)).ToList();
            int next = 1;
            if (others != null)
            {
                if (countedProperty == "COUNT")
                    next = others.Count + 1;
                // The next number is above every number already used with this prefix, so a
                // deleted record's number is not handed out twice.
                var pattern = new Regex("^" + Regex.Escape(prefix ?? "") + "(\\d+)$");
                foreach (var rec in others)
                {
                    var name = rec.GetProperty(countedProperty == "COUNT" ? "Bezeichnung" : countedProperty)?.Value as string;
                    var m = name == null ? null : pattern.Match(name);
                    if (m != null && m.Success && int.Parse(m.Groups[1].Value) >= next)
                        next = int.Parse(m.Groups[1].Value) + 1;
                }
            }
            Value = prefix + next;
        }
    }
}
