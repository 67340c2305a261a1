using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a bool property: a fixed initial value, or an initializer that works it out.
    /// </summary>
    public class SCBoolPropertyDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCBoolPropertyDummy() : base()
        {
        }

        public SCBoolPropertyDummy(bool value) : base(new StandardInitValue(value))
        {
        }

        public SCBoolPropertyDummy(ISCInitValue init) : base(init)
        {
        }
    }
}
