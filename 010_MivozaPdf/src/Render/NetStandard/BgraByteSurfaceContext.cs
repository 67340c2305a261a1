using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a BGRA byte surface as RGBA, four bytes per pixel.
    /// </summary>
    internal class BgraByteSurfaceContext : ContextFactory
    {
        internal BgraByteSurfaceContext(PdfBgraByteRenderingSurface surface)
            : base(surface)
        {
        }
    }
}
