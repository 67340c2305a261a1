using System.Collections.Generic;
using SketchChim.Records;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// One step of the chain that finds the records a picker offers: it goes from the current
    /// record to the records it leads to, and hands them on to the next step.
    /// </summary>
    public abstract class PropertyConnector
    {
        public abstract IEnumerable<ISCDrawRecord> GetNextRecs(List<PropertyConnector> connectors, ISCDrawRecord curRec);
    }
}
