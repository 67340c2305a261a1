using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A rectangle in PDF coordinates: lower left and upper right corners, y going up.
    /// </summary>
    public class PdfStandardRectangle
    {
        private PdfCosArray array;

        public PdfStandardRectangle()
            : this(0, 0, 0, 0)
        {
        }

        public PdfStandardRectangle(double llx, double lly, double urx, double ury)
        {
            array = new PdfCosArray(llx, lly, urx, ury);
        }

        public PdfStandardRectangle(PdfPoint lowerLeft, PdfPoint upperRight)
            : this(lowerLeft.X, lowerLeft.Y, upperRight.X, upperRight.Y)
        {
        }

        /// <summary>
        /// Wraps a PDF array [llx lly urx ury]: changes to the rectangle change the array.
        /// </summary>
        internal PdfStandardRectangle(PdfCosArray array)
        {
            this.array = array;
        }

        internal PdfStandardRectangle(double[] values)
            : this(Math.Min(values[0], values[2]), Math.Min(values[1], values[3]), Math.Max(values[0], values[2]), Math.Max(values[1], values[3]))
        {
        }

        public double LLX
        {
            get { return array.GetElementAsNumber(0); }
            set { array[0] = new PdfCosNumber(value); }
        }

        public double LLY
        {
            get { return array.GetElementAsNumber(1); }
            set { array[1] = new PdfCosNumber(value); }
        }

        public double URX
        {
            get { return array.GetElementAsNumber(2); }
            set { array[2] = new PdfCosNumber(value); }
        }

        public double URY
        {
            get { return array.GetElementAsNumber(3); }
            set { array[3] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the width; setting it moves the right side.
        /// </summary>
        public double Width
        {
            get { return URX - LLX; }
            set { URX = LLX + value; }
        }

        /// <summary>
        /// Gets or sets the height; setting it moves the top side.
        /// </summary>
        public double Height
        {
            get { return URY - LLY; }
            set { URY = LLY + value; }
        }

        public PdfPoint LowerLeft
        {
            get { return new PdfPoint(LLX, LLY); }
        }

        public PdfPoint UpperRight
        {
            get { return new PdfPoint(URX, URY); }
        }

        /// <summary>
        /// Clips the polygon to this rectangle (each side in turn) and returns the points left.
        /// </summary>
        internal PdfPoint[] ClipPolygon(PdfPoint[] polygon)
        {
            List<PdfPoint> points = new List<PdfPoint>(polygon);
            for (int side = 0; side < 4 && points.Count > 0; side++)
            {
                List<PdfPoint> input = points;
                points = new List<PdfPoint>();
                for (int i = 0; i < input.Count; i++)
                {
                    PdfPoint current = input[i];
                    PdfPoint previous = input[(i + input.Count - 1) % input.Count];
                    bool currentIn = Inside(current, side);
                    bool previousIn = Inside(previous, side);
                    if (currentIn != previousIn)
                    {
                        points.Add(Intersect(previous, current, side));
                    }
                    if (currentIn)
                    {
                        points.Add(current);
                    }
                }
            }
            return points.ToArray();
        }

        private bool Inside(PdfPoint point, int side)
        {
            switch (side)
            {
                // The corners may come in any order (a visual rectangle converted to page space
                // under a rotation or the y flip), so the sides are taken by their extremes.
                case 0: return point.X >= Math.Min(LLX, URX);
                case 1: return point.X <= Math.Max(LLX, URX);
                case 2: return point.Y >= Math.Min(LLY, URY);
                default: return point.Y <= Math.Max(LLY, URY);
            }
        }

        private PdfPoint Intersect(PdfPoint a, PdfPoint b, int side)
        {
            double edge = side == 0 ? Math.Min(LLX, URX) : side == 1 ? Math.Max(LLX, URX) : side == 2 ? Math.Min(LLY, URY) : Math.Max(LLY, URY);
            if (side < 2)
            {
                double t = (edge - a.X) / (b.X - a.X);
                return new PdfPoint(edge, a.Y + t * (b.Y - a.Y));
            }
            double s = (edge - a.Y) / (b.Y - a.Y);
            return new PdfPoint(a.X + s * (b.X - a.X), edge);
        }

        public PdfPoint LL
        {
            get { return LowerLeft; }
        }

        public PdfPoint UR
        {
            get { return UpperRight; }
        }

        /// <summary>
        /// True when the point lies inside or on the border of the rectangle.
        /// </summary>
        public bool IsPointInRectangle(PdfPoint point)
        {
            return point.X >= LLX && point.X <= URX && point.Y >= LLY && point.Y <= URY;
        }

        // Names under which the callers read the rectangle as a PDF array, as numbers and as
        // empty or not.
        internal PdfCosArray Array
        {
            get { return array; }
        }

        internal PdfCosArray CosArray
        {
            get { return array; }
        }

        internal PdfCosArray InsertPath
        {
            get { return array; }
            set { array = value; }
        }

        internal double[] InsertEditor()
        {
            return ToArray();
        }

        internal bool IsEmpty
        {
            get { return Width == 0 || Height == 0; }
        }

        internal PdfCosArray ToCosArray()
        {
            return array;
        }

        internal double[] ToArray()
        {
            return new double[] { LLX, LLY, URX, URY };
        }

        public override string ToString()
        {
            return "[" + LLX + " " + LLY + " " + URX + " " + URY + "]";
        }
    }
}
