/*
 * Read-only list of text fragments that only library code can construct.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
    public sealed class PdfTextFragmentCollection : ReadOnlyCollection<PdfTextFragment>
    {
        internal PdfTextFragmentCollection(IList<PdfTextFragment> list) : base(list)
        {
        }
    }
}
