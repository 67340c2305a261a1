/*
 * Stair symbol holding one centered SCCImageRectangle, created from the container's handler on the
 * first Initialize. The image's outline serves as the container's path unless the container is
 * hidden in the current view.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.Records;
using SkiaSharp;

namespace SketchChim.SCDrawables.Images
{
    public class SCCGStiege : SCStandardContainer
    {
        [JsonProperty]
        SCCImageRectangle stiegeImage;
        [JsonConstructor]
        public SCCGStiege() { }

        public SCCGStiege(SCViewData.ViewType vt, ISCImageDrawableHandler handler, bool centered) : base(vt, handler, centered)
        {
        }

        /// <summary>
        /// Exposes the inherited handler as an image handler; the cast throws if the base holds
        /// another handler type.
        /// </summary>
        protected new ISCImageDrawableHandler handler => (ISCImageDrawableHandler)base.handler;

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // This is skipped when a deserialized image already exists, so the image is not added
            // to the drawables twice.
            if (stiegeImage == null)
            {
                stiegeImage = new SCCImageRectangle(BaseViewType, handler, true);
                AddToDrawables(stiegeImage);
            }

        }
        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            if (GetInvisible(SCViewData.ViewType.Current)) return base.GetPath(out drawable);
            return stiegeImage.GetPath(out drawable);
        }
        public override string ToString()
        {
            return "STIEGE";
        }
    }
}
