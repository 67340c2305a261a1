using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a shading the content paints (the sh operator).
    /// </summary>
    internal delegate void ShadingHandler(GraphicShading shading, PdfRenderingGraphicsState state);
}
