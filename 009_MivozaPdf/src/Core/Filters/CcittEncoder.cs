using System.IO;
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Core.Filters
{
    /// <summary>
    /// Encoder of 1-bit images for the /CCITTFaxDecode filter (Group 4, K -1), used when TIFF fax
    /// images are imported and when redaction writes back a bilevel image. The CCITT coding is not
    /// part of this build: Encode reports it as unsupported.
    /// </summary>
    internal class CcittEncoder
    {
        private int width;
        private int height;
        private Stream data;

        internal CcittEncoder(int width, int height, Stream data)
        {
            this.width = width;
            this.height = height;
            this.data = data;
        }

        internal PdfStream Encode()
        {
            throw new PdfUnsupportedDataException("CCITT fax encoding is not supported.");
        }
    }
}
