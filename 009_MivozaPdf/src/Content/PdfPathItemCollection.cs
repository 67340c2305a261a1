using System.Collections.Generic;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     Collection of PDF visual object path items. Allows to examine path items.
    /// </summary>
    public class PdfPathItemCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfPathItem>
    {
        /// <summary>
        /// Wraps the given list without copying it, so changes made to that list show through this
        /// read-only view.
        /// </summary>
        internal PdfPathItemCollection(IList<PdfPathItem> items)
            : base(items)
        {
        }
    }
}
