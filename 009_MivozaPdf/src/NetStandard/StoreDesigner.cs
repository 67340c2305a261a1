namespace Mivoza.Pdf.NetStandard
{
    internal class StoreDesigner
    {
        internal ushort activeWrapper;
        internal ulong variableMap;
        internal byte[] idInitialized;
        internal ushort propStoreSet;
        internal ushort windowDisposed;
        internal ushort sessionHeader;
        internal ushort nameCollection;
        internal ushort propStoreHeader;
        internal ushort firstWindow;
        internal ushort rootCancel;
        internal byte currentQuery;
        internal byte containerInstance;
        internal byte managerDisposed;
        internal ushort currentManager;
        internal byte firstUrl;
        internal ushort childVariable;
        internal ushort addressCollection;
        internal byte firstVersion;
        internal ushort filterAvailable;
        internal ushort syncObjectID;
        internal byte pathCollection;
        internal byte activeOutput;
        internal byte previousId;
        internal byte messageHandle;
        internal ushort firstLog;
        internal ulong variableDisposed;
        internal ulong outputEnabled;
        internal ulong colorAvailable;
        internal ulong reasonHandle;
        internal ushort firstAddress;
        internal ulong versionEnabled;
        internal ulong activeManager;
        internal ulong firstLock;
        internal ulong parentData;
        internal ulong idToken;
        internal ulong containerInitialized;
    }

    internal class DatabaseManager
    {
        internal ushort firstWindow;
        internal byte[] variableMap;
        internal ushort idInitialized;
        internal ushort propStoreSet;
        internal ushort windowDisposed;
        internal ushort sessionHeader;
        internal short nameCollection;
        internal short activeWrapper;
        internal short propStoreHeader;
        internal short rootCancel;
        internal short currentQuery;
        internal short containerInstance;
        internal short managerDisposed;
    }
}
