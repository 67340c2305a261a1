/*
 * Holds one path drawing command, its kind plus its points, and renders it either as a readable
 * description through ToString or as a PDF content-stream operator through ToContentOperator. Both
 * renderers switch on the same kind and read fixed indexes of the points array: one point for move
 * and line, two for rectangle and for the v and y curves, three for the c curve, and none for
 * close subpath. The copy constructor duplicates each point, so edits to a copy's points leave the
 * source untouched.
 */
using System;
using System.Globalization;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     PDF visual object path item. Allows to examine or modify path item properties.
    /// </summary>
    public class PdfPathItem
    {
        PdfPathItemType _type;
        PdfPoint[] _points;

        /// <summary>
        /// Points stays null here, so it must be assigned before either renderer runs for any kind
        /// other than CloseSubpath, otherwise indexing the array throws.
        /// </summary>
        internal PdfPathItem(PdfPathItemType type)
        {
            _type = type;
        }

        /// <summary>
        /// Builds new PdfPoint instances from X and Y rather than copying references; a source
        /// whose Points is null yields a copy with null Points.
        /// </summary>
        internal PdfPathItem(PdfPathItem pathItem)
        {
            _type = pathItem.Type;
            if (pathItem.Points != null)
            {
                _points = new PdfPoint[pathItem.Points.Length];
                for (int i = 0; i < _points.Length; i++)
                {
                    _points[i] = new PdfPoint(pathItem.Points[i].X, pathItem.Points[i].Y);
                }
            }
        }

        /// <summary>
        ///     Gets the type of the path item.
        /// </summary>
        /// <value>
        ///     The type of the path item.
        /// </value>
        public PdfPathItemType Type
        {
            get { return _type; }
        }

        /// <summary>
        ///     Gets the path item points (if any).
        /// </summary>
        /// <value>
        ///     The path item points.
        /// </value>
        public PdfPoint[] Points
        {
            get { return _points; }
            internal set { _points = value; }
        }

        /// <summary>
        ///     Returns a <see cref="System.String"/> that represents this <see cref="PdfPathItem"/>.
        /// </summary>
        /// <returns>
        ///     A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            string s = null;
            // A kind not listed in the switch leaves s null, so the method returns null.
            switch (_type)
            {
                case PdfPathItemType.MoveTo:
                    s = String.Format(CultureInfo.InvariantCulture, "Move to X: {0:0.######} Y: {1:0.######}", _points[0].X, _points[0].Y);
                    break;
                case PdfPathItemType.LineTo:
                    s = String.Format(CultureInfo.InvariantCulture, "Line to X: {0:0.######} Y: {1:0.######}", _points[0].X, _points[0].Y);
                    break;
                case PdfPathItemType.Rectangle:
                    // A rectangle is stored as two corner points, and width and height are their
                    // differences; corners (10,20) and (110,70) print as W: 100 H: 50.
                    s = String.Format(CultureInfo.InvariantCulture, "Rectangle to X: {0:0.######} Y: {1:0.######} W: {2:0.######} H: {3:0.######}", _points[0].X, _points[0].Y, _points[1].X - _points[0].X, _points[1].Y - _points[0].Y);
                    break;
                case PdfPathItemType.CCurveTo:
                    s = String.Format(CultureInfo.InvariantCulture, "Curve to X1: {0:0.######} Y1: {1:0.######} X2: {2:0.######} Y2: {3:0.######} X3: {4:0.######} Y3: {5:0.######}", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y, _points[2].X, _points[2].Y);
                    break;
                case PdfPathItemType.VCurveTo:
                    s = String.Format(CultureInfo.InvariantCulture, "Curve to X2: {0:0.######} Y2: {1:0.######} X3: {2:0.######} Y3: {3:0.######}", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y);
                    break;
                case PdfPathItemType.YCurveTo:
                    s = String.Format(CultureInfo.InvariantCulture, "Curve to X1: {0:0.######} Y1: {1:0.######} X3: {2:0.######} Y3: {3:0.######}", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y);
                    break;
                case PdfPathItemType.CloseSubpath:
                    s = "Close subpath";
                    break;
            }
            return s;
        }

        /// <summary>
        /// Used by PdfPathVisualObject.ToContentOperators, which joins one operator per item with
        /// CRLF into content-stream text.
        /// </summary>
        internal string ToContentOperator()
        {
            string s = null;
            switch (_type)
            {
                case PdfPathItemType.MoveTo:
                    // The invariant culture keeps '.' as the decimal separator that content-stream
                    // syntax needs, and the format rounds to six decimals and drops trailing
                    // zeros, so 12.5000004 becomes "12.5" and 3 becomes "3".
                    s = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} m", _points[0].X, _points[0].Y);
                    break;
                case PdfPathItemType.LineTo:
                    s = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} l", _points[0].X, _points[0].Y);
                    break;
                case PdfPathItemType.Rectangle:
                    // Emits x y width height followed by re, with the same corner differences as
                    // ToString, so (10,20) and (110,70) give "10 20 100 50 re".
                    s = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} re", _points[0].X, _points[0].Y, _points[1].X - _points[0].X, _points[1].Y - _points[0].Y);
                    break;
                case PdfPathItemType.CCurveTo:
                    s = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######} c", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y, _points[2].X, _points[2].Y);
                    break;
                case PdfPathItemType.VCurveTo:
                    // The v and y operators take two coordinate pairs instead of three, so only
                    // points 0 and 1 are read for them.
                    s = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} v", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y);
                    break;
                case PdfPathItemType.YCurveTo:
                    s = String.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} y", _points[0].X, _points[0].Y, _points[1].X, _points[1].Y);
                    break;
                case PdfPathItemType.CloseSubpath:
                    s = "h";
                    break;
            }
            return s;
        }
    }
}
