/*
 * Read-only list of search results that only library code can construct.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
    public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
    {
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> list) : base(list)
        {
        }
    }
}
