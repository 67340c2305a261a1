namespace SketchChim.SCProperties
{
    /// <summary>
    /// Aligns a text: FromOwnerX/FromOwnerY pick the point of the owner's box the text starts
    /// from, AlignmentX/AlignmentY the point of the text's own box laid on it.
    /// </summary>
    public class Positioning
    {
        public ALIGNMENTX AlignmentX { get; set; } = ALIGNMENTX.CENTER;

        public ALIGNMENTY AlignmentY { get; set; } = ALIGNMENTY.MIDDLE;

        public ALIGNMENTX FromOwnerX { get; set; } = ALIGNMENTX.CENTER;

        public ALIGNMENTY FromOwnerY { get; set; } = ALIGNMENTY.MIDDLE;
    }
}
