/*
 * Static helpers for PDF transformation matrices: one builds a PdfMatrix from a six-number COS
 * array, one measures its overall scale, one tests whether it keeps the axes aligned, and one maps
 * a bounding box through it. Tolerance makes near-zero matrix terms count as zero, and
 * DeterminePointOrder writes its result back into the caller's bbox array.
 */
using System;
using System.Linq;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class MatrixHelper
    {
        private const double Tolerance = 2.220446049250313e-16;

        /// <summary>
        /// Square root of the absolute determinant. Scaling by 2 on both axes gives sqrt(4) = 2,
        /// and a quarter turn (M11 = M22 = 0, M12 = 1, M21 = -1) gives sqrt(|0 - (-1)|) = 1.
        /// </summary>
        internal static double MatrixScale(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True for pure scaling (no M12/M21) and for axis swaps or quarter turns (no M11/M22). Any
        /// mix of the two counts as not aligned.
        /// </summary>
        internal static bool IsAxisAligned(PdfMatrix matrix)
        {
            if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
            {
                return true;
            }

            return Math.Abs(matrix.M11) < Tolerance && Math.Abs(matrix.M22) < Tolerance;
        }

        /// <summary>
        /// Entries 0 to 5 become the six PdfMatrix constructor arguments in order.
        /// </summary>
        internal static PdfMatrix ContstructMatrix(PdfCosArray matrixArray)
        {
            double a = matrixArray.GetElementAsNumber(0);
            double b = matrixArray.GetElementAsNumber(1);
            double c = matrixArray.GetElementAsNumber(2);
            double d = matrixArray.GetElementAsNumber(3);
            double tx = matrixArray.GetElementAsNumber(4);
            double ty = matrixArray.GetElementAsNumber(5);

            return new PdfMatrix(a, b, c, d, tx, ty);
        }

        /// <summary>
        /// For a bbox [x0, y0, x1, y1] with x0 &lt;= x1 and y0 &lt;= y1, replaces it in place with
        /// the transformed box, still ordered min before max.
        /// </summary>
        internal static void DeterminePointOrder(PdfMatrix pdfMatrix , double[] bbox)
        {            
            if (Math.Abs(pdfMatrix.M12) < Tolerance && Math.Abs(pdfMatrix.M21) < Tolerance)
            {
                // A negative axis scale would reverse min and max, so those corners are swapped
                // first. With M11 = -1, no translation and bbox [0, 0, 10, 5], x swaps to [10, 0,
                // 0, 5] and the corners map to x = -10 and x = 0.
                if (pdfMatrix.M11 < 0)
                {
                    var x = bbox[0];
                    bbox[0] = bbox[2];
                    bbox[2] = x;
                }

                if (pdfMatrix.M22 < 0)
                {
                    var y = bbox[1];
                    bbox[1] = bbox[3];
                    bbox[3] = y;
                }             

                PdfPoint a = pdfMatrix.TransformPoint(bbox[0], bbox[1]);
                PdfPoint d = pdfMatrix.TransformPoint(bbox[2], bbox[3]);

                bbox[0] = a.X;
                bbox[1] = a.Y;
                bbox[2] = d.X;
                bbox[3] = d.Y;

                return;
            }

            // With rotation or shear, all four corners are transformed and the enclosing
            // axis-aligned box is taken from their minima and maxima.
            PdfPoint[] points = new[] {
                                          new PdfPoint(bbox[0], bbox[1]),
                                          new PdfPoint(bbox[0], bbox[3]),
                                          new PdfPoint(bbox[2], bbox[3]),
                                          new PdfPoint(bbox[2], bbox[1]) };

            pdfMatrix.TransformPoints(points);
              
            bbox[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
            bbox[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));

            bbox[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
            bbox[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
        }
    }
}
