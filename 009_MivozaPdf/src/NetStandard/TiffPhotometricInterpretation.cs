/*
 * TIFF photometric codes 0 to 6 plus Unknown = -1; the default value 0 is WhiteIsZero, not
 * Unknown.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum TiffPhotometricInterpretation : int
    {
        Unknown = -1,
        WhiteIsZero = 0,
        BlackIsZero = 1,
        Rgb = 2,
        Palette = 3,
        TransparencyMask = 4,
        Separated = 5,
        YCbCr = 6,
    }
}
