using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Reads number arrays from PDF objects.
    /// </summary>
    internal static class NodeHelper
    {
        /// <summary>
        /// Returns the numbers of the array, or null when there is no array.
        /// </summary>
        internal static double[] InsertPath(PdfCosArray array)
        {
            return array != null ? array.ToDoubleArray() : null;
        }
    }
}
