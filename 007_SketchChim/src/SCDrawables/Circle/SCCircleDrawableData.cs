/*
 * Data classes for circle drawables. SCBaseCircleContainer is an abstract CBase that exposes its
 * handler as ISCCircleDrawableData and holds a serialized SCCircle. SCCircleDrawableData passes
 * its settings on to SCBaseDrawableData.
 */
using Newtonsoft.Json;
using SketchChim.Menus;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using SketchChim.Interfaces.ISCDrawables;
using SketchChim.FileSync;
using LorleVel;
using BraneRa;
namespace SketchChim.SCDrawables.Circle
{
    public abstract class SCBaseCircleContainer : CBase
    {
        [JsonConstructor]
        public SCBaseCircleContainer() : base() { }
        public SCBaseCircleContainer(SCViewData.ViewType vt, ISCCircleDrawableData handler) : base(vt, handler,true)
        {
        }
        #region properties
        /// <summary>
        /// Casts base.handler on every read, so a handler of any other type throws
        /// InvalidCastException.
        /// </summary>
        [JsonProperty]
        protected ISCCircleDrawableData handler { get { return (ISCCircleDrawableData)base.handler; } }
        [JsonProperty]
        protected SCCircle circle { get; set; }
        #endregion
    }
    public class SCCircleDrawableData : SCBaseDrawableData, ISCCircleDrawableData
    {
        #region Constructor
        [JsonConstructor]
        public SCCircleDrawableData() : base() { }
        /// <summary>
        /// Passes 0 for both sizes and null for the other two slots. The border paint is required
        /// and the fill paint is optional.
        /// </summary>
        public SCCircleDrawableData(ViewType vt, PAINT borderPaintName, CLICKTYPE ctype, 
            PAINT? fillPaintName = null):
         base(0, 0, vt, ctype, null, fillPaintName, borderPaintName , null)
        {
        }
        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="copy"></param>
        public SCCircleDrawableData(SCCircleDrawableData copy):base(copy)
        {
        }
        #endregion
    }
}
