using System;
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Imaging.Tiff
{
    /// <summary>
    /// Represents exceptions thrown when TIFF image cannot be decoded. 
    /// </summary>
    public class TiffDecodeException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TiffDecodeException"/> class with the specified exception message
        /// </summary>
        /// <param name="message">A <see cref="System.String"/> that represents exception message.</param>
        public TiffDecodeException(string message) : base(message)
        {
        }
    }
}
