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
        public abstract void WriteTo(Stream stream);

        /// <summary>
        /// Returns a copy of this stream with its own position.
        /// </summary>
        public abstract PdfStream Clone();
    }
}
