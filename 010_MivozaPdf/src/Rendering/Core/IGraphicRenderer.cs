using System.Collections.Generic;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Core
{
    /// <summary>
    /// Draws the recorded render commands on a rendering surface. Matrices map page units to
    /// surface pixels.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRenderer
    {
        PdfRenderingSurface CreatePreferredSurface(int[] surface, int x, int y, int width, int height);

        void Init(PdfRenderingSurface renderingSurface, BoundingBox pageImageBox, PdfStandardRectangle pageBox, int rotation, double sx, double sy, bool snapRectanglesToGrid);

        void Release();

        void StrokePath(PdfRenderNode node, PdfMatrix renderingMatrix);

        void ClipStrokePath(PdfRenderNode node, PdfMatrix renderingMatrix);

        void FillPath(PdfRenderNode node, PdfMatrix renderingMatrix);

        void ClipPath(PdfRenderNode node, PdfMatrix renderingMatrix);

        void ApplyClipPath();

        void FillShading(PdfRenderNode node, PdfMatrix renderingMatrix);

        GraphicImage ScaleImage(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix);

        void RenderImage(PdfRenderNode node, GraphicImage img, PdfMatrix renderingMatrix, PdfMatrix imageMatrix);

        GraphicImage ScaleClipImageMask(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix);

        void RenderClipImageMask(PdfRenderNode node, GraphicImage imgMask, PdfMatrix renderingMatrix, PdfMatrix imageMatrix);

        void RenderImageWithMask(PdfRenderNode node, GraphicImage image, GraphicImage mask, PdfMatrix renderingMatrix, PdfMatrix imageMatrix, PdfMatrix maskMatrix);

        GraphicImage ScaleImageMask(PdfRenderNode node, PdfMatrix renderingMatrix, PdfMatrix imageMatrix);

        void RenderImageMask(PdfRenderNode node, GraphicImage img, PdfMatrix renderingMatrix, PdfMatrix imageMatrix);

        void BeginPatternTile(PdfRenderNode node, PdfMatrix renderingMatrix);

        void EndPatternTile(PdfRenderNode node, Dictionary<object, object> renderingCache);

        void RenderPattern(PdfRenderNode node, PdfMatrix renderingMatrix, Dictionary<object, object> renderingCache);

        void BeginSoftMask(PdfRenderNode node, double sx, double sy);

        void EndSoftMask(PdfRenderNode node);

        void BeginGroup(PdfRenderNode node, double sx, double sy);

        void EndGroup(GraphicSoftMask softMask, PdfBlendMode blendMode);

        void BeginTransparencyGroup(PdfRenderNode node, double sx, double sy);

        void EndTransparencyGroup(PdfRenderNode node);

        void RenderType3Text(PdfRenderNode node, PdfMatrix renderingMatrix);

        int BeginType3Glyph(PdfRenderNode node, double sx, double sy);

        void EndType3Glyph(PdfRenderNode node);
    }
}
