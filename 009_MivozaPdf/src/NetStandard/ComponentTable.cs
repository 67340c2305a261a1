namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The TIFF field types the TIFF and EXIF readers tell apart, by their type numbers.
    /// </summary>
    internal enum ComponentTable
    {
        Byte = TiffFieldType.Byte,
        variableMap = TiffFieldType.Short,
        idInitialized = TiffFieldType.Long,
    }
}
