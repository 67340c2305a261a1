/*
 * Decodes JBIG2 image data. When a JBIG2Globals stream is present, the constructor decodes it into
 * a context that the object keeps for its lifetime. Each Decode call then creates a context with
 * those globals as its parent, decodes the whole input, takes the page image, inverts its bytes
 * and writes them to the output.
 */
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    internal class Jbig2Decoder
    {
        /// <summary>
        /// Null when there are no decode parameters or no JBIG2Globals stream, so each Decode
        /// context then gets no parent.
        /// </summary>
        private Jbig2Context globals;
        /// <summary>
        /// The JBIG2Globals stream is decoded once here, so every page decoded by Decode shares
        /// the same global segments.
        /// </summary>
        internal Jbig2Decoder(PdfCosDictionary decodeParameters)
        {
            this.globals = null;

            if (decodeParameters != null)
            {
                var globalsStream = decodeParameters[PdfNames.JBIG2Globals] as PdfCosStream;
                if (globalsStream != null)
                {
                    byte[] inputBuffer = (globalsStream.DecodedStream as PdfBlockStream).ResolveDisk();
                    this.globals = Jbig2Engine.CreateContext(Jbig2DataKind.Embedded, null);
                    int result = Jbig2Engine.Decode(this.globals, inputBuffer);
                }
            }
        }

        internal void Decode(Stream input, PdfBlockStream output)
        {
            // The whole input is buffered in one array sized by input.Length.
            byte[] data = new byte[input.Length];
            int bytesRead = input.Read(data, 0, data.Length);
            Jbig2Context context = Jbig2Engine.CreateContext(Jbig2DataKind.Embedded, this.globals);
            int decodeResult = Jbig2Engine.Decode(context, data);
            int pageResult = Jbig2PageReader.ReplaceEditor(context);
            Jbig2Page image = Jbig2PageReader.GetPageImage(context);
            for (int i = 0; i < image.Data.Length; i++)
            {
                // XOR with 0xff flips every bit: 0x00 becomes 0xFF and 0xF0 becomes 0x0F.
                image.Data[i] = (byte)(image.Data[i] ^ 0xff);
            }

            output.Write(image.Data, 0, image.Data.Length);
        }
    }
}
