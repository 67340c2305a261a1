#pragma warning disable 1591


namespace Mivoza.Pdf.NetStandard {
    internal abstract class IccDoubleCurveTable : IccCurveTable {
        internal double[] Values;
        protected internal IccDoubleCurveTable(IccCurveTag source, int count) : base(source, count) {
            Values = new double[count];
        }
        
        /// <summary>
        /// When the source curve has a single entry, a gamma table is built; otherwise values are
        /// resampled by interpolation.
        /// </summary>
        internal static IccDoubleCurveTable Create(IccCurveTag source, int count) {
            if(source.count == 1) {
                return new IccDoubleGammaCurveTable(source, count);
            }
            
            return new IccDoubleSampledCurveTable(source, count);
        }
        
        /// <summary>
        /// No bounds check; index must lie in 0 to count-1.
        /// </summary>
        internal double GetValue(int index) {
            return Values[index];
        }
    }
}
