/*
 * PDF417 error correction levels whose int value equals the level number, from Level0 = 0 to
 * Level8 = 8.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum Pdf417ErrorCorrectionLevel
    {
        Level0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7,
        Level8
    }
}
