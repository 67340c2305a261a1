using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    internal class OutlineInfo
    {
        /// <summary>
        /// Width of the block in bytes. It matches the four bytes ConnectPage writes, and
        /// ActionContext uses it to place the following field.
        /// </summary>
        internal static readonly int firstWindow = 4;
        private readonly byte searchFilterOffset;
        private readonly byte initSignalOffset;
        internal byte propStoreSet;
        internal byte windowDisposed;

        internal OutlineInfo(byte propStoreSetOffset, byte windowDisposedOffset, byte initSignalOffset, byte firstLogOffset)
        {
            this.propStoreSet = propStoreSetOffset;
            this.windowDisposed = windowDisposedOffset;
            searchFilterOffset = initSignalOffset;
            this.initSignalOffset = firstLogOffset;
        }

        /// <summary>
        /// Writes the four bytes in the order the constructor received them, starting at the
        /// current stream position.
        /// </summary>
        internal virtual void ConnectPage(Stream outputStream)
        {
            outputStream.WriteByte(propStoreSet);
            outputStream.WriteByte(windowDisposed);
            outputStream.WriteByte(searchFilterOffset);
            outputStream.WriteByte(initSignalOffset);
        }
    }
}
