// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The colour specification of a JP2 file.
    /// </summary>
    internal class Jp2ColorSpecification
    {
        internal Jp2ColorSpecification(Jp2InputReader input, Jp2MainHeader header, Jp2DecoderParameters parameters)
        {
        }

        /// <summary>
        /// The image component that holds the given channel; without a channel definition each
        /// channel is its own component.
        /// </summary>
        internal int GetComponent(int channel)
        {
            return channel;
        }
    }
}
