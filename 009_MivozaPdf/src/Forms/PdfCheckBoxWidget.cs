using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a check-box widget annotation.
    /// </summary>
    public class PdfCheckBoxWidget : PdfCheckWidget
    {
        /// <summary>
        /// Creates a new instance of a PDF check-box widget object.
        /// </summary>
        public PdfCheckBoxWidget()
        {
        }

        /// <summary>
        /// Wraps an existing widget annotation dictionary instead of creating a new one.
        /// </summary>
        internal PdfCheckBoxWidget(PdfCosDictionary baseDictionary)
            : base(baseDictionary)
        {
        }
    }
}
