using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Base of the property templates. The initializer gives the initial value; without one the
    /// value is null.
    /// </summary>
    public class SCPropertyDummy : ISCPropertyDummy
    {
        [JsonProperty]
        protected ISCInitValue Initializer { get; set; }

        /// <summary>
        /// Used by Json deserialization.
        /// </summary>
        [JsonConstructor]
        public SCPropertyDummy()
        {
        }

        public SCPropertyDummy(ISCInitValue init)
        {
            Initializer = init;
        }

        public object GetValue()
        {
            return Initializer?.GetValue();
        }

        public ISCInitValue GetInitializer()
        {
            return Initializer;
        }
    }
}
