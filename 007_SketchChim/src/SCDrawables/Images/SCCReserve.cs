/*
 * Main container for the reserve area, built like the trash can container. A private JSON property
 * exposes the image slot as SCCInnerReserve, and Initialize creates and registers one when that
 * slot is empty.
 */
using SketchChim.Records;
using SketchChim.SCViewData;
using Xamarin.Forms;
using BraneRa;
using SkiaSharp;

namespace SketchChim.SCDrawables.Images
{
    public class SCCReserve : SCBaseImageContainer
    {
        public static int RESERVESIZE = 45;
        [Newtonsoft.Json.JsonConstructor]
        public SCCReserve() : base()
        {
        }

        public SCCReserve(ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {
        }


        public override bool MainContainer { get => true; }

        [Newtonsoft.Json.JsonProperty]
        private SCCInnerReserve scc { get => (SCCInnerReserve)image; set => image = value; }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (scc == null)
            {
                scc = new SCCInnerReserve(BaseViewType, handler);
                AddToDrawables(scc);
            }
        }

        public override void Draw(SKCanvas canvas)
        {
            // Drawing starts from the identity matrix, so no offset is added and the content keeps
            // the canvas's current transform. The total matrix is captured before Restore.
            Matrix = SKMatrix.CreateIdentity();
            canvas.Save();
            SKMatrix trafo = Matrix;
            canvas.Concat(ref trafo);
            FinalMatrix = canvas.TotalMatrix;
            DrawThis(canvas);
            canvas.Restore();
        }
        public override string ToString()
        {
            return "RESERVE";
        }
    }
}
