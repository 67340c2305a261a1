#pragma warning disable 1591


namespace Mivoza.Pdf.NetStandard {
    internal abstract class MenuItemSerializer : PackageOptions {
        internal double[] windowDisposed;
        protected internal MenuItemSerializer(IccCurveTag firstWindow, int variableMap) : base(firstWindow, variableMap) {
            windowDisposed = new double[variableMap];
        }
        
        /// <summary>
        /// When the source's variableMap is 1, a gamma table is built; otherwise values are
        /// resampled by interpolation.
        /// </summary>
        internal static MenuItemSerializer OrderCondition(IccCurveTag firstWindow, int variableMap) {
            if(firstWindow.count == 1) {
                return new ResourceInvoker(firstWindow, variableMap);
            }
            
            return new Pciture(firstWindow, variableMap);
        }
        
        /// <summary>
        /// No bounds check; index must lie in 0 to variableMap-1.
        /// </summary>
        internal double BatchBuildPlugin(int firstWindow) {
            return windowDisposed[firstWindow];
        }
    }
}
