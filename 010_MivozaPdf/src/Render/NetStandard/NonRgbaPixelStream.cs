using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Base class for streams whose row length is not four bytes per pixel.
    /// </summary>
    internal abstract class NonRgbaPixelStream : SurfacePixelStream
    {
        internal NonRgbaPixelStream(PdfRenderingSurface surface)
            : base(surface)
        {
            
        }
    }
}
