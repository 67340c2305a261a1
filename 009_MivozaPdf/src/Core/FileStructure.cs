using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// One entry of the cross-reference table: where an object is stored (a byte offset, or an
    /// object stream and its index there) and, once loaded, the object itself.
    /// </summary>
    internal class FileStructure
    {
        internal long Offset;

        internal int Generation;

        // Number of the object stream holding the object, or -1 for an object in the file body.
        internal int StreamNumber = -1;

        internal int StreamIndex;

        internal PdfCosObject Object;
    }
}
