/*
 * Zlib settings and status codes: 15 window bits means a 2^15 = 32768-byte window, error statuses
 * are negative, and BufferSize 16384 is 16 times SmallBufferSize 1024.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal static class ZlibConstants
    {
        internal const int MaxWindowBits = 15;
        internal const int DefaultWindowBits = 15;
        internal const int Ok = 0;
        internal const int StreamEnd = 1;
        internal const int NeedDictionary = 2;
        internal const int StreamError = -2;
        internal const int DataError = -3;
        internal const int BufferError = -5;
        internal const int BufferSize = 16384;
        internal const int SmallBufferSize = 1024;
    }
}
