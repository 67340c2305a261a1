using System.Runtime.Versioning;
using System.Diagnostics.Contracts;

namespace Mivoza.Pdf.NetStandard
{
    internal class IconTree
    {
        byte firstWindow;
        byte variableMap;
        byte idInitialized;
        byte propStoreSet;
        byte windowDisposed;
        byte sessionHeader;
        byte nameCollection;
        byte propStoreHeader;
        public IconTree(byte firstWindow, byte variableMap, byte idInitialized, byte propStoreSet, byte windowDisposed, byte sessionHeader, byte nameCollection, byte propStoreHeader)
        {
            // Each argument is stored in its matching field, so ConnectDatabase returns the first
            // constructor argument and ConnectCondition returns the second.
            this.firstWindow = firstWindow;
            this.variableMap = variableMap;
            this.idInitialized = idInitialized;
            this.propStoreSet = propStoreSet;
            this.windowDisposed = windowDisposed;
            this.sessionHeader = sessionHeader;
            this.nameCollection = nameCollection;
            this.propStoreHeader = propStoreHeader;
        }
        public byte ConnectDatabase { get { return firstWindow; } }
        public byte ConnectCondition { get { return variableMap; } }
        /// <summary>
        /// The math runs in int, and the byte cast keeps the low 8 bits when unchecked. For
        /// example, 20 * 15 - 4 = 296 gives 40, and 0 * 5 - 3 = -3 gives 253. The product is
        /// symmetric, so the order of the first two fields does not change this result.
        /// </summary>
        public byte ReplaceServer { get { return (byte)(this.firstWindow * this.variableMap - this.idInitialized); } }
        public byte TestBitmap { get { return this.idInitialized; } }
        public byte RemoveSolution { get { return propStoreSet; } }
        public byte ReplaceEditor { get { return this.windowDisposed; } }
        public byte CloneDevice { get { return this.sessionHeader; } }
        public byte UpdateBuilder { get { return this.nameCollection; } }
        public byte ResolveDisk { get { return this.propStoreHeader; } }
    } // class: IconTree
} // Namespace: Mivoza.Pdf.NetStandard
