/*
 * Draws a north marker as a ring with an "N" label in the top-right corner of the canvas.
 * Initialize creates the ring and text children once, and Draw sizes the ring from the platform
 * adapter while unselected, saves those radii and shifts the origin so the ring touches the right
 * and top edges. GetsClicked then maps a touch into ring space and accepts it only inside the band
 * of the ring. GotClicked enlarges the ring and reports an angle for the clicked point, and
 * MouseUp restores the saved radii.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SkiaSharp;
using Xamarin.Forms;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using MDPlattformAdapter;
using SketchChim.SCDrawables.Text;

namespace SketchChim.SCDrawables
{
    public class SCCNorthCircle : SCBaseCircleContainer
    {
        public SCText north;
        SKRect paintingSize;
        public float SavedOuterRadius;

        public float SavedRadius;

        [JsonProperty] ISCTextDrawableData textHandler;

        [JsonConstructor]
        public SCCNorthCircle() : base()
        {
        }

        public SCCNorthCircle(SCViewData.ViewType vt, ISCCircleDrawableData handler) : base(vt, handler)
        {
        }

        /// <summary>
        /// True only while the ring is larger than its saved size, that is after GotClicked
        /// enlarged it and before MouseUp restores it; GetsClicked then accepts any point.
        /// </summary>
        bool isBig => SavedOuterRadius < circle.OuterRadius;

        public override bool MainContainer => true;

        public override void Initialize(Records.ISCDrawRecord owner = null)
        {
            base.Initialize(owner);
            if (circle == null)
            {
                circle = new SCCircle(BaseViewType, handler, null, null, new SCPoint());
                AddToDrawables(circle);
                SCProperty outerRadius = circle?.GetProperty("OuterRadius");
                if (outerRadius != null)
                {
                    // Only a starting value; every unselected Draw sets both radii again.
                    outerRadius.Value = 1;
                }
            }

            if (north == null)
            {
                // Kept as a field so DrawThis can move the "N" on each frame.
                textHandler = new SCTextDrawableData(1f, 1f, SCViewData.ViewType.Grundriss, PAINT.NORTH_N_TEXT_GRUNDRISS, PAINT.NORTH_N_TEXT_GRUNDRISS, true);
                north = new SCText(BaseViewType, textHandler, "N")
                {
                    HideSelection = true
                };
                AddToDrawables(north);
            }
        }

        public override void Draw(SKCanvas canvas)
        {
            if (!selected)
            {
                ISCPlatformAdapter d = DependencyService.Get<ISCPlatformAdapter>();
                // f is a twentieth of Startsize, or 15 without one; with Startsize 300 and
                // SizeFactor 2 the outer radius is 37.5 and the mid radius 30.
                var f = d?.Startsize != null ? d?.Startsize / 20 : 15f;
                circle.SetRadius((f * d?.SizeFactor * 1.25f), true);
                circle.SetRadius((f * d?.SizeFactor * 1f), false);
                // MouseUp restores these values and isBig compares against them.
                SavedOuterRadius = (float)circle.OuterRadius;
                SavedRadius = (float)circle.MidRadius;
            }

            if (circle?.OuterRadius == null)
            {
                return;
            }

            // Stored so GotClicked can size the enlarged ring from the canvas width.
            paintingSize = canvas.LocalClipBounds;
            Matrix = SKMatrix.CreateIdentity();
            // Centre at (width - R, R), so the ring touches the right and top edges of the clip.
            SKMatrix.PostConcat(
                ref matrix,
                SKMatrix.CreateTranslation(canvas.LocalClipBounds.Width - (float)circle.OuterRadius, (float)circle.OuterRadius)
            );
            canvas.Save();
            SKMatrix current = Matrix;
            canvas.Concat(ref current);
            // GetInverseMatrix inverts this to map touch points back into ring space.
            FinalMatrix = canvas.TotalMatrix;
            DrawThis(canvas);
            canvas.Restore();
        }

        protected override void DrawThis(SKCanvas canvas)
        {
            if (circle?.MidRadius == null)
            {
                return;
            }

            north.RefreshSize(circle.Thickness);
            // Centres the "N" on the vertical axis and starts it one thickness inside the top of
            // the ring; outer 37.5 and thickness 7.5 give y = -30.
            textHandler.SetStartingX((-north.TextBounds().Width / 2));
            textHandler.SetStartingY((-(float)circle.OuterRadius + (float)circle.Thickness));
            north.ResetMatrix();
            // The label turns with the combined rotation so it stays on the ring.
            north.Transform(SKMatrix.CreateRotationDegrees(GetCombinedRotation()));
            foreach (ISCDrawable item in GetDrawables<ISCDrawable>())
            {
                item.Draw(canvas);
            }
        }

        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            if (circle?.OuterRadius == null || circle?.Thickness == null)
            {
                return false;
            }
            ClickedPoint = null;
            bool success = base.GetsClicked(point, sel);
            if (Selected || isBig)
            {
                return true;
            }
            // In ring space the centre of the ring is the origin.
            SCPoint p = new SCPoint(GetInversePoint(point, SCDrawables.MATRIXTYPE.FINAL).GetSKP());

            // A hit needs a distance from the centre in [outer - thickness, outer); with 37.5 and
            // 7.5 a distance of 33 hits and 20 misses.
            double a = Math.Sqrt(Math.Pow((double)p.X, 2) + Math.Pow((double)p.Y, 2));
            if (a < circle.OuterRadius)
            {
                double b = Math.Sqrt(Math.Pow((double)p.X, 2) + Math.Pow((double)p.Y, 2));
                if (b >= circle.OuterRadius - circle.Thickness)
                {
                    success = true;
                    ClickedPoint = point;
                }
            }
            return success;
        }

        public override object GotClicked(IAlertReceiver iar)
        {
            if (ClickedPoint != null)
            {
                // Enlarges the ring for dragging: a canvas width of 640 gives an outer radius of
                // 320 and a mid radius of 300.
                circle.SetRadius(paintingSize.Width / 2, true);
                circle.SetRadius(circle.OuterRadius - (paintingSize.Width / 32), false);
                Dictionary<string, object> rand = (Dictionary<string, object>)base.GotClicked(iar);
                // The angle is measured at the start position from a point one unit above it to
                // the clicked point, and it is stored under the key "NORTHRING".
                double brang = -GeometryHelper.AngleBetweenThreePoints(GetInversePoint(ClickedPoint, SCDrawables.MATRIXTYPE.FINAL), handler.GetStartingPosition(), new SCPoint(handler.GetStartingX(), (handler.GetStartingY() - 1)));
                // Moves negative angles into 0..360; -90 becomes 270.
                if (brang < 0) brang = 360 + brang;
                rand.Add(ToString(), brang);
                return rand;
            }
            return null;
        }

        public override SKMatrix GetInverseMatrix(out bool success, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            SKMatrix t = new SKMatrix();
            SKMatrix.Identity.TryInvert(out SKMatrix identityInverse);
            // Concatenating with the inverse of the identity leaves FinalMatrix, so the result is
            // its inverse, and success is false if it cannot be inverted.
            SKMatrix.Concat(ref t, FinalMatrix, identityInverse);
            success = t.TryInvert(out SKMatrix it);
            return it;
        }

        public override void MouseUp(SCPoint point)
        {
            ClickedPoint = null;
            Selected = false;
            circle.SetRadius(SavedRadius, false);
            circle.SetRadius(SavedOuterRadius, true);
            // Clears the children too, so the next GetsClicked starts with no selection.
            foreach (ISCDrawable d in GetDrawables<ISCDrawable>())
            {
                d.ClickedPoint = null;
                d.Selected = false;
            }
            return;
        }

        public override string ToString()
        {
            return "NORTHRING";
        }
    }
}
