/*
 * Uses the RM4SCC encoder unchanged, including its symbol table, start and stop symbols, and check
 * character.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfSingaporePostBarcode : PdfRm4sccBarcode
    {
        public PdfSingaporePostBarcode()
        {
        }

        public PdfSingaporePostBarcode(string data) : base(data)
        {
        }
    }
}
