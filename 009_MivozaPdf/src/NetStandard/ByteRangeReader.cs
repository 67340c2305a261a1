using System;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads the bytes a signature covers: the saved file without the /Contents value, as the
    /// /ByteRange pairs (offset, length) give them.
    /// </summary>
    internal class ByteRangeReader
    {
        private Stream stream;
        private long[] ranges;
        private int range;
        private long offset;

        internal ByteRangeReader(Stream stream, long[] ranges)
        {
            this.stream = stream;
            this.ranges = ranges;
        }

        /// <summary>
        /// Reads up to count covered bytes into buffer and returns how many were read (0 at the
        /// end).
        /// </summary>
        internal int Read(byte[] buffer, int bufferOffset, int count)
        {
            int total = 0;
            while (total < count && range + 1 < ranges.Length)
            {
                long left = ranges[range + 1] - offset;
                if (left <= 0)
                {
                    range += 2;
                    offset = 0;
                    continue;
                }
                stream.Position = ranges[range] + offset;
                int read = stream.Read(buffer, bufferOffset + total, (int)Math.Min(left, count - total));
                if (read <= 0)
                {
                    break;
                }
                offset += read;
                total += read;
            }
            return total;
        }
    }
}
