using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    ///<summary>
    /// Represents a mask that can be used for pdf graphic objects.
    ///</summary>
    public abstract class PdfImageMask
    {
        /// <summary>
        /// Creates instance of PdfImageMask class.
        /// </summary>
        public PdfImageMask()
        {
        }

        /// <summary>
        /// Returns null by default, which the image Mask setter treats as no mask entry.
        /// </summary>
        internal virtual PdfCosObject ToPdfCosObject()
        {
            return null;
        }
    }
}
