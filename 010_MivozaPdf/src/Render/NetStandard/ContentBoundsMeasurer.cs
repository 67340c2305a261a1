/*
 * Measures the extent of drawn content by growing one BoundingBox. Each drawing call combines the
 * graphics state's CTM with the initial matrix, maps its geometry through the result, rounds
 * outward to integers and unions that into the box. Clipping, shading, forms, patterns and text
 * leave the box unchanged.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
	internal class ContentBoundsMeasurer
	{
		BoundingBox boundingBox;
		PdfMatrix initialMatrix;

		internal ContentBoundsMeasurer(PdfMatrix initialMatrix)
		{
			this.initialMatrix = initialMatrix;
			// The new box is all zeros, so X1 equals X2 and the first Union returns the incoming
			// box itself; an empty box unioned with [3 4 10 12] yields [3 4 10 12], not [0 0 10
			// 12].
			this.boundingBox = new BoundingBox();
		}

		internal BoundingBox Bounds
		{
			get
			{
				return boundingBox;
			}
			set
			{
				boundingBox = value;
			}
		}

		internal void StrokePath(GraphicPath path, PdfGraphicsState gstate)
		{
			PdfMatrix pTM = new PdfMatrix(gstate.CTM);
			pTM.Multiply(this.initialMatrix, true);
			// Only the fifth argument differs from FillPath: true here, false there.
			double[] r = PathBounds.Compute(path.Start, pTM, gstate.LineWidth, gstate.MiterLimit, true, false);
			// The double constructor swaps reversed corners and rounds outward with a 0.001
			// tolerance, so 10.0004 stays 10 on both sides.
			BoundingBox pathBbox = new BoundingBox(r[0], r[1], r[2], r[3]);
			this.boundingBox = BoundingBox.Union(boundingBox, pathBbox);
		}

		internal void FillPath(GraphicPath path, PdfGraphicsState gstate, PdfFillMode fillMode, bool strokingColor)
		{
			PdfMatrix pTM = new PdfMatrix(gstate.CTM);
			pTM.Multiply(this.initialMatrix, true);
			double[] r = PathBounds.Compute(path.Start, pTM, gstate.LineWidth, gstate.MiterLimit, false, false);
			BoundingBox pathBbox = new BoundingBox(r[0], r[1], r[2], r[3]);
			this.boundingBox = BoundingBox.Union(boundingBox, pathBbox);
		}

		internal void ClipPath(GraphicPath path, PdfGraphicsState gstate, PdfFillMode fillMode, bool strokingColor)
		{
		}

		internal void RestoreClip()
		{
		}

		internal void PaintShading(GraphicShading gshd, PdfGraphicsState gstate)
		{
		}

		internal void DrawImage(GraphicImage im, PdfGraphicsState gstate)
		{
			PdfMatrix pTM = new PdfMatrix(gstate.CTM);
			pTM.Multiply(this.initialMatrix, true);
			// The matrix alone places the image; one scaling by 200 and 100 and translating by
			// (50, 60) gives [50 60 250 160].
			double[] r = pTM.TransformRectangle(0, 0, 1, 1);
			BoundingBox pathBbox = new BoundingBox(r[0], r[1], r[2], r[3]);
			this.boundingBox = BoundingBox.Union(boundingBox, pathBbox);
		}

		internal void DrawMaskedImage(GraphicImage im, PdfGraphicsState gstate)
		{
			PdfMatrix pTM = new PdfMatrix(gstate.CTM);
			pTM.Multiply(this.initialMatrix, true);
			double[] r = pTM.TransformRectangle(0, 0, 1, 1);
			BoundingBox pathBbox = new BoundingBox(r[0], r[1], r[2], r[3]);
			this.boundingBox = BoundingBox.Union(boundingBox, pathBbox);
		}

		internal void DrawImageMask(GraphicImage im, PdfGraphicsState gstate)
		{
			PdfMatrix pTM = new PdfMatrix(gstate.CTM);
			pTM.Multiply(this.initialMatrix, true);
			double[] r = pTM.TransformRectangle(0, 0, 1, 1);
			BoundingBox pathBbox = new BoundingBox(r[0], r[1], r[2], r[3]);
			this.boundingBox = BoundingBox.Union(boundingBox, pathBbox);
		}

		internal void DrawForm(PdfCosStream s, PdfGraphicsState gstate)
		{
		}

		internal void SelectTilingPattern(PdfCosDictionary group, PdfRenderingGraphicsState gstate, bool alpha)
		{
		}

		internal void ShowText(PdfRenderingGraphicsState gstate)
		{
		}
	}
}
