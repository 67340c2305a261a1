namespace Mivoza.Pdf.NetStandard {
    internal partial class ActionEditor {

        private int firstWindow;
        private int variableMap;
        private int idInitialized;
        private System.Collections.Generic.List<byte[]> propStoreSet;
        private int windowDisposed;
        private int sessionHeader;
        private byte[] nameCollection;

        /// <summary>
        /// Fixed value 1 used alongside the byte codes 0 to 12 below; those codes are distinct and
        /// contiguous.
        /// </summary>
        private const int propStoreHeader = 1;
        private const byte activeWrapper = 0;
        private const byte rootCancel = 1;
        private const byte currentQuery = 2;
        private const byte containerInstance = 3;
        private const byte managerDisposed = 4;
        private const byte currentManager = 5;
        private const byte firstUrl = 6;
        private const byte childVariable = 7;
        private const byte addressCollection = 8;
        private const byte firstVersion = 9;
        private const byte filterAvailable = 10;
        private const byte syncObjectID = 11;
        private const byte pathCollection = 12;

        private ClientType activeOutput;
        private int previousId;
        private int messageHandle;
        private int firstLog;
        private int[] variableDisposed;
        private int outputEnabled;
        private int colorAvailable;
        private int reasonHandle;
        private int firstAddress;
        private int versionEnabled;
        private int activeManager;
        private int firstLock;
        private bool parentData;
        private byte[] idToken;
        private int containerInitialized;
        private int managerEnabled;
        private int lastCaption;
        private byte[] captionSet;
        private int wrapperList;
        private TiffCompression categoryCollection;
        private TiffCompression uriInstance;
        private int parentFilter;
        private int logLength;
        private byte[] uriHandle;

        /// <summary>
        /// Parameter names do not match the fields they fill; each argument shifts one field along,
        /// so check the assignments below rather than the names when calling.
        /// </summary>
        internal ActionEditor(TiffCompression firstWindow, int variableMap, int idInitialized, int propStoreSet, System.Collections.Generic.List<byte[]> windowDisposed, int sessionHeader) {
            this.uriInstance = firstWindow;
            this.firstWindow = variableMap;
            this.variableMap = idInitialized;
            this.idInitialized = propStoreSet;
            // The list is stored as given, not copied, so later changes by the caller show here.
            this.propStoreSet = windowDisposed;
            this.windowDisposed = sessionHeader;
            // Bytes needed per row at one bit per pixel, rounded up to a whole byte: a width of 10
            // gives (10 + 7) / 8 = 2, and a width of 8 gives exactly 1.
            this.sessionHeader = (variableMap + 7) / 8;
        }
    }
}
