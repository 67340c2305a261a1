using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Base of the patterns a pattern colour paints with.
    /// </summary>
    public abstract class PdfPattern
    {
        /// <summary>
        /// The pattern object named in the page resources.
        /// </summary>
        internal abstract PdfCosObject PatternObject { get; }
    }
}
