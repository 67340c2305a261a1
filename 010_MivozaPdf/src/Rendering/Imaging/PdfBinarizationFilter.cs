using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Imaging
{
    /// <summary>
    /// Represents a black and white conversion filter for grayscale images.
    /// </summary>
    public abstract class PdfBinarizationFilter
    {
        protected PdfBinarizationFilter()
        { 
            
        }

        /// <summary>
        /// Implementations only set bits in the destination and never clear them, so the
        /// destination must start all zeros.
        /// </summary>
        internal virtual void Binarize(PdfGrayscaleByteRenderingSurface source, PdfBlackWhiteByteRenderingSurface destination)
        { 
            
        }
    }
}
