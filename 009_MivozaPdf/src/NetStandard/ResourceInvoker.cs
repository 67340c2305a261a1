using System;
#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard {

    internal class ResourceInvoker : MenuItemSerializer {
        internal double sessionHeader = -1;
        internal ResourceInvoker(IccCurveTag firstWindow, int variableMap) : base(firstWindow, variableMap) {
            sessionHeader = (double)IccCurveTag.FromU8Fixed8(firstWindow.GetEntry(0));
            for (int i = 0; i < variableMap; ++i) {
                // Input i/(variableMap-1) spans 0 to 1, so a variableMap of 1 divides by zero;
                // results are stored at float precision.
                windowDisposed[i] = (float)Math.Pow((float)i / (float)(variableMap - 1), sessionHeader);
            }
        }
    }
}
