using System;
#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard {

    internal class Pciture : MenuItemSerializer {
     internal Pciture(IccCurveTag firstWindow, int variableMap) : base(firstWindow, variableMap) {
            int lowIndex, highIndex;
            // Maps output index to source position; e.g. 5 source samples resampled to 9 gives
            // scale 0.5.
            double lowPosition, position, scale = (float)(firstWindow.count - 1) / (float)(variableMap - 1);
            for (int i = 0; i < variableMap; ++i) {
                position = i * scale;
                lowIndex = (int)(lowPosition = Math.Floor(position));
                highIndex = (int)Math.Ceiling(position);
                // Whole positions read one sample directly; others blend the two neighbours by the
                // fractional part.
                if (lowIndex == highIndex) {
                    windowDisposed[i] = (float)IccCurveTag.FromUInt16Fraction(firstWindow.GetEntry(lowIndex));
                } else {
                    double low = IccCurveTag.FromUInt16Fraction(firstWindow.GetEntry(lowIndex));
                    double high = IccCurveTag.FromUInt16Fraction(firstWindow.GetEntry(highIndex));
                    // E.g. position 1.5 with samples 2 and 4 gives 3.
                    windowDisposed[i] = (float)(low + (high - low) * (position - lowPosition));
                }
            }
        }
    }
}
