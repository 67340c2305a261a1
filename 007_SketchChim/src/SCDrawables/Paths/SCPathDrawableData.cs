/*
 * Path drawable data with a serialized Closed flag on top of the base data. The constructor passes
 * a width and height of 0, no third paint argument, and an optional fill paint before the border
 * paint.
 */
using Newtonsoft.Json;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.SCDrawables.Paths
{
    public class SCPathDrawableData : SCBaseDrawableData, ISCPathDrawableData
    {
        [JsonProperty]
        protected bool Closed { get; set; }

        [JsonConstructor]
        public SCPathDrawableData() : base()
        { }

        public SCPathDrawableData(ViewType vt, PAINT borderPaintName, CLICKTYPE ctype, PAINT? fillPaintName = null) : base(0, 0, vt, ctype, null, fillPaintName, borderPaintName)
        { }

        public bool GetClosed()
        {
            return Closed;
        }

        public void SetClosed(bool closed)
        {
            Closed = closed;
        }
    }
}
