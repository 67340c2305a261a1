// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
using System.IO;
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reader of JPEG 2000 data from a stream.
    /// </summary>
    internal class Jp2StreamReader : Jp2InputReader
    {
        private Stream input;

        internal Jp2StreamReader(Stream input)
        {
            this.input = input;
            throw new PdfUnsupportedDataException("JPEG 2000 (JPXDecode) decoding is not supported.");
        }

        internal override void QuotePlugin(int position)
        {
            input.Position = position;
        }
    }
}
