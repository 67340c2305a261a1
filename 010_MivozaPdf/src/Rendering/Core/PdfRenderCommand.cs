using System.ComponentModel;

namespace Mivoza.Pdf.Rendering.Core
{
    /// <summary>
    /// The drawing command a render node records.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfRenderCommand
    {
        None,
        StrokePath,
        FillPath,
        ClipPath,
        ClipStrokePath,
        EndClip,
        FillShading,
        FillImage,
        ClipImageMask,
        FillImageWithMask,
        FillImageMask,
        BeginPatternTile,
        EndPatternTile,
        RenderPattern,
        BeginSoftMask,
        EndSoftMask,
        BeginGroup,
        EndGroup,
        BeginTransparencyGroup,
        EndTransparencyGroup,
        RenderType3Text,
        BeginType3Glyph,
        EndType3Glyph
    }
}
