using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a form XObject the content draws.
    /// </summary>
    internal delegate void FormHandler(Mivoza.Pdf.Core.Cos.PdfCosStream xobjectStream, PdfRenderingGraphicsState state);
}
