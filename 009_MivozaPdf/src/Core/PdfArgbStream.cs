/*
 * Exposes an int array as a read-only byte stream: each int supplies four bytes, so Length is four
 * times the element count and Position is a byte offset into the array's raw memory. Read,
 * ReadByte and Peek copy bytes out with System.Buffer, which takes the ints in the machine's byte
 * order. Seek and the Position setter keep the offset at or below Length. Write, WriteByte,
 * SetLength, Flush and WriteTo do nothing, and Clone gives a second reader over the same array.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Represents stream containing ARGB data.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfArgbStream : PdfStream
    {
        /// <summary>
        /// Bytes per int element; every byte length and clamp in this class is the element count
        /// times this.
        /// </summary>
        private const int c_BinaryBlockSize = 4;
        private int[] m_Buffer;
        private long m_Position;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfArgbStream"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public PdfArgbStream(int size)
        {
            // Starts with size zeroed ints, so Length is size * 4 bytes of zeros.
            m_Buffer = new int[size];
            m_Position = 0;
        }

        /// <summary>
        /// Wraps the given array without copying it, so changes the caller makes to it show through
        /// this stream.
        /// </summary>
        public PdfArgbStream(int[] data)
        {
            m_Buffer = data;
            m_Position = 0;
        }

        /// <summary>
        /// Gets the buffer.
        /// </summary>
        /// <value>The buffer.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] Buffer
        {
            get
            {
                return m_Buffer;
            }
        }

        public override long Length
        {
            get
            {
                return m_Buffer.Length * c_BinaryBlockSize;
            }
        }

        public override long Position
        {
            get
            {
                return m_Position;
            }

            set
            {
                // A value past the end becomes Length: with 3 ints, setting 20 gives 12.
                m_Position = value > m_Buffer.Length * c_BinaryBlockSize ? m_Buffer.Length * c_BinaryBlockSize : value;
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // An empty array or a position at the end yields 0, the end-of-data result.
            if (m_Buffer.Length == 0 || m_Position == m_Buffer.Length * 4)
            {
                return 0;
            }

            // Copies at most what is left: with 3 ints (12 bytes), position 10 and count 8, only 2
            // bytes are read.
            int bytesToRead = (int)Math.Min(m_Buffer.Length * 4 - m_Position, count);

            // BlockCopy takes byte offsets on both sides, so the position indexes the int array's
            // bytes directly.
            System.Buffer.BlockCopy(m_Buffer, (int)m_Position, buffer, offset, bytesToRead);

            m_Position += bytesToRead;

            return bytesToRead;
        }

        public override int ReadByte()
        {
            if (m_Position == m_Buffer.Length * 4)
            {
                return -1;
            }

            // Like Read, this treats the position as a byte offset into the int array and returns
            // one byte.
            return System.Buffer.GetByte(m_Buffer, (int)m_Position++);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // not supported
        }

        public override void WriteByte(byte value)
        {
            // not supported
        }

        public override void SetLength(long value)
        {
            // not supported
        }

        public override void Flush()
        {
            // not supported
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    m_Position = offset;
                    break;
                case SeekOrigin.Current:
                    m_Position += offset;
                    break;
                case SeekOrigin.End:
                    // From End, the offset is added to the end; the result is then
                    // clamped into 0 to Length.
                    m_Position = m_Buffer.Length * c_BinaryBlockSize + offset;
                    break;
            }

            if (m_Position < 0)
            {
                m_Position = 0;
            }

            if (m_Position > m_Buffer.Length * c_BinaryBlockSize)
            {
                m_Position = m_Buffer.Length * c_BinaryBlockSize;
            }

            return m_Position;
        }

        public override int Peek()
        {
            // Compares the position with the byte length, like ReadByte.
            if (m_Position == m_Buffer.Length * c_BinaryBlockSize)
            {
                return -1;
            }

            // Returns the byte at the position without advancing it.
            return System.Buffer.GetByte(m_Buffer, (int)m_Position);
        }

        public override void WriteTo(Stream stream)
        {
            //not supported
        }

        public override PdfStream Clone()
        {
            // The clone shares this array, so both see the same data, but it keeps its own
            // position, starting at 0.
            return new PdfArgbStream(m_Buffer) {m_Position = 0};
        }
    }
}
