using System.Collections.Generic;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// The values a picker offers.
    /// </summary>
    public class ChosenFrom : List<SCValueDescriptor>
    {
        public ChosenFrom()
        {
        }

        /// <summary>
        /// A copy of the given values; a null source gives an empty list.
        /// </summary>
        public ChosenFrom(IEnumerable<SCValueDescriptor> values) : base(values ?? new List<SCValueDescriptor>())
        {
        }
    }
}
