using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for an image, an image mask or an inline image the content draws.
    /// </summary>
    internal delegate void ImageHandler(GraphicImage image, PdfRenderingGraphicsState state);
}
