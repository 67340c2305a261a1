using System.IO;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Writes a document part by part while it is being built: pages, images and graphics are
    /// written as soon as they are done (PdfPage.Save, SaveImages, SaveGraphics) and numbered from
    /// NextObjectNumber on.
    /// </summary>
    internal class Writer : SaveContext
    {
        internal Writer(int count, Stream stream, PdfSecurityHandler securityHandler)
            : base(count, stream, securityHandler, false)
        {
            NextObjectNumber = 1;
            Offsets = new long[1];
        }

        /// <summary>
        /// The first object number not yet given.
        /// </summary>
        internal long NextObjectNumber { get; set; }

        /// <summary>
        /// Makes room in the offset table for objects numbered up to highestNumber before they are
        /// written.
        /// </summary>
        internal void StartSecondaryRun(long highestNumber)
        {
            if (Offsets == null || Offsets.Length <= highestNumber)
            {
                ResizeOffsets(highestNumber);
            }
        }
    }
}
