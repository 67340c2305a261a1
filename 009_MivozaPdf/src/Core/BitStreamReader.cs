using System.ComponentModel;
using System.IO;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Reads bit sequences from a stream.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BitStreamReader
    {
        protected Stream stream;
        private int m_CurrentBitIndex;
        private int m_CurrentByte;

        internal BitStreamReader()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitStreamReader"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public BitStreamReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Gets the number of bits left to read.
        /// </summary>
        internal long BitsLeft
        {
            get
            {
                // Counts whole unread bytes in the stream plus the bits still held from the
                // current byte; for example 3 bytes left and 5 held bits gives 29.
                return (stream.Length - stream.Position) * 8 + m_CurrentBitIndex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether no more data is available.
        /// </summary>
        public virtual bool NoMoreData
        {
            get
            {
                // True when no bits are held from the current byte, or when the last byte read hit
                // end of stream (-1).
                return m_CurrentBitIndex == 0 || m_CurrentByte == -1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether more data is available.
        /// </summary>
        public virtual bool MoreData
        {
            get
            {
                return m_CurrentBitIndex != 0 && m_CurrentByte != -1;
            }
        }

        internal virtual void SetStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Reads bits from stream.
        /// </summary>
        /// <param name="bitCount">Number of bits to read.</param>
        public virtual int ReadBits(int bitCount)
        {
            int result;

            // still got some bits in current byte
            if (bitCount <= m_CurrentBitIndex)
            {
                m_CurrentBitIndex -= bitCount;

                // Example: with byte 0xB4 and 8 bits held, reading 3 bits leaves index 5 and
                // yields 0xB4 >> 5 = 5.
                result = (m_CurrentByte >> m_CurrentBitIndex) & ((1 << bitCount) - 1);
            }
            else
            {
                // Takes the remaining low bits of the current byte as the high part of the result
                // before whole bytes are pulled from the stream.
                result = m_CurrentByte & ((1 << m_CurrentBitIndex) - 1);

                bitCount -= m_CurrentBitIndex;

                m_CurrentBitIndex = 0;

                while (bitCount > 8)
                {
                    // A ReadByte of -1 at end of stream is cast to 0xFF here, so reading past the
                    // end yields all-one bits instead of an error.
                    result = (result << 8) | (byte)stream.ReadByte();

                    bitCount -= 8;
                }

                if (bitCount > 0)
                {
                    // Only the top bitCount bits of this byte are consumed; the rest stay in
                    // m_CurrentByte for later reads.
                    m_CurrentByte = stream.ReadByte();

                    m_CurrentBitIndex = 8 - bitCount;

                    result = (result << bitCount) | (m_CurrentByte >> m_CurrentBitIndex);
                }
            }

            return result;
        }
    }
}
