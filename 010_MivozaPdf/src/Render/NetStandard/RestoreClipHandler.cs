using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler that closes one clip the content opened (at Q, and at the end of the content).
    /// </summary>
    internal delegate void RestoreClipHandler();
}
