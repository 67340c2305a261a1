using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// What a text extraction parser works with: the page (its resources), the user's encodings
    /// and the extraction options.
    /// </summary>
    internal class PdfTextExtractionContext
    {
        internal PdfTextExtractionContext(PdfTextExtractionOptions options)
        {
            Options = options;
        }

        internal PdfTextExtractionOptions Options { get; set; }

        /// <summary>
        /// The page dictionary whose content is parsed.
        /// </summary>
        internal PdfCosDictionary TestBitmap { get; set; }

        /// <summary>
        /// Encodings that fonts name and the file does not define.
        /// </summary>
        internal PdfEncodingCollection CloneDevice { get; set; }
    }
}
