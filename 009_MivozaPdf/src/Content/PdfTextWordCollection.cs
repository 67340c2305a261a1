/*
 * Read-only list of words that only library code can construct.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Content
{
    public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
    {
        internal PdfTextWordCollection(IList<PdfTextWord> list) : base(list)
        {
        }
    }
}
