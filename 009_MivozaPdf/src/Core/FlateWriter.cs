using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Writes data compressed for the /FlateDecode filter to an output stream, part by part;
    /// Close finishes the compressed data.
    /// </summary>
    internal class FlateWriter
    {
        private ZlibStreamCodec deflater;

        internal FlateWriter(Stream output)
        {
            deflater = new ZlibStreamCodec(output, FlateMode.Deflate, FlateCompressionLevel.Default);
        }

        /// <summary>
        /// Compresses the stream from its current position to its end.
        /// </summary>
        internal void Write(Stream input)
        {
            byte[] buffer = new byte[4096];
            int count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                deflater.Write(buffer, 0, count);
            }
        }

        internal void Close()
        {
            deflater.Finish();
            deflater.End();
        }
    }
}
