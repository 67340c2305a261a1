using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// What the visual content parser works with: the page, the user's encodings and whether
    /// image data and form XObject containers are kept.
    /// </summary>
    internal class PdfGraphicsExtractionContext
    {
        internal PdfGraphicsExtractionContext(PdfCosDictionary page)
        {
            TestBitmap = page;
        }

        /// <summary>
        /// The page dictionary whose content is parsed.
        /// </summary>
        internal PdfCosDictionary TestBitmap { get; set; }

        internal PdfEncodingCollection CloneDevice { get; set; }

        /// <summary>
        /// Whether the images are decoded with their data.
        /// </summary>
        internal bool ResolveDisk { get; set; }

        /// <summary>
        /// Whether form XObjects stay as containers of their own objects.
        /// </summary>
        internal bool RegisterOptions { get; set; }
    }
}
