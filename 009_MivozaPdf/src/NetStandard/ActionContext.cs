using System.IO;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    internal class ActionContext
    {
        private static int s_syncObjectIDOffset;
        /// <summary>
        /// Each static offset is computed from the one declared above it, and static fields are
        /// initialized in textual order. Moving a declaration above the one it uses would make it
        /// read 0. With IccVersion.Size = 4, the offsets run 0, 4, 8 and then 12.
        /// </summary>
        private static readonly int s_variableMapOffset = s_syncObjectIDOffset + 4;
        private static readonly int s_firstUrlOffset = s_variableMapOffset + 4;
        /// <summary>
        /// The block read at s_firstUrlOffset is IccVersion.Size bytes wide, so the next
        /// 4-byte field starts after it.
        /// </summary>
        private static readonly int s_managerDisabledOffset = s_firstUrlOffset + IccVersion.Size;
        private static readonly int s_idInitializedOffset = s_managerDisabledOffset + 4;
        private static readonly int s_currentQueryOffset = s_idInitializedOffset + 4;
        private static readonly int s_windowDisposedOffset = s_currentQueryOffset + 4;
        private static readonly int s_currentManagerOffset = s_windowDisposedOffset + BuilderInfo.firstWindow;
        private static readonly int s_containerInstanceOffset = s_currentManagerOffset + 4;
        private static readonly int s_firstWindowOffset = s_containerInstanceOffset + 4;
        private static readonly int s_propStoreHeaderOffset = s_firstWindowOffset + 4;
        private static readonly int s_activeWrapperOffset = s_propStoreHeaderOffset + 4;
        private static readonly int s_sessionHeaderOffset = s_activeWrapperOffset + 4;
        private static readonly int s_nameCollectionOffset = s_sessionHeaderOffset + 4;
        private static readonly int s_childVariableOffset = s_nameCollectionOffset + 4;
        private static readonly int s_rootCancelOffset = s_childVariableOffset + 4;
        private static readonly int s_propStoreSetOffset = s_rootCancelOffset + BookmarkStream.firstWindow;
        private static readonly int s_addressCollectionOffset = s_propStoreSetOffset + 4;

        internal BuilderInfo pathCollection;
        /// <summary>
        /// Always 44 bytes long. filterAvailable and the copy loop both assume this length.
        /// </summary>
        internal byte[] lastCaption = new byte[44];
        internal int activeOutput;
        internal int previousId;
        internal int messageHandle;
        internal int firstLog;
        internal int variableDisposed;
        internal int outputEnabled;
        internal int colorAvailable;
        internal int reasonHandle;
        internal int firstAddress;
        internal int versionEnabled;
        internal int activeManager;
        internal int firstLock;
        internal int parentData;
        internal int idToken;
        internal BookmarkStream containerInitialized;
        internal IccVersion managerEnabled;

        internal ActionContext()
        {
        }

        /// <summary>
        /// baseBuffer must hold at least filterAvailable bytes. Otherwise the trailing copy loop
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal ActionContext(byte[] baseBuffer)
        {
            // The other offsets were fixed from this field when the type was initialized.
            // Assigning it here moves none of them.
            s_syncObjectIDOffset = 0;
            parentData = IccByteConverter.ReadInt32(baseBuffer, s_syncObjectIDOffset);
            previousId = IccByteConverter.ReadInt32(baseBuffer, s_variableMapOffset);
            activeManager = IccByteConverter.ReadInt32(baseBuffer, s_managerDisabledOffset);
            messageHandle = IccByteConverter.ReadInt32(baseBuffer, s_idInitializedOffset);
            firstAddress = IccByteConverter.ReadInt32(baseBuffer, s_currentQueryOffset);
            firstLock = IccByteConverter.ReadInt32(baseBuffer, s_currentManagerOffset);
            versionEnabled = IccByteConverter.ReadInt32(baseBuffer, s_containerInstanceOffset);
            activeOutput = IccByteConverter.ReadInt32(baseBuffer, s_firstWindowOffset);
            colorAvailable = IccByteConverter.ReadInt32(baseBuffer, s_propStoreHeaderOffset);
            reasonHandle = IccByteConverter.ReadInt32(baseBuffer, s_activeWrapperOffset);
            variableDisposed = IccByteConverter.ReadInt32(baseBuffer, s_sessionHeaderOffset);
            outputEnabled = IccByteConverter.ReadInt32(baseBuffer, s_nameCollectionOffset);
            idToken = IccByteConverter.ReadInt32(baseBuffer, s_childVariableOffset);
            firstLog = IccByteConverter.ReadInt32(baseBuffer, s_propStoreSetOffset);
            // The three composite fields are read at the offsets of the gaps left between the
            // 4-byte fields.
            managerEnabled = IccByteConverter.ReadVersion(baseBuffer, s_firstUrlOffset);
            pathCollection = IccByteConverter.ReadDateTime(baseBuffer, s_windowDisposedOffset);
            containerInitialized = IccByteConverter.ReadXyzNumber(baseBuffer, s_rootCancelOffset);

            // Copies the trailing 44 bytes so that they can be written back unchanged.
            for (int idx = 0; idx < lastCaption.Length; idx++) lastCaption[idx] = baseBuffer[s_addressCollectionOffset + idx];
        }

        /// <summary>
        /// Every write seeks from SeekOrigin.Begin, so outputStream must be seekable. The header
        /// always lands at the start of the stream, whatever its current position.
        /// </summary>
        internal virtual void RebuildWindow(Stream outputStream)
        {
            outputStream.Seek(s_syncObjectIDOffset, SeekOrigin.Begin);
            WriteField(outputStream, parentData);

            outputStream.Seek(s_variableMapOffset, SeekOrigin.Begin);
            WriteField(outputStream, previousId);

            outputStream.Seek(s_firstUrlOffset, SeekOrigin.Begin);
            // Writes the block at its own offset. The fields that follow then seek to their own
            // positions, so write order does not affect placement.
            managerEnabled.WriteTo(outputStream);

            outputStream.Seek(s_managerDisabledOffset, SeekOrigin.Begin);
            WriteField(outputStream, activeManager);

            outputStream.Seek(s_idInitializedOffset, SeekOrigin.Begin);
            WriteField(outputStream, messageHandle);

            outputStream.Seek(s_currentQueryOffset, SeekOrigin.Begin);
            WriteField(outputStream, firstAddress);

            outputStream.Seek(s_windowDisposedOffset, SeekOrigin.Begin);
            pathCollection.BatchBuildPlugin(outputStream);

            outputStream.Seek(s_currentManagerOffset, SeekOrigin.Begin);
            WriteField(outputStream, firstLock);

            outputStream.Seek(s_containerInstanceOffset, SeekOrigin.Begin);
            WriteField(outputStream, versionEnabled);

            outputStream.Seek(s_firstWindowOffset, SeekOrigin.Begin);
            WriteField(outputStream, activeOutput);

            outputStream.Seek(s_propStoreHeaderOffset, SeekOrigin.Begin);
            WriteField(outputStream, colorAvailable);

            outputStream.Seek(s_activeWrapperOffset, SeekOrigin.Begin);
            WriteField(outputStream, reasonHandle);

            outputStream.Seek(s_sessionHeaderOffset, SeekOrigin.Begin);
            WriteField(outputStream, variableDisposed);

            outputStream.Seek(s_nameCollectionOffset, SeekOrigin.Begin);
            WriteField(outputStream, outputEnabled);

            outputStream.Seek(s_childVariableOffset, SeekOrigin.Begin);
            WriteField(outputStream, idToken);

            outputStream.Seek(s_rootCancelOffset, SeekOrigin.Begin);
            containerInitialized.ReplaceComponent(outputStream);

            outputStream.Seek(s_propStoreSetOffset, SeekOrigin.Begin);
            WriteField(outputStream, firstLog);

            outputStream.Seek(s_addressCollectionOffset, SeekOrigin.Begin);
            outputStream.Write(lastCaption, 0, lastCaption.Length);
        }

        private static void WriteField(Stream outputStream, int value)
        {
            // Big-endian, the byte order that IccByteConverter.ReadInt32 reads back.
            outputStream.Write(IccByteConverter.ToBigEndianBytes(value), 0, 4);
        }

        /// <summary>
        /// Produced by the same reader as the header fields, so it uses the same byte
        /// interpretation as a value read from a buffer.
        /// </summary>
        internal static int firstVersion = IccByteConverter.ReadInt32(Encoding.UTF8.GetBytes("psca"), 0);
        /// <summary>
        /// Total header size, meaning the end of the trailing 44-byte block. It must stay declared
        /// after s_addressCollectionOffset, or it would evaluate to 44.
        /// </summary>
        internal static int filterAvailable = s_addressCollectionOffset + 44;
    }
}
