/*
 * Main container for the trash can. Its image slot is exposed through a private JSON-serialized
 * property typed as SCCInnerTrashCan. Initialize fills that slot with a new inner trash can and
 * registers it when it is empty.
 */
using SketchChim.Records;
using SketchChim.SCViewData;
using Xamarin.Forms;
using BraneRa;
using SkiaSharp;

namespace SketchChim.SCDrawables.Images
{
    public class SCCMuelleimer : SCBaseImageContainer
    {
        public static int TRASHCANSIZE = 45;

        [Newtonsoft.Json.JsonConstructor]
        public SCCMuelleimer() : base()
        {
        }

        public SCCMuelleimer(ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {
        }


        public override bool MainContainer { get => true; }

        [Newtonsoft.Json.JsonProperty]
        private SCCInnerTrashCan scc { get => (SCCInnerTrashCan)image; set => image = value; }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (scc == null)
            {
                scc = new SCCInnerTrashCan(BaseViewType, handler);
                AddToDrawables(scc);
            }
        }

        public override string ToString()
        {
            return "TRASHCAN";
        }
    }
}
