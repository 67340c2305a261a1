/*
 * Deflate-compresses one or more input streams into a single output: each Write call pumps its
 * input through one shared ZlibStreamCodec in 16 KB reads, and Finish must follow the last Write.
 */
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    internal class FlateCompressor
    {
        private Stream output;
        private ZlibStreamCodec compressor;
        byte[] buffer = new byte[0x4000];

        internal FlateCompressor(Stream output)
        {
            this.output = output;
            compressor = new ZlibStreamCodec(output, FlateMode.Deflate, FlateCompressionLevel.Default);
        }

        internal void Write(Stream input)
        {
            {
                int count = input.Read(buffer, 0, buffer.Length);
                while (count > 0)
                {
                    int result = compressor.Write(buffer, 0, count);
                    count = input.Read(buffer, 0, buffer.Length);
                }
            }
        }

        internal void Finish()
        {
            // Finish then End complete the compressed data, and rewinding the output lets the
            // caller read it from the start.
            compressor.Finish();
            compressor.End();
            output.Position = 0;
        }
    }
}
