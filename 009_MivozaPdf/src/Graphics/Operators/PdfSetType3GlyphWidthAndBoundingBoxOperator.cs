/*
 * Holds a Type 3 glyph's horizontal and vertical widths and its bounding box, given as lower-left
 * and upper-right corners, and writes them as operator operands. WriteTo emits the six numbers in
 * the order wx, wy, llx, lly, urx, ury, then the base class output, since PDF puts operands before
 * their operator. The properties set the fields without checks, and the parameterless constructor
 * leaves all six at zero.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetType3GlyphWidthAndBoundingBoxOperator : PdfContentStreamOperator
	{
		private double widthX;
		private double widthY;
		private double lowerLeftX;
		private double lowerLeftY;
		private double upperRightX;
		private double upperRightY;

		public double WX
		{
			get
			{
				return widthX;
			}
			set
			{
				widthX = value;
			}
		}

		public double WY
		{
			get
			{
				return widthY;
			}
			set
			{
				widthY = value;
			}
		}

		public double LLX
		{
			get
			{
				return lowerLeftX;
			}
			set
			{
				lowerLeftX = value;
			}
		}

		public double LLY
		{
			get
			{
				return lowerLeftY;
			}
			set
			{
				lowerLeftY = value;
			}
		}

		public double URX
		{
			get
			{
				return upperRightX;
			}
			set
			{
				upperRightX = value;
			}
		}

		public double URY
		{
			get
			{
				return upperRightY;
			}
			set
			{
				upperRightY = value;
			}
		}

		public PdfSetType3GlyphWidthAndBoundingBoxOperator()
			: base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
		}

		public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx, double ury)
			: base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
			widthX = wx;
			widthY = wy;
			lowerLeftX = llx;
			lowerLeftY = lly;
			upperRightX = urx;
			upperRightY = ury;
		}

		internal override void WriteTo(Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[6] { widthX, widthY, lowerLeftX, lowerLeftY, upperRightX, upperRightY });
			base.WriteTo(stream);
		}
	}
}
