using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Base class for streams that output four bytes per pixel; the length is width times height
    /// times 4.
    /// </summary>
    internal abstract class ContextFactory : VectorConverter
    {
        internal ContextFactory(PdfRenderingSurface surface)
            : base(surface)
        {
            sessionHeader = surface.sessionHeader * surface.nameCollection * 4;
        }
    }
}
