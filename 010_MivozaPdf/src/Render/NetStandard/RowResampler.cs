using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Resamples one row of a surface into a buffer with the given filter weights.
    /// </summary>
    internal delegate void RowResampler(int[] buffer, int offset, PdfRenderingSurface surface, int row, ContributionList weights);
}
