using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Expands a BGR byte surface to RGBA with opaque alpha, four bytes per pixel.
    /// </summary>
    internal class BgrByteSurfaceRenderer : ContextFactory
    {
        internal BgrByteSurfaceRenderer(PdfBgrByteRenderingSurface surface)
            : base(surface)
        {
        }
    }
}
