/*
 * Keeps the RM4SCC symbol table and setup, then sets the start and stop symbols to '\0' and
 * returns null from GetCheckSumSymbols in place of the RM4SCC check character.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfKixBarcode : PdfRm4sccBarcode
    {
        public PdfKixBarcode()
        {
        }

        public PdfKixBarcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.startSymbol = '\0';
            this.stopSymbol = '\0';
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            return null;
        }
    }
}
