/*
 * Draws a ring-shaped circle and decides whether a click lands inside it or on its border. Radii
 * come in through SetRadius, and once both are set the border paint's stroke width becomes
 * Thickness, so a stroke centred on MidRadius spans from OuterRadius minus Thickness out to
 * OuterRadius. Inside and OnBorder map the click back through the inverse final matrix, measure
 * its distance to the centre and compare that distance with those radii, widened by epsilon, which
 * stays 0 unless a subclass sets it.
 */
using System;

using BraneRa;

using Newtonsoft.Json;

using SketchChim.SCDrawables.Circle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

using SkiaSharp;

using Xamarin.Forms;

namespace SketchChim.SCDrawables
{
    public class SCCircle : SCBaseDrawable, ISCPointChanger
    {
        protected float epsilon;

        public SCCircle(ViewType vt, ISCCircleDrawableData handler, float? midradius, float? outerradius, SCPoint center) : base(vt, handler) {
            // The mid radius goes first, so the second call, with both values present, sets the
            // stroke width.
            SetRadius(midradius, false);
            SetRadius(outerradius, true);
            handler.SetStartingX(center.X);
            handler.SetStartingY(center.Y);
        }

        [JsonConstructor]
        public SCCircle() {
        }

        public float? OuterRadius { get; set; }

        public float? MidRadius { get; set; }

        /// <summary>
        /// Twice the gap between the radii: outer 10 and mid 8 give 4; null if either radius is
        /// unset.
        /// </summary>
        public float? Thickness => (OuterRadius - MidRadius) * 2f;

        public void SetCenter(ref SCPoint center) {
            handler.SetStartingPosition(center);
        }

        public override SCSize GetSize(ViewType vt = ViewType.Auto) {
            // Throws InvalidOperationException while OuterRadius is null.
            return new SCSize(2f * OuterRadius.Value, 2f * OuterRadius.Value);
        }

        public override void SetSize(SCSize value, ViewType vt = ViewType.Auto) {
            // Only the width is used: a width of 20 gives OuterRadius 10.
            OuterRadius = value.Width / 2f;
        }

        public void SetRadius(float? radius, bool outer = false) {
            if (outer) {
                OuterRadius = radius;
            } else {
                MidRadius = radius;
            }

            if (OuterRadius.HasValue && MidRadius.HasValue) {
                handler.GetBorderPaint().StrokeWidth = Thickness.Value;
            }
        }

        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint) {
            // Nothing is drawn until a mid radius exists.
            if (!MidRadius.HasValue) {
                return;
            }

            canvas.DrawCircle(handler.GetStartingX(), handler.GetStartingY(), MidRadius.Value, paint);
            SpecialSKPaint fillPaint = DependencyService.Get<ISCPlatformAdapter>().GetPaint(handler.GetFillPaintName());
            if (fillPaint != null) {
                canvas.DrawCircle(handler.GetStartingX(), handler.GetStartingY(), MidRadius.Value, fillPaint);
            }
        }

        protected override void DrawThis(SKCanvas canvas) {
            try {
                CanvasAction(canvas, CheckSelectedColor());
            }
            catch (Exception ex) {
                // Drawing errors are logged here and not rethrown.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
        }

        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click) {
            bool clicked = base.GetsClicked(point, sel);
            if (clicked) {
                ClickedPoint = point;
            }
            return clicked;
        }

        public override bool Inside(SCPoint point, out ISCDrawable clickedDrawable) {
            clickedDrawable = null;
            bool inside = false;
            SKPoint offset = SKPoint.Subtract(GetInversePoint(point, MATRIXTYPE.FINAL).GetSKP(), new SKPoint(handler.GetStartingX(), handler.GetStartingY()));
            double distance = Math.Sqrt(Math.Pow(offset.X, 2d) + Math.Pow(offset.Y, 2d));
            // With outer 10, mid 8 and epsilon 0, anything closer than 6 counts as inside; a null
            // radius makes the lifted comparison false.
            if (distance < OuterRadius + epsilon - Thickness) {
                inside = true;
                clickedDrawable = this;
            }
            return inside;
        }

        public override bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable) {
            clickedDrawable = null;
            bool onBorder = false;
            SKPoint offset = SKPoint.Subtract(GetInversePoint(point, MATRIXTYPE.FINAL).GetSKP(), new SKPoint(handler.GetStartingX(), handler.GetStartingY()));
            double distance = Math.Sqrt(Math.Pow(offset.X, 2d) + Math.Pow(offset.Y, 2d));
            // Same example: a distance of at least 6 and below 10 is on the border, which is the
            // band the stroke covers.
            if (distance < epsilon + OuterRadius) {
                if (distance >= OuterRadius - Thickness) {
                    onBorder = true;
                    clickedDrawable = this;
                }
            }
            return onBorder;
        }

        public override StaticPropInfo GetPropInfoType() {
            return StaticPropInfo.DRAWABLE_CIRCLE;
        }
    }
}
