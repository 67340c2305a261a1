/*
 * Holds the settings of a pattern fill: bounding box, area, a tile rendering surface or a shading,
 * horizontal and vertical steps, and a matrix. Every value is a plain settable property with no
 * checks or logic. The object is filled field by field after construction.
 */
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Rendering.Core
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class GraphicPattern
	{
		private double[] bbox;
		private double[] area;
		private PdfRenderingSurface tile;
		private GraphicShading shading;
		private double xstep;
		private double ystep;
		private PdfMatrix matrix;

		/// <summary>
		/// Only code in this assembly can create instances. Every reference field stays null and
		/// each step stays zero until it is assigned.
		/// </summary>
		internal GraphicPattern()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double[] Bbox { get { return bbox; } set { bbox = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double[] Area { get { return area; } set { area = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfRenderingSurface Tile { get { return tile; } set { tile = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public GraphicShading Shading { get { return shading; } set { shading = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double XStep { get { return xstep; } set { xstep = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double YStep { get { return ystep; } set { ystep = value; } }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfMatrix Matrix { get { return matrix; } set { matrix = value; } }
	}
}
