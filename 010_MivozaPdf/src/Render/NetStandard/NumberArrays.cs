using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Reads number arrays from PDF objects.
    /// </summary>
    internal static class NumberArrays
    {
        /// <summary>
        /// Returns the numbers of the array, or null when there is no array.
        /// </summary>
        internal static double[] ToDoubles(PdfCosArray array)
        {
            return array != null ? array.ToDoubleArray() : null;
        }
    }
}
