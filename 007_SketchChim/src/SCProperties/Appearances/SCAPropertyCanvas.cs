/*
 * An appearance that carries a canvas size; the private field is marked for JSON so the size
 * survives the parameterless constructor, and GetSize returns it.
 */
using Newtonsoft.Json;

using SketchChim.SCDrawables;
using SketchChim.SCProperties.Appearances;

namespace SketchChim.SCProperties.Appearances
{
    public class SCAPropertyCanvas : Appearance,  ISCAPropertyCanvas
    {
        [JsonProperty]
        private SCSize size;

        public SCAPropertyCanvas(AppearanceEnum where, SCSize size) : base(where) {
            this.size = size;
        }

        [JsonConstructor]
        public SCAPropertyCanvas() {
        }

        public SCSize GetSize() {
            return size;
        }
    }
}
