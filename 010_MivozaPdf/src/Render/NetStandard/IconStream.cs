using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Base class for streams whose row length is not four bytes per pixel; it writes the stream
    /// out in fixed-size chunks.
    /// </summary>
    internal abstract class IconStream : VectorConverter
    {
        internal IconStream(PdfRenderingSurface surface)
            : base(surface)
        {
            
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            byte[] chunk = new byte[65536];

            int bytesRead = chunk.Length;
            long savedPosition = Position;
            Position = 0;

            // A short chunk marks the end of the data. When the length is an exact multiple of the
            // chunk size, the loop ends with one zero-byte read.
            while (bytesRead == chunk.Length)
            {
                bytesRead = Read(chunk, 0, chunk.Length);
                stream.Write(chunk, 0, bytesRead);
            }

            // The saved position is restored so the stream can be written or read again
            // afterwards.
            Position = savedPosition;
        }
    }
}
