namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// PdfVisualObjectGraphicsState
    /// </summary>
    public class PdfVisualObjectGraphicsState
    {
        /// <summary>
        /// Fill and stroke opacity are kept as plain numbers; nothing here clamps them to the 0 to
        /// 100 range.
        /// </summary>
        private double propStoreThrow;
        private double variableSubmit;

        /// <summary>
        /// Null when no clipping path applies.
        /// </summary>
        private PdfPathVisualObject clippingPath;
        private string propStoreSet;

        internal PdfVisualObjectGraphicsState()
        {
        }

        /// <summary>
        /// Gets the current fill opacity in percent (100 - opaque, 0 - transparent). Fill opacity affects both text and path fill.
        /// </summary>
        public double FillAlpha
        {
            get
            {
                return propStoreThrow;
            }
            internal set
            {
                propStoreThrow = value;
            }
        }

        /// <summary>
        /// Gets the current stroke opacity in percent (100 - opaque, 0 - transparent).
        /// </summary>
        public double StrokeAlpha
        {
            get
            {
                return variableSubmit;
            }
            internal set
            {
                variableSubmit = value;
            }
        }

        /// <summary>
        /// Gets current clipping path.
        /// </summary>
        public PdfPathVisualObject ClippingPath
        {
            get
            {
                return clippingPath;
            }
            internal set
            {
                clippingPath = value;
            }
        }

        /// <summary>
        /// Plain string slot, set by internal code only; not validated here.
        /// </summary>
        internal string ReplaceComponent
        {
            get
            {
                return this.propStoreSet;
            }
            set
            {
                this.propStoreSet = value;
            }
        }
    }
}
