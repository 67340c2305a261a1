/*
 * Draws a Pharmacode by rewriting the integer as a string of '0' and '1' and drawing each
 * character as one bar, wide for '0' and narrow for '1'. Bar widths come from xDimension,
 * WideToNarrowRatio and the gap setting. Validation restricts the number to 3...131070.
 */
using Mivoza.Pdf.NetStandard;

using System.Text;

namespace Mivoza.Pdf.Graphics
{
    public class PdfPharmacodeBarcode : Pdf1DBarcode
    {
		protected double wideToNarrowRatio;

		public PdfPharmacodeBarcode()
        {
        }

        public PdfPharmacodeBarcode(string data) : base(data)
        {
        }

        public double WideToNarrowRatio
		{
			get
			{
				return this.wideToNarrowRatio;
			}
			set
			{
				this.wideToNarrowRatio = value;
			}
		}

        public double IntercharacterSpaceSize
		{
			get
			{
				return this.intercharacterGapSize;
			}
			set
			{
				this.intercharacterGapSize = value;
			}
		}

        protected override void Initialize()
        {
			this.startSymbol = '\0';
			this.stopSymbol = '\0';

			this.xDimension = 1.44f;
            this.wideToNarrowRatio = 3;
            this.intercharacterGapSize = 2.8f;

            this.allowedSymbols = "0123456789";

            this.symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 3 });
            this.symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1 });
        }

        /// <summary>
        /// Draws one bar and returns only the horizontal advance: the left margin is added for
        /// drawing and then subtracted from the result. The bar is narrowed by barWidthReduction
        /// and centred in its slot. With a barWidth of 1.44 and a ratio of 3, a '0' advances 4.32.
        /// </summary>
        internal override double RenderSymbol(char x, double x_offset, double y_offset, double height, double barWidth)
		{
			BarcodeSymbol info = (BarcodeSymbol)this.symbolTable[x];
			double ret = x_offset;
			x_offset += this.left;
			if (info.Bars[0] > 1) // Wide bars
			{
				this.renderer.DrawBar(x_offset + (this.barWidthReduction / 2), y_offset, barWidth * this.wideToNarrowRatio - this.barWidthReduction, height, this.barColor);
				x_offset += barWidth * this.wideToNarrowRatio;
			}
			else // Narrow bars
			{
				this.renderer.DrawBar(x_offset + (this.barWidthReduction / 2), y_offset, barWidth - this.barWidthReduction, height, this.barColor);
				x_offset += barWidth;
			}
			return x_offset - this.left - ret;
		}

		/// <summary>
		/// This is bijective base 2, with digit 2 written as '0' and digit 1 as '1'. Each new digit
		/// is inserted at the front, so the result reads most significant first. For 10 the steps
		/// give '0' (leaving 4), '0' (leaving 1) and '1' (leaving 0), so the result is "100".
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder builder = new StringBuilder();
			int num = int.Parse(originalData);
			while (num != 0)
			{
				if (num % 2 == 0)
				{
					builder.Insert(0, '0');
					num = (num - 2) / 2;
				}
				else
				{
					builder.Insert(0, '1');
					num = (num - 1) / 2;
				}
			}
			return builder.ToString();
		}

		protected internal override bool ValidateData(string rawData)
		{
			bool valid = base.ValidateData(rawData);
            // Valid range 3...131070
			if (valid)
			{
				int number = int.Parse(rawData);
				// 131070 is 2^17 - 2, so every step is even and the result is sixteen wide bars; 3
				// gives "11", two narrow bars.
				valid = number >= 3 && number <= 131070;
			}

            return valid;
        }
	}
}
