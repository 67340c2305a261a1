/*
 * Roof hatch drawable that wraps one centered SCCImageRectangle built from its handler and reports
 * that child's outline as its path. The child is created and added only when missing, so a child
 * restored from JSON is kept as it is.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SketchChim.SCDrawables.Paths;
using SketchChim.Records;

namespace SketchChim.SCDrawables.Images
{
    public class SCCGDachluke : SCBaseImageContainer, ISCPathTraceable
    {
        public SCCGDachluke(SCViewData.ViewType vt, SCImageDrawableData handler, bool centered) : base(vt, handler, centered)
        {
        }

        [JsonConstructor]
        public SCCGDachluke()
        {
        }

        public override bool MainContainer => true;

        public override void Initialize(ISCDrawRecord owner)
        {

            base.Initialize(owner);
            if (image == null)
            {
                image = new SCCImageRectangle(BaseViewType, handler, true);
                AddToDrawables(image);
            }
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            // When the hatch is hidden in the current view, the base path is returned instead of
            // the image outline.
            if (GetInvisible(SCViewData.ViewType.Current)) return base.GetPath(out drawable);
            return image.GetPath(out drawable);
        }

        public override string ToString()
        {
            return "DACHLUKE";
        }

        
    }
}
