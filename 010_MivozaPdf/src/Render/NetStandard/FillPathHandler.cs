using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a path the content fills; isText marks glyph outlines.
    /// </summary>
    internal delegate void FillPathHandler(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText);
}
