using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents CoOp25 barcode.
	/// </summary>
	public class PdfCoop25Barcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCoop25Barcode"/> class.
		/// </summary>
		public PdfCoop25Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCoop25Barcode" /> class.
		/// </summary>
		/// <param name="data">The data to be encoded.</param>
		public PdfCoop25Barcode(string data) : base(data)
		{
		}

		/// <summary>
		/// Does not call base.Initialize, so the start and stop symbols, alphabet, ratio and digit
		/// patterns all come only from this method.
		/// </summary>
		protected override void Initialize()
		{
			this.startSymbol = 'þ';
			this.stopSymbol = 'ÿ';
			this.allowedSymbols = "0123456789";
			// A wide element is drawn twice the width of a narrow one.
			this.wideToNarrowRatio = 2;

			// Each digit pattern has five elements, each 1 (narrow) or 2 (wide), with exactly two
			// wide ones.
			this.symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 2, 2, 1, 1, 1 });
			this.symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1, 1, 1, 2, 2 });
			this.symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 2, 1, 2 });
			this.symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 1, 2, 2, 1 });
			this.symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 2, 1, 1, 2 });
			this.symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 1, 2, 1 });
			this.symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 });
			this.symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 2, 1, 1, 1, 2 });
			this.symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 });
			this.symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 2, 1, 2, 1, 1 });
			// The start and stop patterns use three elements and a value of 0 and are added around
			// the data, not typed in by the caller.
			this.symbolTable['þ'] = new BarcodeSymbol('þ', 0, new byte[] { 2, 1, 2 });
			this.symbolTable['ÿ'] = new BarcodeSymbol('ÿ', 0, new byte[] { 1, 2, 2 });
		}
	}
}
