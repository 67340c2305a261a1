using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    internal class IccVersion
    {
        /// <summary>
        /// Width of the block in bytes. It matches the four bytes WriteTo writes, and
        /// IccHeader uses it to place the following field.
        /// </summary>
        internal static readonly int Size = 4;
        private readonly byte reserved1;
        private readonly byte reserved2;
        internal byte majorVersion;
        internal byte minorVersion;

        internal IccVersion(byte major, byte minor, byte firstReserved, byte secondReserved)
        {
            this.majorVersion = major;
            this.minorVersion = minor;
            reserved1 = firstReserved;
            this.reserved2 = secondReserved;
        }

        /// <summary>
        /// Writes the four bytes in the order the constructor received them, starting at the
        /// current stream position.
        /// </summary>
        internal virtual void WriteTo(Stream outputStream)
        {
            outputStream.WriteByte(majorVersion);
            outputStream.WriteByte(minorVersion);
            outputStream.WriteByte(reserved1);
            outputStream.WriteByte(reserved2);
        }
    }
}
