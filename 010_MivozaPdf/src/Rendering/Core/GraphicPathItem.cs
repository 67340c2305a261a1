/*
 * Represents one node of a path chain: a command byte, a flat array of x,y coordinate pairs and a
 * link to the next node. Command codes fit in the low four bits, matching CmdMask. The polygon and
 * orientation flags sit in the high four bits, matching OrientationMask. Transform maps the
 * coordinates in place. ToString writes the coordinates followed by the command.
 */
using System.Text;

namespace Mivoza.Pdf.Rendering.Core
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GraphicPathItem
	{
		public const int CmdStop = (int)0;

		public const int CmdMoveTo = (int)1;

		public const int CmdLineTo = (int)2;

		public const int CmdCCurve = (int)3;

		public const int CmdVCurve = (int)4;

		public const int CmdYCurve = (int)5;

		public const int CmdClose = (int)6;

		public const int CmdEndPoly = (int)0x0f;

		public const int CmdMask = (int)0x0f;

		internal const int Ordinary = (int)0;

		internal const int EndPoly1 = 0x10;

		internal const int EndPoly2 = 0x20;

		internal const int CloseP = 0x40;

		internal const int PolyFlgCW = 0x80;

		internal const int OrientationMask = 0xf0;

		private byte itemCommand;
		private double[] points;
		private GraphicPathItem next; // next item in linked list

		internal GraphicPathItem()
		{
		}

		/// <summary>
		/// Clones the coordinate array but leaves Next null, so the copy starts out detached. The
		/// source must have a non-null Points array.
		/// </summary>
		internal GraphicPathItem(GraphicPathItem item)
		{
			itemCommand = item.itemCommand;
			points = (double[])item.Points.Clone();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public byte ItemCommand { get { return itemCommand; } set { itemCommand = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double[] Points { get { return points; } set { points = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GraphicPathItem Next { get { return next; } set { next = value; } }

		/// <summary>
		/// Applies the affine map x' = M11·x + M21·y + TX and y' = M12·x + M22·y + TY. The loop
		/// bound skips an unpaired trailing value. Example: M11 = M22 = 2, TX = 10, TY = 0 maps
		/// (3,4) to (16,8).
		/// </summary>
		internal void Transform(Mivoza.Pdf.Graphics.PdfMatrix matrix)
		{
			if (points != null)
			{
				double x, y;
				for (int i = 0; i < points.Length - 1; i += 2)
				{
					x = matrix.M11 * points[i] + matrix.M21 * points[i + 1] + matrix.TX;
					y = matrix.M12 * points[i] + matrix.M22 * points[i + 1] + matrix.TY;
					points[i] = x;
					points[i + 1] = y;
				}
			}
		}

		/// <summary>
		/// Coordinates are written with up to six decimals using the current culture. For example,
		/// a line to (1.5,2) gives "1.5 2 2". The command number is left out only when it equals
		/// 0xFF.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < points.Length; i++)
			{
				sb.AppendFormat("{0:0.######} ", points[i]);
			}
			if (itemCommand != 0xFF)
				sb.Append(itemCommand);
			return sb.ToString();
		}
	}
}
