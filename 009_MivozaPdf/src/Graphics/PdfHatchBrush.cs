using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents a hatch brush.
	/// </summary>
	public class PdfHatchBrush : PdfPatternBrush
	{
		#region constructors

		/// <summary>
		/// Creates instance of the <see cref="PdfHatchBrush"/> class.
		/// </summary>
		public PdfHatchBrush() : this(20, 20)
		{
		}

		/// <summary>
		/// Creates instance of the <see cref="PdfHatchBrush"/> class using the specified hatch brush style.
		/// </summary>
		/// <param name="style"> Hatch brush style. </param>
		public PdfHatchBrush(PdfHatchBrushStyle style)
			: this()
		{
			// This goes through the setter, which redraws only if the style differs from the Cross
			// already drawn by this().
			Style = style;
		}

		/// <summary>
		/// Creates instance of the <see cref="PdfHatchBrush"/> class using the specified pattern cell width and height.		
		/// </summary>
		/// <param name="width"> Pattern cell width. </param>
		/// <param name="height"> Pattern cell height. </param>
		public PdfHatchBrush(double width, double height) : this(width, height, PdfHatchBrushStyle.Cross)
		{
		}

		/// <summary>
		/// Creates instance of the <see cref="PdfHatchBrush"/> class using the specified pattern cell width, height and style.		
		/// </summary>
		/// <param name="width"> Pattern cell width. </param>
		/// <param name="height"> Pattern cell height. </param>
		/// <param name="style"> Hatch brush style. </param>
		public PdfHatchBrush(double width, double height, PdfHatchBrushStyle style) :
			base(new PdfPatternColor(new PdfPatternColorSpace(new PdfColoredTilingPattern(width, height))))
		{
			// Fields must be set before UpdatePatternContent, which reads all of them.
			this.style = style;
			hatchColorPen = new PdfPen(PdfRgbColor.Black, 1);
			hatchBackgroundColorBrush = null;
			UpdatePatternContent();
		}

		#endregion

		/// <summary>
		/// Gets or sets the style of pattern.
		/// </summary>
		public PdfHatchBrushStyle Style
		{
			get
			{
				return style;
			}
			set
			{
				if (style != value)
				{
					style = value;
					UpdatePatternContent();
				}
			}
		}

		/// <summary>
		/// Gets or sets a color for painting hatch pattern.
		/// If hatch color pen is null then no hatch is drawn.
		/// The default value is <see cref="PdfRgbColor.Black"/>.
		/// </summary>		
		public PdfPen HatchColor
		{
			get
			{
				return hatchColorPen;
			}
			set
			{
				// Unlike Style, this always redraws, even when the same pen is assigned again.
				hatchColorPen = value;
				UpdatePatternContent();
			}
		}

		/// <summary>
		/// Gets or sets a background color for painting hatch pattern.
		/// By default background color is null.
		/// </summary>		
		public PdfBrush HatchBackgroundColor
		{
			get
			{
				return hatchBackgroundColorBrush;
			}
			set
			{
				hatchBackgroundColorBrush = value;
				UpdatePatternContent();
			}
		}

		/// <summary>
		/// Gets the width.
		/// </summary>
		public double Width
		{
			get
			{
				// The cast always holds for this class because every constructor builds a coloured
				// tiling pattern. The size is read from the pattern, so it is fixed after
				// construction.
				PdfColoredTilingPattern pattern = ((color.ColorSpace) as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern;
				return pattern.Width;
			}
		}

		/// <summary>
		/// Gets the height.
		/// </summary>
		public double Height
		{
			get
			{
				PdfColoredTilingPattern pattern = ((color.ColorSpace) as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern;
				return pattern.Height;
			}
		}

		#region private methods

		/// <summary>
		/// Rebuilds the whole tile from the current style, pen and background. The background is
		/// drawn first so the hatch lies on top of it.
		/// </summary>
		private void UpdatePatternContent()
		{
			double width = Width;
			double height = Height;
			PdfGraphics g = (((color.ColorSpace) as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Graphics;
			g.ClearContent();

			g.Container.RestoreVisualCoordinateSystem();

			if (hatchBackgroundColorBrush != null)
			{
				g.DrawRectangle(hatchBackgroundColorBrush, 0, 0, width, height);
			}

			// Without a pen only the background is drawn, or nothing at all when that is null too.
			if (hatchColorPen == null)
			{
				return;
			}

			switch (style)
			{
				case PdfHatchBrushStyle.Cross:
					DrawCross(g, width, height);
					break;
				case PdfHatchBrushStyle.DiagonalCross:
					DrawDiagonalCross(g, width, height);
					break;
				case PdfHatchBrushStyle.ForwardDiagonal:
					DrawForwardDiagonal(g, width, height);
					break;
				case PdfHatchBrushStyle.BackwardDiagonal:
					DrawBackwardDiagonal(g, width, height);
					break;
				case PdfHatchBrushStyle.Horizontal:
					DrawHorizontal(g, width, height);
					break;
				case PdfHatchBrushStyle.Vertical:
					DrawVertical(g, width, height);
					break;
				case PdfHatchBrushStyle.CheckerBoard:
					DrawCheckerBoard(g, width, height);
					break;
				case PdfHatchBrushStyle.LargeDiamond:
					DrawDiamond(g, 0, 0, width, height);
					break;
				case PdfHatchBrushStyle.SmallDiamond:
					// Small variants use half the cell and are centred in it. For a 20x20 cell the
					// shape is 10x10 at (5, 5).
					DrawDiamond(g, width / 4, height / 4, width / 2, height / 2);
					break;
				case PdfHatchBrushStyle.LargeDisc:
					DrawDisc(g, 0, 0, width, height);
					break;
				case PdfHatchBrushStyle.SmallDisc:
					DrawDisc(g, width / 4, height / 4, width / 2, height / 2);
					break;
				case PdfHatchBrushStyle.LargeCircle:
					DrawCircle(g, 0, 0, width, height);
					break;
				case PdfHatchBrushStyle.SmallCircle:
					DrawCircle(g, width / 4, height / 4, width / 2, height / 2);
					break;
				// An unknown style leaves just the background.
				default:
					break;
			}
		}

		private void DrawCross(PdfGraphics g, double width, double height)
		{
			g.DrawLine(hatchColorPen, width / 2, 0, width / 2, height);
			g.DrawLine(hatchColorPen, 0, height / 2, width, height / 2);
		}


		private void DrawDiagonalCross(PdfGraphics g, double width, double height)
		{
			g.DrawLine(hatchColorPen, 0, 0, width, height);
			g.DrawLine(hatchColorPen, 0, height, width, 0);
		}

		private void DrawForwardDiagonal(PdfGraphics g, double width, double height)
		{
			// Three parallel lines are drawn, one through the cell corners and one offset by a
			// cell on each side. This paints the parts of a wide stroke that spill over the tile
			// edges, so the tiled lines join. For a 20x20 cell: (-20,20)-(20,-20), (0,20)-(20,0),
			// (0,40)-(40,0).
			g.DrawLine(hatchColorPen, -width, height, width, -height);
			g.DrawLine(hatchColorPen, 0, height, width, 0);
			g.DrawLine(hatchColorPen, 0, 2 * height, 2 * width, 0);
		}

		private void DrawBackwardDiagonal(PdfGraphics g, double width, double height)
		{
			// Mirror of the forward diagonal, with the same one-cell offsets for seamless tiling.
			g.DrawLine(hatchColorPen, -width, 0, width, 2 * height);
			g.DrawLine(hatchColorPen, 0, 0, width, height);
			g.DrawLine(hatchColorPen, 0, -height, 2 * width, height);
		}

		private void DrawHorizontal(PdfGraphics g, double width, double height)
		{
			g.DrawLine(hatchColorPen, 0, height / 2, width, height / 2);
		}

		private void DrawVertical(PdfGraphics g, double width, double height)
		{
			g.DrawLine(hatchColorPen, width / 2, 0, width / 2, height);
		}


		private void DrawCheckerBoard(PdfGraphics g, double width, double height)
		{
			PdfBrush brush = null;
			// Filled styles reuse the pen's colour as a brush. A pattern colour has to be wrapped
			// in a PdfPatternBrush instead of a plain PdfBrush.
			PdfPatternColor patternColor = hatchColorPen.Color as PdfPatternColor;

			if (patternColor != null)
			{
				brush = new PdfPatternBrush(patternColor);
			}
			else
			{
				brush = new PdfBrush(hatchColorPen.Color);
			}

			// Two opposite quarters are filled; repeating the tile gives the alternating board.
			g.DrawRectangle(brush, 0, 0, width / 2, height / 2);

			g.DrawRectangle(brush, width / 2, height / 2, width / 2, height / 2);
		}

		private void DrawDiamond(PdfGraphics g, double x, double y, double width, double height)
		{
			PdfBrush brush = null;
			PdfPatternColor patternColor = hatchColorPen.Color as PdfPatternColor;

			if (patternColor != null)
			{
				brush = new PdfPatternBrush(patternColor);
			}
			else
			{
				brush = new PdfBrush(hatchColorPen.Color);
			}

			PdfPath path = new PdfPath();

			// The diamond's corners sit at the midpoints of the edges of the given box.
			path.StartSubpath(x, y + height / 2);
			path.AddLineTo(x + width / 2, y);
			path.AddLineTo(x + width, y + height / 2);
			path.AddLineTo(x + width / 2, y + height);
			path.CloseSubpath();

			g.DrawPath(brush, path);
		}

		private void DrawDisc(PdfGraphics g, double x, double y, double width, double height)
		{
			PdfBrush brush = null;
			PdfPatternColor patternColor = hatchColorPen.Color as PdfPatternColor;

			if (patternColor != null)
			{
				brush = new PdfPatternBrush(patternColor);
			}
			else
			{
				brush = new PdfBrush(hatchColorPen.Color);
			}

			g.DrawEllipse(brush, x, y, width, height);
		}


		private void DrawCircle(PdfGraphics g, double x, double y, double width, double height)
		{
			// Circles are outlined with the pen itself, whereas discs are filled with its colour.
			g.DrawEllipse(hatchColorPen, x, y, width, height);
		}

		#endregion


		#region private fields

		private PdfHatchBrushStyle style;

		private PdfPen hatchColorPen;
		private PdfBrush hatchBackgroundColorBrush;

		#endregion
	}
}
