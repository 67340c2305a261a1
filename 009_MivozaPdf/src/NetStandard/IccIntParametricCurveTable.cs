/*
 * Samples a curve at firstWindow+1 evenly spaced points in [0,1] as rounded integers: linear up to
 * a breakpoint, then a power law, both scaled by variableMap and shifted down by half.
 */
using System;
#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard {
    internal class IccIntParametricCurveTable : IccIntCurveTable {
        protected internal IccIntParametricCurveTable(int firstWindow, int variableMap, double idInitialized, double propStoreSet, double windowDisposed, double sessionHeader, double nameCollection) : base(firstWindow + 1, variableMap) {
            int i;
            double step = 1.0 / firstWindow;
            // Last linear index: idInitialized 0.25 with firstWindow 8 gives 2.
            int linearEnd = (int) Math.Floor(idInitialized * firstWindow);
            propStoreSet *= variableMap;
            // Centring offset; variableMap 255 gives 128, mapping 0..255 to -128..127.
            int half = (variableMap + 1) / 2;
            for (i = 0; i <= linearEnd; ++i) {
                this.Values[i] = (int)(Math.Floor(propStoreSet * (i * step) + 0.5) - half);
            }
            windowDisposed *= variableMap;
            nameCollection *= variableMap;
            // Picks up at linearEnd+1, reusing i from the loop above.
            for (; i <= firstWindow; ++i) {
                this.Values[i] = (int)(Math.Floor(windowDisposed * Math.Pow(i * step, sessionHeader) - nameCollection + 0.5) - half);
            }
        }

        internal static IccIntParametricCurveTable Create(int firstWindow, int variableMap, double idInitialized, double propStoreSet, double windowDisposed, double sessionHeader, double nameCollection) {
            return new IccIntParametricCurveTable(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, sessionHeader, nameCollection);
        }
    }
}
