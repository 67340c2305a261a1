using System;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A PDF transformation matrix [a b c d e f], applied to row vectors: x' = a*x + c*y + e,
    /// y' = b*x + d*y + f.
    /// </summary>
    public class PdfMatrix
    {
        public PdfMatrix()
            : this(1, 0, 0, 1, 0, 0)
        {
        }

        public PdfMatrix(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            M11 = m11;
            M12 = m12;
            M21 = m21;
            M22 = m22;
            TX = tx;
            TY = ty;
        }

        public PdfMatrix(double[] values)
            : this(values[0], values[1], values[2], values[3], values[4], values[5])
        {
        }

        public PdfMatrix(PdfMatrix matrix)
            : this(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY)
        {
        }

        public double M11 { get; set; }

        public double M12 { get; set; }

        public double M21 { get; set; }

        public double M22 { get; set; }

        public double TX { get; set; }

        public double TY { get; set; }

        /// <summary>
        /// Sets this matrix to matrix * this (the given matrix is applied before this one), as
        /// the cm operator concatenates a matrix to the CTM and the parsers join Tm and CTM.
        /// </summary>
        public void Multiply(PdfMatrix matrix)
        {
            Set(Product(matrix, this));
        }

        /// <summary>
        /// Sets this matrix to this * matrix when append is true (the given matrix is applied after
        /// this one, as the renderer adds the page matrix to the CTM), else as Multiply(matrix).
        /// </summary>
        public void Multiply(PdfMatrix matrix, bool append)
        {
            Set(append ? Product(this, matrix) : Product(matrix, this));
        }

        public static PdfMatrix Product(PdfMatrix first, PdfMatrix second)
        {
            return new PdfMatrix(
                first.M11 * second.M11 + first.M12 * second.M21,
                first.M11 * second.M12 + first.M12 * second.M22,
                first.M21 * second.M11 + first.M22 * second.M21,
                first.M21 * second.M12 + first.M22 * second.M22,
                first.TX * second.M11 + first.TY * second.M21 + second.TX,
                first.TX * second.M12 + first.TY * second.M22 + second.TY);
        }

        public static PdfMatrix TranslatedMatrix(double tx, double ty)
        {
            return new PdfMatrix(1, 0, 0, 1, tx, ty);
        }

        public static PdfMatrix ScaledMatrix(double sx, double sy)
        {
            return new PdfMatrix(sx, 0, 0, sy, 0, 0);
        }

        /// <summary>
        /// A rotation by the angle in degrees, counterclockwise.
        /// </summary>
        public static PdfMatrix RotatedMatrix(double angle)
        {
            double radians = angle * Math.PI / 180;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            return new PdfMatrix(cos, sin, -sin, cos, 0, 0);
        }

        /// <summary>
        /// Prepends a translation, as the cm operator does for a content stream.
        /// </summary>
        public void Translate(double tx, double ty)
        {
            Multiply(TranslatedMatrix(tx, ty));
        }

        public void Scale(double sx, double sy)
        {
            Multiply(ScaledMatrix(sx, sy));
        }

        /// <summary>
        /// Prepends a rotation by the angle in degrees, counterclockwise.
        /// </summary>
        public void Rotate(double angle)
        {
            Multiply(RotatedMatrix(angle));
        }

        public PdfPoint TransformPoint(PdfPoint point)
        {
            return TransformPoint(point.X, point.Y);
        }

        public PdfPoint TransformPoint(double x, double y)
        {
            return new PdfPoint(M11 * x + M21 * y + TX, M12 * x + M22 * y + TY);
        }

        public void TransformPoints(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = TransformPoint(points[i]);
            }
        }

        /// <summary>
        /// Transforms the points in place as vectors: the translation is left out.
        /// </summary>
        public void TransformVectors(PdfPoint[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = new PdfPoint(M11 * points[i].X + M21 * points[i].Y, M12 * points[i].X + M22 * points[i].Y);
            }
        }

        /// <summary>
        /// Transforms points given as x, y pairs in place.
        /// </summary>
        public void TransformPoints(double[] points)
        {
            for (int i = 0; i + 1 < points.Length; i += 2)
            {
                double x = points[i];
                double y = points[i + 1];
                points[i] = M11 * x + M21 * y + TX;
                points[i + 1] = M12 * x + M22 * y + TY;
            }
        }

        public PdfMatrix Invert()
        {
            double det = M11 * M22 - M12 * M21;
            if (det == 0)
            {
                return new PdfMatrix();
            }
            return new PdfMatrix(
                M22 / det, -M12 / det, -M21 / det, M11 / det,
                (M21 * TY - M22 * TX) / det, (M12 * TX - M11 * TY) / det);
        }

        public void InverseTransformPoints(PdfPoint[] points)
        {
            Invert().TransformPoints(points);
        }

        /// <summary>
        /// Returns the bounding box of the transformed rectangle.
        /// </summary>
        public PdfStandardRectangle TransformRectangle(PdfStandardRectangle rectangle)
        {
            PdfPoint[] points = new PdfPoint[]
            {
                new PdfPoint(rectangle.LLX, rectangle.LLY), new PdfPoint(rectangle.URX, rectangle.LLY),
                new PdfPoint(rectangle.URX, rectangle.URY), new PdfPoint(rectangle.LLX, rectangle.URY),
            };
            TransformPoints(points);
            double minX = points[0].X, minY = points[0].Y, maxX = points[0].X, maxY = points[0].Y;
            foreach (PdfPoint point in points)
            {
                minX = Math.Min(minX, point.X);
                minY = Math.Min(minY, point.Y);
                maxX = Math.Max(maxX, point.X);
                maxY = Math.Max(maxY, point.Y);
            }
            return new PdfStandardRectangle(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// The rotation of the matrix, in degrees counterclockwise.
        /// </summary>
        internal double ConnectDatabase()
        {
            return Math.Atan2(M12, M11) * 180 / Math.PI;
        }

        /// <summary>
        /// The scale factors of the matrix: the lengths of the transformed unit vectors.
        /// </summary>
        internal PdfPoint ReplaceServer()
        {
            return new PdfPoint(Math.Sqrt(M11 * M11 + M12 * M12), Math.Sqrt(M21 * M21 + M22 * M22));
        }

        /// <summary>
        /// Returns the bounding box [llx lly urx ury] of the transformed rectangle.
        /// </summary>
        public double[] TransformRectangle(double llx, double lly, double urx, double ury)
        {
            PdfStandardRectangle box = TransformRectangle(new PdfStandardRectangle(llx, lly, urx, ury));
            return new double[] { box.LLX, box.LLY, box.URX, box.URY };
        }

        public double[] ToArray()
        {
            return new double[] { M11, M12, M21, M22, TX, TY };
        }

        private void Set(PdfMatrix matrix)
        {
            M11 = matrix.M11;
            M12 = matrix.M12;
            M21 = matrix.M21;
            M22 = matrix.M22;
            TX = matrix.TX;
            TY = matrix.TY;
        }
    }
}
