/*
 * Defines a draw record that shows the "archive.png" resource as an SCCReserve image container in
 * its Grundriss and Aufriss views. Initialize creates a container only for a view the record has,
 * and only when none is set yet. Draw delegates to the base container, and the getters link the
 * record to its StaticPropInfo entries and to SCDummyReserve's name and menu id.
 */
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCDrawables.Text;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using SketchChim.Transformations;
using Newtonsoft.Json;
using SharedChim;
using SketchChim.FileSync;

namespace SketchChim.Records
{
    public class SCReserve : SCBaseDrawRecord
    {
        /// <summary>
        /// Constructor for new instances, passing SCDummyReserve's view properties to the base; the
        /// parameterless one below is the one Newtonsoft uses when deserializing.
        /// </summary>
        public SCReserve(bool x) : base(SCDummyReserve.VIEWPROPERTIES)
        {
        }

        [JsonConstructor]
        public SCReserve()
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {
                // Arguments are positional: record id, resource file, RESERVESIZE for both sizes,
                // view type, CLICKTYPE.All, two nulls and PAINT.NONE twice.
                SCImageDrawableData dataForGrundriss = new(
                    Id,
                    new SCFileInfo(FILETYPE.FROMRESOURCES, "archive.png"),
                    SCCReserve.RESERVESIZE,
                    SCCReserve.RESERVESIZE,
                    ViewType.Grundriss,
                    CLICKTYPE.All,
                    null,
                    null,
                    PAINT.NONE,
                    PAINT.NONE);
                GrundrissVP.SetContainer(new SCCReserve(ViewType.Grundriss, dataForGrundriss), this);
            }
            if (AufrissVP != null && AufrissVP.GetContainer() == null)
            {
                // The data matches the Grundriss case except for the view type, so both views show
                // the same image at the same size.
                SCImageDrawableData dataForAufriss = new(
                    Id,
                    new SCFileInfo(FILETYPE.FROMRESOURCES, "archive.png"),
                    SCCReserve.RESERVESIZE,
                    SCCReserve.RESERVESIZE,
                    ViewType.Aufriss,
                    CLICKTYPE.All,
                    null,
                    null,
                    PAINT.NONE,
                    PAINT.NONE);
                AufrissVP.SetContainer(new SCCReserve(ViewType.Aufriss,  dataForAufriss), this);
            }
        }

        public override void Draw(SKCanvas canvas)
        {
            BaseContainer?.Draw(canvas);
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_RESERVE;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_RESERVE;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyReserve.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyReserve.MENUID;
        }
    }
}
