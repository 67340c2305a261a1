using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for the glyphs a text operator shows.
    /// </summary>
    internal delegate void DomainToken(PdfRenderingGraphicsState state);
}
