using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a string property: a fixed initial value, or an initializer that works it out.
    /// </summary>
    public class SCStringPropertyDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCStringPropertyDummy() : base()
        {
        }

        public SCStringPropertyDummy(string value) : base(new StandardInitValue(value))
        {
        }

        public SCStringPropertyDummy(ISCInitValue init) : base(init)
        {
        }
    }
}
