/*
 * Chunk type codes as big-endian 32-bit integers, compared against the type field PngFileReader
 * reads.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class PngChunkType
    {
        internal const int Ihdr = 0x49484452;
        internal const int Plte = 0x504c5445;
        internal const int Idat = 0x49444154;
        internal const int Iend = 0x49454e44;
        internal const int Trns = 0x74524e53;

        public PngChunkType()
        {
        }
    }
}
