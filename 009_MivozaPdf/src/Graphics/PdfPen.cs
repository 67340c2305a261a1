namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Describes how lines are stroked: colour, width, dash pattern, caps and joins.
    /// </summary>
    public class PdfPen
    {
        #region Protected Fields

        protected PdfColor color;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new black pen of width 1.
        /// </summary>
        public PdfPen() : this(new PdfRgbColor(0, 0, 0), 1)
        {
        }

        /// <summary>
        /// Initializes a new pen with the given colour and width.
        /// </summary>
        public PdfPen(PdfColor color, double width)
        {
            Color = color;
            Width = width;
            MiterLimit = 10;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the pen colour; pattern colours need a pattern pen.
        /// </summary>
        public virtual PdfColor Color
        {
            get { return color; }
            set
            {
                if (value is PdfPatternColor)
                {
                    throw new System.ArgumentException("A pattern color can be used only with a pattern pen.");
                }
                color = value;
            }
        }

        /// <summary>
        /// Gets or sets the line width in points.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the dash pattern (lengths of dashes and gaps); null draws solid lines.
        /// </summary>
        public double[] DashPattern { get; set; }

        /// <summary>
        /// Gets or sets the offset of the dash pattern.
        /// </summary>
        public double DashOffset { get; set; }

        /// <summary>
        /// Gets or sets the shape of line ends.
        /// </summary>
        public PdfLineCap LineCap { get; set; }

        /// <summary>
        /// Gets or sets the shape of corners.
        /// </summary>
        public PdfLineJoin LineJoin { get; set; }

        /// <summary>
        /// Gets or sets the miter limit.
        /// </summary>
        public double MiterLimit { get; set; }

        #endregion
    }
}
