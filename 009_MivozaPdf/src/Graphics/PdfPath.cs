using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A path of lines, Bezier curves and rectangles in visual coordinates, drawn or used for
    /// clipping by PdfGraphics. The relative and smooth members follow the SVG path commands.
    /// </summary>
    public class PdfPath
    {
        private List<double[]> items = new List<double[]>();
        private PdfPoint current = new PdfPoint(0, 0);
        private PdfPoint start = new PdfPoint(0, 0);
        private PdfPoint lastControl;
        private bool lastQuadratic;

        // Item kinds: 0 move, 1 line, 2 cubic curve, 3 close.
        private const double MoveKind = 0, LineKind = 1, CurveKind = 2, CloseKind = 3;

        public PdfPath()
        {
        }

        /// <summary>
        /// Gets the number of path items.
        /// </summary>
        public int Length
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The current point (end of the last item).
        /// </summary>
        internal PdfPoint CurrentPoint
        {
            get { return new PdfPoint(current.X, current.Y); }
        }

        /// <summary>
        /// The bounding box of the path's points (curve control points included), or an empty
        /// rectangle at 0, 0 for a path without points.
        /// </summary>
        internal PdfVisualRectangle Bounds
        {
            get
            {
                double minX = double.MaxValue, minY = double.MaxValue;
                double maxX = double.MinValue, maxY = double.MinValue;
                foreach (double[] item in items)
                {
                    for (int i = 1; i + 1 < item.Length; i += 2)
                    {
                        minX = Math.Min(minX, item[i]);
                        maxX = Math.Max(maxX, item[i]);
                        minY = Math.Min(minY, item[i + 1]);
                        maxY = Math.Max(maxY, item[i + 1]);
                    }
                }
                if (minX > maxX)
                {
                    return new PdfVisualRectangle(0, 0, 0, 0);
                }
                return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
            }
        }

        public void StartSubpath(double x, double y)
        {
            items.Add(new double[] { MoveKind, x, y });
            current = new PdfPoint(x, y);
            start = new PdfPoint(x, y);
            lastControl = null;
        }

        public void AddLineTo(double x, double y)
        {
            items.Add(new double[] { LineKind, x, y });
            current = new PdfPoint(x, y);
            lastControl = null;
        }

        public void AddBezierTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            items.Add(new double[] { CurveKind, x1, y1, x2, y2, x3, y3 });
            current = new PdfPoint(x3, y3);
            lastControl = new PdfPoint(x2, y2);
            lastQuadratic = false;
        }

        public void AddRectangle(double x, double y, double width, double height)
        {
            StartSubpath(x, y);
            AddLineTo(x + width, y);
            AddLineTo(x + width, y + height);
            AddLineTo(x, y + height);
            CloseSubpath();
        }

        /// <summary>
        /// Adds a rectangle with rounded corners; the radii are given as the corner ellipse
        /// width and height.
        /// </summary>
        public void AddRoundRectangle(double x, double y, double width, double height, double radiusX, double radiusY)
        {
            const double c = 0.5523;
            double rx = radiusX / 2;
            double ry = radiusY / 2;
            StartSubpath(x + rx, y);
            AddLineTo(x + width - rx, y);
            AddBezierTo(x + width - rx + c * rx, y, x + width, y + ry - c * ry, x + width, y + ry);
            AddLineTo(x + width, y + height - ry);
            AddBezierTo(x + width, y + height - ry + c * ry, x + width - rx + c * rx, y + height, x + width - rx, y + height);
            AddLineTo(x + rx, y + height);
            AddBezierTo(x + rx - c * rx, y + height, x, y + height - ry + c * ry, x, y + height - ry);
            AddLineTo(x, y + ry);
            AddBezierTo(x, y + ry - c * ry, x + rx - c * rx, y, x + rx, y);
            CloseSubpath();
        }

        public void CloseSubpath()
        {
            items.Add(new double[] { CloseKind });
            current = new PdfPoint(start.X, start.Y);
            lastControl = null;
        }

        /// <summary>
        /// Relative move (SVG m).
        /// </summary>
        internal void RelativeMoveTo(double dx, double dy)
        {
            StartSubpath(current.X + dx, current.Y + dy);
        }

        /// <summary>
        /// Relative line (SVG l, h, v).
        /// </summary>
        internal void RelativeLineTo(double dx, double dy)
        {
            AddLineTo(current.X + dx, current.Y + dy);
        }

        /// <summary>
        /// Relative cubic curve (SVG c).
        /// </summary>
        internal void RelativeCurveTo(double dx1, double dy1, double dx2, double dy2, double dx, double dy)
        {
            double x = current.X, y = current.Y;
            AddBezierTo(x + dx1, y + dy1, x + dx2, y + dy2, x + dx, y + dy);
        }

        /// <summary>
        /// Relative smooth cubic curve (SVG s).
        /// </summary>
        internal void RelativeSmoothCurveTo(double dx2, double dy2, double dx, double dy)
        {
            double x = current.X, y = current.Y;
            SmoothCurveTo(x + dx2, y + dy2, x + dx, y + dy);
        }

        /// <summary>
        /// Smooth cubic curve (SVG S): the first control point mirrors the last one.
        /// </summary>
        internal void SmoothCurveTo(double x2, double y2, double x, double y)
        {
            PdfPoint first = Reflected(false);
            AddBezierTo(first.X, first.Y, x2, y2, x, y);
        }

        /// <summary>
        /// Relative quadratic curve (SVG q).
        /// </summary>
        internal void RelativeQuadraticCurveTo(double dx1, double dy1, double dx, double dy)
        {
            double x = current.X, y = current.Y;
            QuadraticCurveTo(x + dx1, y + dy1, x + dx, y + dy);
        }

        /// <summary>
        /// Quadratic curve (SVG Q), written as the equal cubic curve.
        /// </summary>
        internal void QuadraticCurveTo(double x1, double y1, double x, double y)
        {
            double x0 = current.X, y0 = current.Y;
            AddBezierTo(x0 + 2.0 / 3 * (x1 - x0), y0 + 2.0 / 3 * (y1 - y0), x + 2.0 / 3 * (x1 - x), y + 2.0 / 3 * (y1 - y), x, y);
            lastControl = new PdfPoint(x1, y1);
            lastQuadratic = true;
        }

        /// <summary>
        /// Relative smooth quadratic curve (SVG t).
        /// </summary>
        internal void RelativeSmoothQuadraticCurveTo(double dx, double dy)
        {
            SmoothQuadraticCurveTo(current.X + dx, current.Y + dy);
        }

        /// <summary>
        /// Smooth quadratic curve (SVG T): the control point mirrors the last one.
        /// </summary>
        internal void SmoothQuadraticCurveTo(double x, double y)
        {
            PdfPoint control = Reflected(true);
            QuadraticCurveTo(control.X, control.Y, x, y);
        }

        private PdfPoint Reflected(bool quadratic)
        {
            if (lastControl == null || lastQuadratic != quadratic)
            {
                return new PdfPoint(current.X, current.Y);
            }
            return new PdfPoint(2 * current.X - lastControl.X, 2 * current.Y - lastControl.Y);
        }

        /// <summary>
        /// Writes the path construction operators (m, l, c, h) to a content stream.
        /// </summary>
        internal void WriteTo(Stream stream)
        {
            foreach (double[] item in items)
            {
                switch ((int)item[0])
                {
                    case 0:
                        ContentStreamWriter.MoveTo(stream, item[1], item[2]);
                        break;
                    case 1:
                        ContentStreamWriter.LineTo(stream, item[1], item[2]);
                        break;
                    case 2:
                        ContentStreamWriter.CurveTo(stream, item[1], item[2], item[3], item[4], item[5], item[6]);
                        break;
                    default:
                        ContentStreamWriter.ClosePath(stream);
                        break;
                }
            }
        }
    }
}
