using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Represents the PDF page optional content.
    /// </summary>
    public class PdfPageOptionalContent : PdfPageContent
    {
        /// <summary>
        /// Carries page content, rooted in the parent dictionary, that holds an optional-content
        /// layer.
        /// </summary>
        internal PdfPageOptionalContent(PdfCosDictionary parent)
            : base(parent)
        {
        }
    }
}
