/*
 * Plain data holders for a JPEG decoder. JpegComponent holds a component's id, sampling factors,
 * quantization table choice and DC predictor. JpegScan holds a scan's spectral and
 * successive-approximation ranges and its table choices. JpegHuffmanTable holds a Huffman table's
 * lookup arrays.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    #region JpegComponent

    internal class JpegComponent
    {
        internal int Id = 0;
        internal int HorizontalSampling = 0;
        internal int VerticalSampling = 0;
        internal int QuantizationTable = 0;
        internal int DcPredictor = 0;
    }

    #endregion JpegComponent

    #region JpegScan

    internal class JpegScan
    {
        internal int ComponentCount = 0;
        internal int SpectralStart = 0;
        internal int SpectralEnd = 0;
        internal int SuccessiveHigh = 0;
        internal int SuccessiveLow = 0;
        /// <summary>
        /// The four entries match the JPEG limit of four components in one scan.
        /// </summary>
        internal bool[] InScan = new bool[4];
        internal int[] DcTable = new int[4];
        internal int[] AcTable = new int[4];

    }

    #endregion JpegScan

    #region JpegHuffmanTable

    internal class JpegHuffmanTable
    {
        /// <summary>
        /// Seventeen entries leave room for code lengths 1 to 16, and Values has room for 256
        /// symbols.
        /// </summary>
        internal int[] ValueOffsets = new int[17];
        internal short[] FirstCodes = new short[17];
        internal short[] CodeCounts = new short[17];
        internal int[] Values = new int[256];
    }

    #endregion JpegHuffmanTable
}
