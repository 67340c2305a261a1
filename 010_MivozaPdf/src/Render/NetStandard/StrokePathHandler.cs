using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a path the content strokes.
    /// </summary>
    internal delegate void StrokePathHandler(GraphicPath path, PdfRenderingGraphicsState state);
}
