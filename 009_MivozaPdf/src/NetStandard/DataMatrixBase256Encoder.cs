/*
 * Wraps bytes in a Data Matrix Base 256 segment: marker 231, a one- or two-byte length, then the
 * data, with everything after the marker scrambled by position.
 */
using System;
namespace Mivoza.Pdf.NetStandard
{
	internal class DataMatrixBase256Encoder : DataMatrixEncoder
	{
		internal DataMatrixBase256Encoder ()
		{
		}
		/// <summary>
		/// Adds 149 * (position + 1) % 255 + 1 modulo 256; at position 1 that adds 44.
		/// </summary>
		private byte Randomize (int value, int position)
		{
			int pseudoRandom = 149 * (position + 1) % 255 + 1;
			int result = value + pseudoRandom;
			if (result <= 255)
			{
				return (byte)(result);
			}
			return (byte)((result - 256));
		}
		internal override byte[] Encode (byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			int lengthBytes = 1;
			if (data.Length > 249)
			{
				lengthBytes++;
			}
			byte[] output = new byte[1 + lengthBytes + data.Length];
			output[0] = 231;
			if (data.Length <= 249)
			{
				output[1] = (byte)(data.Length);
			}
			else
			{
				// Lengths over 249 use two bytes, e.g. 300 gives 250 and 50.
				output[1] = (byte)(data.Length / 250 + 249);
				output[2] = (byte)(data.Length % 250);
			}
			System.Array.Copy(data, 0, output, 1 + lengthBytes, data.Length);
			for (int i = 1;i < output.Length;i++)
			{
				output[i] = Randomize(output[i], i);
			}
			return output;
		}
	}
}
