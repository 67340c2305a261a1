namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of a Centroid Barcode symbol object. 
    /// It has all properties, methods from the Pdf1DBarcode.
    /// </summary>
    public class PdfUspsFimBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfUspsFimBarcode class.
        /// </summary>
        public PdfUspsFimBarcode()
            : base()
        {

        }

        public PdfUspsFimBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// base.Initialize is not called, so every setting this symbology needs must be assigned
        /// here.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '\0';
            stopSymbol = '\0';

            enableCheckSum = false;
            showCheckSum = false;

            allowedSymbols = "ABCD";
            intercharacterGapSize = 0;

            // The data is always a single letter from A to D, and each letter maps to one fixed
            // bar pattern below.
            requiredLength = new int[] { 1 };
            barcodeTextPosition = PdfBarcodeTextPosition.None;

            // The second argument differs for each letter (0 to 3). Each byte array lists the
            // element widths of that pattern.
            symbolTable['A'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('A', 0, new byte[] { 
           1,1,1,5,1,5,1,1,1 });
            symbolTable['B'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('B', 1, new byte[] { 
           1,3,1,1,1,3,1,1,1,3,1 });
            symbolTable['C'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('C', 2, new byte[] { 
           1,1,1,3,1,3,1,3,1,1,1 });
            symbolTable['D'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('D', 3, new byte[] { 
           1,1,1,1,1,3,1,3,1,1,1,1,1 });

        }
    }
}
