/*
 * Data Matrix encodation choices; unlike DataMatrixBarcodeSize, Auto here is 0 and thus the
 * default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum DataMatrixEncoding
    {
        Auto,
        ASCII,
        Base256,
        Numeric
    }
}
