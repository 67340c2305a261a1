/*
 * Computes an axis-aligned bounding box for a linked chain of path items after mapping each point
 * through a matrix, returned as a four-element array ordered min X, min Y, max X, max Y. The box
 * is seeded from the first item's point. For clips it is widened to take in the mapped origin. For
 * strokes it is padded outward on every side.
 */
using System;
using System.Linq;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
	class PathBounds
	{
		public PathBounds()
		{
		}

		/// <summary>
		/// Reads the matrix, line width and miter limit from the graphics state and always passes
		/// clip as false.
		/// </summary>
		internal static double[] Compute(GraphicPathItem graphicsPath, Mivoza.Pdf.Graphics.PdfGraphicsState gs, bool stroking)
		{
			return Compute(graphicsPath, gs.CTM, gs.LineWidth, gs.MiterLimit, stroking, false);
		}

		internal static double[] Compute(GraphicPathItem graphicsPath, Mivoza.Pdf.Graphics.PdfMatrix matrix, double lineWidth, double miterLimit, bool stroking, bool clip)
		{
			double[] bbox = new double[4];
			Mivoza.Pdf.Graphics.PdfPoint p = new Mivoza.Pdf.Graphics.PdfPoint();
			// Seeding from the first point keeps the min/max comparisons from being anchored at
			// zero. With a null path the array keeps its default zeros.
			if (graphicsPath!=null)
			{
				p.X = graphicsPath.Points[0];
				p.Y = graphicsPath.Points[1];
				p = matrix.TransformPoint(p);
				bbox[0] = bbox[2] = p.X;
				bbox[1] = bbox[3] = p.Y;
			}

			// For a clip the mapped origin (0,0) also joins the box, so the box reaches from the
			// origin to the path.
			if (clip)
			{
				p.X = 0;
				p.Y = 0;
				p = matrix.TransformPoint(p);
				bbox = AddPoint(bbox, p);
			}
			while (graphicsPath != null)
			{
				switch (graphicsPath.ItemCommand)
				{
					case GraphicPathItem.CmdMoveTo:
					case GraphicPathItem.CmdLineTo:
						p.X = graphicsPath.Points[0];
						p.Y = graphicsPath.Points[1];
						p = matrix.TransformPoint(p);
						bbox = AddPoint(bbox, p);
						break;
					// All three points of a C curve are added: two control points and the end
					// point. A Bézier curve lies inside the hull of its control points, so the box
					// encloses the curve but may be larger than it.
					case GraphicPathItem.CmdCCurve:
						p.X = graphicsPath.Points[0];
						p.Y = graphicsPath.Points[1];
						p = matrix.TransformPoint(p);
						bbox = AddPoint(bbox, p);
						p.X = graphicsPath.Points[2];
						p.Y = graphicsPath.Points[3];
						p = matrix.TransformPoint(p);
						bbox = AddPoint(bbox, p);
						p.X = graphicsPath.Points[4];
						p.Y = graphicsPath.Points[5];
						p = matrix.TransformPoint(p);
						bbox = AddPoint(bbox, p);
						break;
					// V and Y curves carry only two coordinate pairs, so only two points are
					// added.
					case GraphicPathItem.CmdVCurve:
					case GraphicPathItem.CmdYCurve:
						p.X = graphicsPath.Points[0];
						p.Y = graphicsPath.Points[1];
						p = matrix.TransformPoint(p);
						bbox = AddPoint(bbox, p);
						p.X = graphicsPath.Points[2];
						p.Y = graphicsPath.Points[3];
						p = matrix.TransformPoint(p);
						bbox = AddPoint(bbox, p);
						break;
				}
				graphicsPath = graphicsPath.Next;
			}
			if (stroking)
			{
				// The pad is half the larger of sin(miterLimit/2) and the line width. For example,
				// with line width 2 and miter limit 10, sin(5) is about -0.96, the larger value is
				// 2, and each side moves out by 1.
				double offset = Math.Max(Math.Sin(miterLimit * 0.5), lineWidth) * 0.5;
				bbox[0] -= offset;
				bbox[1] -= offset;
				bbox[2] += offset;
				bbox[3] += offset;
			}
			return bbox;
		}

		/// <summary>
		/// Widens the box in place to cover the point and returns the same array, so callers can
		/// reassign without a copy.
		/// </summary>
		private static double[] AddPoint(double[] bbox, Mivoza.Pdf.Graphics.PdfPoint p)
		{
			if (p.X < bbox[0])
				bbox[0] = p.X;
			if (p.Y < bbox[1])
				bbox[1] = p.Y;
			if (p.X > bbox[2])
				bbox[2] = p.X;
			if (p.Y > bbox[3])
				bbox[3] = p.Y;
			return bbox;
		}
	}
}
