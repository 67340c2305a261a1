/*
 * An initial value that returns whatever was stored. GetInitializer returns the instance itself
 * and Prepare does nothing here; all three members are virtual, so subclasses can replace them, as
 * FirstOfInitValue does with GetValue.
 */
using Newtonsoft.Json;

using SketchChim.Records;

namespace SketchChim.SCProperties.InitValues
{
    public class StandardInitValue : ISCInitValue
    {
        [JsonProperty]
        protected virtual object Value { get; set; }

        public StandardInitValue(object val) {
            Value = val;
        }

        /// <summary>
        /// Used by JSON deserialization, which sets the saved Value afterwards.
        /// </summary>
        [JsonConstructor]
        public StandardInitValue() {
        }

        public virtual object GetValue() {
            return Value;
        }

        public virtual ISCInitValue GetInitializer() {
            return this;
        }

        public virtual void Prepare(ISCPropertyHolder iph) {
        }
    }
}
