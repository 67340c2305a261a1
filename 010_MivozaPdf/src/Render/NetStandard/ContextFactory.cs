using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Base class for streams that output four bytes per pixel; the length is width times height
    /// times 4.
    /// </summary>
    internal abstract class ContextFactory : VectorConverter
    {
        internal ContextFactory(PdfRenderingSurface surface)
            : base(surface)
        {
            sessionHeader = surface.sessionHeader * surface.nameCollection * 4;
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            byte[] rowBuffer = new byte[firstUrl.sessionHeader * 4];

            int rows = firstUrl.nameCollection;
            long savedPosition = Position;
            Position = 0;

            // Writes one full row per pass, reading until the row buffer is full.
            while (rows-- > 0)
            {
                int filled = 0;
                while (filled < rowBuffer.Length)
                {
                    int read = Read(rowBuffer, filled, rowBuffer.Length - filled);
                    if (read <= 0)
                        break;
                    filled += read;
                }
                stream.Write(rowBuffer, 0, filled);
            }

            // The saved position is restored so a later read starts at the same place.
            Position = savedPosition;
        }
    }
}
