/*
 * TIFF field type codes 1 to 8; an unset value, 0, matches none.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum TiffFieldType : int
    {
        Byte = 1,
        Ascii = 2,
        Short = 3,
        Long = 4,
        Rational = 5,
        SByte = 6,
        Undefined = 7,
        SShort = 8,
    }
}
