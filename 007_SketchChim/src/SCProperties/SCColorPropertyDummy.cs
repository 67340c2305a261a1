using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a colour property; the initializer gives the initial SCColor.
    /// </summary>
    public class SCColorPropertyDummy : SCPropertyDummy
    {
        [JsonConstructor]
        public SCColorPropertyDummy() : base()
        {
        }

        public SCColorPropertyDummy(ISCInitValue init) : base(init)
        {
        }
    }
}
