/*
 * Chimney symbol built from three stacked image rectangles: outer shell, inner shell and flue.
 * Each has its own image handler, which is serialized with the container. Initialize fills in any
 * missing handlers and children. SwitchImage later swaps the image files on those same handlers,
 * chosen by fuel type, shell style and round or square shape. Draw sets either a group offset or a
 * counter-rotation against the north record before the base draws, and DrawThis then draws each
 * child with a reset matrix. Path and size come from the outer shell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCDrawables.Images;
using SketchChim.SCProperties;
using SketchChim.SCViewModel;
using SketchChim.Transformations;
using SkiaSharp;
using static SketchChim.SCProperties.StaticPropInfo;
using SketchChim.SCDrawables.Paths;

namespace SketchChim.SCDrawables.Images
{

    public class SCCGRauchfang : SCStandardContainer, ISCPathTraceable
    {

        [JsonConstructor]
        public SCCGRauchfang() { }

        public SCCGRauchfang(SCViewData.ViewType vt, ISCBaseDrawableData handler, bool centered = true) : base(vt, handler, centered)
        {
            ClickMarkerContainer = true;
        }
        [JsonProperty]
        ISCImageDrawableHandler fangImageType { get; set; }
        [JsonProperty]
        SCCImageRectangle Fang { get; set; }
        [JsonProperty]
        ISCImageDrawableHandler schalung1ImageType { get; set; }
        [JsonProperty]
        SCCImageRectangle Schalung1 { get; set; }
        [JsonProperty]
        ISCImageDrawableHandler schalung2ImageType { get; set; }
        [JsonProperty]
        SCCImageRectangle Schalung2 { get; set; }

        /// <summary>
        /// Offset set by SetInGroupTranslation; when it is non-null it replaces the north
        /// counter-rotation in Draw.
        /// </summary>
        [JsonProperty]
        SCPoint InGroup { get; set; }

        public override bool MainContainer => true;

        public override void Initialize(ISCDrawRecord owner = null)
        {
            base.Initialize(owner);
            // These flags record which children were created in this call, so children restored
            // from JSON are not added to the drawables or offset a second time.
            bool newFang = false;
            bool newSchalung1 = false;
            bool newSchalung2 = false;

            // Missing handlers are created with the default file names. Only the
            // outer shell is clickable and carries the fill and border paint.
            if (schalung2ImageType == null) schalung2ImageType = new SCImageDrawableData(OwnerId, new SCFileInfo(FILETYPE.FROMRESOURCES, "Aussenschale.png"), RAUCHFANG_SIZE, RAUCHFANG_SIZE, SCViewData.ViewType.Grundriss, SCViewData.CLICKTYPE.All, null, null, PAINT.TRANSPARENT_FILL, PAINT.FANG_BORDER_GRUNDRISS, null);
            // The inner shell is two thirds and the flue one third of RAUCHFANG_SIZE; with the
            // default 40 they are about 26.7 and 13.3 units square.
            if (schalung1ImageType == null) schalung1ImageType = new SCImageDrawableData(OwnerId, new SCFileInfo(FILETYPE.FROMRESOURCES, "Innenschale.png"), RAUCHFANG_SIZE * 2 / 3, RAUCHFANG_SIZE * 2 / 3, SCViewData.ViewType.Grundriss, SCViewData.CLICKTYPE.None, null, null, null, null, null);
            if (fangImageType == null) fangImageType = new SCImageDrawableData(OwnerId, new SCFileInfo(FILETYPE.FROMRESOURCES, "Fang_E.png"), RAUCHFANG_SIZE * 1 / 3, RAUCHFANG_SIZE * 1 / 3, SCViewData.ViewType.Grundriss, SCViewData.CLICKTYPE.None, null, null, null, null, null);

            if (Schalung2 == null)
            {
                newSchalung2 = true;
                Schalung2 = new SCCImageRectangle(BaseViewType, schalung2ImageType, true) { ClickMarkerContainer = true };

            }
            if (Schalung1 == null)
            {
                Schalung1 = new SCCImageRectangle(BaseViewType, schalung1ImageType, true);
                newSchalung1 = true;
            }
            if (Fang == null)
            {
                Fang = new SCCImageRectangle(BaseViewType, fangImageType, true);
                // The container takes the flue's size only when the flue is newly created.
                SetSize(Fang.GetSize(), SCViewData.ViewType.Auto);
                newFang = true;
            }



            // Children are added outer shell first, then inner shell, then flue. Each is moved by
            // half of RAUCHFANG_SIZE (20 by 20 with the default 40), so all three share the centre
            // of the outer square.
            if (newSchalung2)
            {
                AddToDrawables(Schalung2);
                Schalung2.AddLocalTranslation(new SCPoint(RAUCHFANG_SIZE / 2, RAUCHFANG_SIZE / 2), owner.GetDummyPropInfoType());
            }
            if (newSchalung1)
            {
                AddToDrawables(Schalung1);
                Schalung1.AddLocalTranslation(new SCPoint(RAUCHFANG_SIZE / 2, RAUCHFANG_SIZE / 2), owner.GetDummyPropInfoType());
            }
            if (newFang)
            {
                AddToDrawables(Fang);
                Fang.AddLocalTranslation(new SCPoint(RAUCHFANG_SIZE / 2, RAUCHFANG_SIZE / 2), owner.GetDummyPropInfoType());
            }
        }
        public override void Draw(SKCanvas canvas)
        {
            // This runs on every draw, so the local transformation under DUMMY_RAUCHFANG is
            // rebuilt each frame. It is a group offset if one is set; otherwise it is a rotation
            // by the negated Rotation property of the first REC_NORD record, which turns the
            // symbol against the north setting.
            if (InGroup != null) SetLokalTransformation(new SCTransRotScale(new SCTranslation(InGroup.X, InGroup.Y), null), StaticPropInfo.DUMMY_RAUCHFANG);
            else SetLokalTransformation(new SCTransRotScale(null, new SCRotation(-(float)SketchDataObjekt.Dbrh.GetRecordsOfType(StaticPropInfo.REC_NORD).FirstOrDefault().GetProperty("Rotation").Value, true)), StaticPropInfo.DUMMY_RAUCHFANG);
            base.Draw(canvas);
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            if (GetInvisible(SCViewData.ViewType.Current)) return base.GetPath(out drawable);
            return Schalung2.GetPath(out drawable);
        }
        /// <summary>
        /// The view type is ignored. The outer shell handler's size is used, and a RAUCHFANG_SIZE
        /// square is the fallback when that handler reports none.
        /// </summary>
        public override SCSize GetSize(SCViewData.ViewType vt = SCViewData.ViewType.Auto)
        {
            if (schalung2ImageType?.GetSize() != null) return schalung2ImageType.GetSize();
            return new SCSize(RAUCHFANG_SIZE, RAUCHFANG_SIZE);
        }

        public void SetInGroupTranslation(SCPoint xy)
        {
            InGroup = xy;
        }
        protected override void DrawThis(SKCanvas canvas)
        {

            foreach (var drawable in GetDrawables())
            {
                try
                {
                    // Each child's matrix is reset before drawing, and an exception from one child
                    // is logged so the remaining children still draw.
                    drawable.ResetMatrix();
                    drawable.Draw(canvas);
                }
                catch (Exception ex)
                {
                    BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(ex);
                }

            }

        }

        public override string ToString()
        {
            return "RAUCHFANG";
        }

        /// <summary>
        /// Builds three resource file names and pushes each into its existing handler through
        /// ChangeImage with a modified copy, so the children keep their handlers and only the file
        /// changes.
        /// </summary>
        public void SwitchImage(string brennstoffart, string schalung, bool rund)
        {
            string innerAddon = "Fang_";
            string outerAddon = "Innenschale";
            string pipeAddon = "Aussenschale";
            // The fuel code picks the flue prefix; an empty or unknown code adds nothing, giving
            // for example Fang_R.
            switch (brennstoffart)
            {
                case "-": innerAddon += "Frei_"; break;
                case "F": innerAddon += "Fest_"; break;
                case "G": innerAddon += "Oel_"; break;
                case "Ö": innerAddon += "Oel_"; break;
                case "": break;
                default: break;

            }
            if (rund)
            {
                innerAddon += "R";
            }
            else
            {
                innerAddon += "E";
            }
            // The shell text adds _R or _E to the inner shell name, the outer shell name or both.
            // An unmatched value leaves Innenschale and Aussenschale, the same names Initialize
            // uses. Example: F, Mehrschalig Rund/Eckig and rund true give Fang_Fest_R.png,
            // Innenschale_R.png and Aussenschale_E.png.
            switch (schalung)
            {

                case "Gemauert Rund":
                    outerAddon += "_R";
                    break;
                case "Gemauert Eckig":
                    outerAddon += "_E";
                    break;
                case "Einschalig Rund":
                    pipeAddon += "_R";
                    break;
                case "Einschalig Eckig":
                    pipeAddon += "_E";
                    break;
                case "Mehrschalig Rund/Rund":
                    outerAddon += "_R";
                    pipeAddon += "_R";
                    break;
                case "Mehrschalig Eckig/Eckig":
                    outerAddon += "_E";
                    pipeAddon += "_E";
                    break;
                case "Mehrschalig Rund/Eckig":
                    outerAddon += "_R";
                    pipeAddon += "_E";
                    break;
                case "Mehrschalig Eckig/Rund":
                    outerAddon += "_E";
                    pipeAddon += "_R";
                    break;
                default: break;
            }

            // These casts require all three handlers to be SCImageDrawableData, which is the type
            // Initialize creates.
            SCImageDrawableData newImage2 = new SCImageDrawableData((SCImageDrawableData)schalung2ImageType);
            newImage2.SetFilePath(new SCFileInfo(FILETYPE.FROMRESOURCES, pipeAddon + ".png"));
            schalung2ImageType.ChangeImage(newImage2);
            SCImageDrawableData newImage1 = new SCImageDrawableData((SCImageDrawableData)schalung1ImageType);
            newImage1.SetFilePath(new SCFileInfo(FILETYPE.FROMRESOURCES, outerAddon + ".png"));
            schalung1ImageType.ChangeImage(newImage1);
            SCImageDrawableData newImage = new SCImageDrawableData((SCImageDrawableData)fangImageType);
            newImage.SetFilePath(new SCFileInfo(FILETYPE.FROMRESOURCES, innerAddon + ".png"));
            fangImageType.ChangeImage(newImage);
        }

        /// <summary>
        /// Shared edge length of the outer shell, also used for child sizes, centring offsets and
        /// the GetSize fallback.
        /// </summary>
        public static float RAUCHFANG_SIZE = 40;
    }
}
