using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a int property: a fixed initial value, or an initializer that works it out.
    /// </summary>
    public class SCIntPropertyDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCIntPropertyDummy() : base()
        {
        }

        public SCIntPropertyDummy(int value) : base(new StandardInitValue(value))
        {
        }

        public SCIntPropertyDummy(ISCInitValue init) : base(init)
        {
        }
    }
}
