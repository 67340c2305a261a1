using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for the end of a saved graphics state (the Q operator).
    /// </summary>
    internal delegate void AddinTree();
}
