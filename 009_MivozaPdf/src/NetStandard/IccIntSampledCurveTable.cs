/*
 * Resamples the source curve's 16-bit fraction entries into count integer values multiplied by
 * scale, interpolating linearly between neighbouring source entries.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;
	
	internal class IccIntSampledCurveTable : IccIntCurveTable
	{
		internal IccIntSampledCurveTable(IccCurveTag source, int count, int scale) : base(source, count, scale)
		{
			int lower, upper;
			
			double value;
			
			double floor, position;
			
			// Maps output indices onto source positions; 3 source entries into 5 outputs gives
			// step 0.5, so i=1 falls halfway between entries 0 and 1.
			double step = (float)(source.count - 1) / (float)(count - 1);

			double lowerValue, upperValue;

			for (int i = 0; i < count; i++)
			{
				position = i * step;
				floor = Math.Floor(position);
				lower = (int)floor;
				upper = (int)Math.Ceiling(position);
				// A whole-number position, such as i=2 at position 1.0, reads that one entry with
				// no interpolation.
				if (lower == upper)
				{
					value = IccCurveTag.FromUInt16Fraction(source.GetEntry(lower));
				}
				else
				{
					lowerValue = IccCurveTag.FromUInt16Fraction(source.GetEntry(lower));
					upperValue = IccCurveTag.FromUInt16Fraction(source.GetEntry(upper));
					value = lowerValue + ((upperValue - lowerValue) * (position - floor));
				}
				Values[i] = (int)Math.Floor(value * scale + 0.5d);
			}
		}
	}
}
