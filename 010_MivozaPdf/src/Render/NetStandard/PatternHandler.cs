using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Handler for a pattern colour the content selects.
    /// </summary>
    internal delegate void PatternHandler(Mivoza.Pdf.Core.Cos.PdfCosDictionary patternDictionary, PdfRenderingGraphicsState state, bool isStroke);
}
