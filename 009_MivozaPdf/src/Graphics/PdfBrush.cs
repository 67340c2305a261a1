namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    ///     Represent a brush.
    /// </summary>
    public class PdfBrush
    {
        #region Protected Fields

        /// <summary>
        ///     The brush color.
        /// </summary>
        protected PdfColor color;

        #endregion

        #region Public Constructors

        /// <summary>
        ///     Initializes a new instance of the PdfBrush class with a default color.
        /// </summary>
        public PdfBrush() : this(new PdfRgbColor(0, 0, 0))
        {
        }

        /// <summary>
        ///     Initializes a new instance of the PdfBrush class with specified color.
        /// </summary>
        /// <param name="color">The color that represent brush.</param>
        public PdfBrush(PdfColor color)
        {
            // Going through the Color setter rather than the field applies the pattern colour
            // check here too, so passing a pattern colour to this constructor throws.
            Color = color;
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Gets or sets the brush color.
        /// </summary>
        public virtual PdfColor Color
        {
            get { return color; }
            set
            {
                // A plain brush paints only with a solid colour; pattern colours are rejected here
                // and need a pattern brush. A null value passes this test and is stored.
                if (value is PdfPatternColor)
                {
                    throw new System.ArgumentException("A pattern color can be used only with a pattern brush.");
                }

                // Reached only when the value is not a pattern colour, so the field never holds
                // one.
                color = value;
            }
        }

        #endregion
    }
}
