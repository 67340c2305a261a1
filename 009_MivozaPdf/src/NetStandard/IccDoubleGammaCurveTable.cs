using System;
#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard {

    internal class IccDoubleGammaCurveTable : IccDoubleCurveTable {
        internal double gamma = -1;
        internal IccDoubleGammaCurveTable(IccCurveTag source, int count) : base(source, count) {
            gamma = (double)IccCurveTag.FromU8Fixed8(source.GetEntry(0));
            for (int i = 0; i < count; ++i) {
                // Input i/(count-1) spans 0 to 1, so a count of 1 divides by zero;
                // results are stored at float precision.
                Values[i] = (float)Math.Pow((float)i / (float)(count - 1), gamma);
            }
        }
    }
}
