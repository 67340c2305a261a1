namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Base of all colours: a colour space and the components in it.
    /// </summary>
    public abstract class PdfColor
    {
        private PdfColorSpace colorSpace;

        protected PdfColor(PdfColorSpace colorSpace)
        {
            this.colorSpace = colorSpace;
        }

        /// <summary>
        /// Gets the colour space of this colour.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get { return colorSpace; }
        }

        /// <summary>
        /// Returns a copy of this colour.
        /// </summary>
        public abstract PdfColor Copy();

        /// <summary>
        /// Writes the colour components to values from offset and returns their count.
        /// </summary>
        internal abstract int RegisterOptions(double[] values, int offset);
    }
}
