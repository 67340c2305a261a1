using System;
using System.IO;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Base of the library's in-memory streams (PDF stream data, content streams, image samples):
    /// a seekable stream that can also look at the next byte and copy itself.
    /// </summary>
    public abstract class PdfStream : Stream
    {
        /// <summary>
        /// Returns the byte at the current position without moving it, or -1 at the end.
        /// </summary>
        public abstract int Peek();

        /// <summary>
        /// Writes the whole content of this stream to the given stream.
        /// </summary>
        public virtual void WriteTo(Stream stream)
        {
            long position = Position;
            Position = 0;
            CopyTo(stream);
            Position = position;
        }

        /// <summary>
        /// Returns a copy of this stream with its own position.
        /// </summary>
        public virtual PdfStream Clone()
        {
            byte[] data = new byte[Length];
            long position = Position;
            Position = 0;
            int read = 0;
            while (read < data.Length)
            {
                int count = Read(data, read, data.Length - read);
                if (count <= 0)
                {
                    break;
                }
                read += count;
            }
            Position = position;
            return new PdfMemoryStream(data);
        }
    }
}
