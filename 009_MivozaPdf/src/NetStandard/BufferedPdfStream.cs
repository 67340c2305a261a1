/*
 * Reads a wrapped seekable stream through a 64 KiB window: m_Buffer holds m_Length bytes copied
 * from wrapped-stream offset m_WindowStart, and m_Position indexes into them. Reads inside the
 * window use only the buffer; a move before or past it seeks the wrapped stream and reloads the
 * window from there. After each reload the wrapped stream sits at m_WindowStart + m_Length, and
 * Read relies on that when it serves the rest of a long request straight from the wrapped stream.
 * Write, SetLength and Flush pass through to the wrapped stream.
 */
using System;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Represents PDF referenced stream.
    /// </summary>
    internal class BufferedPdfStream : Core.PdfStream
    {
        private Stream m_BaseStream;
        private byte[] m_Buffer;
        /// <summary>
        /// Count of valid bytes in m_Buffer; below 65536 near the end of the wrapped stream and 0
        /// past it.
        /// </summary>
        private int m_Length;
        private int m_Position;
        /// <summary>
        /// Offset in the wrapped stream of m_Buffer[0].
        /// </summary>
        private long m_WindowStart;

        internal BufferedPdfStream(Stream stream)
        {
            m_BaseStream = stream;
            m_Position = 0;
            // The window starts wherever the wrapped stream already is, not at 0, and the first
            // window is loaded at once.
            m_WindowStart = stream.Position;
            m_Buffer = new byte[65536];
            m_Length = stream.Read(m_Buffer, 0, m_Buffer.Length);
        }

        public override long Length
        {
            get { return m_BaseStream.Length; }
        }

        public override long Position
        {
            get
            {
                // Absolute position is the window start plus the index into the window.
                return m_WindowStart + m_Position;
            }

            set
            {
                if (value != this.Position)
                {
                    // Moving back to the window start only resets the index and does not reload.
                    if (value == m_WindowStart)
                    {
                        m_Position = 0;
                    }
                    else
                    {
                        if (value < m_WindowStart)
                        {
                            // A target before the window cannot be served from the buffer, so the
                            // window is reloaded from there.
                            m_BaseStream.Position = value;

                            m_WindowStart = m_BaseStream.Position;

                            m_Position = 0;

                            m_Length = m_BaseStream.Read(m_Buffer, 0, m_Buffer.Length);
                        }
                        else
                        {
                            // A target inside the loaded bytes only moves the index: window start
                            // 1000, length 65536 and value 5000 give index 4000, while 70000 lies
                            // past the window and reloads it.
                            if (value - m_WindowStart < m_Length)
                            {
                                m_Position = (int)(value - m_WindowStart);
                            }
                            else
                            {
                                m_BaseStream.Position = value;

                                m_WindowStart = m_BaseStream.Position;

                                m_Position = 0;

                                m_Length = m_BaseStream.Read(m_Buffer, 0, m_Buffer.Length);
                            }
                        }
                    }
                }
            }
        }

        public override bool CanRead
        {
            get { return m_BaseStream.CanRead; }
        }

        public override bool CanWrite
        {
            get { return m_BaseStream.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return m_BaseStream.CanSeek; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // First takes whatever the window still holds.
            int read = count < m_Length - m_Position ? count : m_Length - m_Position;

            Array.Copy(m_Buffer, m_Position, buffer, offset, read);

            m_Position += read;
            count -= read;
            offset += read;

            bool refresh = false;

            // request exceeds current buffer, return generic stream read
            if (count > 0)
            {
                // The wrapped stream sits at the window end, so this continues right after the
                // bytes just copied; it can return fewer than asked.
                read += m_BaseStream.Read(buffer, offset, count);

                refresh = true;
            }
            else
            {
                // read exactly whole buffer, must do file refresh
                if (m_Position == m_Length)
                {
                    // load next buffer from file
                    m_BaseStream.Position = m_WindowStart + m_Length;

                    refresh = true;
                }
            }

            // refresh block
            if (refresh)
            {
                // The new window starts where the wrapped stream stopped, just after the bytes
                // returned.
                m_WindowStart = m_BaseStream.Position;

                m_Position = 0;

                // load buffer from stream
                m_Length = m_BaseStream.Read(m_Buffer, 0, m_Buffer.Length);
            }

            return read;
        }

        public override int ReadByte()
        {
            if (m_Position == m_Length)
            {
                // The next window begins right after the drained one.
                m_WindowStart += m_Length;

                // load next buffer from file
                m_BaseStream.Position = m_WindowStart;

                m_Position = 0;

                // load buffer from stream
                m_Length = m_BaseStream.Read(m_Buffer, 0, m_Buffer.Length);
            }

            // A reload that read nothing leaves m_Length at 0, so end of stream gives -1.
            if (m_Position < m_Length)
            {
                return m_Buffer[m_Position++];
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            m_BaseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            m_BaseStream.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            m_BaseStream.SetLength(value);
        }

        public override void Flush()
        {
            m_BaseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Goes through the Position setter, so the window logic handles every target; the
            // result is the new absolute position.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.Position = offset;
                    break;
                case SeekOrigin.Current:
                    this.Position = this.Position + offset;
                    break;
                case SeekOrigin.End:
                    // From End, the offset is added to the wrapped stream's length.
                    this.Position = m_BaseStream.Length + offset;
                    break;
            }

            return this.Position;
        }

        internal int ReadLine(byte[] buffer)
        {
            int bytesRead = 0;

            int ch = 0;

            // Stops at a line end, at end of stream or when the buffer is full. A CRLF at the last
            // slot stores only the CR.
            while (bytesRead < buffer.Length && ch != -1)
            {
                ch = ReadByte();

                buffer[bytesRead] = (byte)ch;

                bytesRead++;

                if (ch == 13)
                {
                    ch = Peek();

                    if (ch == 10 && bytesRead < buffer.Length)
                    {
                        ch = ReadByte();

                        buffer[bytesRead] = (byte)ch;

                        bytesRead++;
                    }
                    else
                    {
                        // A CR with no LF after it, or with no room left for the LF, still ends
                        // the line.
                        ch = 10;
                    }
                }

                if (ch == 10)
                {
                    break;
                }
            }

            return bytesRead;
        }

        public override int Peek()
        {
            int result = -1;

            if (m_Position < m_Length)
            {
                result = m_Buffer[m_Position];
            }
            else
            {
                // With the window drained, reads one byte straight from the wrapped stream and
                // moves it back, so the next reload starts at the same place.
                long position = m_BaseStream.Position;

                result = m_BaseStream.ReadByte();

                if (result != -1)
                {
                    m_BaseStream.Position = position;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the whole wrapped stream; this stream's position is kept.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            long position = Position;
            // Copies the wrapped stream from offset 0 to its end, whatever the window holds.
            m_BaseStream.Position = 0;
            m_BaseStream.CopyTo(stream);
            // Restores the window-end position the reload logic expects before the Position setter
            // runs.
            m_BaseStream.Position = m_WindowStart + m_Length;
            Position = position;
        }

        /// <summary>
        /// A reader of the same wrapped stream, at this stream's position.
        /// </summary>
        public override Core.PdfStream Clone()
        {
            long position = Position;
            // The new instance takes its window start from the wrapped stream's position, so that
            // position is set to this stream's first.
            m_BaseStream.Position = position;
            BufferedPdfStream clone = new BufferedPdfStream(m_BaseStream);
            // Both instances share the wrapped stream; this puts it back at this instance's window
            // end.
            m_BaseStream.Position = m_WindowStart + m_Length;
            return clone;
        }
    }
}
