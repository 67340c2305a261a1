/*
 * TIFF compression codes; because None is 1, default(TiffCompression) is 0, which names no member.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum TiffCompression : int
    {
        None = 1,
        CcittRle = 2,
        CcittGroup3Fax = 3,
        CcittGroup4Fax = 4,
        Lzw = 5,
        OldJpeg = 6,
        Jpeg = 7,
        AdobeDeflate = 8,
        Deflate = 32946,
        PackBits = 32773,
    }
}
