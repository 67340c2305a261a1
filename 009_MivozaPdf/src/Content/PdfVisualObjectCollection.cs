using System.Collections.Generic;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     Represents collection of PDF page visual objects.
    /// </summary>
    public class PdfVisualObjectCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfVisualObject>
    {
        /// <summary>
        /// Wraps the list without copying it, so callers can read it but cannot add or remove
        /// objects.
        /// </summary>
        internal PdfVisualObjectCollection(IList<PdfVisualObject> visualObjects)
            : base(visualObjects)
        {
        }
    }
}
