/*
 * Draws a QR code into a PDF barcode area: the payload is encoded into a module matrix, whose size
 * scaled by xDimension gives the reported width and height, and Render paints it cell by cell. Raw
 * binaryData takes precedence; otherwise UTF8 mode sends Data as bytes with a byte-order mark in
 * front, and any other character set passes the text with that set. Each measuring or rendering
 * call re-encodes from the current properties, so changes between calls take effect.
 */
using System;
using System.Text;

using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	public class PdfQrBarcode : Pdf2DBarcode
	{
		
		/// <summary>
		/// Defaults are level L, ISO-8859-1 and a one-space Data string; the single encoder
		/// instance is reused by every later call.
		/// </summary>
		public PdfQrBarcode()
		{
			this._errorCorrectionLevel = PdfQrBarcodeErrorCorrectionLevel.L;
			this._characterSet = PdfQrBarcodeCharacterSet.ISO88591;
			this.data = " ";
			this._encoder = new QrCodeEncoder();
		}

		
		public PdfQrBarcodeErrorCorrectionLevel ErrorCorrectionLevel
		{
			get
			{
				return this._errorCorrectionLevel;
			}
			set
			{
				this._errorCorrectionLevel = value;
			}
		}

		
		public PdfQrBarcodeCharacterSet CharacterSet
		{
			get
			{
				return this._characterSet;
			}
			set
			{
				this._characterSet = value;
			}
		}
		
		protected override double GetActualHeight()
		{
			if (binaryData != null)
            {
                encoder = _encoder.Encode(binaryData, _errorCorrectionLevel);
            }
            else if (_characterSet == PdfQrBarcodeCharacterSet.UTF8)
            {
                // UTF8 mode turns the text into bytes and puts Encoding.UTF8's byte-order mark in
                // front, so the byte overload gets both; e.g. "Aé" is 3 text bytes, 6 in all.
                byte[] source = System.Text.Encoding.UTF8.GetBytes(Data);
                var preamble = System.Text.Encoding.UTF8.GetPreamble();
                var arraAll = new byte[preamble.Length + source.Length];
                System.Array.Copy(preamble, arraAll, preamble.Length);
                System.Array.Copy(source, 0, arraAll, preamble.Length, source.Length);
                encoder = _encoder.Encode(arraAll, _errorCorrectionLevel);
            }
            else
            {
                encoder = _encoder.Encode(Data, _errorCorrectionLevel, _characterSet);
            }
            // Module rows times module size; e.g. 21 rows with xDimension 2 give 42.
            double num = (double) xDimension * (double) encoder.GetHeight();

            return num;
		}

	
		protected override double GetActualWidth()
		{
			if (binaryData != null)
            {
                encoder = _encoder.Encode(binaryData, _errorCorrectionLevel);
            }
            else if (_characterSet == PdfQrBarcodeCharacterSet.UTF8)
            {
                byte[] source = System.Text.Encoding.UTF8.GetBytes(Data);
                var preamble = System.Text.Encoding.UTF8.GetPreamble();
                var arraAll = new byte[preamble.Length + source.Length];
                System.Array.Copy(preamble, arraAll, preamble.Length);
                System.Array.Copy(source, 0, arraAll, preamble.Length, source.Length);
                encoder = _encoder.Encode(arraAll, _errorCorrectionLevel);
            }
            else
            {
                encoder = _encoder.Encode(Data, _errorCorrectionLevel, _characterSet);
            }
            double num = (double) xDimension * (double) encoder.GetWidth();

            return num;
        }

		protected internal override void Render()
		{
			if (binaryData != null)
            {
                encoder = _encoder.Encode(binaryData, _errorCorrectionLevel);
            }
            else if (_characterSet == PdfQrBarcodeCharacterSet.UTF8)
            {
                byte[] source = System.Text.Encoding.UTF8.GetBytes(Data);
                var preamble = System.Text.Encoding.UTF8.GetPreamble();
                var arraAll = new byte[preamble.Length + source.Length];
                System.Array.Copy(preamble, arraAll, preamble.Length);
                System.Array.Copy(source, 0, arraAll, preamble.Length, source.Length);
                encoder = _encoder.Encode(arraAll, _errorCorrectionLevel);
            }
            else
            {
                encoder = _encoder.Encode(Data, _errorCorrectionLevel, _characterSet);
            }
            // Cells equal to 0 get a filled barColor square; any other value leaves the background
            // showing.
            sbyte[][] matrix = encoder.GetModules();

            // The full-size background rectangle is drawn first so the module squares land on top
            // of it.
            if (backgroundColor != null)
            {
                renderer.DrawBar(left, top, encoder.GetWidth() * xDimension, encoder.GetHeight() * xDimension, backgroundColor);
            }

            // y walks the outer array, placed downward from top; x walks the inner array,
            // placed rightward from left.
            for (int y = 0; y < matrix.Length; y++)
            {
                for (int x = 0; x < matrix[y].Length; x++)
                {
                    if (matrix[y][x] == 0)
                    {
                        // Each square is offset by its column and row; with xDimension 3 the cell
                        // x=4, y=2 lands at left+12, top+6.
                        renderer.DrawBar(left + x * xDimension, top + y * xDimension, xDimension, xDimension, barColor);
                    }
                }
            }
		}

		
		private Mivoza.Pdf.NetStandard.QrCodeEncoder _encoder;

		
		/// <summary>
		/// Holds the latest encoded matrix, overwritten by each measure or render call and read
		/// straight after.
		/// </summary>
		private Mivoza.Pdf.NetStandard.QrCodeMatrix encoder;

		
		private PdfQrBarcodeErrorCorrectionLevel _errorCorrectionLevel;

		
		private PdfQrBarcodeCharacterSet _characterSet;
	}
}
