using System;
using System.IO;
using System.IO.Compression;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Flate codec state with zlib framing (the stream the /FlateDecode filter holds): input and
    /// output buffers with their positions and free counts, driven by call after call. The
    /// compression itself is done by the framework's DeflateStream.
    /// </summary>
    internal class ZlibCodec
    {
        private const int StatusOk = 0;
        private const int StatusStreamEnd = 1;

        /// <summary>Input buffer, its position and the bytes left in it.</summary>
        internal byte[] InputBuffer;
        internal int InputOffset;
        internal int InputAvailable;

        /// <summary>Output buffer, its position and the free space left in it.</summary>
        internal byte[] OutputBuffer;
        internal int OutputOffset;
        internal int OutputAvailable;

        /// <summary>Encoder strategy.</summary>
        internal FlateStrategy Strategy;

        private bool encoding;
        private MemoryStream input = new MemoryStream();
        private byte[] output = new byte[0];
        private int delivered;
        private bool finished;

        /// <summary>
        /// Starts decoding.
        /// </summary>
        internal int InflateInit(bool zlibHeader)
        {
            encoding = false;
            return StatusOk;
        }

        /// <summary>
        /// Starts encoding.
        /// </summary>
        internal int DeflateInit(FlateCompressionLevel level, bool zlibHeader)
        {
            encoding = true;
            return StatusOk;
        }

        /// <summary>
        /// Decodes: takes all input, and hands out what the data decoded so far holds beyond what
        /// was handed out before.
        /// </summary>
        internal int Inflate(FlushType flush)
        {
            TakeInput();
            byte[] data = input.ToArray();
            int start = data.Length > 2 && (data[0] & 0x0F) == 8 && ((data[0] << 8) | data[1]) % 31 == 0 ? 2 : 0;
            MemoryStream decoded = new MemoryStream();
            try
            {
                using (DeflateStream inflater = new DeflateStream(new MemoryStream(data, start, data.Length - start), CompressionMode.Decompress))
                {
                    byte[] buffer = new byte[4096];
                    int count;
                    while ((count = inflater.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        decoded.Write(buffer, 0, count);
                    }
                }
            }
            catch (Exception)
            {
                // Incomplete data: keep what was decoded so far.
            }
            if (decoded.Length > output.Length)
            {
                output = decoded.ToArray();
            }
            return HandOut(flush == FlushType.Finish);
        }

        /// <summary>
        /// Encodes: input is collected until the finishing call, which compresses it all and hands
        /// out the zlib data (header, deflate data, Adler-32).
        /// </summary>
        internal int Deflate(FlushType flush)
        {
            TakeInput();
            if (flush == FlushType.Finish && !finished)
            {
                finished = true;
                byte[] data = input.ToArray();
                MemoryStream encoded = new MemoryStream();
                encoded.WriteByte(0x78);
                encoded.WriteByte(0x9C);
                if (data.Length == 0)
                {
                    // DeflateStream writes no block for no input; the data needs one final block
                    // (an empty fixed-Huffman block).
                    encoded.WriteByte(0x03);
                    encoded.WriteByte(0x00);
                }
                else
                {
                    using (DeflateStream deflater = new DeflateStream(encoded, CompressionMode.Compress, true))
                    {
                        deflater.Write(data, 0, data.Length);
                    }
                }
                uint adler = Adler32(data);
                encoded.WriteByte((byte)(adler >> 24));
                encoded.WriteByte((byte)(adler >> 16));
                encoded.WriteByte((byte)(adler >> 8));
                encoded.WriteByte((byte)adler);
                output = encoded.ToArray();
            }
            return HandOut(finished);
        }

        /// <summary>
        /// Ends decoding.
        /// </summary>
        internal int InflateEnd()
        {
            return Reset();
        }

        /// <summary>
        /// Ends encoding.
        /// </summary>
        internal int DeflateEnd()
        {
            return Reset();
        }

        private int Reset()
        {
            input = new MemoryStream();
            output = new byte[0];
            delivered = 0;
            finished = false;
            return StatusOk;
        }

        private void TakeInput()
        {
            if (InputAvailable > 0)
            {
                input.Write(InputBuffer, InputOffset, InputAvailable);
                InputOffset += InputAvailable;
                InputAvailable = 0;
            }
        }

        private int HandOut(bool last)
        {
            int count = Math.Min(OutputAvailable, output.Length - delivered);
            if (count > 0)
            {
                Array.Copy(output, delivered, OutputBuffer, OutputOffset, count);
                delivered += count;
                OutputOffset += count;
                OutputAvailable -= count;
            }
            return last && delivered == output.Length ? StatusStreamEnd : StatusOk;
        }

        private static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (byte value in data)
            {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }
    }
}
