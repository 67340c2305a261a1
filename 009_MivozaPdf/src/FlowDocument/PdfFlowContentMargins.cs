/*
 * Holds four plain settable distances with no range checks. The constructors give all zero, one
 * value on every side, each side set apart, or a new object with another instance's values, so
 * later changes to either do not reach the other.
 */
namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Margins of flow content (left, top, right, bottom), in points.
	/// </summary>
	public class PdfFlowContentMargins
	{
		/// <summary>
		/// All four sides stay 0 until set.
		/// </summary>
		public PdfFlowContentMargins()
		{
		}

		public PdfFlowContentMargins(double margin)
			: this(margin, margin, margin, margin)
		{
		}

		public PdfFlowContentMargins(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public PdfFlowContentMargins(PdfFlowContentMargins source)
			: this(source.Left, source.Top, source.Right, source.Bottom)
		{
		}

		public double Left { get; set; }

		public double Top { get; set; }

		public double Right { get; set; }

		public double Bottom { get; set; }
	}
}
