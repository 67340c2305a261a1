using Mivoza.Pdf.Graphics;


namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Options used to customize the behavior of PDF text extraction.
    /// </summary>
    public class PdfTextExtractionOptions
    {
        /// <summary>
        /// Filled only through VisualExtractionBounds or the constructor; StandardExtractionBounds
        /// is set separately and is never derived from it here.
        /// </summary>
        private PdfVisualRectangle m_visualBounds;
        private PdfStandardRectangle m_standardBounds;
        private bool m_includePartialMatches;

        /// <summary>
        /// Initializes an instance of the PdfTextExtractionOptions class.
        /// </summary>
        public PdfTextExtractionOptions()
        {
            // Partial matches default to on, so text crossing the bounds is kept unless a caller
            // turns this off.
            m_includePartialMatches = true;
        }

        /// <summary>
        /// Initializes an instance of the PdfTextExtractionOptions class.
        /// </summary>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds) : this()
        {
            m_visualBounds = visualExtractionBounds;
        }

        /// <summary>
        /// Gets or sets the rectangle, specified in visual coordinates, to extract text from.
        /// </summary>
        public PdfVisualRectangle VisualExtractionBounds
        {
            get
            {
                return m_visualBounds;
            }
            set
            {
                m_visualBounds = value;
            }
        }

        /// <summary>
        /// No public setter; nothing in this class keeps it in step with VisualExtractionBounds.
        /// </summary>
        internal PdfStandardRectangle StandardExtractionBounds
        {
            get
            {
                return m_standardBounds;
            }
            set
            {
                m_standardBounds = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include text that crosses extraction bounds.
        /// </summary>
        public bool IncludePartialMatches
        {
            get
            {
                return m_includePartialMatches;
            }
            set
            {
                m_includePartialMatches = value;
            }
        }

    }
}
