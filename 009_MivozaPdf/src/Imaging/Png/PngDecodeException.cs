/*
 * Reports malformed PNG input as a PdfException carrying a message.
 */
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Imaging.Png
{
    public class PngDecodeException : PdfException
    {
        public PngDecodeException(string message) : base(message)
        {
        }
    }
}
