using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Rendering;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class ReferenceContext
    {
        internal double[] activeWrapper;
        internal int firstWindow;
        internal int variableMap;
        internal int idInitialized;
        internal int propStoreSet;
        internal double windowDisposed;
        internal double sessionHeader;
        internal double nameCollection;
        internal double propStoreHeader;
        internal double[] rootCancel;

        internal ReferenceContext()
        {
            // Both arrays have a fixed capacity of 32 entries.
            this.activeWrapper = new double[32];
            this.rootCancel = new double[32];
        }
    }

    internal class PathOptions
    {
        internal AssistantSerializer[][] firstWindow;
        internal double[][] variableMap;

        internal PathOptions()
        {
            // Four rows of 32 values each.
            this.variableMap = new double[4][];
            for (int i = 0; i < 4; i++)
            {
                this.variableMap[i] = new double[32];
            }

            // A 4 by 4 grid with every cell filled, so no entry is ever null.
            this.firstWindow = new AssistantSerializer[4][];
            for (var i1 = 0; i1 < firstWindow.Length; i1++)
            {
                firstWindow[i1] = new AssistantSerializer[4];
                for (int j = 0; j < firstWindow[i1].Length; j++)
                {
                    firstWindow[i1][j] = new AssistantSerializer();
                }
            }
        }
    }
}
