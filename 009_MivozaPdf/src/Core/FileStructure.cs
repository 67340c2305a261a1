using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// An entry of a read file's cross-reference table: the object once it has been parsed.
    /// </summary>
    internal class FileStructure
    {
        internal PdfCosObject Object { get; set; }
    }
}
