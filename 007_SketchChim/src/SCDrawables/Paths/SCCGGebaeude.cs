/*
 * Draws a building outline in the ground plan as one path owned by this container. Initialize
 * creates an empty, selectable path when none was deserialized. StopPaintGroundplan finishes
 * drawing: it may add a corner point, then closes the outline by repeating the first point and
 * switches the handler to closed, white fill and building border. The remaining methods only
 * change the fill or border paint.
 */
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCViewData;
using LorleVel;
using System.Collections.Generic;
using Xamarin.Forms;
using SharedChim;

namespace SketchChim.SCDrawables.Paths
{
    public class SCCGGebaeude : CBasePath
    {
        [JsonConstructor]
        public SCCGGebaeude() : base()
        { }
        
        public SCCGGebaeude(ViewType vt, ISCPathDrawableData handler, bool clickmarker) : base(vt, handler, false, clickmarker)
        { }

        public override bool MainContainer
        {
            get
            {
                return true;
            }
        }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (path == null)
            {
                path = new SCPath(BaseViewType, handler,
                    new List<SCPoint>(), true);
                AddToDrawables(path, null, false);
            }
        }

        public bool StopPaintGroundplan()
        {
            // With fewer than two points there is no outline to close, so nothing is changed and
            // false is returned.
            var list = GetPath<SCPath>(out SCPath tempscp);

            if(list == null || list.Count < 2)
            {
                return false;
            }
            // The candidate corner starts as a copy of the first point. It is replaced by a
            // computed perpendicular point when the last segment and the first point should form a
            // right angle within a tolerance of 15.
            SCPoint perpendicular = new SCPoint(list[0].X, list[0].Y);
                
            if (GeometryHelper.ShouldBeRightAngle(list[list.Count - 2], list[list.Count - 1], list[0], 15f))
            {
                 perpendicular = GeometryHelper.CreatePerpendicularLine(list[list.Count - 2], list[list.Count - 1], list[0]);
            }
                
            if(perpendicular != null)
            {
                    // The candidate is only added when it lies closer than 15 to the segment
                    // between the first and the last point.
                    if(GeometryHelper.PointToSegmentDistance(list[0], list[list.Count-1], perpendicular) < 15)
                        {
                            list.Add(perpendicular);
                        }
            }

            // Appending the first point again closes the outline, before the handler is switched
            // to closed and to the finished building paints.
            list.Add(list[0]);
            handler.SetClosed(true);
            handler.SetFillPaint(PAINT.GEBAEUDE_WHITE_FILL_GRUNDRISS);
            handler.SetBorderPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS);
            
            return true;
        }


        public void SetTransparentColor(bool transparent)
        {
            // Toggles only the fill between transparent and white; the border is left as it is.
            handler.SetFillPaint(transparent ? PAINT.GEBAEUDE_TRANSPARENT_FILL_GRUNDRISS : PAINT.GEBAEUDE_WHITE_FILL_GRUNDRISS);
        }

        public void SetBorderPaint(PAINT paint)
        {
            handler.SetBorderPaint(paint);
        }
    }
}
