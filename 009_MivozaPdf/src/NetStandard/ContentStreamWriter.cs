/*
 * Writes PDF content-stream operators into a caller's Stream and holds the geometry those
 * operators need. Every method is static and keeps no state, so output order is simply call order.
 * Most operators are appended as text through PdfTokenWriter. Shape methods such as Rectangle,
 * RoundRectangle, Ellipse and Arc compute their points, turn them about the shape's (x, y) with
 * RotatePoint, then emit them through MoveTo, LineTo, CurveTo and CurveToY. Other helpers clip a
 * polygon to an axis-aligned box one side at a time, build page rotation matrices and split arcs
 * into Bezier segments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds no fields; each method works only on its arguments and the stream it is given, and
    /// callers must emit operators in an order PDF accepts, such as q before Q and BT before text
    /// showing.
    /// </summary>
    internal class ContentStreamWriter
    {
        /// <summary>
        /// Turns the point (cx, cy) about the pivot (x, y) by angle degrees and returns it in x1,
        /// y1, keeping its distance r from the pivot. Positive angles turn clockwise in y-up terms:
        /// pivot (0, 0), point (1, 0) and angle 90 give about (0, -1), up to floating-point
        /// rounding. A point equal to the pivot has r 0 and comes back as the pivot.
        /// </summary>
        internal static void RotatePoint(double x, double y, double cx, double cy, double angle, out double x1, out double y1)
        {
            x1 = cx;
            y1 = cy;

            double r = Math.Sqrt((cx - x)*(cx - x) + (cy - y)*(cy - y));
            // The Y difference is negated before Atan2, so the start angle is measured as if Y
            // grew downward; the minus sign in the y1 line below applies the same flip, which
            // keeps the two consistent.
            double ra = Math.Atan2(-(cy - y), cx - x)*180.0/Math.PI;
            ra += angle;
            x1 = x + r*Math.Cos(ra*Math.PI/180.0);
            y1 = y - r*Math.Sin(ra*Math.PI/180.0);
        }

        /// <summary>
        /// Wraps the six values in a PdfMatrix and returns what its ConnectDatabase method gives;
        /// no other work is done here.
        /// </summary>
        internal static double RotationAngle(double[] matrix)
        {
            PdfMatrix pdfMatrix = new PdfMatrix(matrix);

            return pdfMatrix.ConnectDatabase();
        }

        /// <summary>
        /// Builds a six-value matrix [a b c d e f] from a four-value box, with elements 0 and 1 as
        /// one corner and 2 and 3 as the opposite one. The matrix maps that box so it starts at the
        /// origin for the given rotation. Only exactly 0, 90, 180 and 270 match; any other value,
        /// including -90, leaves matrix null and null is returned.
        /// </summary>
        internal static double[] PageRotationMatrix(double[] mediaBoxBounds, int rotationAngle)
        {
            double[] matrix = null;

            switch (rotationAngle)
            {
                case 0:
                    matrix = new double[] { 1, 0, 0, 1, -mediaBoxBounds[0], -mediaBoxBounds[1] };
                    break;
                case 90:
                    // Example for 90 with bounds [10, 20, 610, 820]: the matrix is [0 1 -1 0 820
                    // -10], so x' = 820 - y and y' = x - 10. (10, 20) lands at (800, 0) and (610,
                    // 820) at (0, 600), a box 800 by 600 at the origin.
                    matrix = new double[] { 0, 1, -1, 0, mediaBoxBounds[3], -mediaBoxBounds[0] };
                    break;
                case 180:
                    matrix = new double[] { -1, 0, 0, -1, mediaBoxBounds[2], mediaBoxBounds[3]};
                    break;
                case 270:
                    matrix = new double[] { 0, -1, 1, 0, -mediaBoxBounds[1], mediaBoxBounds[2] };
                    break;
            }

            return matrix;
        } 

        /// <summary>
        /// Calls the ClipPolygon method of the PdfStandardRectangle instance, not the static one
        /// below, and reports true when it returns at least one point.
        /// </summary>
        internal static bool PolylineTouchesRectangle(PdfStandardRectangle rect, PdfPoint[] polyline)
        {
            return rect.ClipPolygon(polyline).Length > 0;
        }

        /// <summary>
        /// Sutherland–Hodgman clipping of a closed polygon to an axis-aligned box, with rect[0]
        /// supplying the minimum X and Y and rect[1] the maximum. Each pass clips against one side
        /// and feeds its list to the next. The result holds the vertices of the part inside the
        /// box, boundary included. An empty input, or a polygon wholly beyond one side, gives an
        /// empty array.
        /// </summary>
        internal static PdfPoint[] ClipPolygon(PdfPoint[] rect, PdfPoint[] polyline)
        {
            // The passes run against the upper Y, upper X, lower Y and lower X limits in turn.
            // Each pass treats the list it gets as closed, wrapping from the last point back to
            // the first.
            var points = ClipToMaxY(rect[1].Y, new List<PdfPoint>(polyline));
            points = ClipToMaxX(rect[1].X, points);
            points = ClipToMinY(rect[0].Y, points);
            points = ClipToMinX(rect[0].X, points);

            return points.ToArray();
        }

        /// <summary>
        /// Keeps the half-plane Y &lt;= llY, the upper limit despite the parameter's name. For each
        /// edge it adds point1 when inside, then the crossing when the edge passes strictly through
        /// the line; endpoints exactly on the line count as inside and add no crossing. Example
        /// with llY 5: the edge (0, 0) to (4, 10) keeps (0, 0) and adds (2, 5).
        /// </summary>
        private static List<PdfPoint> ClipToMaxY(double llY, List<PdfPoint> polyline)
        {
            var points = new List<PdfPoint>();
            
            for(int i = 0, ilen = polyline.Count; i < ilen; ++i)
            {
                var point1 = polyline[i];
                // The last point pairs with the first, so the polygon's closing edge is clipped as
                // well.
                var point2 = (i == polyline.Count - 1) ? polyline[0] : polyline[i + 1];

                if (point1.Y <= llY)
                {
                    points.Add(point1);
                }

                if (((point1.Y < llY) && (point2.Y > llY)) || ((point1.Y > llY) && (point2.Y < llY)))
                {
                    // A vertical edge has no finite slope for LineThrough, so its crossing is
                    // built directly from its shared X.
                    if (point1.X == point2.X)
                    {
                        points.Add(new PdfPoint(point1.X, llY));
                    }
                    else
                    {
                        var newPoint = PointAtY(llY, point1, point2);
                        points.Add(newPoint);
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// The same pass for X &lt;= urX. The strict crossing test means point1.X and point2.X
        /// differ, so PointAtX never divides by zero; a horizontal edge takes point1.Y directly.
        /// </summary>
        private static List<PdfPoint> ClipToMaxX(double urX, List<PdfPoint> polyline)
        {
            var points = new List<PdfPoint>();
            
            for (int i = 0; i < polyline.Count;)
            {
                var point1 = polyline[i];
                var point2 = (i == polyline.Count - 1) ? polyline[0] : polyline[i + 1];
                
                if (point1.X <= urX)
                {
                    points.Add(point1);
                }

                if (((point1.X < urX) && (point2.X > urX)) || ((point1.X > urX) && (point2.X < urX)))
                {
                    if (point1.Y == point2.Y)
                    {
                        points.Add(new PdfPoint(urX, point1.Y));
                    }
                    else
                    {
                        var newPoint = PointAtX(urX, point1, point2);
                        points.Add(newPoint);
                    }
                }

                ++i;
            }

            return points;
        }

        /// <summary>
        /// Keeps Y &gt;= urY, the lower limit that ClipPolygon takes from rect[0].Y. Otherwise it
        /// works as the upper-Y pass, including the vertical-edge case.
        /// </summary>
        private static List<PdfPoint> ClipToMinY(double urY, List<PdfPoint> polyline)
        {
            var points = new List<PdfPoint>();

            for (int i = 0; i < polyline.Count;)
            {
                var point1 = polyline[i];
                var point2 = (i == polyline.Count - 1) ? polyline[0] : polyline[i + 1];

                if (point1.Y >= urY)
                {
                    points.Add(point1);
                }

                if (((point1.Y > urY) && (point2.Y < urY)) || ((point1.Y < urY) && (point2.Y > urY)))
                {
                    if (point1.X == point2.X)
                    {
                        points.Add(new PdfPoint(point1.X, urY));
                    }
                    else
                    {
                        var newPoint = PointAtY(urY, point1, point2);
                        points.Add(newPoint);
                    }
                }

                ++i;
            }

            return points;
        }

        /// <summary>
        /// Keeps X &gt;= llX in the final pass, with the same inside-then-crossing order for each
        /// edge; ClipPolygon turns its list into the returned array.
        /// </summary>
        private static List<PdfPoint> ClipToMinX(double llX, List<PdfPoint> polyline)
        {
            var points = new List<PdfPoint>();

            for (int i = 0; i < polyline.Count;)
            {
                var point1 = polyline[i];
                var point2 = (i == polyline.Count - 1) ? polyline[0] : polyline[i + 1];

                if (point1.X >= llX)
                {
                    points.Add(point1);
                }

                if (((point1.X < llX) && (point2.X > llX)) || ((point1.X > llX) && (point2.X < llX)))
                {
                    if (point1.Y == point2.Y)
                    {
                        points.Add(new PdfPoint(llX, point1.Y));
                    }
                    else
                    {
                        var newPoint = PointAtX(llX, point1, point2);
                        points.Add(newPoint);
                    }
                }

                ++i;
            }

            return points;
        }

        /// <summary>
        /// Returns the point on the line through p1 and p2 where X equals a; p1 and p2 must differ
        /// in X. Example: p1 (0, 0) and p2 (4, 2) give slope 0.5 and intercept 0, so a = 2 yields
        /// (2, 1).
        /// </summary>
        private static PdfPoint PointAtX(double a, PdfPoint p1, PdfPoint p2)
        {
            double m, c;

            LineThrough(p1, p2, out m, out c);

            var x = a;
            var y = m*x + c;

            return new PdfPoint() { X = x, Y = y };
        }

        /// <summary>
        /// Solves x = (b - c) / m for the given Y. With p1 (0, 0), p2 (4, 2) and b 1 this gives (2,
        /// 1). The line must be neither vertical nor horizontal; the clip passes call it only for
        /// edges that differ in X and cross b strictly.
        /// </summary>
        private static PdfPoint PointAtY(double b, PdfPoint p1, PdfPoint p2)
        {
            double m, c;

            LineThrough(p1, p2, out m, out c);

            var y = b;
            var x = (y - c)/m;

            return new PdfPoint() { X = x, Y = y };
        }

        /// <summary>
        /// Gives the slope m and Y intercept c of the line y = m*x + c through both points. The
        /// intercept equals p1.Y - m*p1.X over a common denominator, so substituting p1.X gives
        /// back p1.Y.
        /// </summary>
        private static void LineThrough(PdfPoint p1, PdfPoint p2, out double m, out double c)
        {
            m = (p2.Y - p1.Y)/(p2.X - p1.X);

            c = (p1.Y*p2.X - p2.Y*p1.X)/(p2.X - p1.X);
        }

        /// <summary>
        /// Splits an elliptical arc into cubic Bezier segments of at most 90 degrees and returns 8
        /// numbers per segment: start, two control points and end. Example: a 270-degree sweep
        /// gives count 3 with 90 degrees each, so 24 values. A zero sweep gives k 0.
        /// </summary>
        internal static double[] ArcToBezier(double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            int count;
            double sweep;

            // Segments are capped at 90 degrees and larger sweeps are split evenly. Example: 100
            // degrees gives count 2 with sweep 50. -200 gives count 3 with sweep about -66.67,
            // keeping the sign so the segments run in the arc's direction.
            const double ErrorLimit = 90;

            if (Math.Abs(sweepAngle) <= ErrorLimit)
            {
                sweep = sweepAngle;
                count = 1;
            }
            else
            {
                count = (int)Math.Ceiling(Math.Abs(sweepAngle / ErrorLimit));
                sweep = sweepAngle / count;
            }

            double[] points = new double[count * 8];

            double rx = width / 2;
            double ry = height / 2;

            // sr is half the segment sweep in radians (sweep times pi over 360). k is the
            // control-arm length as a fraction of the radius, 4/3 (1 - cos sr) / sin sr; for 90
            // degrees sr is pi/4 and k is about 0.5523.
            double sr = (sweep * Math.PI) / 360.0;
            double k = sr == 0 ? 0 : Math.Abs((4.0 / 3.0) * (1.0 - Math.Cos(sr)) / Math.Sin(sr));

            for (int i = 0; i < count; i++)
            {
                // The centre is the middle of the box with corner (x, y) and size width by height.
                // Angles start at the +X axis, and Y is subtracted, so growing angles move toward
                // smaller Y.
                double cx = x + width / 2;
                double cy = y + height / 2;
                double sa = (startAngle + (i * sweep)) * Math.PI / 180.0;
                double ea = (startAngle + (i + 1) * sweep) * Math.PI / 180.0;

                double cosSa = Math.Cos(sa);
                double cosEa = Math.Cos(ea);
                double sinSa = Math.Sin(sa);
                double sinEa = Math.Sin(ea);

                // Control points lie on the tangents at each end, k radii away. The tangent
                // direction depends on which way the sweep runs, so the signs of the k terms flip
                // between the branches. Each segment repeats its start point, which equals the
                // previous segment's end.
                if (sweep > 0)
                {
                    points[8 * i + 0] = cx + rx * cosSa;
                    points[8 * i + 1] = cy - ry * sinSa;
                    points[8 * i + 2] = cx + rx * (cosSa - k * sinSa);
                    points[8 * i + 3] = cy - ry * (sinSa + k * cosSa);
                    points[8 * i + 4] = cx + rx * (cosEa + k * sinEa);
                    points[8 * i + 5] = cy - ry * (sinEa - k * cosEa);
                    points[8 * i + 6] = cx + rx * cosEa;
                    points[8 * i + 7] = cy - ry * sinEa;
                }
                else
                {
                    points[8 * i + 0] = cx + rx * cosSa;
                    points[8 * i + 1] = cy - ry * sinSa;
                    points[8 * i + 2] = cx + rx * (cosSa + k * sinSa);
                    points[8 * i + 3] = cy - ry * (sinSa - k * cosSa);
                    points[8 * i + 4] = cx + rx * (cosEa - k * sinEa);
                    points[8 * i + 5] = cy - ry * (sinEa + k * cosEa);
                    points[8 * i + 6] = cx + rx * cosEa;
                    points[8 * i + 7] = cy - ry * sinEa;
                }
            }

            return points;
        }

        /// <summary>
        /// Writes cm operators that set up drawing space for a page turned by rotationAngle, using
        /// the box corners (x1, y1) and (x2, y2). PDF applies the last cm written first to drawing
        /// coordinates, so in each case a point is flipped or turned first and moved by the
        /// translation last. Values other than 0, 90, 180, 270 and -90 write nothing.
        /// </summary>
        internal static void PageRotationTransform(Stream stream, double x1, double y1, double x2, double y2,
            int rotationAngle)
        {
            // Rotation 0: (px, py) becomes (px, -py) and then (x1 + px, y2 - py). The drawing
            // origin sits at (x1, y2) and Y grows toward y1.
            if (rotationAngle == 0)
            {
                PdfTokenWriter.WriteString(stream, "1 0 0 1 ");
                PdfTokenWriter.WriteNumbers(stream, new double[] { x1, y2 });
                PdfTokenWriter.WriteString(stream, "cm\n");
                PdfTokenWriter.WriteString(stream, "1 0 0 -1 0 0 cm\n");
            }
            // Rotation 90: the flip and then the quarter turn [0 1 -1 0] map (px, py) to (py, px),
            // and the translation gives (x1 + py, y1 + px).
            if (rotationAngle == 90)
            {
                PdfTokenWriter.WriteString(stream, "1 0 0 1 ");
                PdfTokenWriter.WriteNumbers(stream, new double[] { x1, y1 });
                PdfTokenWriter.WriteString(stream, "cm\n");
                PdfTokenWriter.WriteString(stream, "0 1 -1 0 0 0 cm\n");
                PdfTokenWriter.WriteString(stream, "1 0 0 -1 0 0 cm\n");
            }
            // Rotation 180 mirrors X without flipping Y, so (px, py) ends at (x2 - px, y1 + py).
            if (rotationAngle == 180)
            {
                PdfTokenWriter.WriteString(stream, "1 0 0 1 ");
                PdfTokenWriter.WriteNumbers(stream, new double[] { x2, y1 });
                PdfTokenWriter.WriteString(stream, "cm\n");
                PdfTokenWriter.WriteString(stream, "-1 0 0 1 0 0 cm\n");
            }
            // Rotation 270, also accepted as -90: the flip and then [0 -1 1 0] map (px, py) to
            // (-py, -px), which is placed at (x2 - py, y2 - px).
            if (rotationAngle == 270 || rotationAngle == -90)
            {
                PdfTokenWriter.WriteString(stream, "1 0 0 1 ");
                PdfTokenWriter.WriteNumbers(stream, new double[] { x2, y2 });
                PdfTokenWriter.WriteString(stream, "cm\n");
                PdfTokenWriter.WriteString(stream, "0 -1 1 0 0 0 cm\n");
                PdfTokenWriter.WriteString(stream, "1 0 0 -1 0 0 cm\n");
            }
        }

        /// <summary>
        /// Each setter writes its operands before its operator, the postfix order content streams
        /// use. The value stays in the current graphics state for later painting until it is
        /// changed or restored.
        /// </summary>
        internal static void SetLineWidth(System.IO.Stream stream, double lineWidth)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { lineWidth });
            PdfTokenWriter.WriteString(stream, "w\n");
        }

        internal static void SetMiterLimit(System.IO.Stream stream, double miterLimit)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { miterLimit });
            PdfTokenWriter.WriteString(stream, "M\n");
        }

        /// <summary>
        /// Cap and join codes go through the double overload of WriteNumbers, so the int is widened
        /// before it is formatted.
        /// </summary>
        internal static void SetLineCap(System.IO.Stream stream, int capStyle)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { capStyle });
            PdfTokenWriter.WriteString(stream, "J\n");
        }

        internal static void SetLineJoin(System.IO.Stream stream, int joinStyle)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { joinStyle });
            PdfTokenWriter.WriteString(stream, "j\n");
        }

        /// <summary>
        /// Writes the dash array followed by the phase. A null pattern writes an empty array with
        /// phase 0, which PDF treats as a solid line.
        /// </summary>
        internal static void SetDashPattern(System.IO.Stream stream, double[] pattern, double phaze)
        {
            if (pattern != null)
            {
                PdfTokenWriter.WriteString(stream, "[");
                PdfTokenWriter.WriteNumbers(stream, pattern);
                PdfTokenWriter.WriteString(stream, "] ");
                PdfTokenWriter.WriteNumbers(stream, new double[] { phaze });
                PdfTokenWriter.WriteString(stream, "d\n");
            }
            else
            {
                PdfTokenWriter.WriteString(stream, "[] 0 d\n");   
            }
        }

        /// <summary>
        /// The six values are multiplied onto the current transformation matrix, not put in its
        /// place; wrap calls in SaveGraphicsState and RestoreGraphicsState to undo them.
        /// </summary>
        internal static void ConcatMatrix(System.IO.Stream strm, double m1, double m2, double m3, double m4,
            double dx, double dy)
        {
            PdfTokenWriter.WriteNumbers(strm, new double[] { m1, m2, m3, m4, dx, dy });
            PdfTokenWriter.WriteString(strm, "cm\n");
        }

        /// <summary>
        /// dictName is written unchanged, so the caller supplies the full name token; the same
        /// holds for the colour-space, shading and font names below.
        /// </summary>
        internal static void SetGraphicsState(System.IO.Stream stream, string dictName)
        {
            PdfTokenWriter.WriteString(stream, dictName);
            PdfTokenWriter.WriteString(stream, " gs\n");
        }

        /// <summary>
        /// q pushes the graphics state and Q pops it; every SaveGraphicsState needs a matching
        /// RestoreGraphicsState later in the same stream.
        /// </summary>
        internal static void SaveGraphicsState(System.IO.Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "q\n");
        }

        internal static void RestoreGraphicsState(System.IO.Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "Q\n");
        }

        /// <summary>
        /// W marks the current path as the new clip and n ends the path without painting. The clip
        /// takes effect only once the path ends, which is why both are written together;
        /// ClipEvenOdd does the same with the even-odd rule.
        /// </summary>
        internal static void ClipNonZero(System.IO.Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "W\nn\n");
        }

        internal static void ClipEvenOdd(System.IO.Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "W*\nn\n");
        }

        internal static void SetStrokeColorSpace(System.IO.Stream stream, string colorSpaceDictName)
        {
            PdfTokenWriter.WriteString(stream, colorSpaceDictName);
            PdfTokenWriter.WriteString(stream, " CS\n");
        }

        internal static void SetFillColorSpace(System.IO.Stream stream, string colorSpaceDictName)
        {
            PdfTokenWriter.WriteString(stream, colorSpaceDictName);
            PdfTokenWriter.WriteString(stream, " cs\n");
        }

        /// <summary>
        /// Writes the colour components, passed with intent and flag to the WriteNumbers overload,
        /// followed by the operator the colour space supplies.
        /// </summary>
        internal static void SetStrokeColor(System.IO.Stream stream, PdfColorSpace colorSpace, double[] colverVal,
            int intent, int flag)
        {
            PdfTokenWriter.WriteNumbers(stream, colverVal, intent, flag);
            PdfTokenWriter.WriteString(stream, colorSpace.StrokeOperator + "\n");
        }

        /// <summary>
        /// For SCN the components come first and the pattern name last. Either may be null and is
        /// then skipped; with both null only the operator is written.
        /// </summary>
        internal static void SetStrokeColorN(System.IO.Stream stream, PdfColorSpace colorSpace, string patternDictName,
            double[] colverVal, int intent, int flag)
        {
            if (colverVal != null)
            {
                PdfTokenWriter.WriteNumbers(stream, colverVal, intent, flag);
            }

            if (patternDictName != null)
            {
                PdfTokenWriter.WriteString(stream, patternDictName + " ");
            }

            PdfTokenWriter.WriteString(stream, "SCN\n");
        }

        internal static void SetFillColor(Stream stream, PdfColorSpace colorSpace, double[] color, int intent, int flag)
        {
            PdfTokenWriter.WriteNumbers(stream, color, intent, flag);
            PdfTokenWriter.WriteString(stream, colorSpace.FillOperator + "\n");
        }

        /// <summary>
        /// Fill counterpart of SetStrokeColorN, ending with scn; SetFillColor above likewise
        /// mirrors SetStrokeColor with FillOperator.
        /// </summary>
        internal static void SetFillColorN(Stream stream, PdfColorSpace colorSpace, string patternDictName,
            double[] colverVal, int intent, int flag)
        {
            if (colverVal != null)
            {
                PdfTokenWriter.WriteNumbers(stream, colverVal, intent, flag);
            }

            if (patternDictName != null)
            {
                PdfTokenWriter.WriteString(stream, patternDictName + " ");
            }

            PdfTokenWriter.WriteString(stream, "scn\n");
        }

        /// <summary>
        /// Painting operators end the current path: S strokes it, f and f* fill with the nonzero
        /// and even-odd rules, B and B* do both, and n discards it.
        /// </summary>
        internal static void Stroke(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "S\n");
        }

        internal static void Fill(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "f\n");
        }

        internal static void FillEvenOdd(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "f*\n");
        }

        internal static void FillStroke(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "B\n");
        }

        internal static void FillStrokeEvenOdd(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "B*\n");   
        }

        internal static void EndPath(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "n\n");
        }

        /// <summary>
        /// sh paints the named shading over the current clip region and needs no path.
        /// </summary>
        internal static void PaintShading(Stream stream, string shadingDictName)
        {
            PdfTokenWriter.WriteString(stream, shadingDictName);
            PdfTokenWriter.WriteString(stream, " sh\n");   
        }

        /// <summary>
        /// h joins the current point to the start of the subpath with a straight segment and paints
        /// nothing.
        /// </summary>
        internal static void ClosePath(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "h\n");
        }

        /// <summary>
        /// m starts a new subpath; LineTo and the curve methods need a current point, which this
        /// sets.
        /// </summary>
        internal static void MoveTo(Stream stream, double x, double y)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { x, y });
            PdfTokenWriter.WriteString(stream, "m\n");
        }

        internal static void LineTo(Stream stream, double x, double y)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { x, y });
            PdfTokenWriter.WriteString(stream, "l\n");
        }

        internal static void CurveTo(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { x1, y1, x2, y2, x3, y3 });
            PdfTokenWriter.WriteString(stream, "c\n");
        }

        /// <summary>
        /// v uses the current point as its first control point, so the four values are the second
        /// control point and the end point, written in argument order.
        /// </summary>
        internal static void CurveToV(Stream stream, double x1, double y2, double x2, double y1)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { x1, y2, x2, y1 });
            PdfTokenWriter.WriteString(stream, "v\n");   
        }

        /// <summary>
        /// y uses the end point as its second control point, so the values are the first control
        /// point and the end point. RoundRectangleYCurves passes the corner itself as that control
        /// point.
        /// </summary>
        internal static void CurveToY(Stream stream, double x1, double y1, double x3, double y3)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { x1, y1, x3, y3 });
            PdfTokenWriter.WriteString(stream, "y\n");
        }

        /// <summary>
        /// Only builds the path; nothing appears until a painting operator such as Stroke follows.
        /// </summary>
        internal static void Line(Stream stream, double x, double y, double x1, double y1)
        {
            MoveTo(stream, x, y);
            LineTo(stream, x1, y1);   
        }

        /// <summary>
        /// Builds a closed four-corner path turned by angle about (x, y), which stays fixed as the
        /// first corner. Example: x 0, y 0, width 10, height 5 and angle 0 give corners (0, 0),
        /// (10, 0), (10, 5) and (0, 5).
        /// </summary>
        internal static void Rectangle(Stream stream, double x, double y, double width, double height, double angle)
        {
            double x1, y1;

            RotatePoint(x, y, x + width, y, angle, out x1, out y1);

            double x0, y0;

            RotatePoint(x, y, x + width, y + height, angle, out x0, out y0);

            double x2, y2;

            RotatePoint(x, y, x, y + height, angle, out x2, out y2);

            MoveTo(stream, x, y);
            LineTo(stream, x1, y1);   
            LineTo(stream, x0, y0);   
            LineTo(stream, x2, y2);   
            ClosePath(stream);
        }

        /// <summary>
        /// Rounded rectangle whose corners are cut radiusX / 2 along the X sides and radiusY / 2
        /// along the Y sides. Each cut is bridged by a y curve whose control point is the original
        /// corner. The path starts just past (x, y) on the side at y, passes (x + width, y), (x +
        /// width, y + height) and (x, y + height), and ends where it began with no ClosePath
        /// written.
        /// </summary>
        internal static void RoundRectangleYCurves(Stream stream, double x, double y, double width, double height,
            double radiusX, double radiusY, double angle)
        {
            double x0 = x;
            double y0 = y;
            double x1 = x + width;
            double y1 = y;
            double x2 = x + width;
            double y2 = y + height;
            double x3 = x;
            double y3 = y + height;

            double x0_1 = x0 + radiusX / 2;
            double y0_1 = y0;

            double x1_0 = x1 - radiusX / 2;
            double y1_0 = y1;

            double x1_2 = x1;
            double y1_2 = y1 + radiusY / 2;

            double x2_1 = x2;
            double y2_1 = y2 - radiusY / 2;

            double x2_3 = x2 - radiusX / 2;
            double y2_3 = y2;

            double x3_2 = x3 + radiusX / 2;
            double y3_2 = y3;

            double x3_0 = x3;
            double y3_0 = y3 - radiusY / 2;

            double x0_3 = x0;
            double y0_3 = y0 + radiusY / 2;

            // Every point turns about (x, y). x0, y0 are that pivot, so they need no rotation;
            // each call overwrites its own inputs through the out arguments.
            RotatePoint(x, y, x1, y1, angle, out x1, out y1);
            RotatePoint(x, y, x2, y2, angle, out x2, out y2);
            RotatePoint(x, y, x3, y3, angle, out x3, out y3);

            RotatePoint(x, y, x0_1, y0_1, angle, out x0_1, out y0_1);
            RotatePoint(x, y, x1_0, y1_0, angle, out x1_0, out y1_0);
            RotatePoint(x, y, x1_2, y1_2, angle, out x1_2, out y1_2);
            RotatePoint(x, y, x2_1, y2_1, angle, out x2_1, out y2_1);
            RotatePoint(x, y, x2_3, y2_3, angle, out x2_3, out y2_3);
            RotatePoint(x, y, x3_2, y3_2, angle, out x3_2, out y3_2);
            RotatePoint(x, y, x3_0, y3_0, angle, out x3_0, out y3_0);
            RotatePoint(x, y, x0_3, y0_3, angle, out x0_3, out y0_3);

            MoveTo(stream, x0_1, y0_1);
            LineTo(stream, x1_0, y1_0);

            CurveToY(stream, x1, y1, x1_2, y1_2);
            LineTo(stream, x2_1, y2_1);

            CurveToY(stream, x2, y2, x2_3, y2_3);
            LineTo(stream, x3_2, y3_2);

            CurveToY(stream, x3, y3, x3_0, y3_0);
            LineTo(stream, x0_3, y0_3);

            CurveToY(stream, x0, y0, x0_1, y0_1);
        }

        /// <summary>
        /// Rounded rectangle built from four straight sides and four cubic corners. Each corner
        /// reaches dx = rx / 2 along X and dy = ry / 2 along Y, and its control points sit c times
        /// those reaches from the tangent points. c = 0.55 is close to the 0.5523 that ArcToBezier
        /// computes for a quarter turn, so the corners approximate elliptical quarters.
        /// </summary>
        internal static void RoundRectangle(Stream stream, double x, double y, double width, double height, double rx, double ry, double angle)
        {
            const double c = 0.55;

            double dx = rx/2;
            double dy = ry/2;

            // Example: x 0, y 0, width 100, height 50, rx 20 and ry 10 give dx 10 and dy 5. The
            // first side runs (10, 0) to (90, 0), and the first corner curves through controls
            // (95.5, 0) and (100, 2.25) to (100, 5).
            double x0 = x + dx;
            double y0 = y;

            double x1 = x + width - dx;
            double y1 = y;

            double x2 = x1 + c*dx;
            double y2 = y;

            double x3 = x + width;
            double y3 = y + dy - c*dy;

            double x4 = x + width;
            double y4 = y + dy;

            double x5 = x + width;
            double y5 = y + height - dy;

            double x6 = x + width;
            double y6 = y5 + c*dy;

            double x7 = x + width - dx + c*dx;
            double y7 = y + height;

            double x8 = x + width - dx;
            double y8 = y + height;

            double x9 = x + dx;
            double y9 = y + height;

            double x10 = x9 - c*dx;
            double y10 = y + height;

            double x11 = x;
            double y11 = y + height - dy + c*dy;

            double x12 = x;
            double y12 = y + height - dy;

            double x13 = x;
            double y13 = y + dy;

            double x14 = x;
            double y14 = y13 - c*dy;

            double x15 = x + dx - c*dx;
            double y15 = y;

            double x16 = x + dx;
            double y16 = y;

            // Point 16 equals point 0 before and after turning, so the last curve closes the
            // outline without a ClosePath.
            RotatePoint(x, y, x0, y0, angle, out x0, out y0);
            RotatePoint(x, y, x1, y1, angle, out x1, out y1);
            RotatePoint(x, y, x2, y2, angle, out x2, out y2);
            RotatePoint(x, y, x3, y3, angle, out x3, out y3);
            RotatePoint(x, y, x4, y4, angle, out x4, out y4);
            RotatePoint(x, y, x5, y5, angle, out x5, out y5);
            RotatePoint(x, y, x6, y6, angle, out x6, out y6);
            RotatePoint(x, y, x7, y7, angle, out x7, out y7);
            RotatePoint(x, y, x8, y8, angle, out x8, out y8);
            RotatePoint(x, y, x9, y9, angle, out x9, out y9);
            RotatePoint(x, y, x10, y10, angle, out x10, out y10);
            RotatePoint(x, y, x11, y11, angle, out x11, out y11);
            RotatePoint(x, y, x12, y12, angle, out x12, out y12);
            RotatePoint(x, y, x13, y13, angle, out x13, out y13);
            RotatePoint(x, y, x14, y14, angle, out x14, out y14);
            RotatePoint(x, y, x15, y15, angle, out x15, out y15);
            RotatePoint(x, y, x16, y16, angle, out x16, out y16);

            MoveTo(stream, x0, y0);
            LineTo(stream, x1, y1);
            CurveTo(stream, x2, y2, x3, y3, x4, y4);
            LineTo(stream, x5, y5);
            CurveTo(stream, x6, y6, x7, y7, x8, y8);
            LineTo(stream, x9, y9);
            CurveTo(stream, x10, y10, x11, y11, x12, y12);
            LineTo(stream, x13, y13);
            CurveTo(stream, x14, y14, x15, y15, x16, y16);
        }

        /// <summary>
        /// points holds interleaved X, Y pairs: the first pair starts the subpath and each later
        /// pair adds an edge before h closes it. The array needs an even length of at least 2; an
        /// empty array fails on points[0] and an odd length fails on points[i + 1].
        /// </summary>
        internal static void Polygon(Stream stream, double[] points)
        {
            MoveTo(stream, points[0], points[1]);

            for (int i = 2; i < points.Length; i += 2)
            {
                LineTo(stream, points[i], points[i + 1]);
            }

            ClosePath(stream);
        }

        /// <summary>
        /// Each inner array becomes its own closed subpath of a single path, so a later fill treats
        /// them together under the chosen fill rule.
        /// </summary>
        internal static void Polygons(Stream stream, double[][] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Polygon(stream, points[i]);
            }
        }

        /// <summary>
        /// Draws the ellipse inside the box at (x, y) of size width by height as four cubic
        /// quarters with the same 0.55 factor. The path starts at the middle of the x + width side,
        /// passes the middles of the y + height, x and y sides, and returns to its start. It turns
        /// about the box corner (x, y), not about the centre.
        /// </summary>
        internal static void Ellipse(Stream stream, double x, double y, double width, double height, double angle)
        {
            const double c = 0.55;

            double rx = width / 2;
            double ry = height / 2;

            // x15, y15 is the start point and x11, y11 is the same point as the final end.
            // Controls such as (x + width, y + ry + c*ry) lie on the tangent at each side's
            // middle.
            double x15 = x + width;
            double y15 = y + ry;

            double x0 = x + width;
            double y0 = y + ry + c * ry;

            double x1 = x + rx + c * rx;
            double y1 = y + height;

            double x2 = x + rx;
            double y2 = y + height;

            double x3 = x + rx - c * rx;
            double y3 = y + height;

            double x4 = x;
            double y4 = y + ry + c * ry;

            double x5 = x;
            double y5 = y + ry;

            double x6 = x;
            double y6 = y + ry - c * ry;

            double x7 = x + rx - c * rx;
            double y7 = y;

            double x8 = x + rx;
            double y8 = y;

            double x9 = x + rx + c * rx;
            double y9 = y;

            double x10 = x + width;
            double y10 = y + ry - c * ry;

            double x11 = x + width;
            double y11 = y + ry;

            RotatePoint(x, y, x15, y15, angle, out x15, out y15);
            RotatePoint(x, y, x0, y0, angle, out x0, out y0);
            RotatePoint(x, y, x1, y1, angle, out x1, out y1);
            RotatePoint(x, y, x2, y2, angle, out x2, out y2);
            RotatePoint(x, y, x3, y3, angle, out x3, out y3);
            RotatePoint(x, y, x4, y4, angle, out x4, out y4);
            RotatePoint(x, y, x5, y5, angle, out x5, out y5);
            RotatePoint(x, y, x6, y6, angle, out x6, out y6);
            RotatePoint(x, y, x7, y7, angle, out x7, out y7);
            RotatePoint(x, y, x8, y8, angle, out x8, out y8);
            RotatePoint(x, y, x9, y9, angle, out x9, out y9);
            RotatePoint(x, y, x10, y10, angle, out x10, out y10);
            RotatePoint(x, y, x11, y11, angle, out x11, out y11);

            MoveTo(stream, x15, y15);
            CurveTo(stream, x0, y0, x1, y1, x2, y2);
            CurveTo(stream, x3, y3, x4, y4, x5, y5);
            CurveTo(stream, x6, y6, x7, y7, x8, y8);
            CurveTo(stream, x9, y9, x10, y10, x11, y11);
        }

        /// <summary>
        /// Arc drawn as Bezier segments as in ArcToBezier, then rotated about (x, y). Mode 0 is
        /// an open arc, mode 1 a pie that starts at the centre, and mode 2 a chord. Modes 1 and 2
        /// close the path. Other modes write curves with no move-to.
        /// </summary>
        internal static void Arc(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double angle, int mode)
        {
            int count;
            double sweep;
           
            const double ErrorLimit = 90;

            if (Math.Abs(sweepAngle) <= ErrorLimit)
            {
                sweep = sweepAngle;
                count = 1;
            }
            else
            {
                count = (int)Math.Ceiling(Math.Abs(sweepAngle / ErrorLimit));
                sweep = sweepAngle / count;
            }

            // The segment split and the k factor are computed exactly as in ArcToBezier, so both
            // give the same points before rotation.
            double rx = width / 2;
            double ry = height / 2;

            double sr = (sweep * Math.PI) / 360.0;
            double k = sr == 0 ? 0 : Math.Abs((4.0 / 3.0) * (1.0 - Math.Cos(sr)) / Math.Sin(sr));

            bool first = true;

            for (int i = 0; i < count; i++)
            {
                double cx = x + width / 2;
                double cy = y + height / 2;
                double sa = (startAngle + (i * sweep)) * Math.PI / 180.0;
                double ea = (startAngle + (i + 1) * sweep) * Math.PI / 180.0;

                double cosSa = Math.Cos(sa);
                double cosEa = Math.Cos(ea);
                double sinSa = Math.Sin(sa);
                double sinEa = Math.Sin(ea);

                double[] points = null;

                if (sweep > 0)
                {
                    points = new double[] 
                    {
                        cx + rx * cosSa,
                        cy - ry * sinSa,
                        cx + rx * (cosSa - k * sinSa),
                        cy - ry * (sinSa + k * cosSa),
                        cx + rx * (cosEa + k * sinEa),
                        cy - ry * (sinEa - k * cosEa),
                        cx + rx * cosEa,
                        cy - ry * sinEa 
                    };
                }
                else
                {
                    points = new double[]
                    {
                        cx + rx * cosSa,
                        cy - ry * sinSa,
                        cx + rx * (cosSa + k * sinSa),
                        cy - ry * (sinSa - k * cosSa),
                        cx + rx * (cosEa - k * sinEa),
                        cy - ry * (sinEa + k * cosEa),
                        cx + rx * cosEa,
                        cy - ry * sinEa 
                    };
                }

                // The centre turns as well, so a mode 1 wedge starts from the turned centre.
                RotatePoint(x, y, cx, cy, angle, out cx, out cy);
                RotatePoint(x, y, points[0], points[1], angle, out points[0], out points[1]);
                RotatePoint(x, y, points[2], points[3], angle, out points[2], out points[3]);
                RotatePoint(x, y, points[4], points[5], angle, out points[4], out points[5]);
                RotatePoint(x, y, points[6], points[7], angle, out points[6], out points[7]);

                // Only the first segment opens the path. Later segments start where the previous
                // one ended, so each adds just a c operator.
                if (first)
                {
                    switch (mode)
                    {
                        case 0:
                            {
                                MoveTo(stream, points[0], points[1]);
                                break;
                            }
                        case 1:
                            {
                                MoveTo(stream, cx, cy);
                                LineTo(stream, points[0], points[1]);   
                                break;
                            }
                        case 2:
                            {
                                MoveTo(stream, points[0], points[1]);
                                break;
                            }
                    }
                    first = false;
                }

                CurveTo(stream, points[2], points[3], points[4], points[5], points[6], points[7]);
            }

            // Mode 1 closes from the arc's end back to the centre, making a wedge; mode 2 closes
            // straight to the arc's start, making a chord. Mode 0 is left open.
            if (mode == 1 || mode == 2)
            {
                ClosePath(stream);
            }
        }

        /// <summary>
        /// One cubic segment from (x, y) through the controls (x1, y1) and (x2, y2) to (x3, y3).
        /// </summary>
        internal static void Bezier(Stream stream, double x, double y, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            MoveTo(stream, x, y);
            CurveTo(stream, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// The array holds a start pair followed by six values per segment, so its length must be 2
        /// + 6n; other lengths read past the end inside the loop. h then closes any gap back to the
        /// start.
        /// </summary>
        internal static void ClosedBezier(Stream stream, double[] points)
        {
            MoveTo(stream, points[0], points[1]);

            for (int i = 2; i < points.Length; i += 6)
            {
                CurveTo(stream, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
            }

            ClosePath(stream);
        }

        /// <summary>
        /// Places an image XObject, which Do draws into the unit square, in the box at (x, y) of
        /// size width by height, turned by angle. The first cm rotates by the negated angle,
        /// matching RotatePoint's turn for the original angle, and moves the origin to (dx, dy).
        /// The second cm scales by xFact and yFact, with the flags mirroring the axes, and q and Q
        /// keep both matrices from affecting later content.
        /// </summary>
        internal static void DrawImage(Stream stream, string imageDictName, double x, double y, double width, double height, double angle, double xFact, double yFact, int verFlag, int horFlag)
        {
            angle = -angle;

            double th = Math.Sin((Math.PI * angle) / 180);
            double ch = Math.Cos((Math.PI * angle) / 180);

            // The default origin is the (x, y + height) corner turned about (x, y), because with
            // verFlag 1 the image runs toward smaller Y. Example: angle 0 gives (x, y + height),
            // and with yFact equal to height the image covers y to y + height.
            double dx = x - height * th;
            double dy = y + height * ch;

            // Each mirrored case moves the origin to the corner the image grows away from. Both
            // flags -1 use (x + width, y), growing toward smaller X and larger Y; verFlag -1 alone
            // uses (x, y); horFlag -1 alone uses (x + width, y + height). Only -1 is tested, so
            // other flag values keep the default origin but still scale the axes.
            if ((horFlag == -1) && (verFlag == -1))
            {
                RotatePoint(x, y, x + width, y, -angle, out dx, out dy);
            }
            else if (verFlag == -1)
            {
                dx = x;
                dy = y;
            }
            else if (horFlag == -1)
            {
                RotatePoint(x, y, x + width, y + height,  -angle, out dx, out dy);
            }

            
            PdfTokenWriter.WriteString(stream, "q\n");
            PdfTokenWriter.WriteNumbers(stream, new double[]{ch, th, -th , ch, dx , dy});
            PdfTokenWriter.WriteString(stream, "cm\n");
            // The Y scale is -(verFlag) times yFact: verFlag 1 turns the unit square to run
            // downward from the origin, and -1 leaves it running upward.
            PdfTokenWriter.WriteNumbers(stream, new double[]{ horFlag * xFact, 0, 0, -(verFlag) * yFact , 0 , 0 });
            PdfTokenWriter.WriteString(stream, "cm\n");
            PdfTokenWriter.WriteString(stream, imageDictName + " Do\nQ\n");
        }

        /// <summary>
        /// Writes a complete BT to ET block, setting the font after BeginText and before TJ so the
        /// shown text has a font.
        /// </summary>
        internal static void DrawText(Stream stream, byte[] hexTextArray, string fontDictName, double fontSize, int mode, double x, double y, double angle)
        {
            BeginText(stream, mode, x, y, angle);
            SetFont(stream, fontDictName, fontSize);
            ShowTextArray(stream, hexTextArray);
            EndText(stream);

        }

        /// <summary>
        /// Sets the text matrix [ch th th -ch X Y] from the negated angle, so angle 0 gives [1 0 0
        /// -1 X Y]. Its determinant is -ch*ch - th*th = -1, so it mirrors Y as well as rotating.
        /// With a Y-flipped matrix such as the one PageRotationTransform writes, the two flips
        /// cancel and glyphs are not mirrored. mode is appended as text for Tr.
        /// </summary>
        internal static void BeginText(Stream stream, int mode, double locationX, double locationY, double angle)
        {
            angle = -angle;

            double th = Math.Sin((Math.PI * angle) / 180);
            double ch = Math.Cos((Math.PI * angle) / 180);
            
            PdfTokenWriter.WriteString(stream, "BT\n");
            PdfTokenWriter.WriteNumbers(stream, new double[] { ch, th, th, -ch, locationX, locationY });
            PdfTokenWriter.WriteString(stream, "Tm\n");
            PdfTokenWriter.WriteString(stream, mode + " Tr\n");
        }

        /// <summary>
        /// Writes the rendering mode through WriteInteger, whereas BeginText appends its mode to
        /// the string directly.
        /// </summary>
        internal static void SetTextRenderingMode(Stream stream, int fontRender)
        {
            PdfTokenWriter.WriteInteger(stream, new long[] { fontRender });
            PdfTokenWriter.WriteString(stream, "Tr\n");
        }

        /// <summary>
        /// The bytes are copied unchanged between [ and ] TJ, so the caller must supply array
        /// contents already in content-stream form; nothing is escaped here. An empty array writes
        /// [] TJ.
        /// </summary>
        internal static void ShowTextArray(Stream stream, byte[] hexTextArray)
        {
            stream.WriteByte((byte)'[');
            stream.Write(hexTextArray, 0, hexTextArray.Length);
            PdfTokenWriter.WriteString(stream, "] TJ\n");
        }

        /// <summary>
        /// Tw, like Tc and Tz below, belongs to the text state and stays in force for later text
        /// until it is changed or the graphics state is restored.
        /// </summary>
        internal static void SetWordSpacing(Stream stream, double wordSpacing)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { wordSpacing });
            PdfTokenWriter.WriteString(stream, "Tw\n");
        }

        /// <summary>
        /// Td moves to the start of the next line, offset by (x, y) from the current line start in
        /// text space, and is valid only between BT and ET.
        /// </summary>
        internal static void MoveTextPosition(Stream stream, double x, double y)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { x, y });
            PdfTokenWriter.WriteString(stream, "Td\n");
        }

        internal static void SetFont(Stream stream, string fontDictName, double fontSize)
        {
            PdfTokenWriter.WriteString(stream, fontDictName + " ");
            PdfTokenWriter.WriteNumbers(stream, new double[] { fontSize });
            PdfTokenWriter.WriteString(stream, "Tf\n");   
        }

        internal static void EndText(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "ET\n");
        }

        internal static void SetCharacterSpacing(Stream stream, double charSpacing)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { charSpacing });
            PdfTokenWriter.WriteString(stream, "Tc\n");
        }

        /// <summary>
        /// Tz takes a percentage, so 100 leaves glyph widths unchanged.
        /// </summary>
        internal static void SetHorizontalScaling(Stream stream, double horizontalScaling)
        {
            PdfTokenWriter.WriteNumbers(stream, new double[] { horizontalScaling });
            PdfTokenWriter.WriteString(stream, "Tz\n");
        }

        /// <summary>
        /// EscapeName is told whether the name already starts with a slash, and its result is
        /// written as the BMC tag. Each BMC or BDC needs a later EndMarkedContent.
        /// </summary>
        internal static void BeginMarkedContent(Stream stream, string name)
        {
            var result = PdfSyntax.EscapeName(name, name.StartsWith("/"));

            PdfTokenWriter.WriteString(stream, result + " BMC\n");
        }

        /// <summary>
        /// Writes the tag, then the dictionary inline as the BDC operand. Saving through a
        /// SaveContext over the same stream puts its text between the tag and the operator.
        /// </summary>
        internal static void BeginMarkedContent(Stream stream, string name, PdfCosDictionary dictionary)
        {
            var result = PdfSyntax.EscapeName(name, name.StartsWith("/"));

            PdfTokenWriter.WriteString(stream, result + " ");

            SaveContext serializer = new SaveContext(0, stream, new PassThroughSecurityHandler(), false);

            dictionary.Save(serializer, 0L);

            PdfTokenWriter.WriteString(stream, " BDC\n");
        }

        /// <summary>
        /// optionalContentConfigKey is inserted unchanged after /OC, so it must already be a name
        /// token; close the section with EndMarkedContent.
        /// </summary>
        internal static void BeginOptionalContent(System.IO.Stream stream, string optionalContentConfigKey)
        {
            PdfTokenWriter.WriteString(stream, "/OC " + optionalContentConfigKey + " BDC\n");
        }

        internal static void EndMarkedContent(Stream stream)
        {
            PdfTokenWriter.WriteString(stream, "EMC\n");
        }
    }
}
