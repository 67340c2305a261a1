// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Bit stream reader stage.
    /// </summary>
    internal class Jp2BitstreamReader
    {
        /// <summary>Resolution level to decode.</summary>
        internal int resolutionLevel;

        internal static Jp2BitstreamReader Create(Jp2InputReader input, Jp2MainHeader header, Jp2DecoderParameters parameters, Jp2DecoderSpecs decoderSpec, bool codestreamInfo, Jp2HeaderInfo headerInfo)
        {
            return new Jp2BitstreamReader();
        }
    }
}
