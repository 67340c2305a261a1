using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a double property: a fixed initial value, or an initializer that works it out.
    /// </summary>
    public class SCDoublelPropertyDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCDoublelPropertyDummy() : base()
        {
        }

        public SCDoublelPropertyDummy(double value) : base(new StandardInitValue(value))
        {
        }

        public SCDoublelPropertyDummy(ISCInitValue init) : base(init)
        {
        }
    }
}
