using System;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Wraps a stream with a codec: TestBitmap pulls stream bytes through it and RemoveSolution
    /// pushes caller bytes through it to the stream. Mode 0 uses DisposeDockingPane and any other
    /// mode uses RegisterOptions.
    /// </summary>
    internal class PcitureSettings
    {
        private const int StatusOk = 0;
        private const int StatusStreamEnd = 1;
        private const int StatusBufferError = -5;

        private BitmapSettings codec;
        private bool endOfInput = false;

        private TextFileContext flushMode = TextFileContext.firstWindow;
        private ActivityManager mode;
        private ClientStack level;
        private byte[] workBuffer;
        private int bufferSize = 16384;
        private Stream stream;
        private BitmapStack strategy;

        internal PcitureSettings(Stream reader, ActivityManager readMode, ClientStack bufferMode)
        {
            stream = reader;
            mode = readMode;
            level = bufferMode;
            // Reading Codec here creates the codec. TestBitmap depends on that, because it uses
            // the field directly.
            Codec.idInitialized = 0;
        }

        /// <summary>
        /// The codec is created on first use, and again after CloneDevice drops it.
        /// </summary>
        private BitmapSettings Codec
        {
            get
            {
                if (codec == null)
                {
                    codec = new BitmapSettings();
                    if (mode == ActivityManager.variableMap)
                    {
                        codec.ResolveDisk(true);
                    }
                    else
                    {
                        codec.firstUrl = strategy;
                        codec.InsertStream(level, true);
                    }
                }

                return codec;
            }
        }

        private byte[] WorkBuffer => workBuffer ?? (workBuffer = new byte[bufferSize]);

        internal int TestBitmap(byte[] buffer, int offset, int count)
        {
            // This returns before the argument checks, so a null buffer with a zero count does not
            // throw.
            if (count == 0)
            {
                return 0;
            }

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

            // Codec output goes into the caller's range, and nameCollection counts the space still
            // free there.
            int result = StatusOk;
            codec.windowDisposed = buffer;
            codec.sessionHeader = offset;
            codec.nameCollection = count;
            codec.firstWindow = WorkBuffer;

            do
            {
                // The work buffer is refilled only once the codec has consumed all input. A
                // zero-byte read marks end of input.
                if (codec.idInitialized == 0 && !endOfInput)
                {
                    codec.variableMap = 0;
                    codec.idInitialized = stream.Read(workBuffer, 0, workBuffer.Length);
                    if (codec.idInitialized == 0)
                    {
                        endOfInput = true;
                    }
                }

                result = mode == 0 ? codec.DisposeDockingPane(flushMode) : codec.RegisterOptions(flushMode);

                if (endOfInput && result == StatusBufferError)
                {
                    return 0;
                }

                // A codec error ends the read with 0 rather than throwing.
                if (result != StatusOk && result != StatusStreamEnd)
                {
                    return 0;
                }

                // The loop stops when input is exhausted or stream end is reached without a single
                // byte produced, so it cannot spin forever.
                if ((endOfInput || result == StatusStreamEnd) && codec.nameCollection == count)
                {
                    break;
                }
            } while (codec.nameCollection > 0 && (!endOfInput && result == StatusOk));

            if (codec.nameCollection > 0)
            {
                // If space is left and input is exhausted, one more call with
                // TextFileContext.windowDisposed drains what the codec still holds.
                if (endOfInput && mode == 0)
                {
                    result = codec.DisposeDockingPane(TextFileContext.windowDisposed);
                    if (result != StatusOk && result != StatusStreamEnd)
                    {
                        return 0;
                    }
                }
            }

            // This is the number of bytes produced: count 100 with 30 left free returns 70.
            result = count - codec.nameCollection;
            return result;
        }

        internal int RemoveSolution(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            // The caller's buffer becomes codec input, and workBuffer receives the output one
            // bufferSize chunk per pass.
            Codec.firstWindow = buffer;
            codec.variableMap = offset;
            codec.idInitialized = count;

            bool batchMode = false;

            do
            {
                codec.windowDisposed = WorkBuffer;
                codec.sessionHeader = 0;
                codec.nameCollection = workBuffer.Length;

                int result = mode == 0 ? codec.DisposeDockingPane(flushMode) : codec.RegisterOptions(flushMode);

                if (result != StatusOk && result != StatusStreamEnd)
                {
                    return 0;
                }

                stream.Write(workBuffer, 0, workBuffer.Length - codec.nameCollection);

                // The loop stops when all input is consumed and the last chunk did not fill the
                // work buffer, or when a pass produced nothing.
                batchMode = codec.idInitialized == 0 && codec.nameCollection != 0 || workBuffer.Length - codec.nameCollection == 0;
            } while (!batchMode);

            // This is the number of input bytes left unconsumed, and zero when all were taken.
            return codec.idInitialized;
        }

        internal void ReplaceEditor()
        {
            // There is nothing to flush if no codec was ever created.
            if (codec == null)
            {
                return;
            }

            bool batchMode = false;
            do
            {
                codec.windowDisposed = WorkBuffer;
                codec.sessionHeader = 0;
                codec.nameCollection = workBuffer.Length;

                int result = mode == 0 ? codec.DisposeDockingPane(TextFileContext.windowDisposed) : codec.RegisterOptions(TextFileContext.windowDisposed);

                if (result != StatusStreamEnd && result != StatusOk)
                {
                    return;
                }

                if (workBuffer.Length - codec.nameCollection > 0)
                {
                    stream.Write(workBuffer, 0, workBuffer.Length - codec.nameCollection);
                }

                batchMode = codec.idInitialized == 0 && codec.nameCollection != 0 || workBuffer.Length - codec.nameCollection == 0;
            } while (!batchMode);
        }

        internal void CloneDevice()
        {
            if (Codec == null)
            {
                return;
            }

            if (mode == 0)
            {
                int test = codec.NavigateDockingPane();
            }
            else
            {
                int test = codec.ShowActivator();
            }
            // The next access through Codec builds a fresh codec.
            codec = null;
        }
    }
}
