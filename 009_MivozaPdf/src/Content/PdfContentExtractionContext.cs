using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Represents content extraction context.
    /// </summary>
    public class PdfContentExtractionContext
    {
        private ContentParserContext _textExtractionContext;
        private GraphicsExtractionContext _graphicsExtractionContext;

        /// <summary>
        /// Initializes a new instance of the PdfContentExtractionContext class.
        /// </summary>
        public PdfContentExtractionContext()
        {
            // Both contexts are created with no argument, so TextExtractionOptions can be read or
            // set right away; it stays tied to whatever the text context holds.
            _textExtractionContext = new ContentParserContext(null);
            _graphicsExtractionContext = new GraphicsExtractionContext(null);
        }

        internal ContentParserContext TextExtractionContext
        {
            get { return _textExtractionContext; }
        }

        /// <summary>
        /// Gets or sets the text extraction options.
        /// </summary>
        public PdfTextExtractionOptions TextExtractionOptions
        {
            // Forwards straight to the text context, so options set here apply to any extraction
            // that uses this context.
            get { return _textExtractionContext.Options; }
            set { _textExtractionContext.Options = value; }
        }

        internal GraphicsExtractionContext GraphicsExtractionContext
        {
            get { return _graphicsExtractionContext; }
        }
    }
}
