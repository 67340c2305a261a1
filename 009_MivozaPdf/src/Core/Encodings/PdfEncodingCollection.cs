using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Core.Encodings
{
    /// <summary>
    /// Collection of PDF encodings. 
    /// </summary>
    public class PdfEncodingCollection : Collection<PdfEncoding>
    {
        /// <summary>
        /// Internal constructor, so only the library creates instances.
        /// </summary>
        internal PdfEncodingCollection()
        {
        }
    }
}
