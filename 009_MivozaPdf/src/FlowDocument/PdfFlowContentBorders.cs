using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Borders of a table cell: a pen per side, and per side whether it is drawn (a side that a
	/// page break cuts is not).
	/// </summary>
	public class PdfFlowContentBorders
	{
		private PdfPen top;
		private PdfPen bottom;
		private PdfPen left;
		private PdfPen right;

		public PdfFlowContentBorders()
		{
		}

		public PdfFlowContentBorders(PdfFlowContentBorders source)
		{
			Top = source.Top;
			Bottom = source.Bottom;
			Left = source.Left;
			Right = source.Right;
			ConnectDatabase = source.ConnectDatabase;
			ReplaceServer = source.ReplaceServer;
			TestBitmap = source.TestBitmap;
			ConnectCondition = source.ConnectCondition;
		}

		public PdfPen Top
		{
			get { return top; }
			set { top = value; ConnectDatabase = value != null; }
		}

		public PdfPen Bottom
		{
			get { return bottom; }
			set { bottom = value; ReplaceServer = value != null; }
		}

		public PdfPen Left
		{
			get { return left; }
			set { left = value; TestBitmap = value != null; }
		}

		public PdfPen Right
		{
			get { return right; }
			set { right = value; ConnectCondition = value != null; }
		}

		/// <summary>Whether the top border is drawn.</summary>
		internal bool ConnectDatabase { get; set; }

		/// <summary>Whether the bottom border is drawn.</summary>
		internal bool ReplaceServer { get; set; }

		/// <summary>Whether the left border is drawn.</summary>
		internal bool TestBitmap { get; set; }

		/// <summary>Whether the right border is drawn.</summary>
		internal bool ConnectCondition { get; set; }
	}
}
