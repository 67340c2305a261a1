// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Inverse wavelet transform stage.
    /// </summary>
    internal class Jp2InverseWavelet
    {
        /// <summary>Resolution level to reconstruct.</summary>
        internal int ResolutionLevel;

        internal static Jp2InverseWavelet Create(Jp2Dequantizer source, Jp2DecoderSpecs decoderSpec)
        {
            return new Jp2InverseWavelet();
        }
    }
}
