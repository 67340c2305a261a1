using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a packed-int BGRA surface as RGBA, four bytes per pixel.
    /// </summary>
    internal class BgraIntSurfaceContext : ContextFactory
    {
        internal BgraIntSurfaceContext(PdfBgraIntRenderingSurface surface)
            : base(surface)
        {
        }
    }
}
