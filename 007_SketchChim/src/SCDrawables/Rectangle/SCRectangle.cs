/*
 * Draws a rectangle whose geometry lives in its own local space, with the origin at 0,0 and the
 * size taken from GetSize(). Rendering draws the passed stroke paint and then the handler's fill
 * paint at the handler's starting position. Hit tests map the touched point back through the
 * inverse of FinalMatrix into that local space. They then test whether the point lies inside the
 * rectangle or near any of its four edges. GetPath returns the same local corners as a closed
 * outline for path tracing.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
namespace SketchChim.SCDrawables.Rectangle
{
    public class SCRectangle : SCBaseDrawable, ISCRectangle
    {
        /// <summary>
        /// Rebuilt from GetSize() on every access. The origin stays at 0,0 because Inside and
        /// OnBorder map touch points into local space before comparing.
        /// </summary>
        public Rectangle Rect
        {
            get // x y must be 0. To support items that has matrix transforms
            {
                return new Rectangle(0f, 0f, GetSize().Width, GetSize().Height);
            }
        }
        public SCRectangle(ViewType vt, ISCBaseDrawableData rg) : base(vt, rg)
        {
        }
#nullable enable
        [JsonConstructor]

        public SCRectangle() : base()
        {
        }
#nullable disable
        /// <summary>
        /// The given paint, either a border or a selection paint, is drawn first and the fill paint
        /// is drawn over it at the same spot. Each one is skipped when it is null.
        /// </summary>
        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint)
        {
            if (paint != null)
            {
                canvas.DrawRect(handler.GetStartingX(), handler.GetStartingY(), GetSize().Width, GetSize().Height, paint);
            }
            if (handler.GetFillPaint() != null)
            {
                canvas.DrawRect(handler.GetStartingX(), handler.GetStartingY(), GetSize().Width, GetSize().Height, handler.GetFillPaint());
            }
        }
        protected override void DrawThis(SKCanvas canvas)
        {
            CanvasAction(canvas, CheckSelectedColor());
        }
        /// <summary>
        /// The highlight is stroke-only and uses the border's stroke width so it covers the
        /// outline. When there is no border paint, the width falls back to 30.
        /// </summary>
        protected override SKPaint GetSelectedColor()
        {
            return new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.GreenYellow,
                StrokeWidth = handler.GetBorderPaint()?.StrokeWidth ?? 30
            };
        }
        public override bool Inside(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            bool returnValue = false;

            // When FinalMatrix cannot be inverted, no point can be mapped back, so the result is
            // false and clickedDrawable stays null.
            if (FinalMatrix.TryInvert(out SKMatrix inverted))
            {

                SKPoint convertedPoint = inverted.MapPoint(point.GetSKP());
                if (new SKRect(Rect.Left, Rect.Top, Rect.Right, Rect.Bottom).Contains(convertedPoint)) // the touched point is indsie the rectangle
                {
                    returnValue = true;
                    clickedDrawable = this;
                }
            }

            return returnValue;
        }
        public override bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            bool returnValue = false;

            if (FinalMatrix.TryInvert(out SKMatrix inverted))
            {
                SKPoint convertedPoint = inverted.MapPoint(point.GetSKP());
                // A missing or zero-width border uses 0.01. The tolerance is 0.9 × √(2·(w/2)²),
                // about 0.636·w, so a width of 10 gives about 6.36.
                float lineWidth = (handler.GetBorderPaint()?.StrokeWidth > 0) ? handler.GetBorderPaint().StrokeWidth : 0.01f;
                double eps = 0.9f * Math.Sqrt(Math.Pow(lineWidth / 2, 2) + Math.Pow(lineWidth / 2, 2)); // distance (x,x)
                // All four edges are checked without stopping early. Any match sets the result,
                // and clickedDrawable is assigned once after all the checks.
                if (PointOnLineSegment(new SKPoint(Rect.Left, Rect.Top), new SKPoint(Rect.Right, Rect.Top), convertedPoint, eps))
                {
                    returnValue = true; // Top
                }
                if (PointOnLineSegment(new SKPoint(Rect.Left, Rect.Bottom), new SKPoint(Rect.Right, Rect.Bottom), convertedPoint, eps))
                {
                    returnValue = true; // Bottom
                }
                if (PointOnLineSegment(new SKPoint(Rect.Left, Rect.Top), new SKPoint(Rect.Left, Rect.Bottom), convertedPoint, eps))
                {
                    returnValue = true; // Left
                }
                if (PointOnLineSegment(new SKPoint(Rect.Right, Rect.Top), new SKPoint(Rect.Right, Rect.Bottom), convertedPoint, eps))
                {
                    returnValue = true; // Right
                }
                if (returnValue)
                    clickedDrawable = this;
            }

            return returnValue;
        }
        public static bool PointOnLineSegment(SKPoint pt1, SKPoint pt2, SKPoint pt, double epsilon)
        {
            // First rejects any point outside the segment's bounding box grown by epsilon. For
            // example, segment (0,0)-(100,0) with point (50,3) and epsilon 6.36 passes, because 3
            // − 0 ≤ 6.36.
            if (pt.X - Math.Max(pt1.X, pt2.X) > epsilon ||
                Math.Min(pt1.X, pt2.X) - pt.X > epsilon ||
                pt.Y - Math.Max(pt1.Y, pt2.Y) > epsilon ||
                Math.Min(pt1.Y, pt2.Y) - pt.Y > epsilon)
                return false;

            // A near-vertical segment accepts a point whose X is within epsilon of either
            // endpoint's X. A near-horizontal segment does the same with Y. In the example, dy =
            // 0, so |0 − 3| < 6.36 returns true.
            if (Math.Abs(pt2.X - pt1.X) < epsilon)
                return Math.Abs(pt1.X - pt.X) < epsilon || Math.Abs(pt2.X - pt.X) < epsilon;
            if (Math.Abs(pt2.Y - pt1.Y) < epsilon)
                return Math.Abs(pt1.Y - pt.Y) < epsilon || Math.Abs(pt2.Y - pt.Y) < epsilon;

            // Past the two branches above, both |dx| and |dy| are at least epsilon, so neither
            // divisor is zero when epsilon is positive. The point is accepted if it lies within
            // epsilon of the line horizontally or vertically.
            double x = pt1.X + (pt.Y - pt1.Y) * (pt2.X - pt1.X) / (pt2.Y - pt1.Y);
            double y = pt1.Y + (pt.X - pt1.X) * (pt2.Y - pt1.Y) / (pt2.X - pt1.X);

            return Math.Abs(pt.X - x) < epsilon || Math.Abs(pt.Y - y) < epsilon;
        }
        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_RECTANGLE;
        }

        public override string ToString()
        {
            return "RECTANGLE";
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            // When the rectangle is invisible in the current view, the base path is used instead.
            if (GetInvisible(ViewType.Current))
            {
                return base.GetPath(out drawable);
            }
            SCPoint t1 = new SCPoint(Rect.Left, Rect.Top);
            SCPoint t2 = new SCPoint(Rect.Right, Rect.Top);
            SCPoint t3 = new SCPoint(Rect.Right, Rect.Bottom);
            SCPoint t4 = new SCPoint(Rect.Left, Rect.Bottom);

            drawable = this;
            // The corners run top-left, top-right, bottom-right, bottom-left, and the first corner
            // is repeated to close the outline. The points are in local coordinates, not
            // transformed by FinalMatrix.
            return new List<SCPoint>
            {
                t1,t2,t3,t4,t1
            };
        }
    }
}
