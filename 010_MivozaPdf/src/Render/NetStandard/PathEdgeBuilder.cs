/*
 * Converts a path into subsample edges and per-row crossings through a fixed call order: Begin,
 * one or more Add methods, End, then BeginRow and EndRow for each subsample row in increasing
 * order, with the same next index passed along. Fills are flattened straight into device pixels
 * and keep their edges as given. Strokes are flattened in user space, optionally cut into dashes,
 * and expanded into segment quads, join pieces and caps; each piece is oriented and then mapped
 * through the matrix. AddEdge records each edge's top point, slope and covered rows, and grows the
 * pixel extents that End turns into Bounds and subsampleBox. During the row walk, active holds the
 * edges spanning the row, and crossings holds what BeginRow produced for it.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Turns a path into the edge list the scan converter walks. Coordinates are device pixels
    /// split into 17 columns and 15 rows of subsamples, so a fully covered pixel sums to 255.
    /// Fills keep the path's own edges; strokes are built as one polygon per segment, join and
    /// cap, and their crossings are merged per row so the pieces never cancel each other.
    /// </summary>
    internal class PathEdgeBuilder
    {
        /// <summary>
        /// Subsample counts per pixel. AddEdge, End and BeginRow all multiply pixel coordinates by
        /// these, so changing one changes the total coverage of a full pixel.
        /// </summary>
        private const int SubX = 17;
        private const int SubY = 15;

        /// <summary>
        /// Subsample box of the edges; X1 and X2 size the scan converter's row buffer.
        /// </summary>
        internal BoundingBox subsampleBox;
        /// <summary>
        /// Every edge, sorted by its first subsample row.
        /// </summary>
        internal List<Edge> edges = new List<Edge>();
        /// <summary>
        /// Crossings of the current row, sorted by x.
        /// </summary>
        internal List<Edge> crossings = new List<Edge>();

        /// <summary>
        /// Edges that span the current row. BeginRow fills it from edges through the next index,
        /// and EndRow prunes it.
        /// </summary>
        private List<Edge> active = new List<Edge>();
        /// <summary>
        /// Row last passed to BeginRow; EndRow uses it to decide which edges have ended.
        /// </summary>
        private int currentRow;
        /// <summary>
        /// Pixel clip box, replaced by each Begin. AddEdge limits edge rows to it, and BeginRow
        /// limits crossing x to one pixel beyond it on each side.
        /// </summary>
        private BoundingBox clip = new BoundingBox(-65536, -65536, 65536, 65536);
        private BoundingBox bounds = new BoundingBox(0, 0, 0, 0);
        /// <summary>
        /// Set by any stroke added since Begin. It switches BeginRow to winding merging and rules
        /// out IsRectangle.
        /// </summary>
        private bool isStroke;
        private bool isRectangle;
        /// <summary>
        /// Unclipped pixel extents of every edge added. Begin starts them inverted so that the
        /// first edge sets them.
        /// </summary>
        private double minX, minY, maxX, maxY;

        /// <summary>
        /// One edge, or one crossing of the current row: x in subsamples, the first row and the
        /// direction (+1 downwards, -1 upwards).
        /// </summary>
        internal class Edge
        {
            /// <summary>
            /// Crossing position in subsample columns for the current row, set by BeginRow.
            /// </summary>
            internal int x;
            internal int startRow;
            internal int direction;
            /// <summary>
            /// Exclusive end row: the edge covers startRow up to endRow minus one.
            /// </summary>
            internal int endRow;
            /// <summary>
            /// Top point of the edge in subsamples, together with slope (change in x per subsample
            /// row), so x at any row is computed directly without stepping.
            /// </summary>
            internal double x0;
            internal double y0;
            internal double slope;
        }

        /// <summary>
        /// Pixel box of the path inside the clip box.
        /// </summary>
        internal BoundingBox Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// True when the path is one axis-aligned rectangle, which may be filled solid.
        /// </summary>
        internal bool IsRectangle
        {
            get { return isRectangle; }
        }

        /// <summary>
        /// Starts a new path clipped to the given pixel box.
        /// </summary>
        internal void Begin(BoundingBox clipBox)
        {
            clip = new BoundingBox(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);
            // Begin does not reset Bounds, IsRectangle or subsampleBox; End recomputes them.
            edges.Clear();
            crossings.Clear();
            active.Clear();
            isStroke = false;
            minX = minY = double.MaxValue;
            maxX = maxY = double.MinValue;
        }

        /// <summary>
        /// Adds the filled outline of the path; every subpath is closed.
        /// </summary>
        internal void AddFill(GraphicPathItem start, PdfMatrix matrix, double flatness)
        {
            // Fill outlines are flattened straight into device pixels. Each polyline is closed by
            // AddPolygon's wrap-around edge without changing its orientation, so the fill keeps
            // its own winding.
            foreach (List<double[]> polyline in Flatten(start, matrix, flatness, null))
            {
                AddPolygon(polyline, false);
            }
        }

        /// <summary>
        /// Adds the outline of the stroked path.
        /// </summary>
        internal void AddStroke(GraphicPathItem start, StrokeContext context, PdfMatrix matrix, double flatness, double lineWidth)
        {
            // The stroke width comes from lineWidth; the stroking methods never read the context's
            // own LineWidth.
            Stroke(start, context, matrix, flatness, lineWidth, false);
        }

        /// <summary>
        /// Adds the outline of the stroked path with the context's dash pattern.
        /// </summary>
        internal void AddDashedStroke(GraphicPathItem start, StrokeContext context, PdfMatrix matrix, double flatness, double lineWidth)
        {
            Stroke(start, context, matrix, flatness, lineWidth, true);
        }

        /// <summary>
        /// Stroke outline with the line settings of a graphics state, dashed.
        /// </summary>
        internal void AddDashedStroke(GraphicPathItem start, PdfGraphicsState state, PdfMatrix matrix, double flatness, double lineWidth)
        {
            Stroke(start, ToContext(state), matrix, flatness, lineWidth, true);
        }

        /// <summary>
        /// Stroke outline with the line settings of a graphics state, solid.
        /// </summary>
        internal void AddStroke(GraphicPathItem start, PdfGraphicsState state, PdfMatrix matrix, double flatness, double lineWidth)
        {
            Stroke(start, ToContext(state), matrix, flatness, lineWidth, false);
        }

        /// <summary>
        /// Ends the path: sorts the edges and computes the boxes.
        /// </summary>
        internal void End()
        {
            // Sorting by first row lets BeginRow activate edges with a single forward index.
            edges.Sort((a, b) => a.startRow.CompareTo(b.startRow));
            // Horizontal edges are never stored, since they cover no row middle, so an
            // axis-aligned rectangle fill leaves just its two vertical sides, each with zero
            // slope.
            isRectangle = !isStroke && edges.Count == 2 && edges[0].slope == 0 && edges[1].slope == 0;
            if (edges.Count == 0)
            {
                bounds = new BoundingBox(0, 0, 0, 0);
                subsampleBox = new BoundingBox(0, 0, 0, 0);
                return;
            }

            // Columns may reach one pixel past the clip, matching the clamp in BeginRow, while
            // rows stay inside it. Example: minX 10.2 and maxX 20.7 in a clip from 0 to 100 give
            // x1 10 and x2 21, so subsampleBox runs from column 170 to 374.
            int x1 = Math.Max((int)Math.Floor(minX), clip.X1 - 1);
            int x2 = Math.Min((int)Math.Ceiling(maxX), clip.X2 + 1);
            int y1 = Math.Max((int)Math.Floor(minY), clip.Y1);
            int y2 = Math.Min((int)Math.Ceiling(maxY), clip.Y2);
            // The Max calls keep the box from inverting when the path lies wholly outside the
            // clip.
            bounds = BoundingBox.Intersect(new BoundingBox(x1, y1, Math.Max(x1, x2), Math.Max(y1, y2)), clip);
            subsampleBox = new BoundingBox(x1 * SubX, y1 * SubY, (x2 + 1) * SubX, y2 * SubY);
        }

        /// <summary>
        /// Activates the edges that start at or before the row and computes the row's crossings.
        /// </summary>
        internal void BeginRow(int row, ref int next)
        {
            // next persists between rows. Because edges are sorted by startRow, each edge is
            // activated once when rows arrive in increasing order.
            while (next < edges.Count && edges[next].startRow <= row)
            {
                active.Add(edges[next]);
                next++;
            }

            // x is kept inside the clip's columns, where a clamped crossing still bounds its span.
            double low = (clip.X1 - 1) * SubX, high = (clip.X2 + 1) * SubX;
            currentRow = row;
            for (int i = 0; i < active.Count; i++)
            {
                Edge edge = active[i];
                // x is evaluated at the row's middle. Example: x0 34, y0 30.2 and slope 2 at row
                // 31 give 34 + 1.3 * 2 = 36.6, stored as 37.
                double x = edge.x0 + (row + 0.5 - edge.y0) * edge.slope;
                edge.x = (int)Math.Floor(Math.Max(low, Math.Min(high, x)) + 0.5);
            }

            // Sorting by x puts the crossings in left-to-right order, which the winding pass below
            // depends on.
            active.Sort((a, b) => a.x.CompareTo(b.x));
            crossings.Clear();
            if (!isStroke)
            {
                // For fills the crossings are the active edges themselves, each with its own
                // direction.
                crossings.AddRange(active);
                return;
            }

            // A stroke's pieces overlap, so the row is reduced to the spans of nonzero winding,
            // one crossing at each end.
            int winding = 0;
            // Example: pieces crossing at x 10, 20, 30 and 40 with directions +1, +1, -1, -1 give
            // windings 1, 2, 1, 0, so only 10 and 40 are kept.
            for (int i = 0; i < active.Count; i++)
            {
                int before = winding;
                winding += active[i].direction;
                if ((before == 0) != (winding == 0))
                {
                    // A new crossing gets +1 on entering a covered span and -1 on leaving it,
                    // whatever the sign of the winding.
                    crossings.Add(new Edge { x = active[i].x, direction = before == 0 ? 1 : -1 });
                }
            }

            if (crossings.Count == 0 && active.Count > 0)
            {
                crossings.Add(new Edge { x = active[0].x, direction = 1 });
                crossings.Add(new Edge { x = active[0].x, direction = -1 });
            }
        }

        /// <summary>
        /// Drops the edges that end with the current row.
        /// </summary>
        internal void EndRow()
        {
            // An edge covers rows up to endRow minus one, so it is dropped once the next row,
            // currentRow + 1, reaches endRow.
            active.RemoveAll(edge => edge.endRow <= currentRow + 1);
            if (active.Count == 0)
            {
                crossings.Clear();
            }
        }


        /// <summary>
        /// Copies the graphics state's line settings into a StrokeContext so that both overload
        /// families share Stroke.
        /// </summary>
        private static StrokeContext ToContext(PdfGraphicsState state)
        {
            StrokeContext context = new StrokeContext();
            context.LineCap = state.LineCap;
            context.LineJoin = state.LineJoin;
            context.LineWidth = state.LineWidth;
            context.MiterLimit = state.MiterLimit;
            context.DashPattern = state.DashPattern;
            context.DashPhase = state.DashPhase;
            return context;
        }

        /// <summary>
        /// Splits the path into polylines, each with a closed flag kept in a trailing null entry.
        /// With a matrix the points are device pixels, without one they stay in user space.
        /// </summary>
        private static List<List<double[]>> Flatten(GraphicPathItem start, PdfMatrix matrix, double flatness, List<bool> closed)
        {
            // When closed is given, it gets one entry per polyline, in the same order as result,
            // and a close item sets the last entry to true.
            List<List<double[]>> result = new List<List<double[]>>();
            List<double[]> current = null;
            double cx = 0, cy = 0, sx = 0, sy = 0;
            // With a matrix the tolerance is 0.3 device pixels. In user space it is the flatness,
            // kept above zero so the step count below never divides by zero.
            double tolerance = matrix != null ? 0.3 : Math.Max(flatness, 1e-6);
            for (GraphicPathItem item = start; item != null; item = item.Next)
            {
                double[] p = item.Points;
                // Only the bits kept by CmdMask take part in choosing the segment kind.
                switch (item.ItemCommand & GraphicPathItem.CmdMask)
                {
                    case GraphicPathItem.CmdMoveTo:
                        cx = sx = p[0];
                        cy = sy = p[1];
                        current = new List<double[]>();
                        current.Add(Map(matrix, cx, cy));
                        result.Add(current);
                        if (closed != null)
                        {
                            closed.Add(false);
                        }
                        break;
                    case GraphicPathItem.CmdLineTo:
                        // A line without a prior move starts at the current point, which is the
                        // origin before any move.
                        current = EnsureStarted(result, current, matrix, cx, cy, closed);
                        cx = p[0];
                        cy = p[1];
                        current.Add(Map(matrix, cx, cy));
                        break;
                    case GraphicPathItem.CmdCCurve:
                    case GraphicPathItem.CmdVCurve:
                    case GraphicPathItem.CmdYCurve:
                        current = EnsureStarted(result, current, matrix, cx, cy, closed);
                        double x1, y1, x2, y2, x3, y3;
                        int command = item.ItemCommand & GraphicPathItem.CmdMask;
                        if (command == GraphicPathItem.CmdCCurve)
                        {
                            x1 = p[0]; y1 = p[1]; x2 = p[2]; y2 = p[3]; x3 = p[4]; y3 = p[5];
                        }
                        else if (command == GraphicPathItem.CmdVCurve)
                        {
                            // V uses the current point as the first control point. Y uses its
                            // second point both as the second control point and as the end point.
                            x1 = cx; y1 = cy; x2 = p[0]; y2 = p[1]; x3 = p[2]; y3 = p[3];
                        }
                        else
                        {
                            x1 = p[0]; y1 = p[1]; x2 = p[2]; y2 = p[3]; x3 = x2; y3 = y2;
                        }

                        // The curve is sampled after mapping; this is valid because the matrix is
                        // affine and maps a cubic to the cubic of the mapped control points.
                        double[] a = Map(matrix, cx, cy), b = Map(matrix, x1, y1), c = Map(matrix, x2, y2), d = Map(matrix, x3, y3);
                        double length = Distance(a, b) + Distance(b, c) + Distance(c, d);
                        // The step count grows with the square root of the control polygon length
                        // over the tolerance, clamped from 1 to 256. Example: a length of 30 with
                        // tolerance 0.3 gives sqrt(100), so 10 steps.
                        int steps = Math.Max(1, Math.Min(256, (int)Math.Ceiling(Math.Sqrt(length / tolerance))));
                        // Starting at i = 1 skips the start point, which the polyline already
                        // holds.
                        for (int i = 1; i <= steps; i++)
                        {
                            double t = (double)i / steps, u = 1 - t;
                            double w0 = u * u * u, w1 = 3 * u * u * t, w2 = 3 * u * t * t, w3 = t * t * t;
                            current.Add(new double[] { w0 * a[0] + w1 * b[0] + w2 * c[0] + w3 * d[0], w0 * a[1] + w1 * b[1] + w2 * c[1] + w3 * d[1] });
                        }

                        cx = x3;
                        cy = y3;
                        break;
                    // Close adds no point: AddPolygon closes fills, and Stroke closes strokes by
                    // appending the first point. A second close with no segment in between is
                    // ignored.
                    case GraphicPathItem.CmdClose:
                        if (current != null)
                        {
                            if (closed != null)
                            {
                                closed[closed.Count - 1] = true;
                            }

                            cx = sx;
                            cy = sy;
                            current = null;
                        }
                        break;
                }
            }

            return result;
        }

        private static List<double[]> EnsureStarted(List<List<double[]>> result, List<double[]> current, PdfMatrix matrix, double x, double y, List<bool> closed)
        {
            if (current != null)
            {
                return current;
            }

            // A segment after a close starts a new subpath at the closed one's start point.
            current = new List<double[]>();
            current.Add(Map(matrix, x, y));
            result.Add(current);
            if (closed != null)
            {
                closed.Add(false);
            }

            return current;
        }

        private static double[] Map(PdfMatrix matrix, double x, double y)
        {
            // A null matrix leaves points in user space, which Stroke relies on to build its
            // pieces before mapping them.
            if (matrix == null)
            {
                return new double[] { x, y };
            }

            return new double[] { matrix.M11 * x + matrix.M21 * y + matrix.TX, matrix.M12 * x + matrix.M22 * y + matrix.TY };
        }

        private static double Distance(double[] a, double[] b)
        {
            double dx = b[0] - a[0], dy = b[1] - a[1];
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Builds the stroke in user space, where the line width is measured, and adds each piece
        /// mapped to device pixels.
        /// </summary>
        private void Stroke(GraphicPathItem start, StrokeContext context, PdfMatrix matrix, double flatness, double lineWidth, bool dashed)
        {
            // Set before any piece is added so that BeginRow merges windings for the whole path.
            isStroke = true;
            List<bool> closed = new List<bool>();
            // Flattened without a matrix so that offsets, joins and dashes are measured in user
            // space, where lineWidth applies. AddPiece maps each finished piece.
            List<List<double[]>> polylines = Flatten(start, null, flatness, closed);
            double half = lineWidth / 2;
            for (int i = 0; i < polylines.Count; i++)
            {
                List<double[]> points = RemoveDuplicates(polylines[i]);
                // The closed flag counts only with at least three distinct points. The start point
                // is then appended so the closing segment is stroked and the join at the start can
                // be formed.
                bool isClosed = closed[i] && points.Count > 2;
                if (isClosed)
                {
                    points.Add(points[0]);
                }

                if (dashed && context.DashPattern != null && context.DashPattern.Length > 0)
                {
                    // Each dash is stroked as an open polyline, so a dashed closed subpath gets
                    // caps rather than a join where it starts.
                    foreach (List<double[]> dash in Dash(points, context.DashPattern, context.DashPhase))
                    {
                        StrokePolyline(dash, false, half, context, matrix);
                    }
                }
                else
                {
                    StrokePolyline(points, isClosed, half, context, matrix);
                }
            }
        }

        /// <summary>
        /// Drops any point within 1e-9 of the previously kept one, so no stroke segment has zero
        /// length.
        /// </summary>
        private static List<double[]> RemoveDuplicates(List<double[]> points)
        {
            List<double[]> result = new List<double[]>();
            foreach (double[] point in points)
            {
                if (result.Count == 0 || Distance(result[result.Count - 1], point) > 1e-9)
                {
                    result.Add(point);
                }
            }

            return result;
        }

        /// <summary>
        /// Cuts the polyline into its dashes; the phase is where the pattern starts.
        /// </summary>
        private static List<List<double[]>> Dash(List<double[]> points, double[] pattern, double phase)
        {
            List<List<double[]>> dashes = new List<List<double[]>>();
            double total = 0;
            foreach (double value in pattern)
            {
                // Absolute values are summed, so a negative entry counts as its magnitude.
                total += Math.Abs(value);
            }

            if (total <= 0)
            {
                dashes.Add(points);
                return dashes;
            }

            int index = 0;
            double left = Math.Abs(pattern[0]);
            // The phase is reduced into one pattern period, and the loop below skips whole
            // entries; it ends because phase is now below total. Example: pattern 3, 2 with phase
            // 4 skips the 3-unit dash and leaves 1 unit of the gap, so the line starts off.
            phase = phase % total;
            if (phase < 0)
            {
                phase += total;
            }

            while (phase >= left)
            {
                phase -= left;
                index = (index + 1) % pattern.Length;
                left = Math.Abs(pattern[index]);
            }

            left -= phase;
            // Even pattern entries are dashes, and odd ones are gaps.
            bool on = index % 2 == 0;
            List<double[]> current = on && points.Count > 0 ? new List<double[]> { points[0] } : null;
            for (int i = 1; i < points.Count; i++)
            {
                double[] a = points[i - 1], b = points[i];
                double segment = Distance(a, b), used = 0;
                // left is what remains of the current entry. Each cut ends that entry, toggles
                // between dash and gap, and loads the next entry; whatever is left of the segment
                // is subtracted after the loop.
                while (segment - used > left)
                {
                    used += left;
                    double t = used / segment;
                    double[] cut = { a[0] + (b[0] - a[0]) * t, a[1] + (b[1] - a[1]) * t };
                    if (on)
                    {
                        current.Add(cut);
                        dashes.Add(current);
                        current = null;
                    }
                    else
                    {
                        current = new List<double[]> { cut };
                    }

                    on = !on;
                    index = (index + 1) % pattern.Length;
                    left = Math.Abs(pattern[index]);
                }

                left -= segment - used;
                if (on)
                {
                    current.Add(b);
                }
            }

            // A dash still open at the end is kept only if it holds at least two points.
            if (on && current != null && current.Count > 1)
            {
                dashes.Add(current);
            }

            return dashes;
        }

        private void StrokePolyline(List<double[]> points, bool isClosed, double half, StrokeContext context, PdfMatrix matrix)
        {
            if (points.Count == 1)
            {
                // A lone point is drawn only with round or square caps.
                if (context.LineCap == PdfLineCap.Round)
                {
                    AddPiece(Circle(points[0], half), matrix);
                }
                else if (context.LineCap == PdfLineCap.Square)
                {
                    double x = points[0][0], y = points[0][1];
                    AddPiece(new List<double[]> { new[] { x - half, y - half }, new[] { x + half, y - half }, new[] { x + half, y + half }, new[] { x - half, y + half } }, matrix);
                }

                return;
            }

            // Each segment becomes a quad offset by half the width on each side of its centre
            // line.
            for (int i = 1; i < points.Count; i++)
            {
                double[] a = points[i - 1], b = points[i];
                double[] n = Normal(a, b, half);
                double[] ea = a, eb = b;
                if (!isClosed && context.LineCap == PdfLineCap.Square)
                {
                    double[] t = { -n[1], n[0] };
                    if (i == 1)
                    {
                        ea = new[] { a[0] - t[0], a[1] - t[1] };
                    }

                    if (i == points.Count - 1)
                    {
                        eb = new[] { b[0] + t[0], b[1] + t[1] };
                    }
                }

                AddPiece(new List<double[]> { new[] { ea[0] + n[0], ea[1] + n[1] }, new[] { eb[0] + n[0], eb[1] + n[1] }, new[] { eb[0] - n[0], eb[1] - n[1] }, new[] { ea[0] - n[0], ea[1] - n[1] } }, matrix);
            }

            int last = points.Count - 1;
            // Joins go at interior vertices only; for a closed polyline, the join at the start
            // point is added below.
            for (int i = 1; i < last; i++)
            {
                AddJoin(points[i - 1], points[i], points[i + 1], half, context, matrix);
            }

            if (isClosed)
            {
                AddJoin(points[last - 1], points[0], points[1], half, context, matrix);
            }
            else if (context.LineCap == PdfLineCap.Round)
            {
                AddPiece(Circle(points[0], half), matrix);
                AddPiece(Circle(points[last], half), matrix);
            }
        }

        private void AddJoin(double[] a, double[] b, double[] c, double half, StrokeContext context, PdfMatrix matrix)
        {
            if (context.LineJoin == PdfLineJoin.Round)
            {
                AddPiece(Circle(b, half), matrix);
                return;
            }

            double[] n1 = Normal(a, b, half), n2 = Normal(b, c, half);
            // cross is the z component of the turn from ab to bc, and its sign tells which side is
            // outside.
            double cross = (b[0] - a[0]) * (c[1] - b[1]) - (b[1] - a[1]) * (c[0] - b[0]);
            // The outer side of the turn is the one the join fills.
            double sign = cross > 0 ? -1 : 1;
            // The triangle b, p1, p2 fills the bevel gap between the two segment quads.
            double[] p1 = { b[0] + sign * n1[0], b[1] + sign * n1[1] };
            double[] p2 = { b[0] + sign * n2[0], b[1] + sign * n2[1] };
            List<double[]> piece = new List<double[]> { b, p1, p2 };
            if (context.LineJoin == PdfLineJoin.Miter)
            {
                // cosTheta is the cosine of the angle between the normals, and miterRatio is 1 /
                // cos(half that angle), the miter length over the line width. Example: a
                // right-angle turn gives cosTheta 0 and a ratio of about 1.414.
                double cosTheta = (n1[0] * n2[0] + n1[1] * n2[1]) / (half * half);
                double miterRatio = 1 / Math.Sqrt(Math.Max((1 + cosTheta) / 2, 1e-12));
                // A miter limit below 1 is treated as 1, and above the limit the bevel is kept.
                if (miterRatio <= Math.Max(context.MiterLimit, 1))
                {
                    double mx = (n1[0] + n2[0]) / 2, my = (n1[1] + n2[1]) / 2;
                    double length = Math.Sqrt(mx * mx + my * my);
                    // When the path reverses, the normals cancel and leave no miter direction, so
                    // the bevel is kept.
                    if (length > 1e-12)
                    {
                        // The tip lies along the averaged normal, on the outer side, at half *
                        // miterRatio from b.
                        double scale = half * miterRatio / length;
                        piece = new List<double[]> { b, p1, new[] { b[0] + sign * mx * scale, b[1] + sign * my * scale }, p2 };
                    }
                }
            }

            AddPiece(piece, matrix);
        }

        private static double[] Normal(double[] a, double[] b, double half)
        {
            double dx = b[0] - a[0], dy = b[1] - a[1];
            double length = Math.Sqrt(dx * dx + dy * dy);
            // A zero-length segment gives a zero normal, so its quad collapses onto the segment.
            if (length < 1e-12)
            {
                return new double[] { 0, 0 };
            }

            return new double[] { -dy / length * half, dx / length * half };
        }

        private static List<double[]> Circle(double[] center, double radius)
        {
            List<double[]> points = new List<double[]>();
            // Sixteen vertices, one every 22.5 degrees, approximate round caps and joins.
            for (int i = 0; i < 16; i++)
            {
                double angle = i * Math.PI / 8;
                points.Add(new[] { center[0] + radius * Math.Cos(angle), center[1] + radius * Math.Sin(angle) });
            }

            return points;
        }

        private void AddPiece(List<double[]> points, PdfMatrix matrix)
        {
            List<double[]> mapped = new List<double[]>(points.Count);
            foreach (double[] point in points)
            {
                mapped.Add(Map(matrix, point[0], point[1]));
            }

            AddPolygon(mapped, true);
        }

        /// <summary>
        /// Adds the closed polygon's edges. Stroke pieces are turned to one orientation first, so
        /// their windings add up.
        /// </summary>
        private void AddPolygon(List<double[]> points, bool orient)
        {
            int count = points.Count;
            // Fewer than two points give no edge. Two points give an edge there and back, whose
            // directions are opposite.
            if (count < 2)
            {
                return;
            }

            if (orient)
            {
                // Shoelace sum, equal to twice the signed area. A negative sum means the other
                // orientation, and the list is then reversed in place.
                double area = 0;
                for (int i = 0; i < count; i++)
                {
                    double[] a = points[i], b = points[(i + 1) % count];
                    area += a[0] * b[1] - b[0] * a[1];
                }

                if (area < 0)
                {
                    points.Reverse();
                }
            }

            for (int i = 0; i < count; i++)
            {
                AddEdge(points[i], points[(i + 1) % count]);
            }
        }

        private void AddEdge(double[] from, double[] to)
        {
            // Extents are recorded before the row clip, so End sees the whole path and clamps it
            // there.
            minX = Math.Min(minX, Math.Min(from[0], to[0]));
            maxX = Math.Max(maxX, Math.Max(from[0], to[0]));
            minY = Math.Min(minY, Math.Min(from[1], to[1]));
            maxY = Math.Max(maxY, Math.Max(from[1], to[1]));

            // Edges are stored top to bottom, and direction records which way the path ran.
            int direction = to[1] > from[1] ? 1 : -1;
            double[] top = direction > 0 ? from : to, bottom = direction > 0 ? to : from;
            double x0 = top[0] * SubX, y0 = top[1] * SubY, x1 = bottom[0] * SubX, y1 = bottom[1] * SubY;
            // A row is sampled at its middle, so an edge covers the rows whose middle it spans.
            int first = (int)Math.Ceiling(y0 - 0.5);
            // end is exclusive. Example: y0 3.2 and y1 7.5 give rows 3 through 6, whose middles
            // 3.5 to 6.5 lie within the span; row 7's middle, 7.5, does not.
            int end = (int)Math.Ceiling(y1 - 0.5);
            first = Math.Max(first, clip.Y1 * SubY);
            end = Math.Min(end, clip.Y2 * SubY);
            // Horizontal edges and edges wholly outside the clip rows cover no row and are
            // skipped.
            if (first >= end)
            {
                return;
            }

            Edge edge = new Edge();
            edge.startRow = first;
            edge.endRow = end;
            edge.direction = direction;
            // y1 exceeds y0 here because first is below end, so slope, the change in subsample x
            // per subsample row, is finite.
            edge.slope = (x1 - x0) / (y1 - y0);
            edge.x0 = x0;
            edge.y0 = y0;
            edges.Add(edge);
        }
    }
}
