using System.Collections.Generic;
using System.Linq;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Picker values taken from records: PropertyConnectors lead from the picker's record to the
    /// records offered, NameChooser names the property shown and ValueChooser the property stored.
    /// </summary>
    public class FutureChosenFrom
    {
        public List<PropertyConnector> PropertyConnectors { get; set; } = new List<PropertyConnector>();

        public string NameChooser { get; set; }

        public string ValueChooser { get; set; }

        /// <summary>
        /// The records the connector chain leads to from the record with the given id. Without
        /// connectors nothing is offered.
        /// </summary>
        public IEnumerable<ISCDrawRecord> GetChosenFrom(int? recScid)
        {
            if (PropertyConnectors == null || PropertyConnectors.Count == 0)
                return new List<ISCDrawRecord>();
            var curRec = SCViewModel.SketchDataObjekt.GetRecordsAsList()?.FirstOrDefault(x => x.GetId() == recScid);
            return PropertyConnectors[0].GetNextRecs(PropertyConnectors, curRec);
        }
    }
}
