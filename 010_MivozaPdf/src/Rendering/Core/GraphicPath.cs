/*
 * Builds a path as a singly linked list of items, keeping head and tail references and a running
 * total of stored coordinate values. The Gen methods append items at the tail and update the
 * current point. The relative variants use that current point as their base, so calls must come in
 * drawing order. A path built with no arguments starts with a move to (0,0). AddMove prepends at
 * the head and RemoveMove drops the head.
 */
using System.Text;

namespace Mivoza.Pdf.Rendering.Core
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GraphicPath
	{
		/// <summary>
		/// curX/curY hold the end point of the last Gen call. curMoveX/curMoveY hold an offset that
		/// SetLastMove stores and GenRel uses once, then clears.
		/// </summary>
		private double curMoveX = 0, curMoveY = 0, curX = 0, curY = 0;

		private GraphicPathItem start;
		/// <summary>
		/// Counts doubles, not points: a move adds 2, a C curve adds 6 and a close adds 0.
		/// </summary>
		private int pointCount;
		private GraphicPathItem lastItem;

		internal GraphicPath() 
		{
			start = new GraphicPathItem();
			lastItem = start;
			start.ItemCommand = GraphicPathItem.CmdMoveTo;
			start.Points = new double[] { 0, 0 };
			pointCount = 2;
		}

		/// <summary>
		/// Takes the given item as both head and tail, and counts only that item's coordinates.
		/// </summary>
		internal GraphicPath(GraphicPathItem start)
		{
			this.start = start;
			lastItem = start;
			pointCount = start.Points.Length;
		}

		/// <summary>
		/// Item copies are detached nodes, so each one is appended through AddItem to relink the
		/// chain and keep the tail and count right.
		/// </summary>
		internal GraphicPath(GraphicPath path)
		{
			start = new GraphicPathItem(path.start);
			lastItem = start;
			pointCount = start.Points.Length;
			GraphicPathItem toCopy = path.start.Next;
			while (toCopy != null)
			{
				AddItem(new GraphicPathItem(toCopy));
				toCopy = toCopy.Next;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GraphicPathItem Start { get { return start; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int PointCount { get { return pointCount; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double[] Points { get { return null; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public byte[] Operators { get { return null; } }

		internal GraphicPathItem LastItem { get { return lastItem; } }

		/// <summary>
		/// Works on the stored coordinates as they are, with no matrix. The ±999999 starting values
		/// mean that a path with no coordinates ends with min greater than max.
		/// </summary>
		internal void ComputeBBbox(ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			minX = 999999;
			minY = 999999;
			maxX = -999999;
			maxY = -999999;
			double[] points = null;
			GraphicPathItem item = start;
			while (item != null)
			{
				points = item.Points;
				for (int i = 0; i < points.Length; i += 2)
				{
					if (points[i] < minX)
						minX = points[i];
					if (points[i] > maxX)
						maxX = points[i];
					if (points[i + 1] < minY)
						minY = points[i + 1];
					if (points[i + 1] > maxY)
						maxY = points[i + 1];
				}
				item = item.Next;
			}
		}

		/// <summary>
		/// Links the other path's own nodes in, without copying them, so both paths share those
		/// items from then on.
		/// </summary>
		internal void AddPath(GraphicPath path)
		{
			lastItem.Next = path.Start;
			lastItem = path.LastItem;
			pointCount += path.PointCount;
		}

		internal void AddItem(GraphicPathItem item)
		{
			lastItem.Next = item;
			lastItem = item;
			pointCount += item.Points.Length;
		}

		/// <summary>
		/// Drops the head item and subtracts 2, assuming the head is a move. It does nothing when
		/// the head is the only item.
		/// </summary>
		internal void RemoveMove()
		{
			if (start.Next != null)
			{
				start = start.Next;// remove initial move
				pointCount -= 2;
			}
		}

		/// <summary>
		/// Puts a new move in front of the current head. The tail stays unchanged.
		/// </summary>
		internal void AddMove(double x, double y)
		{
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = GraphicPathItem.CmdMoveTo;
			item.Points = new double[] { x, y };
			item.Next = start;
			start = item;
			pointCount += 2;
		}

		internal void AddPoly()
		{
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = GraphicPathItem.CmdClose;
			item.Points = new double[] { };
			AddItem(item);
		}

		/// <summary>
		/// Returns the current point, not the pending move offset.
		/// </summary>
		private void GetLastMove(out double x, out double y)
		{
			x = curX;
			y = curY;
		}

		internal void SetLastMove(double x, double y)
		{
			curMoveX = x;
			curMoveY = y;
		}

		internal void GenLine(double x, double y)
		{
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = GraphicPathItem.CmdLineTo;
			item.Points = new double[] { x, y };
			AddItem(item);
			curX = x;
			curY = y;
		}

		/// <summary>
		/// Example: with the current point at (10,5), GenRelLine(3,-2) adds a line to (13,3).
		/// </summary>
		internal void GenRelLine(double x, double y)
		{
			double curX, curY;
			GetLastMove(out curX, out curY);
			GenLine(curX + x, curY + y);
		}

		/// <summary>
		/// Example: with the current point at (10,10) and SetLastMove(5,0), GenRel(1,1) moves to
		/// (16,11) and resets the offset to zero.
		/// </summary>
		internal void GenRel(double x, double y)
		{
			double curX, curY;
			GetLastMove(out curX, out curY);
			GenMove(curMoveX + curX + x, curMoveY + curY + y);
			curMoveX = curMoveY = 0;
		}

		internal void GenMove(double x, double y)
		{
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = GraphicPathItem.CmdMoveTo;
			item.Points = new double[] { x, y };
			AddItem(item);
			curX = x;
			curY = y;
		}

		internal void GenC(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			GraphicPathItem item = new GraphicPathItem();
			item.ItemCommand = GraphicPathItem.CmdCCurve;
			item.Points = new double[] { x1, y1, x2, y2, x3, y3 };
			AddItem(item);
			curX = x3;
			curY = y3;
		}

		/// <summary>
		/// Each point is relative to the one before it. From (0,0), the arguments (1,0, 1,0, 1,0)
		/// give control points (1,0) and (2,0) and an end point at (3,0).
		/// </summary>
		internal void GenRelC(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			double curX, curY;
			GetLastMove(out curX, out curY);
			GenC(curX + x1, curY + y1, curX + x1 + x2, curY + y1 + y2, curX + x1 + x2 + x3, curY + y1 + y2 + y3);
		}

		/// <summary>
		/// Raises a quadratic curve to a cubic. The start point is the tail's end point, or (0,0)
		/// when the tail is a close or a V/Y curve. Example: start (0,0), control (3,3), end (6,0)
		/// give control points (2,2) and (4,2).
		/// </summary>
		internal void GenQuad(double x1, double y1, double x2, double y2)
		{
			double startX = 0, startY = 0;
			if (lastItem.ItemCommand == GraphicPathItem.CmdMoveTo || lastItem.ItemCommand == GraphicPathItem.CmdLineTo)
			{
				startX = lastItem.Points[0];
				startY = lastItem.Points[1];
			}
			else if (lastItem.ItemCommand == GraphicPathItem.CmdCCurve)
			{
				startX = lastItem.Points[4];
				startY = lastItem.Points[5];
			}
			double cx1 = (startX + x1 * 2) / 3;
			double cy1 = (startY + y1 * 2) / 3;
			double cx2 = (x2 + x1 * 2) / 3;
			double cy2 = (y2 + y1 * 2) / 3;
			GenC(cx1, cy1, cx2, cy2, x2, y2);
		}

		/// <summary>
		/// Rewrites every item's coordinates in place, so the path must not be reused in
		/// untransformed form.
		/// </summary>
		internal void TransformPath(Mivoza.Pdf.Graphics.PdfMatrix matrix)
		{
			GraphicPathItem item = start;
			while (item != null)
			{
				item.Transform(matrix);
				item = item.Next;
			}
		}

		/// <summary>
		/// Joins each item's text with a trailing space.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			GraphicPathItem item = start;
			while (item != null)
			{
				sb.Append(item.ToString() + " ");
				item = item.Next;
			}
			return sb.ToString();
		}
	}
}
