/*
 * Draws barcode parts (thin lines, filled bars and captions with an optional background strip)
 * onto the PdfGraphics assigned through Graphics, which must be set before any draw call.
 */
using Mivoza.Pdf.Graphics;
namespace Mivoza.Pdf.NetStandard
{
	internal class BarcodePainter
	{
		private PdfGraphics graphics = null;
		internal BarcodePainter ()
		{
		}
		internal PdfGraphics Graphics
		{
			get { return  graphics; }
			set { graphics = value; }
		}
		internal void DrawLine (double x1, double  y1, double  x2, double y2, PdfColor color)
		{
			// Lines use a fixed pen width of 0.3.
			PdfPen pen = new PdfPen(color, 0.3f);
			this.graphics.DrawLine(pen, x1, y1, x2, y2);
		}
		internal void DrawBar (double x, double  y, double  width, double height, PdfColor color)
		{
			// Zero-width bars are skipped, so nothing is drawn for them.
			if (width == 0)
			{
				return;
			}
			PdfBrush brush = new PdfBrush(color);
			this.graphics.DrawRectangle(null, brush, x, y, width, height, 0);
		}

		/// <summary>
		/// Defaults to centered horizontal alignment.
		/// </summary>
		internal void DrawText (string text, PdfFont font, double  x, double  y, double  width, double  height, double  backgroundWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			DrawText(text, font, x, y, width, height, backgroundWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
		}
		internal void DrawText (string text, PdfFont font, double  x, double  y, double  width, double  height, double  backgroundWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			PdfBrush textBrush = new PdfBrush(textColor);
			PdfBrush backgroundBrush = null;
			if (backgroundColor != null)
			{
				backgroundBrush = new PdfBrush(backgroundColor);
			}
			double fontSize = font.Size;
			PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, textBrush);
			PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
			layout.HorizontalAlign = horizontalAlign;
			layout.VerticalAlign = verticalAlign;
			// The anchor X follows the alignment: the box center, its right edge, or its left
			// edge.
			switch (horizontalAlign)
			{
			case PdfStringHorizontalAlign.Center: layout.X = x + width / 2; break;
			case PdfStringHorizontalAlign.Right: layout.X = x + width; break;
			default: layout.X = x; break;
			}
			// The background strip is fontSize tall and always centered on the box, e.g. x 10,
			// width 40 and backgroundWidth 20 put it from 20 to 40. Only Top and Bottom draw it
			// and set layout.Y.
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				this.graphics.DrawRectangle(null, backgroundBrush, x + width / 2 - backgroundWidth / 2, y, backgroundWidth, fontSize, 0);
				layout.Y = y;
			}
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				this.graphics.DrawRectangle(null, backgroundBrush, x + width / 2 - backgroundWidth / 2, y + height - fontSize, backgroundWidth, fontSize, 0);
				// Text sits just above the bottom edge, raised by a tenth of the font size.
				layout.Y = y + height - fontSize * 0.1;
			}
			this.graphics.DrawString(text, appearance, layout);
		}
	}
}
