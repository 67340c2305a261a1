/*
 * Base class for rectangle drawables that hold an image. Drawing is skipped entirely until an
 * image is set. Inverse point mapping goes through the image when one is present, and through the
 * rectangle otherwise.
 */
using SketchChim.FileSync;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCViewData;
using SketchChim.Records;
using Newtonsoft.Json;
using Xamarin.Forms;
using LorleVel;
using SkiaSharp;

namespace SketchChim.SCDrawables.Images
{
    public abstract class SCBaseImageContainer : CBaseRect
    {
        [JsonConstructor]
        public SCBaseImageContainer() : base()
        { }

        public SCBaseImageContainer(ViewType vt, ISCImageDrawableHandler handler, bool centered) : base(vt, handler, centered)
        { }

        protected ISCImageDrawableHandler handler => (ISCImageDrawableHandler)base.handler;
        [JsonProperty]
        protected ISCImage image { get; set; }

        public override void Draw(SKCanvas canvas)
        {
          
            // With no image the base rectangle drawing is skipped as well, so nothing of this
            // drawable appears.
            if(image == null)
            {
                return;
            }
            base.Draw(canvas);
        }

        public override SCPoint GetInversePoint(SCPoint scp, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            this.image?.GetInversePoint(scp, type);

            base.GetInversePoint(scp, type);
            // When an image exists, its own mapping result is returned and the rectangle's result
            // is discarded.
            if(image != null)
            {
                return this.image?.GetInversePoint(scp, type);
            }
            return base.GetInversePoint(scp, type);
        }
    }
}
