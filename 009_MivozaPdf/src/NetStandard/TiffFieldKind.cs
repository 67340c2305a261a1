namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The TIFF field types the TIFF and EXIF readers tell apart, by their type numbers.
    /// </summary>
    internal enum TiffFieldKind
    {
        Byte = TiffFieldType.Byte,
        Short = TiffFieldType.Short,
        Long = TiffFieldType.Long,
    }
}
