using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a path the content clips with.
    /// </summary>
    internal delegate void ClipPathHandler(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText);
}
