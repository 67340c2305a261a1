using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a graphics state the content sets up: the glyphs a text operator shows, or a
    /// soft mask it sets.
    /// </summary>
    internal delegate void GraphicsStateHandler(PdfRenderingGraphicsState state);
}
