using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    #region TemplateInvoker

    internal class TemplateInvoker
    {
        internal int firstWindow = 0;
        internal int variableMap = 0;
        internal int idInitialized = 0;
        internal int propStoreSet = 0;
        internal int windowDisposed = 0;
    }

    #endregion TemplateInvoker

    #region DockingPaneType

    internal class DockingPaneType
    {
        internal int variableMap = 0;
        internal int windowDisposed = 0;
        internal int sessionHeader = 0;
        internal int nameCollection = 0;
        internal int propStoreHeader = 0;
        internal bool[] firstWindow = new bool[4];
        internal int[] idInitialized = new int[4];
        internal int[] propStoreSet = new int[4];

    }

    #endregion DockingPaneType

    #region AssemblyOptions

    internal class AssemblyOptions
    {
        internal int[] firstWindow = new int[17];
        internal short[] variableMap = new short[17];
        internal short[] idInitialized = new short[17];
        internal int[] propStoreSet = new int[256];
    }

    #endregion AssemblyOptions
}
