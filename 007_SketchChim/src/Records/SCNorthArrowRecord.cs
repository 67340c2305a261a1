/*
 * Defines a north-arrow draw record whose Grundriss view holds an SCCNorthCircle, and keeps its
 * Rotation property and that circle in step. A click copies the ring angle from the container's
 * result into Rotation. Draw reapplies Rotation before each paint, and a Rotation change pushes a
 * rotation transform to the circle; both the click and the change skip this while Fixiert is true.
 * Changing Fixiert also locks or unlocks Rotation, and zooming rescales the record's texts.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCDrawables.Images;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCDrawables.Text;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using SketchChim.Transformations;
using Newtonsoft.Json;
using BraneRa;
using MDPlattformAdapter;
using SharedChim;
using ICSharpCode.SharpZipLib.BZip2;
using SketchChim.FileSync;

namespace SketchChim.Records
{
    public class SCNorthArrowRecord : SCBaseDrawRecord
    {
        public SCNorthArrowRecord(bool x) : base(SCDummyNorthArrow.VIEWPROPERTIES)
        {
        }

        [JsonConstructor]
        public SCNorthArrowRecord() { }

        protected override void Initialize()
        {
            base.Initialize();
            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {
                // Only the Grundriss view gets a container, and the circle reacts to clicks on its
                // border.
                SCCircleDrawableData dataForGrundriss = new(ViewType.Grundriss, PAINT.NORTH_RING_BORDER_GRUNDRISS, CLICKTYPE.Border);
                GrundrissVP.SetContainer(new SCCNorthCircle(ViewType.Grundriss, dataForGrundriss), this);
            }
        }

        protected override void ChangeSizesOnZoom(Zoom zoom, bool force = false)
        {
            // The container is told about the zoom first; text resizing is skipped when the
            // current view yields no drawables.
            currentViewProperty?.GetContainer()?.OnZoom(zoom, force);
            if (GetDrawables<ISCDrawable>(CurrentViewType) == null)
                return;
            // Text size falls as ZoomFactor rises: ZoomFactor 2 with WindowFactor 1 gives 4000 / 2
            // * 1 = 2000, while ZoomFactor 0.5 gives 8000.
            float newSize = 4000f / zoom.ZoomFactor * zoom.WindowFactor;
            foreach (SCCText text in FindDrawables<SCCText>(CurrentViewType))
                text.RefreshSize(newSize, zoom);
        }

        public override object GotClicked(IAlertReceiver iar)
        {
            // The container's click result is a string-keyed dictionary. Its "NORTHRING" entry is
            // converted to float and written to Rotation unless Fixiert is true, and the
            // dictionary is returned as it came.
            Dictionary<string, object> result = (Dictionary<string, object>)BaseContainer?.GotClicked(iar);
            var prop = GetProperty("Rotation");
            if(prop != null && !(bool)GetProperty("Fixiert").Value)
                prop.Value = Convert.ToSingle(result["NORTHRING"]);
            return result;
        }

        public void MouseUp(SCPoint point)
        {
            Selected = false;
        }

        public override void Draw(SKCanvas canvas)
        {
            var rotationProp = GetProperty("Rotation");
            // Rotation is reapplied on every draw, but only when the stored value is a boxed
            // float.
            if (rotationProp?.Value is float)
            {
                SetRotation((float)rotationProp.Value);
            }
            BaseContainer?.Draw(canvas);
        }

        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                // Only changes to a property's Value are handled, and names are compared
                // upper-cased, so their casing does not matter.
                if (propname == "Value")
                {
                    if (prop.Name.ToString().ToUpper() == "ROTATION" && GrundrissVP != null && GrundrissVP.GetContainer() != null)
                    {
                        // The cast relies on the container built in Initialize. The transform
                        // carries only a rotation, with null as its first argument.
                        if (!(bool)GetProperty("Fixiert").Value)
                        {
                            ((SCCNorthCircle)GrundrissVP.GetContainer()).SetTransformation(
                                new SCTransRotScale(
                                    null,
                                    new SCRotation((float)prop.Value)),
                                GetDummyPropInfoType());
                        }
                    }
                    if (prop.Name.ToString().ToUpper() == "FIXIERT")
                    {
                        // Fixiert set to true makes Rotation unchangeable, and false frees it
                        // again.
                        GetProperty("Rotation").Unchangeable = (bool)prop.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, and base.OnPropertyChanged still runs
                // afterwards because it sits outside the try.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
            base.OnPropertyChanged(prop, propname);
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_NORD;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_NORD;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyNorthArrow.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyNorthArrow.MENUID;
        }
    }
}
