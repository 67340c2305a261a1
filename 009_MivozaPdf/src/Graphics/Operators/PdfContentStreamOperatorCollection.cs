/*
 * Ordered list of content stream operators, using the add, insert and remove behaviour inherited
 * from Collection.
 */
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
    {
        public PdfContentStreamOperatorCollection()
        {
        }
    }
}
