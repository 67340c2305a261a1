// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The decoded main header: component count and bit depths, and the factory of the decoding
    /// stages.
    /// </summary>
    internal class Jp2MainHeader
    {
        internal Jp2MainHeader(Jp2InputReader input, Jp2DecoderParameters parameters, Jp2HeaderInfo headerInfo)
        {
        }

        /// <summary>Number of components.</summary>
        internal int ComponentCount;

        /// <summary>Decoding parameters.</summary>
        internal Jp2DecoderSpecs DecoderSpec = new Jp2DecoderSpecs();

        /// <summary>Bit depth of a component.</summary>
        internal int GetBitDepth(int component)
        {
            return 8;
        }

        internal Jp2EntropyDecoder CreateEntropyDecoder(Jp2BitstreamReader source, Jp2DecoderParameters parameters)
        {
            return new Jp2EntropyDecoder();
        }

        internal Jp2RoiDescaler CreateRoiDescaler(Jp2EntropyDecoder source, Jp2DecoderParameters parameters, Jp2DecoderSpecs decoderSpec)
        {
            return new Jp2RoiDescaler();
        }

        internal Jp2Dequantizer CreateDequantizer(Jp2RoiDescaler source, int[] bitDepths, Jp2DecoderSpecs decoderSpec)
        {
            return new Jp2Dequantizer();
        }

        internal ComponentOptions FindTextFile(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }

        internal ComponentOptions FormatOutline(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }

        internal ComponentOptions CheckDirectory(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }

        internal ComponentOptions ViewQueue(ComponentOptions source, Jp2ColorSpecification colorSpace)
        {
            return source;
        }
    }
}
