/*
 * Moves data between a stream and a zlib codec through one 16384-byte work buffer. The constructor
 * creates the codec at once. Read feeds it stream input chunk by chunk until the caller's buffer
 * fills or input ends. Write pushes caller bytes through and writes each produced chunk to the
 * stream. Finish drains the remainder with FlushType.Finish, and End releases the codec and clears
 * the field. Codec errors make Read and Write return 0 and make Finish stop, rather than throw.
 */
using System;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Wraps a stream with a codec: Read pulls stream bytes through it and Write
    /// pushes caller bytes through it to the stream. Mode 0 uses Inflate and any other
    /// mode uses Deflate.
    /// </summary>
    internal class ZlibStreamCodec
    {
        /// <summary>
        /// Read and Write accept only StatusOk and StatusStreamEnd as codec results;
        /// StatusBufferError after the end of input makes Read return 0.
        /// </summary>
        private const int StatusOk = 0;
        private const int StatusStreamEnd = 1;
        private const int StatusBufferError = -5;

        private ZlibCodec codec;
        /// <summary>
        /// Set by Read once the stream returns 0 bytes; nothing in this class clears it.
        /// </summary>
        private bool endOfInput = false;

        /// <summary>
        /// Stays FlushType.None; only Finish and the final drain in Read pass FlushType.Finish.
        /// </summary>
        private FlushType flushMode = FlushType.None;
        private FlateMode mode;
        private FlateCompressionLevel level;
        private byte[] workBuffer;
        private int bufferSize = 16384;
        private Stream stream;
        private FlateStrategy strategy;

        internal ZlibStreamCodec(Stream reader, FlateMode readMode, FlateCompressionLevel bufferMode)
        {
            stream = reader;
            mode = readMode;
            level = bufferMode;
            // Reading Codec here creates the codec. Read depends on that, because it uses
            // the field directly.
            Codec.InputAvailable = 0;
        }

        /// <summary>
        /// The codec is created on first use, and again after End drops it.
        /// </summary>
        private ZlibCodec Codec
        {
            get
            {
                if (codec == null)
                {
                    codec = new ZlibCodec();
                    if (mode == FlateMode.Inflate)
                    {
                        codec.InflateInit(true);
                    }
                    else
                    {
                        codec.Strategy = strategy;
                        codec.DeflateInit(level, true);
                    }
                }

                return codec;
            }
        }

        /// <summary>
        /// Allocated on first access; Read and Write touch this property before they use the
        /// workBuffer field directly.
        /// </summary>
        private byte[] WorkBuffer => workBuffer ?? (workBuffer = new byte[bufferSize]);

        internal int Read(byte[] buffer, int offset, int count)
        {
            // A zero count returns before the argument checks, so even a null buffer is accepted.
            if (count == 0)
            {
                return 0;
            }

            // Once mode 0 has seen the end of input, every later Read returns 0.
            if (endOfInput && mode == 0)
            {
                return 0;
            }

            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            if (offset + count > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            int result = StatusOk;
            codec.OutputBuffer = buffer;
            codec.OutputOffset = offset;
            codec.OutputAvailable = count;
            codec.InputBuffer = WorkBuffer;

            // Refills the work buffer whenever the codec has used up its input. The loop stops
            // when the output is full, when input ends, or when the codec reports anything but
            // StatusOk.
            do
            {
                if (codec.InputAvailable == 0 && !endOfInput)
                {
                    codec.InputOffset = 0;
                    codec.InputAvailable = stream.Read(workBuffer, 0, workBuffer.Length);
                    if (codec.InputAvailable == 0)
                    {
                        endOfInput = true;
                    }
                }

                result = mode == 0 ? codec.Inflate(flushMode) : codec.Deflate(flushMode);

                if (endOfInput && result == StatusBufferError)
                {
                    return 0;
                }

                if (result != StatusOk && result != StatusStreamEnd)
                {
                    return 0;
                }

                // Ends the loop when input is exhausted or the stream has ended and no byte was
                // produced.
                if ((endOfInput || result == StatusStreamEnd) && codec.OutputAvailable == count)
                {
                    break;
                }
            } while (codec.OutputAvailable > 0 && (!endOfInput && result == StatusOk));

            if (codec.OutputAvailable > 0)
            {
                // If space is left and input is exhausted, one more call with
                // FlushType.Finish drains what the codec still holds.
                if (endOfInput && mode == 0)
                {
                    result = codec.Inflate(FlushType.Finish);
                    if (result != StatusOk && result != StatusStreamEnd)
                    {
                        return 0;
                    }
                }
            }

            // Bytes produced: for count 100 with 40 left unfilled, this returns 60.
            result = count - codec.OutputAvailable;
            return result;
        }

        internal int Write(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            Codec.InputBuffer = buffer;
            codec.InputOffset = offset;
            codec.InputAvailable = count;

            bool batchMode = false;

            // Each pass gives the codec a fresh 16384-byte output area and writes what it
            // produced. The loop ends when all input is consumed with space left over, or when a
            // pass produces nothing.
            do
            {
                codec.OutputBuffer = WorkBuffer;
                codec.OutputOffset = 0;
                codec.OutputAvailable = workBuffer.Length;

                int result = mode == 0 ? codec.Inflate(flushMode) : codec.Deflate(flushMode);

                if (result != StatusOk && result != StatusStreamEnd)
                {
                    return 0;
                }

                stream.Write(workBuffer, 0, workBuffer.Length - codec.OutputAvailable);

                batchMode = codec.InputAvailable == 0 && codec.OutputAvailable != 0 || workBuffer.Length - codec.OutputAvailable == 0;
            } while (!batchMode);

            // Returns how many of the caller's bytes the codec did not consume, not the bytes
            // written; 0 means all were taken.
            return codec.InputAvailable;
        }

        internal void Finish()
        {
            // Returns at once when End has already cleared the codec.
            if (codec == null)
            {
                return;
            }

            bool batchMode = false;
            do
            {
                codec.OutputBuffer = WorkBuffer;
                codec.OutputOffset = 0;
                codec.OutputAvailable = workBuffer.Length;

                int result = mode == 0 ? codec.Inflate(FlushType.Finish) : codec.Deflate(FlushType.Finish);

                if (result != StatusStreamEnd && result != StatusOk)
                {
                    return;
                }

                if (workBuffer.Length - codec.OutputAvailable > 0)
                {
                    stream.Write(workBuffer, 0, workBuffer.Length - codec.OutputAvailable);
                }

                batchMode = codec.InputAvailable == 0 && codec.OutputAvailable != 0 || workBuffer.Length - codec.OutputAvailable == 0;
            } while (!batchMode);
        }

        internal void End()
        {
            if (Codec == null)
            {
                return;
            }

            // Ends the codec for the current mode and drops it, so a later Codec access creates
            // and initialises a fresh one.
            if (mode == 0)
            {
                int test = codec.InflateEnd();
            }
            else
            {
                int test = codec.DeflateEnd();
            }
            codec = null;
        }
    }
}
