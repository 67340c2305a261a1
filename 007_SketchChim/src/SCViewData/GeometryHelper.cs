/*
 * Stateless 2D geometry routines on SCPoint values for measuring distances and angles,
 * constructing points relative to a line, hit-testing polygons, paths and rectangles, and
 * intersecting a line with a circle. Most methods wrap their work in try/catch and turn any
 * exception, such as a null point, into null, false or a zero/null count instead of throwing. The
 * distance helpers build on each other: PointOnLineSegment, CalcFocusAndRotation, GetSegment and
 * GetNearestPath call PointToSegmentDistance, which uses Distance or DistanceFromPointToLine
 * depending on where the point projects onto the segment. Angles are returned in degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SkiaSharp;

namespace SketchChim.SCViewData
{
    public static class GeometryHelper
    {
        /// <summary>
        /// Averages the coordinates; e.g. (0,0) and (4,2) give (2,1).
        /// </summary>
        public static SCPoint GetCenterPointOfLine(SCPoint scp1, SCPoint scp2)
        {
            return new SCPoint((scp1.X + scp2.X) / 2, (scp1.Y + scp2.Y) / 2);
        }

        /// <summary>
        /// Returns a new point at distance |bc| from b, at right angles to ab, on the side chosen
        /// by the sign of the turn a-b-c; c itself is only read. Example: a=(0,0), b=(2,0), c=(3,1)
        /// gives angleAXaxis 0, length2 ≈ 1.414, a positive turn, so the result is (2, 1.414). A
        /// null argument yields null.
        /// </summary>
        public static SCPoint CreatePerpendicularLine(SCPoint a, SCPoint b, SCPoint c)
        {
            try
            {
                SKPoint vector1 = new SKPoint(b.X - a.X, b.Y - a.Y);
                SKPoint vector2 = new SKPoint(c.X - b.X, c.Y - b.Y);
                double? grad = GetAngle(a, b, c);
                double angleAXaxis = Math.Atan2(vector1.Y, vector1.X);
                // A turn of exactly 0 or 180 degrees, or a null angle, takes the -1 side.
                int direction = grad > 0 ? 1 : -1;
                double length2 = Math.Sqrt(Math.Pow(vector2.X, 2) + Math.Pow(vector2.Y, 2));
                c = new SCPoint((float)(b.X + length2 * Math.Cos(angleAXaxis + direction * Math.PI / 2)), (float)(b.Y + length2 * Math.Sin(angleAXaxis + direction * Math.PI / 2)));
                return c;
            } 
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the point at distance |bc| from b on the continuation of ab beyond b, so
        /// a-b-result is straight. Example: a=(0,0), b=(2,0), c=(3,1) gives (3.414, 0). A null
        /// argument yields null.
        /// </summary>
        public static SCPoint CreateStraightLine(SCPoint a, SCPoint b, SCPoint c)
        {
            try
            {
                SKPoint vector1 = new SKPoint(b.X - a.X, b.Y - a.Y);
                SKPoint vector2 = new SKPoint(c.X - b.X, c.Y - b.Y);

                double angleAXaxis = Math.Atan2(vector1.Y, vector1.X);
                double length2 = Math.Sqrt(Math.Pow(vector2.X, 2) + Math.Pow(vector2.Y, 2));
                c = new SCPoint((float)(b.X + length2 * Math.Cos(angleAXaxis)), (float)(b.Y + length2 * Math.Sin(angleAXaxis)));
                return c;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Signed turn from direction ab to direction bc, from atan2(cross, dot), in degrees within
        /// -180..180. Example: a=(0,0), b=(1,0), c=(1,1) gives cross 1, dot 0, so 90; c back at
        /// (0,0) gives 180.
        /// </summary>
        public static double? GetAngle(SCPoint a, SCPoint b, SCPoint c)
        {
            try
            {
                SKPoint v1 = new SKPoint(b.X - a.X, b.Y - a.Y);
                SKPoint v2 = new SKPoint(c.X - b.X, c.Y - b.Y);

                float scalarProduct = v1.X * v2.X + v1.Y * v2.Y;
                return Math.Atan2(v1.X * v2.Y - v1.Y * v2.X, scalarProduct) * (180 / Math.PI);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Even-odd ray-casting test that treats the path's points as polygon vertices, closing
        /// from the last point back to the first.
        /// </summary>
        public static bool PointInsidePolygon(SKPath skPath, SCPoint testPoint)
        {
            bool selected = false;
            SKRect bounds;
            skPath.GetBounds(out bounds);

            // Points outside the path's bounding rectangle are rejected without walking the edges.
            if (bounds.Contains(testPoint.GetSKP()))
            {
                // j trails i by one and starts at the last point, so the first edge tested is the
                // closing edge.
                int j = skPath.PointCount - 1;
                for (int i = 0; i < skPath.PointCount; i++)
                {
                    // The edge i-j must straddle the horizontal line through testPoint (one end
                    // strictly below, the other at or above), so its two Y values differ and the
                    // divisor is never zero; the interpolated X of the crossing must lie left of
                    // testPoint, and each such crossing flips the result.
                    if (((skPath[i].Y < testPoint.Y && skPath[j].Y >= testPoint.Y) || (skPath[j].Y < testPoint.Y && skPath[i].Y >= testPoint.Y)) && (skPath[i].X + (testPoint.Y - skPath[i].Y) / (skPath[j].Y - skPath[i].Y) * (skPath[j].X - skPath[i].X) < testPoint.X))
                    {
                        selected = !selected;
                    }
                    j = i;
                }
            }

            return selected;
        }

        /// <summary>
        /// Check if point is on line segment
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public static bool PointOnLineSegment(SCPoint pt1, SCPoint pt2, SCPoint pt, double epsilon, bool outOfStart, bool outOfEnd)
        {
            try
            {
                SKPoint vect = new SKPoint(pt2.X - pt1.X, pt2.Y - pt1.Y);
                SKPoint w = new SKPoint(pt.X - pt1.X, pt.Y - pt1.Y);

                // outside of start?
                float c1 = vect.X * w.X + vect.Y * w.Y;
                // c1 is the dot product of the segment direction and pt - pt1; it is zero or
                // negative when pt projects at or before pt1, so with outOfStart set even a point
                // exactly on pt1 is rejected.
                if (c1 <= 0 & outOfStart) return false;

                // outside of end?
                float c2 = vect.X * vect.X + vect.Y * vect.Y;
                // c2 is the squared segment length; c1 reaching it means the projection lies at or
                // past pt2.
                if (c2 <= c1 & outOfEnd) return false;

                // With a flag unset, a point beyond that end still passes if it is within epsilon
                // of the endpoint, because the segment distance then falls back to the endpoint
                // distance.
                double? dist = PointToSegmentDistance(pt, pt1, pt2);

                // A null distance compares false, so it yields false.
                return dist < epsilon;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Calculates distance of a point to a line segment
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <returns></returns>
        public static double? PointToSegmentDistance(SCPoint p, SCPoint p0, SCPoint p1)
        {
            try
            {
                SKPoint v = new SKPoint(p1.X - p0.X, p1.Y - p0.Y);
                SKPoint w = new SKPoint(p.X - p0.X, p.Y - p0.Y);

                float c1 = v.X * w.X + v.Y * w.Y;
                if (c1 <= 0)
                    return Distance(p, p0);

                float c2 = v.X * v.X + v.Y * v.Y;
                if (c2 <= c1)
                    return Distance(p, p1);

                // Reached only with 0 < c1 < c2, so p0 and p1 differ here; equal points give c1 =
                // 0 and return above.
                return DistanceFromPointToLine(p, p0, p1);
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the segment of the path closest to the given point (within maxDistance).
        /// It returns the angle of that segment and its direction vector as line.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="path"></param>
        /// <param name="maxDistance"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static double? CalcFocusAndRotation(SCPoint p, List<SCPoint> path, double maxDistance, out SCPoint line)
        {
            // Walks consecutive pairs of path, keeping the nearest segment whose distance is below
            // maxDistance; line receives the vector from that segment's later point back to its
            // earlier one.
            try
            {
                double? min = null;
                SCPoint u = null;
                SCPoint v = null;

                for (int i = 0; i < path.Count - 1; i++)
                {
                    var dist = PointToSegmentDistance(p, path[i], path[i + 1]);
                    // A null distance fails both comparisons and is skipped; on ties the earlier
                    // segment is kept.
                    if ((min == null || dist < min) && dist < maxDistance)
                    {
                        min = dist;
                        u = path[i + 1];
                        v = path[i];
                    }
                }

                if (u != null && v != null)
                {
                    SKPoint vector = new SKPoint((v.X - u.X), (v.Y - u.Y));
                    line = new SCPoint(vector);
                    // Atan of Y/X lies within -90..90, and 180 is added when the vector points to
                    // smaller Y. Example: path (0,0)->(0,10) gives vector (0,-10); -10/0 is
                    // negative infinity in float, Atan gives -90, and u.Y > v.Y adds 180, giving
                    // 90.
                    double angle = Math.Atan((vector.Y / vector.X)) * (180 / Math.PI);
                    if (u.Y > v.Y)
                        angle += 180;
                    return angle;
                }
            }
            catch(Exception)
            {

            }
                      
            // Reached when no segment lies within maxDistance, the path has fewer than two points,
            // or an exception occurred.
            line = null;
            return null;
            
        }

        /// <summary>
        /// Gets center points of path as list of SCPoints
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static List<SCPoint> GetCenterPathPoints(List<SCPoint> path)
        {
            try
            {
                var cen = new List<SCPoint>();
                SCPoint u = null;
                SCPoint v = null;

                var minX = Math.Abs(path.Min(x => x.X));
                var minY = Math.Abs(path.Min(x => x.Y));

                for (int i = 0; i < path.Count - 1; i++)
                {
                    u = new SCPoint(path[i + 1].X + minX, path[i + 1].Y + minY);
                    v = new SCPoint(path[i].X + minX, path[i].Y + minY);

                    if (u != null && v != null)
                    {

                        // The shift by minX and minY cancels out: with u = p[i+1] + min and v =
                        // p[i] + min this equals (p[i+1] - p[i]) / 2 + p[i]. Example: (0,0) and
                        // (4,2) give (2,1).
                        SCPoint center = new SCPoint((u.X - v.X) / 2 - minX + v.X, (u.Y - v.Y) / 2 - minY + v.Y);
                        cen.Add(center);
                    }
                }
                
                return cen;
                
            }
            catch(Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Checks if two rectangles overlap
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="r1"></param>
        /// <param name="l2"></param>
        /// <param name="r2"></param>
        /// <returns></returns>
        public static bool DoOverlap(SCPoint l1, SCPoint r1, SCPoint l2, SCPoint r2)
        {
            try
            {
                // If one rectangle is on left side of other  
                if (l1.X > r2.X || l2.X > r1.X)
                {
                    return false;
                }

                // If one rectangle is above other  
                if (l1.Y < r2.Y || l2.Y < r1.Y)
                {
                    return false;
                }

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        #region unused
        /// <summary>
        /// The two lengths are only compared to null, so a null vector yields null. The signed
        /// angle from line1 to line2 lies in -180..180, and 180 - angle + direction is wrapped into
        /// range by adding or subtracting 360 once.
        /// </summary>
        public static double? RotateWithReference(SCPoint line1, SCPoint line2, float direction)
        {
            try
            {
                double? length1 = Distance(new SCPoint(0, 0), line1);
                double? length2 = Distance(new SCPoint(0, 0), line2);
                if (length1 == null || length2 == null)
                    return null;
                double angle = Math.Atan2(line1.X * line2.Y - line1.Y * line2.X, line1.X * line2.X + line1.Y * line2.Y) * (180 / Math.PI);

                // Example: angle -170 and direction 30 give 380, wrapped to 20; angle 90 and
                // direction 0 give 90.
                double rotAngle = 180 - angle + direction;
                if (rotAngle < 0)
                    rotAngle = 360 + rotAngle;
                if (rotAngle > 360)
                    rotAngle = rotAngle - 360;

                return rotAngle;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the start and end of the nearest segment with no distance limit; the first
        /// segment is always taken and later ones replace it only when strictly nearer. A path with
        /// fewer than two points gives a list of two nulls.
        /// </summary>
        public static List<SCPoint> GetSegment(SCPoint p, List<SCPoint> path)
        {
            try
            {
                double? min = null;
                SCPoint u = null;
                SCPoint v = null;

                for (int i = 0; i < path.Count - 1; i++)
                {
                    var dist = PointToSegmentDistance(p, path[i], path[i + 1]);
                    if (min != null && !(dist < min))
                        continue;
                    min = dist;
                    u = path[i];
                    v = path[i + 1];
                }

                return new List<SCPoint> { u, v };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unsigned angle between directions ab and bc from acos, in 0..180. True only inside the
        /// open range 90 ± tolerance, i.e. 75 to 105 by default. A zero-length side makes the
        /// quotient NaN, so every comparison fails and the result is false.
        /// </summary>
        public static bool ShouldBeRightAngle(SCPoint a, SCPoint b, SCPoint c, float angleTolerance = 15)
        {
            try
            {
                SKPoint vector1 = new SKPoint(b.X - a.X, b.Y - a.Y);
                SKPoint vector2 = new SKPoint(c.X - b.X, c.Y - b.Y);

                float scalarProduct = vector1.X * vector2.X + vector1.Y * vector2.Y;
                double length1 = Math.Sqrt(Math.Pow(vector1.X, 2) + Math.Pow(vector1.Y, 2));
                double length2 = Math.Sqrt(Math.Pow(vector2.X, 2) + Math.Pow(vector2.Y, 2));
                double angle = Math.Acos(scalarProduct / (length1 * length2)) * (180 / Math.PI);

                if (angle > (90 - angleTolerance) && angle < (90 + angleTolerance))
                {
                    return true;
                }

            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Uses the same unsigned 0..180 angle between directions ab and bc, where 0 means bc
        /// continues ab straight on. Since acos is never negative, the lower bound always holds and
        /// the result is true when the angle is below the tolerance, 5 degrees by default.
        /// </summary>
        public static bool ShouldBeStraightAngle(SCPoint a, SCPoint b, SCPoint c, float angleTolerance = 5)
        {
            try
            {
                SKPoint vector1 = new SKPoint(b.X - a.X, b.Y - a.Y);
                SKPoint vector2 = new SKPoint(c.X - b.X, c.Y - b.Y);

                float scalarProduct = vector1.X * vector2.X + vector1.Y * vector2.Y;
                double length1 = Math.Sqrt(Math.Pow(vector1.X, 2) + Math.Pow(vector1.Y, 2));
                double length2 = Math.Sqrt(Math.Pow(vector2.X, 2) + Math.Pow(vector2.Y, 2));
                double angle = Math.Acos(scalarProduct / (length1 * length2)) * (180 / Math.PI);

                if (angle > -angleTolerance && angle < +angleTolerance)
                {
                    return true;
                }

            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Returns the closest point on the line.
        /// Additionally, the parameter t returns relative position of 0..1, where 0 refers to point a and 1 refers to point b.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        public static SCPoint ClosestPointToSegment(SCPoint p, SCPoint a, SCPoint b, out float? t)
        {
            try
            {
                SKPoint ap = new SKPoint();
                SKPoint ab = new SKPoint();

                ap.X = p.X - a.X;
                ap.Y = p.Y - a.Y;
                ab.X = b.X - a.X;
                ab.Y = b.Y - a.Y;

                float ab2 = ab.X * ab.X + ab.Y * ab.Y;
                float ap_ab = ap.X * ab.X + ap.Y * ab.Y;

                t = ap_ab / ab2;
                if (t == null)
                    return null;
                if (t > 1) t = 1;
                if (t < 0) t = 0;
                float t_fl = (float)t;
                return new SCPoint(a.X + ab.X * t_fl, a.Y + ab.Y * t_fl);
            }
            catch(Exception)
            {
                t = null;
                return null;
            }
            
        }
        #endregion

        /// <summary>
        /// Linear scan for the path point closest to p; ties keep the first index. A null p or path
        /// yields null with index null, and an empty path throws on path[0] and yields the same.
        /// </summary>
        public static double? GetNearestPointDistance(SCPoint p, List<SCPoint> path, out int? index)
        {
            try
            {
                if (p == null || path == null)
                {
                    index = null;
                    return null;
                }
                index = 0;
                double? dist = Distance(path[0], p);
                for (int i = 1; i < path.Count; i++)
                {
                    double? d = Distance(path[i], p);
                    if (d < dist)
                    {
                        dist = d;
                        index = i;
                    }
                }
                return dist;
            }
            catch(Exception)
            {
                index = null;
                return null;
            }
            
        }

        /// <summary>
        /// Perpendicular distance from point to the infinite line through l1 and l2, as the
        /// absolute value of the line equation divided by the length of l2 - l1. Example: point
        /// (3,4) and the line through (0,0) and (10,0) give |10·4| / 10 = 4.
        /// </summary>
        public static double? DistanceFromPointToLine(SCPoint point, SCPoint l1, SCPoint l2)
        {
            try
            {
                return Math.Abs((l2.X - l1.X) * point.Y + (l1.Y - l2.Y) * point.X + (l1.X * l2.Y - l1.Y * l2.X)) / Math.Sqrt(Math.Pow(l2.X - l1.X, 2) + Math.Pow(l2.Y - l1.Y, 2));
            }
            catch(Exception)
            {
                return null;
            }
		}

        /// <summary>
        /// Euclidean distance as a double; a null point yields null.
        /// </summary>
        public static double? Distance(SCPoint p1, SCPoint p2)
        {
            try
            {
                return Math.Sqrt(Math.Pow((p2.X - p1.X), 2) + Math.Pow((p2.Y - p1.Y), 2));
            }
            catch(Exception)
            {
                return null;
            }
            
        }

        /// <summary>
        /// Signed angle at B from BA to BC in degrees within -180..180, with no exception handling,
        /// so a null point throws to the caller. Example: A=(1,0), B=(0,0), C=(0,1) gives numerator
        /// 1, denominator 0, so 90.
        /// </summary>
        public static double AngleBetweenThreePoints(SCPoint pointA, SCPoint pointB, SCPoint pointC)
        {
            var ABx = pointA.X - pointB.X;
            var ABy = pointA.Y - pointB.Y;
            var BCx = pointC.X - pointB.X;
            var BCy = pointC.Y - pointB.Y;
            var numerator = ABx * BCy - BCx * ABy;
            var denominator = ABx * BCx + ABy * BCy;
            var radians = Math.Atan2(numerator, denominator);
            var degrees = radians * 180 / Math.PI;
            return degrees;
        }

        /// <summary>
        /// Returns the index of the path nearest to clicked, or null when no path qualifies. Paths
        /// are checked in order: the first whose BelongsTo accepts the click wins at once and stops
        /// the search; otherwise every segment of every path is measured and minDist, shared across
        /// all paths, keeps the overall nearest one. Null entries are skipped.
        /// </summary>
        public static int? GetNearestPath(SCPoint clicked, List<ISCPathTraceable> paths)
        {
            int? min = null;
            double? minDist = null;
            for(int i = 0; i < paths.Count; i++)
            {
                if (paths[i] == null)
                    continue;
                if(paths[i].BelongsTo(clicked))
                {
                    min = i;
                    break;
                }
                
                var tempPath = paths[i].GetPath(out ISCPathTraceable part);
                for(int j = 0; j < tempPath.Count - 1; j++)
                {
                    // The distance is measured from the point returned by
                    // part.GetInversePoint(clicked, MATRIXTYPE.FINAL), not from clicked directly.
                    var dist = PointToSegmentDistance(part.GetInversePoint(clicked, MATRIXTYPE.FINAL), tempPath[j], tempPath[j + 1]);
                    if (minDist != null && !(dist < minDist))
                        continue;
                    minDist = dist;
                    min = i;
                }
                
            }
            return min;
        }

        /// <summary>
        /// Calculates instersection points of a line and a circle (if they exist)
        /// </summary>
        /// <param name="cx"></param>
        /// <param name="cy"></param>
        /// <param name="radius"></param>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="intersection1"></param>
        /// <param name="intersection2"></param>
        /// <returns></returns>
        public static int? FindLineCircleIntersections(float cx, float cy, float radius, SCPoint point1, SCPoint point2, out SCPoint intersection1, out SCPoint intersection2)
        {
            try
            {


                float dx, dy, A, B, C, det, t;

                dx = point2.X - point1.X;
                dy = point2.Y - point1.Y;

                A = dx * dx + dy * dy;
                B = 2 * (dx * (point1.X - cx) + dy * (point1.Y - cy));
                C = (point1.X - cx) * (point1.X - cx) + (point1.Y - cy) * (point1.Y - cy) - radius * radius;

                det = B * B - 4 * A * C;
                // A near zero means the two points coincide and no direction exists; a negative
                // discriminant means the line misses the circle.
                if ((A <= 0.0000001) || (det < 0))
                {
                    intersection1 = null;
                    intersection2 = null;
                    return 0;
                }
                else if (det == 0)
                {
                    t = -B / (2 * A);
                    intersection1 = new SCPoint(point1.X + t * dx, point1.Y + t * dy);
                    // For a tangent line only intersection1 is the touching point; intersection2
                    // is set to the circle center.
                    intersection2 = new SCPoint(cx, cy);
                    return 1;
                }
                else
                {
                    t = (float)((-B + Math.Sqrt(det)) / (2 * A));
                    intersection1 = new SCPoint(point1.X + t * dx, point1.Y + t * dy);
                    t = (float)((-B - Math.Sqrt(det)) / (2 * A));
                    intersection2 = new SCPoint(point1.X + t * dx, point1.Y + t * dy);
                    return 2;
                }
            }
            catch(Exception)
            {
                intersection1 = null;
                intersection2 = null;
                return null;
            }

        }

        /// <summary>
        /// Returns the largest projected value and throws InvalidOperationException on a null or
        /// empty list.
        /// </summary>
        public static float FindMaxValue<T>(List<T> list, Converter<T, float> projection)
        {
            if (list == null || list.Count == 0)
            {
                throw new InvalidOperationException("Empty list");
            }
            // Starting at float.MinValue, a projection that is NaN never compares greater and is
            // ignored; if every projection is NaN the result stays float.MinValue.
            float maxValue = float.MinValue;

            foreach (var item in list)
            {
                float proj = projection(item);
                if (proj > maxValue)
                {
                    maxValue = proj;
                }
            }
            return maxValue;
        }
    }

    public class MinMax
    {
        public float Min { get; set; }
        public float Max { get; set; }

        public MinMax()
        {
        }
    }
}
