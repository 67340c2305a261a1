/*
 * Base for streams that output four bytes per pixel: a 100 by 50 surface gives a stream length of
 * 20000.
 */
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal abstract class RgbaPixelStream : SurfacePixelStream
    {
        internal RgbaPixelStream(PdfRenderingSurface surface)
            : base(surface)
        {
            streamLength = surface.pixelWidth * surface.pixelHeight * 4;
        }
    }
}
