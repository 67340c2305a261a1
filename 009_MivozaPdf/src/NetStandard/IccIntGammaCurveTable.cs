/*
 * Builds an integer lookup table of count values from one gamma exponent, read from entry 0 of the
 * source curve.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;
	
	internal class IccIntGammaCurveTable : IccIntCurveTable
	{
		internal IccIntGammaCurveTable(IccCurveTag source, int count, int scale) : base(source, count, scale)
		{
			double gamma = IccCurveTag.FromU8Fixed8(source.GetEntry(0));
			for (int i = 0; i < count; i++)
			{
				// Adding 0.5 before Math.Floor rounds half up; at i = count-1 the base is 1, so
				// that value equals scale.
				Values[i] = (int)Math.Floor(Math.Pow((float)i / (float)(count - 1), gamma) * scale + 0.5d);
			}
		}
	}
}
