using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a packed-int ARGB surface as RGBA, four bytes per pixel.
    /// </summary>
    internal class ArgbIntSurfaceContext : ContextFactory
    {
        internal ArgbIntSurfaceContext(PdfArgbIntRenderingSurface surface)
            : base(surface)
        {
        }
    }
}
