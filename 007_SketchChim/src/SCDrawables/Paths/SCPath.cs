/*
 * Drawable for a polyline or polygon given as a list of points. Each draw rebuilds a Skia path
 * from the points and closes it when the handler says the path is closed. It strokes with the
 * border or selection paint and then draws the fill paint over it. Hit tests map the click point
 * through the inverted final matrix into path coordinates. Inside uses a polygon test. OnBorder
 * first checks a bounding box widened by half the stroke width, then checks each segment and the
 * segment back to the start.
 */
using Newtonsoft.Json;
using SharedChim;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SketchChim.Records;

namespace SketchChim.SCDrawables.Paths
{
    public class SCPath : SCBaseDrawable, ISCPathTraceable
    {
        private ISCPathDrawableData handler => (ISCPathDrawableData)base.handler;

        /// <summary>
        /// The setter keeps the same list object and replaces its contents; a null value just
        /// empties it.
        /// </summary>
        protected List<SCPoint> Path
        {
            get
            {
                return path;
            }
            set
            {
                if (path == null)
                {
                    path = new List<SCPoint>();
                }
                path.Clear();
                if (value != null)
                {
                    path.AddRange(value);
                }
            }
        }
        /// <summary>
        /// Only the point list is serialized. skPath is rebuilt from it on every draw and is what
        /// the hit tests use.
        /// </summary>
        [JsonProperty]
        private List<SCPoint> path = new List<SCPoint>();
        private SKPath skPath = new SKPath();

        [JsonConstructor]
        public SCPath()
        { }

        public SCPath(ViewType vt, ISCPathDrawableData handler, List<SCPoint> Path, bool selectable = true) : base(vt, handler)
        {
            this.Path = Path;
            this.Selectable = selectable;
        }

        public SCPath(ViewType vt, ISCPathDrawableData handler, List<SCPoint> path) : base(vt, handler)
        {
            this.Path = path;
        }

        public void SetPath(List<SCPoint> points)
        {
            Path = points;
        }

        /// <summary>
        /// A closed path stores its start point twice, first and last. Moving either end therefore
        /// moves both. For example, in a closed five point path, index 4 updates Path[0] and
        /// Path[4] to skp.
        /// </summary>
        public void SwapPoint(SCPoint skp, int index)
        {
            // wenn geschlossen, dann nicht das Letzte selber ändern, sondern das erste (oder letzte)
            if (handler != null && handler.GetClosed())
            {
                if (index == 0 || Path.Count - 1 == index)
                {
                    Path[0].ChangeXY(skp);
                    Path[Path.Count - 1].ChangeXY(skp);
                }
                else
                {

                    Path[index].ChangeXY(skp);

                }
            }
            else
            {
                Path[index].ChangeXY(skp);
            }
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_PATH;
        }

        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint)
        {
            // The stroke is drawn first and the fill paint is drawn over it when one is set.
            if (paint != null) canvas.DrawPath(skPath, paint);
            if (handler.GetFillPaint() != null) canvas.DrawPath(skPath, handler.GetFillPaint());
        }

        protected override void DrawThis(SKCanvas canvas)
        {
            try
            {
                // A fresh path is built even for an empty point list, so an empty list leaves
                // skPath empty and OnBorder then returns false.
                skPath = new SKPath();

                if (Path == null || Path.Count == 0)
                {
                    return;
                }

                skPath.MoveTo(Path[0].GetSKP());

                for (int i = 1; i < Path.Count(); i++)
                {
                    skPath.LineTo(Path[i].GetSKP());
                }

                if (handler.GetClosed())
                {
                    skPath.Close();
                }

                SKPaint paint;

                // The selection color is used only when the path is selectable, selected, and has
                // a border paint other than NONE.
                if (Selectable && this.Selected && handler.GetBorderPaintName() != PAINT.NONE)
                {
                    paint = GetSelectedColor();
                }
                else
                {
                    paint = handler.GetBorderPaint();
                }
                CanvasAction(canvas, paint);
            }
            catch (Exception e)
            {
                // Drawing errors are logged and swallowed, so one bad path does not stop the rest
                // of the canvas.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.ERROR);
            }
        }

        public void SetPointFor(ISCPointChanger iscpc, int index)
        {
            iscpc.SetCenter(ref this.Path.ToArray()[index]);
        }

        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            if (!Selectable)
            {
                return false;
            }
            return base.GetsClicked(point, sel);
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            // In the current view, an invisible path falls back to the base implementation instead
            // of returning its own points.
            if (GetInvisible(ViewType.Current))
            {
                return base.GetPath(out drawable);
            }
            drawable = this;
            return Path;
        }

        /// <summary>
        /// The generic variant ignores T and visibility and always returns this path's own list.
        /// </summary>
        public List<SCPoint> GetPath<T>(out object drawable) where T : ISCPathTraceable
        {
            drawable = this;
            return Path;
        }

        public override bool Inside(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            var result = false;
            // If the final matrix cannot be inverted the click cannot be mapped, so the result
            // stays false.
            if (FinalMatrix.TryInvert(out SKMatrix inverted))
            {
                SCPoint invertedSCPoint = new SCPoint(inverted.MapPoint(point.GetSKP()));
                result = GeometryHelper.PointInsidePolygon(skPath, invertedSCPoint);
            }

            if (result) { clickedDrawable = this; }

            return result;
        }

        public override bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable)
        {
            clickedDrawable = null;
            // A path with zero or one point has no segment to hit.
            if(skPath.PointCount <= 1)
            {
                return false;
            }

            var result = false;
            if(FinalMatrix.TryInvert(out SKMatrix inverted))
            {
                SCPoint invertedPoint = new SCPoint(inverted.MapPoint(point.GetSKP()));
                // Tolerance is half the border stroke width; a stroke of 4 accepts points within 2
                // units of a segment. The box check is widened by the same amount and rejects far
                // points cheaply.
                double colliderWidth = handler.GetBorderPaint().StrokeWidth/2;
                skPath.GetBounds(out SKRect bounds);
                if(invertedPoint.X >= bounds.Left - colliderWidth 
                && invertedPoint.X <= bounds.Right + colliderWidth 
                && invertedPoint.Y >= bounds.Top - colliderWidth 
                && invertedPoint.Y <= bounds.Bottom + colliderWidth)
                {
                    // Segments run from point i to i+1. The fifth argument is true only for the
                    // first segment, while the final call below sets the sixth instead.
                    for(int i = 0; i < skPath.PointCount-1; i++)
                    {
                        if(GeometryHelper.PointOnLineSegment(new SCPoint(skPath.GetPoint(i)), 
                        new SCPoint(skPath.GetPoint(i+1)), 
                        invertedPoint, colliderWidth,
                        i == 0 ? true : false,
                        false))
                        {
                            result = true;
                            clickedDrawable = this;
                            return result;
                        }
                    }
                    // The segment from the last point back to the first is checked whether or not
                    // the handler marks the path closed.
                    if(GeometryHelper.PointOnLineSegment(new SCPoint(skPath.GetPoint(skPath.PointCount - 1)), 
                        new SCPoint(skPath.GetPoint(0)),
                        invertedPoint, colliderWidth,
                        false,
                        true))
                    {
                            result = true;
                            clickedDrawable = this;
                    }
                }
            }

            return result;
        }
    }
}
