using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a float property: a fixed initial value, or an initializer that works it out.
    /// </summary>
    public class SCFloatPropertyDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCFloatPropertyDummy() : base()
        {
        }

        public SCFloatPropertyDummy(float value) : base(new StandardInitValue(value))
        {
        }

        public SCFloatPropertyDummy(ISCInitValue init) : base(init)
        {
        }
    }
}
