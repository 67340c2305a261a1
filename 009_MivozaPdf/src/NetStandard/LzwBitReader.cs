using System;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    internal class LzwBitReader : Core.BitStreamReader
    {
        private Stream m_NextStream;
        /// <summary>
        /// These fields hide the base-class fields of the same names, so NoMoreData and MoreData
        /// are overridden to read this state.
        /// </summary>
        private int m_CurrentByte;
        private int m_CurrentBitIndex;

        public override bool NoMoreData => m_CurrentBitIndex == 0 || m_CurrentByte == -1;

        public override bool MoreData => m_CurrentBitIndex != 0 && m_CurrentByte != -1;

        internal LzwBitReader()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LzwBitReader"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public LzwBitReader(Stream stream) : base(stream)
        {
        }

        internal override void SetStream(Stream stream)
        {
            // The first stream given becomes the current source; a later, other one is held as
            // the follow-on stream (the same one again is the source refilled by the caller).
            if (this.stream == null)
            {
                this.stream = stream;

                m_NextStream = null;
            }
            else if (stream != this.stream)
            {
                m_NextStream = stream;
            }
        }
        
        /// <summary>
        /// Reads bits from stream.
        /// </summary>
        /// <param name="bitCount">Number of bits to read.</param>
        public override int ReadBits(int bitCount)
        {
            int result;
            
            // still got some bytes in current
            if (bitCount <= m_CurrentBitIndex)
            {
                m_CurrentBitIndex -= bitCount;

                result = (m_CurrentByte >> m_CurrentBitIndex) & (int)((Math.Pow(2, bitCount) - 1));
            }
            else
            {
                // Returns -1 when the request needs more bits than remain and no follow-on stream
                // exists. The caller must tell -1 apart from valid data.
                if (bitCount > (stream.Length - stream.Position) * 8 + m_CurrentBitIndex)
                {
                    if (m_NextStream == null)
                    {
                        // The bytes left join the held bits, so none is lost when the caller
                        // refills this stream.
                        while (stream.Position < stream.Length)
                        {
                            m_CurrentByte = ((m_CurrentByte & ((1 << m_CurrentBitIndex) - 1)) << 8) | stream.ReadByte();
                            m_CurrentBitIndex += 8;
                        }
                        return -1;    
                    }
                }
                
                result = m_CurrentByte & (int)(Math.Pow(2, m_CurrentBitIndex) - 1);

                bitCount -= m_CurrentBitIndex;

                m_CurrentBitIndex = 0;

                while (bitCount > 8)
                {
                    int nextByte = stream.ReadByte();

                    // When the first stream runs out mid-read, the read carries on from the
                    // follow-on stream, so a value may span both streams.
                    if (nextByte == -1)
                    {
                        stream = m_NextStream;
                        m_NextStream = null;
                        nextByte = stream.ReadByte();
                    }

                    result = (result << 8) | (byte)nextByte;

                    bitCount -= 8;
                }

                if (bitCount > 0)
                {
                    m_CurrentByte = stream.ReadByte();

                    if (m_CurrentByte == -1)
                    {
                        stream = m_NextStream;
                        m_NextStream = null;
                        m_CurrentByte = stream.ReadByte();
                    }
                    
                    m_CurrentBitIndex = 8 - bitCount;

                    result = (result << bitCount) | (m_CurrentByte >> m_CurrentBitIndex);
                }
            }

            return result;
        }
    }
}
