/*
 * Splits a PFB Type 1 font file into its three segments. Each 6-byte header is checked: an 0x80
 * marker, then type 1, 2 or 1 in turn, then a little-endian 32-bit length. The segment bodies are
 * returned joined in one block stream, with the header lengths in chunkSizes.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    internal class PfbReader
    {
        internal static PdfBlockStream ReadSegments(Stream fontStream, out int[] chunkSizes)
        {
            int streamLen = (int)fontStream.Length;
            int chunkLen = 0;
            PdfBlockStream pdfStream = new PdfBlockStream();

            chunkSizes = new int[3];
            byte[] chunkTypes = { 1, 2, 1 };

            for (int i = 0; i < 3; i++)
            {
                if (fontStream.ReadByte() != 0x80)
                {
                    throw new Exception("Section " + i + " identifier is invalid in PDF stream");
                }

                if (fontStream.ReadByte() != chunkTypes[i])
                {
                    throw new Exception("Section " + i + " type is invalid in PFB stream");
                }

                chunkLen = fontStream.ReadByte();
                chunkLen += fontStream.ReadByte() << 8;
                chunkLen += fontStream.ReadByte() << 16;
                chunkLen += fontStream.ReadByte() << 24;

                chunkSizes[i] = chunkLen;

                int len = chunkLen;
                if (i == 2)
                {
                    // The last body is sized as every byte after the third header. The 18 header
                    // bytes (6 + 8 + 4) and the first two bodies are taken off the total length,
                    // so this arithmetic assumes the stream starts at position 0.
                    len = streamLen - 6 - 8 - 4 - chunkSizes[0] - chunkSizes[1];
                }
                byte[] chunk = new byte[len];
                fontStream.Read(chunk, 0, chunk.Length);
                pdfStream.Write(chunk, 0, len);
            }
            return pdfStream;
        }
    }
}
