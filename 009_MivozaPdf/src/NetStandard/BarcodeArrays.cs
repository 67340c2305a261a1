using System;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Growable sequence of bits stored big-endian in bytes.
	/// </summary>
	internal sealed class BarcodeBitVector
	{
		private const int DEFAULT_SIZE = 32;

		private int bitCount;
		private byte[] bits;

		internal BarcodeBitVector()
		{
			bitCount = 0;
			bits = new byte[DEFAULT_SIZE];
		}

		/// <summary>
		/// </summary>
		/// <param name="inOffset">unsigned
		/// </param>
		/// <returns>
		/// bit value at unsigned {@code offset}. WARNING: assumes big-endian
		/// </returns>
		internal int At(int inOffset)
		{
			if (inOffset < 0 || inOffset >= bitCount)
			{
				throw new IndexOutOfRangeException("index");
			}
			// Big-endian within each byte: offset 0 is the top bit of bits[0], and offset 10 is
			// bit 5 from the top of bits[1].
			return ((bits[inOffset >> 3] & 0xff) >> (7 - (inOffset & 0x07))) & 1;
		}

		/// <summary>
		/// </summary>
		/// <returns>number of bits currently in this bit vector</returns>
		internal int Size()
		{
			return bitCount;
		}

		/// <summary>
		/// </summary>
		/// <returns>
		/// number of bytes needed to hold the bits
		/// </returns>
		internal int SizeInBytes()
		{
			// Rounds up: 9 bits need 2 bytes.
			return (bitCount + 7) >> 3;
		}


		/// <summary>
		/// Appends {@code bit} to the end of this bit vector.
		/// </summary>
		internal void AppendBit(int bit)
		{
			if (bit != 0 && bit != 1)
			{
				throw new ArgumentOutOfRangeException("bit");
			}
			int lastByte = bitCount & 0x07;
			if (lastByte == 0)
			{
				// AppendByte grows the buffer and writes a zero byte. Stepping bitCount back by 8
				// keeps the count at the real bits, while the new byte is left ready to be OR-ed
				// into.
				AppendByte(0);
				bitCount -= 8;
			}
			bits[bitCount >> 3] |= (byte)(bit << (7 - lastByte));
			bitCount++;
		}

		/// <summary>
		/// Appends the least-significant {@code numBits} bits of {@code value} to the
		/// end of this bit vector, starting from MSB first
		/// E.g. {@code AppendBits(0x00, 1)} adds one zero bit.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// if {@code numBits} is negative or greater than 32
		/// </exception>
		internal void AppendBits(int value, int numBits)
		{
			// At most 32 bits, the width of value.
			if (numBits < 0 || numBits > DEFAULT_SIZE)
			{
				throw new ArgumentOutOfRangeException("numberOfBits");
			}

			var srcbits = numBits;
			while (srcbits > 0)
			{
				// Whole bytes are copied in one step only when the vector is byte-aligned;
				// otherwise the bits go one at a time, most significant first. Appending 0x1FF
				// with 9 bits at an aligned position writes 0xFF, then a single 1.
				if (((bitCount & 0x07) == 0) && (srcbits >= 8))
				{
					var bit = (value >> (srcbits - 8)) & 0xff;
					AppendByte(bit);
					srcbits -= 8;
				}
				else
				{
					var bit = (value >> (srcbits - 1)) & 0x01;
					AppendBit(bit);
					srcbits--;
				}
			}
		}

		/// <summary>
		/// Appends all of {@code other} to the end of this bit vector
		/// </summary>
		internal void AppendBitVector(BarcodeBitVector other)
		{
			var otherSize = other.Size();
			for (int i = 0; i < otherSize; i++)
			{
				AppendBit(other.At(i));
			}
		}

		/// <summary>
		/// XORs this bit vector with {@code mask}.
		/// </summary>
		internal void Xor(BarcodeBitVector mask)
		{
			// Touches only the bytes that hold bits, so mask needs at least that many bytes.
			var byteSize = (bitCount + 7) >> 3;
			for (int i = 0; i < byteSize; i++)
			{
				bits[i] ^= mask.bits[i];
			}
		}

		public string ToText()
		{
			var result = new StringBuilder(bitCount);
			for (int i = 0; i < bitCount; i++)
			{
				if (At(i) == 0)
				{
					result.Append('0');
				}
				else if (At(i) == 1)
				{
					result.Append('1');
				}
			}
			return result.ToString();
		}

		internal byte[] GetArray()
		{
			// Returns the live buffer, which is usually longer than SizeInBytes; the bytes past
			// the data are zero.
			return bits;
		}

		private void AppendByte(int val)
		{
			if ((bitCount >> 3) == bits.Length)
			{
				// Capacity doubles, so appends are amortised constant time.
				byte[] newBits = new byte[bits.Length << 1];
				Array.Copy(bits, 0, newBits, 0, bits.Length);
				bits = newBits;
			}
			bits[bitCount >> 3] = (byte)val;
			bitCount += 8;
		}
	}

	/// <summary>
	/// Growable array of bytes.
	/// </summary>
	internal sealed class BarcodeByteArray
	{
		private const int DEFAULT_SIZE = 32;
		private byte[] bytes;
		private int count;

		internal BarcodeByteArray()
		{
			// Starts with no buffer; the first AppendByte allocates through the count == 0 branch.
			bytes = null;
			count = 0;
		}

		internal BarcodeByteArray(int size)
		{
			bytes = new byte[size];
			count = size;
		}

		internal BarcodeByteArray(byte[] bytes)
		{
			// Wraps the given array without copying, so later writes show in both.
			this.bytes = bytes;
			count = bytes.Length;
		}

		/// <param name="i">byte to return
		/// </param>
		/// <returns>
		/// value of byte at offset {@code i}
		/// </returns>
		internal int At(int i)
		{
			return bytes[i] & 0xff;
		}

		/// <param name="i">index of byte to set</param>
		/// <param name="newByte">new value of byte at index {@code i}</param>
		internal void Set(int i, int newByte)
		{
			bytes[i] = (byte)newByte;
		}

		/// <returns>size of the array, in bytes</returns>
		internal int Size()
		{
			return count;
		}

		/// <returns>
		/// true iff array has zero bytes (also when array is {@code null}).
		/// </returns>
		internal bool IsEmpty()
		{
			// Also true for the parameterless constructor, whose buffer is null.
			return count == 0;
		}

		/// <summary>
		/// Appends the least significant 8 bits of {@code value} to this array,
		/// expanding it as necessary
		/// </summary>
		internal void AppendByte(int value)
		{
			// count == 0 also covers the null buffer; Reserve does nothing if the capacity is
			// already enough.
			if (count == 0 || count >= bytes.Length)
			{
				// Doubles the capacity, with a minimum of 32 bytes.
				int newCapacity = Math.Max(DEFAULT_SIZE, count << 1);
				Reserve(newCapacity);
			}
			bytes[count] = (byte)value;
			count++;
		}

		/// <summary>
		/// Ensures at least size bytes are available
		/// </summary>
		internal void Reserve(int size)
		{
			if (bytes == null || bytes.Length < size)
			{
				byte[] newBytes = new byte[size];
				if (bytes != null)
				{
					Array.Copy(bytes, 0, newBytes, 0, bytes.Length);
				}
				bytes = newBytes;
			}
		}

		internal void Set(byte[] source, int offset, int count)
		{
			// Replaces the buffer with a copy of count bytes from source, starting at offset; any
			// old contents are dropped.
			bytes = new byte[count];
			this.count = count;
			for (int x = 0; x < count; x++)
			{
				bytes[x] = source[offset + x];
			}
		}
	}

	/// <summary>
	/// Pair of byte arrays.
	/// </summary>
	internal sealed class BarcodeByteArrayPair
	{
		private BarcodeByteArray bytes;
		private BarcodeByteArray shortBytes;

		internal BarcodeByteArrayPair(BarcodeByteArray bytes, BarcodeByteArray shortBytes)
		{
			this.bytes = bytes;
			this.shortBytes = shortBytes;
		}

		internal BarcodeByteArray GetBytes()
		{
			return bytes;
		}

		internal BarcodeByteArray GetShortBytes()
		{
			return shortBytes;
		}

	}

	/// <summary>
	/// Two dimensional matrix of signed bytes.
	/// </summary>
	internal sealed class BarcodeByteMatrix
	{
		private sbyte[][] matrix;
		private int width;
		private int height;

		internal BarcodeByteMatrix(int width, int height)
		{
			// Stored as rows: matrix[y][x]. Get and Set take x first.
			this.matrix = new sbyte[height][];
			for (int i = 0; i < height; i++)
			{
				this.matrix[i] = new sbyte[width];
			}
			this.width = width;
			this.height = height;
		}

		internal int GetHeight()
		{
			return height;
		}

		internal int GetWidth()
		{
			return width;
		}

		internal sbyte Get(int x, int y)
		{
			return matrix[y][x];
		}

		internal sbyte[][] GetArray()
		{
			return matrix;
		}

		internal void Set(int x, int y, sbyte value)
		{
			matrix[y][x] = value;
		}

		internal void Set(int x, int y, int value)
		{
			matrix[y][x] = (sbyte)value;
		}

		internal void Clear(sbyte value)
		{
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					matrix[y][x] = value;
				}
			}
		}

		public string ToText()
		{
			var result = new StringBuilder(2 * width * height + 2);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					switch (matrix[y][x])
					{
						case 0:
							result.Append(" 0");
							break;
						case 1:
							result.Append(" 1");
							break;
						// Values other than 0 and 1 print as two spaces, so each cell is always
						// two characters wide.
						default:
							result.Append("  ");
							break;
					}
				}
				result.Append('\n');
			}
			return result.ToString();
		}
	}
}
