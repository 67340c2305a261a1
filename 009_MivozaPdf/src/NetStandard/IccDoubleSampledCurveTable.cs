/*
 * Builds a count-entry float table from a curve tag by resampling its 16-bit-fraction entries at
 * even spacing, linearly interpolating between neighbouring entries.
 */
using System;
#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard {

    internal class IccDoubleSampledCurveTable : IccDoubleCurveTable {
     internal IccDoubleSampledCurveTable(IccCurveTag source, int count) : base(source, count) {
            int lowIndex, highIndex;
            // Stretches the output range over the source range end to end; 5 entries resampled to
            // 9 give scale 0.5.
            double lowPosition, position, scale = (float)(source.count - 1) / (float)(count - 1);
            for (int i = 0; i < count; ++i) {
                position = i * scale;
                lowIndex = (int)(lowPosition = Math.Floor(position));
                highIndex = (int)Math.Ceiling(position);
                // A whole-number position copies that entry directly; otherwise neighbours blend,
                // so position 1.5 averages entries 1 and 2.
                if (lowIndex == highIndex) {
                    Values[i] = (float)IccCurveTag.FromUInt16Fraction(source.GetEntry(lowIndex));
                } else {
                    double low = IccCurveTag.FromUInt16Fraction(source.GetEntry(lowIndex));
                    double high = IccCurveTag.FromUInt16Fraction(source.GetEntry(highIndex));
                    Values[i] = (float)(low + (high - low) * (position - lowPosition));
                }
            }
        }
    }
}
