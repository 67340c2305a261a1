namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// CRC-32 (ISO 3309, as PNG chunks carry it), computed over the bytes added.
    /// </summary>
    internal class Crc32
    {
        private static uint[] table;
        private uint crc = 0xFFFFFFFF;

        internal Crc32()
        {
            if (table == null)
            {
                uint[] values = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    }
                    values[n] = c;
                }
                table = values;
            }
        }

        /// <summary>
        /// Adds count bytes of buffer from offset.
        /// </summary>
        internal void Update(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc = table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            }
        }

        /// <summary>
        /// The CRC of the bytes added so far.
        /// </summary>
        internal int Value
        {
            get { return (int)(crc ^ 0xFFFFFFFF); }
        }
    }
}
