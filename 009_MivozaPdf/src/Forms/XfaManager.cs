using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Finds the form fields behind the widget annotations of a page that was read from a file
    /// (ISO 32000-1, 12.7.3.1).
    /// </summary>
    internal static class XfaManager
    {
        /// <summary>
        /// The terminal field of a widget: the widget itself when field and widget are one
        /// dictionary (it has a /T), else its /Parent field; null when the widget belongs to no
        /// field.
        /// </summary>
        internal static PdfCosDictionary GetFieldDisplayItem(PdfCosDictionary widget)
        {
            if (widget[PdfNames.T] != null)
            {
                return widget;
            }

            PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
            if (parent != null && (parent[PdfNames.T] != null || parent[PdfNames.FT] != null))
            {
                return parent;
            }

            return null;
        }
    }
}
