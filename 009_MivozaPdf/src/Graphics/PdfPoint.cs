namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A point in PDF space (points, y up) or in visual space (y down), depending on its use.
    /// </summary>
    public class PdfPoint
    {
        public PdfPoint()
        {
        }

        public PdfPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public PdfPoint(PdfPoint point) : this(point.X, point.Y)
        {
        }

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        public double Y { get; set; }

        // Names under which the text engine reads and writes the coordinates.
        internal double firstWindow
        {
            get { return X; }
            set { X = value; }
        }

        internal double variableMap
        {
            get { return Y; }
            set { Y = value; }
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
