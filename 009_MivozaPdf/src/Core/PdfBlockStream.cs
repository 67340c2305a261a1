/*
 * Keeps a growable in-memory byte stream as a list of 1024-byte blocks, so growing adds blocks
 * instead of copying one large array. A byte at position p lives in block p / 1024 at index p %
 * 1024, and m_Length marks the logical end, which can lie before the end of the allocated blocks.
 * Write and WriteByte add blocks before copying and then raise m_Length, while reads stop at
 * m_Length. ResolveDisk, RegisterOptions and WriteTo copy the blocks out in order from the first,
 * and ShowActivator reads one line through ReadByte and Peek.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Represents dynamic memory stream.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfBlockStream : PdfStream
    {
        /// <summary>
        /// Block size in bytes; the allocated capacity is a multiple of it.
        /// </summary>
        internal const int c_BinaryBlockSize = 1024;
        /// <summary>
        /// Blocks in position order; the constructor starts the list with one zeroed block.
        /// </summary>
        private List<byte[]> m_Blocks;
        private long m_Length;
        private long m_Position;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBlockStream"/> class.
        /// </summary>
        public PdfBlockStream()
        {
            m_Blocks = new List<byte[]>();
            m_Blocks.Add(new byte[c_BinaryBlockSize]);
            m_Position = 0;
            m_Length = 0;
        }

        /// <summary>
        /// Hands out the live block list, so changes made through it change this stream's data.
        /// </summary>
        internal List<byte[]> UpdateBuilder
        {
            get
            {
                return m_Blocks;
            }
        }

        public override long Length
        {
            get { return m_Length; }
        }

        public override long Position
        {
            get
            {
                return m_Position;
            }

            set
            {
                // While nothing is stored the setter is ignored and the position stays as it is;
                // otherwise a value past the end becomes m_Length.
                if (m_Length > 0)
                {
                    m_Position = value > m_Length ? m_Length : value;
                }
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
            if (m_Length == 0 || m_Position == m_Length)
            {
                return 0;
            }

            // Splits the byte position into block and offset: position 1500 gives block 1, offset
            // 476.
            int blockIndex = (int)(m_Position / c_BinaryBlockSize);
            int readPosition = (int)(m_Position - blockIndex * c_BinaryBlockSize);
            // Reads no further than m_Length. Example: position 1000, count 100, length 2000: 24
            // bytes come from the end of block 0, then the loop takes the other 76 from the start
            // of block 1.
            long remaining = Math.Min(m_Length - m_Position, count);

            // read is all within the current block
            if (remaining <= c_BinaryBlockSize - readPosition)
            {
                Array.Copy(m_Blocks[blockIndex], readPosition, buffer, offset, remaining);
            }
            else
            {
                // still got some remaining in current block read it
                Array.Copy(m_Blocks[blockIndex], readPosition, buffer, offset, c_BinaryBlockSize - readPosition);

                offset += c_BinaryBlockSize - readPosition;

                blockIndex++;

                // start from beginning of next block
                long remainingTemp = remaining - (c_BinaryBlockSize - readPosition);

                // still bytes to read
                while (remainingTemp > 0)
                {
                    int step = (int)Math.Min(remainingTemp, c_BinaryBlockSize);

                    Array.Copy(m_Blocks[blockIndex], 0, buffer, offset, step);

                    offset += step;

                    blockIndex++;

                    remainingTemp -= step;
                }
            }

            // Advances by the number of bytes copied, which is also the result.
            m_Position += remaining;

            return (int)remaining;
       }

        public override int ReadByte()
        {
            if (m_Position == m_Length)
            {
                return -1;
            }

            int blockIndex = (int)(m_Position / c_BinaryBlockSize);
            int readPosition = (int)(m_Position - blockIndex * c_BinaryBlockSize);

            m_Position++;
            
            return m_Blocks[blockIndex][readPosition];
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }
            
            // Capacity is blocks times 1024; the shortfall is rounded up to whole blocks. With one
            // block, position 1000 and count 100 need 1100 bytes, 76 more than 1024, so (76 +
            // 1023) / 1024 = 1 block is added.
            if (m_Position + count > m_Blocks.Count * c_BinaryBlockSize)
            {
                // write request exceeds current block size, add enough block to hold new data
                long newBlocks = (m_Position + count - m_Blocks.Count * c_BinaryBlockSize + c_BinaryBlockSize - 1) / c_BinaryBlockSize;

                // add empty blocks
                for (int index = 0; index < newBlocks; index++ )
                {
                    m_Blocks.Add(new byte[c_BinaryBlockSize]);
                }
            }

            // Blocks now cover the whole write, so the copy below only splits it at block edges.
            int blockIndex = (int)(m_Position / c_BinaryBlockSize);
            int writePosition = (int)(m_Position - blockIndex * c_BinaryBlockSize);
            long remaining = count;

            // write is all within the current block
            if (count <= c_BinaryBlockSize - writePosition)
            {   
                Array.Copy(buffer, offset, m_Blocks[blockIndex], writePosition, count);
            }
            else
            {
                // still got some space remaining in current block fill it
                Array.Copy(buffer, offset, m_Blocks[blockIndex], writePosition, c_BinaryBlockSize - writePosition);

                offset += c_BinaryBlockSize - writePosition;

                blockIndex++;

                // start on next block
                long remainingTemp = count - (c_BinaryBlockSize - writePosition);

                // still bytes to write
                while (remainingTemp > 0)
                {
                    int step = (int)Math.Min(remainingTemp, c_BinaryBlockSize);

                    Array.Copy(buffer, offset, m_Blocks[blockIndex], 0, step);

                    offset += step;

                    blockIndex++;

                    remainingTemp -= step;
                }
            }

            // Length only grows here; overwriting bytes in the middle keeps it.
            m_Position += count;

            if (m_Position > m_Length)
            {
                m_Length = m_Position;
            }
        }

        public override void WriteByte(byte value)
        {
            // add new block
            if (m_Position == m_Blocks.Count * c_BinaryBlockSize)
            {
                // The position sits exactly at the end of the allocated blocks, so the byte opens
                // a new block at its index 0.
                byte[] newBlock = new byte[c_BinaryBlockSize];

                newBlock[0] = value;

                m_Blocks.Add(newBlock);
            }
            else
            {
                int blockIndex = (int)(m_Position / c_BinaryBlockSize);
                int writePosition = (int)(m_Position - blockIndex * c_BinaryBlockSize);

                m_Blocks[blockIndex][writePosition] = value;
            }

            m_Position++;

            if (m_Position > m_Length)
            {
                m_Length = m_Position;
            }
        }

        public override void SetLength(long value)
        {
            // Blocks needed, rounded up: a value of 2050 needs 3 blocks, and a value of 0 needs
            // none, so every block is removed.
            long newBlocks = (value + c_BinaryBlockSize - 1) / c_BinaryBlockSize;

            if (newBlocks >= m_Blocks.Count)
            {
                newBlocks -= m_Blocks.Count;

                // add empty blocks
                for (int index = 0; index < newBlocks; index++)
                {
                    m_Blocks.Add(new byte[c_BinaryBlockSize]);
                }
            }
            else
            {
                // Drops trailing blocks from the last one down to the needed count; their bytes
                // are gone.
                for (int index = m_Blocks.Count - 1; index >= newBlocks; index--)
                {
                    m_Blocks.RemoveAt(index);
                }
            }

            m_Length = value;

            // A position past the new length is pulled back to it.
            if (m_Position > m_Length)
            {
                m_Position = m_Length;
            }
        }

        /// <summary>
        /// With truncate false only the logical length changes; the blocks and their bytes stay
        /// allocated.
        /// </summary>
        public void SetLength(long value, bool truncate)
        {
            if (truncate)
            {
                SetLength(value);
                return;
            }
           
            m_Length = value;

            if (m_Position > m_Length)
            {
                m_Position = m_Length;
            }
        }

        public override void Flush()
        {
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
                    m_Position = m_Length + offset;
                    break;
            }

            if (m_Position < 0)
            {
                m_Position = 0;
            }

            if (m_Position > m_Length)
            {
                m_Position = m_Length;
            }

            return m_Position;
        }

        public override int Peek()
        {
            if (m_Position == m_Length)
            {
                return -1;
            }

            int blockIndex = (int)(m_Position/c_BinaryBlockSize);
            int readPosition = (int)(m_Position - blockIndex*c_BinaryBlockSize);

            return m_Blocks[blockIndex][readPosition];
        }

        public override void WriteTo(Stream stream)
        {
            // Writes m_Length bytes in block order, the last block only in part.
            int index = 0;

            // read all from this stream
            long remaining = m_Length;

            while (remaining > 0)
            {
                // file can grow if we read from self using same method, copy only what is stored
                int step = (int)Math.Min(remaining, c_BinaryBlockSize);

                stream.Write(m_Blocks[index], 0, step);
                index++;

                remaining -= step;
            }
        }

        public override PdfStream Clone()
        {
            // The clone shares the block list, so bytes written through either show in both, while
            // its length is a copy and its position starts at 0.
            return new PdfBlockStream() { m_Blocks = m_Blocks, m_Length = m_Length, m_Position = 0 };
        }

        internal byte[] ResolveDisk()
        {
            // A new array of exactly m_Length bytes, filled block by block; the position is not
            // used or moved.
            byte[] content = new byte[m_Length];
            int writeIndex = 0;
            int index = 0;
            long remaining = m_Length;

            while (remaining > 0)
            {
                int step = (int)Math.Min(remaining, c_BinaryBlockSize);

                Array.Copy(m_Blocks[index], 0, content, writeIndex, step);
                writeIndex += step;
                remaining -= step;
                index++;
            }

            return content;
        }

        internal void RegisterOptions(byte[] buffer)
        {
            int writeIndex = 0;
            int index = 0;
            // Copies at most the buffer's size from the start of the stream: length 3000 and a
            // 2048-byte buffer fill it from blocks 0 and 1. The position is not used or moved.
            long remaining = Math.Min(m_Length, buffer.Length);

            while (remaining > 0)
            {
                int step = (int)Math.Min(remaining, c_BinaryBlockSize);

                Array.Copy(m_Blocks[index], 0, buffer, writeIndex, step);

                writeIndex += step;
                index++;

                remaining -= step;
            }
        }

        /// <summary>
        /// Reads one line from the position into buffer, keeping its end bytes (CR, LF or CR LF),
        /// and returns how many bytes were stored, 0 at the end. The caller's buffer must hold the
        /// whole line with its end bytes.
        /// </summary>
        internal int ShowActivator(byte[] buffer)
        {
            int bytesRead = 0;
            int ch = ReadByte();
            while (ch != -1)
            {
                buffer[bytesRead++] = (byte)ch;

                if (ch == 13)
                {
                    // Peek looks at the byte after a CR without consuming it, so after a lone CR
                    // the next line's first byte stays unread.
                    ch = Peek();
                    if (ch == 10)
                    {
                        ch = ReadByte();
                        buffer[bytesRead++] = (byte)ch;
                    }

                    // Forces the break below whether or not an LF followed the CR.
                    ch = 10;
                }

                if (ch == 10)
                {
                    break;
                }

                ch = ReadByte();
            }

            return bytesRead;
        }
    }
}
