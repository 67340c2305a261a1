/*
 * Base for drawables that own a single SCPath together with path drawable data. The partial
 * interface here adds nothing of its own. SetPath forwards to the owned path, so that path must
 * exist first; subclasses create it in Initialize. GetPath delegates to the base lookup for
 * ISCPathTraceable drawables.
 */
using Newtonsoft.Json;
using SharedChim;
using SketchChim.SCDrawables.Text;
using SketchChim.SCViewData;
using SkiaSharp;
using System.Collections.Generic;
using Xamarin.Forms;
using SketchChim.Records;

namespace SketchChim.SCDrawables.Paths
{
    public partial interface ISCPathDrawableData : ISCBaseDrawableData
    {
    }

    public abstract class CBasePath : CBase
    {
        [JsonProperty]
        protected ISCPathDrawableData handler => (ISCPathDrawableData)base.handler;

        [JsonProperty]
        protected SCPath path { get; set; }

        [JsonConstructor]
        public CBasePath() : base()
        {
        }

        public CBasePath(ViewType vt, ISCPathDrawableData handler, bool centered) : base(vt, handler, centered)
        {
        }

        public CBasePath(ViewType vt, ISCPathDrawableData handler, bool centered, bool clickmarker) : base(vt, handler, centered, clickmarker)
        {
        }
        public void SetPath(List<SCPoint> points)
        {
            // Throws if called before a subclass has assigned path.
            path.SetPath(points);
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            return base.GetPath<ISCPathTraceable>(out drawable);
        }
    }
}
