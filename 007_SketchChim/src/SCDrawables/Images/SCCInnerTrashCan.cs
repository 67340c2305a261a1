/*
 * Image rectangle for the trash can, holding a nested image rectangle with hidden selection and
 * pinning itself near the bottom-left of the canvas whenever it is drawn.
 */
using SketchChim.Records;
using SketchChim.SCViewData;
using SkiaSharp;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Images
{
    public class SCCInnerTrashCan : SCCImageRectangle
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCInnerTrashCan() : base()
        {
        }

        public SCCInnerTrashCan(ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {
            
        }

        public override void Initialize(ISCDrawRecord owner = null)
        {
            base.Initialize(owner);
            if (image == null)
            {
                image = new SCCImageRectangle(BaseViewType, handler, false)
                {
                    HideSelection = true
                };
                AddToDrawables(image);
            }
        }

        public override void Draw(SKCanvas canvas)
        {
            // The matrix is rebuilt from identity on every call, discarding any earlier position.
            // The x offset is half the border paint's stroke width, and the y offset is the clip
            // height minus the image height minus that half width. For example, a stroke of 4, a
            // clip height of 800 and a height of 45 give a translation of (2, 753).
            Matrix = SKMatrix.CreateIdentity();
            SKMatrix.PostConcat(ref matrix, SKMatrix.CreateTranslation((DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.FANG_SCHALUNG_BORDER_AUFRISS).StrokeWidth) / 2, canvas.LocalClipBounds.Height - handler.GetHeight() - (DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.FANG_SCHALUNG_BORDER_AUFRISS).StrokeWidth) / 2));
            canvas.Save();
            SKMatrix trafo = Matrix;
            canvas.Concat(ref trafo);
            // FinalMatrix keeps the combined canvas transform, read before Restore undoes it.
            FinalMatrix = canvas.TotalMatrix;
            DrawThis(canvas);
            canvas.Restore();
        }
    }
}
