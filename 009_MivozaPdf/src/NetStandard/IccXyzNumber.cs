/*
 * An XYZ triple of s15Fixed16 numbers, with conversions between doubles and that fixed-point form.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;
	using System.IO;
	
	internal class IccXyzNumber
	{
		internal static readonly int Size;

		internal int x;
		
		internal int y;

		internal int z;
		
		static IccXyzNumber()
		{
			Size = 12;
		}
		
		internal IccXyzNumber(int first, int second, int third)
		{
			this.x = first;
			this.y = second;
			this.z = third;
		}
		
		internal static int ToS15Fixed16(double value)
		{
			// Scales by 65536 and rounds half up: 1.5 gives 98304 and -0.5 gives -32768.
			return ((int)Math.Floor((value * 65536d) + 0.5d));
		}
		
		internal static double FromS15Fixed16(int value)
		{
			return (value / 65536d);
		}
		
		internal virtual void WriteTo(Stream stream)
		{
			new BinaryWriter(stream).Write(this.x);
			new BinaryWriter(stream).Write(this.y);
			new BinaryWriter(stream).Write(this.z);
		}
	}
}
