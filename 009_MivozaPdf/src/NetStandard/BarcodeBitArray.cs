using System;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Fixed size array of bits packed into integers.
	/// </summary>
	internal sealed class BarcodeBitArray
	{
		internal int[] bits;
		internal int size;

		/// <summary>Initializes a new instance of the bit array to represent {@code size}
		/// bits, initially all set to false.</summary>
		/// <param name="size">bit size</param>
		/// <exception cref="System.ArgumentException">If {@code size} is less than 1.</exception>
		internal BarcodeBitArray(int size)
		{
			if (size < 1)
			{
				throw new ArgumentException("Array size must be greater than 1.");
			}
			this.size = size;
			bits = MakeArray(size);
		}

		/// <summary>
		/// </summary>
		/// <returns>
		/// number of bits in the array
		/// </returns>
		internal int GetSize()
		{
			return size;
		}

		/// <summary>
		/// Gets the bit value at location {@code i}.
		/// </summary>
		/// <param name="i">the bit to return.</param>
		/// <returns>the value of the bit at the given location.</returns>
		internal bool Get(int i)
		{
			// i >> 5 picks the int and i & 0x1f picks the bit, least significant first. i = 37
			// reads bit 5 of bits[1].
			return (bits[i >> 5] & (1 << (i & 0x1f))) != 0;
		}

		/// <summary>
		/// Sets the bit at location {@code i}.
		/// </summary>
		/// <param name="i">the bit to set.</param>
		internal void Set(int i)
		{
			bits[i >> 5] |= (1 << (i & 0x1f));
		}

		/// <summary>
		/// Flips the bit at location {@code i}.
		/// </summary>
		/// <param name="i">the bit to set.</param>
		internal void Flip(int i)
		{
			bits[i >> 5] ^= (1 << (i & 0x1f));
		}

		/// <summary>
		/// Sets a block of 32 bits, starting at bit {@code i}.
		/// </summary>
		/// <param name="i">the first bit to set.</param>
		/// <param name="newBits">the new value of the next 32 bits. Note again that the least-significant
		/// bit corresponds to bit {@code i}, the next-least-significant to {@code i+1}, and so on.</param>
		internal void SetBulk(int i, int newBits)
		{
			// Replaces the whole 32-bit word holding bit i; the low five bits of i are ignored.
			bits[i >> 5] = newBits;
		}

		/// <summary>
		/// Clears all bits (sets to false).
		/// </summary>
		internal void Clear()
		{
			for (int i = 0, max = bits.Length; i < max; i++)
			{
				bits[i] = 0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="from">first bit to check
		/// </param>
		/// <param name="to">index after last bit to check
		/// </param>
		/// <returns>
		/// {@code true} if all bits are set, or if {@code from == to}
		/// </returns>
		internal bool IsRange(int from, int to, bool setState)
		{
			if (to < from)
			{
				throw new ArgumentException();
			}
			if (to == from)
			{
				return true;
			}
			// Makes to inclusive so the last bit checked is to - 1.
			to--;
			int firstInt = from >> 5;
			int lastInt = to >> 5;
			for (int i = firstInt; i <= lastInt; i++)
			{
				int firstBit = i > firstInt ? 0 : from & 0x1F;
				int lastBit = i < lastInt ? 31 : to & 0x1F;
				int mask;
				if (firstBit == 0 && lastBit == 31)
				{
					// -1 has all 32 bits set, which the shift loop cannot build for a full word.
					mask = -1;
				}
				else
				{
					mask = 0;
					for (int j = firstBit; j <= lastBit; j++)
					{
						mask |= 1 << j;
					}
				}

				// Return false if we're looking for 1s and the masked bits[i] isn't all 1s (that is,
				// equals the mask, or we're looking for 0s and the masked portion is not all 0s
				if ((bits[i] & mask) != (setState ? mask : 0))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// </summary>
		/// <returns>
		/// underlying array of ints. The first element holds the first 32 bits, and the least
		/// significant bit is bit 0.
		/// </returns>
		internal int[] GetBitArray()
		{
			return bits;
		}


		/// <summary>
		/// Reverses all bits in the array.
		/// </summary>
		internal void Reverse()
		{
			int[] newBits = new int[bits.Length];
			for (int i = 0, len = size; i < len; i++)
			{
				// Bit i takes the old bit size - 1 - i. Bits past size in the last word end up
				// clear.
				if (Get(len - i - 1))
				{
					newBits[i >> 5] |= 1 << (i & 0x1f);
				}
			}
			bits = newBits;
		}

		private static int[] MakeArray(int size)
		{
			// Rounds up to whole ints: size 33 needs 2.
			var val = size >> 5;
			if ((size & 0x1f) != 0)
			{
				val++;
			}
			return new int[val];
		}

		public string ToText()
		{
			var result = new StringBuilder(size);
			for (int i = 0; i < size; i++)
			{
				// Puts a space before every group of 8 bits, including the first.
				if ((i & 0x07) == 0)
				{
					result.Append(' ');
				}
				result.Append(this.Get(i) ? 'X' : '.');
			}
			return result.ToString();
		}

	}
}
