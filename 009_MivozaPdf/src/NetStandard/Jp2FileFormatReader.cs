// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads the JP2 file format boxes and finds the codestream.
    /// </summary>
    internal class Jp2FileFormatReader
    {
        private Jp2InputReader input;

        internal Jp2FileFormatReader(Jp2InputReader input)
        {
            this.input = input;
        }

        /// <summary>True when the data is a JP2 file (not a bare codestream).</summary>
        internal bool isJp2File;

        /// <summary>Position of the codestream.</summary>
        internal int codestreamPosition;

        internal void ReadFileFormat()
        {
        }
    }
}
