using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// The RGBA surface is already in output order, so it is copied byte for byte.
    /// </summary>
    internal class DeploymentFactory : ContextFactory
    {
        internal DeploymentFactory(PdfRgbaByteRenderingSurface surface)
            : base(surface)
        {
           
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;
            
            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);
            count = availableBytes;

            // A plain copy keeps this stream the only one here that stays correct for reads not
            // aligned to pixels.
            Array.Copy((firstUrl as PdfRgbaByteRenderingSurface).Bitmap, idInitialized, buffer, offset, count);

            idInitialized += availableBytes;

            return availableBytes;
        }
    }
}
