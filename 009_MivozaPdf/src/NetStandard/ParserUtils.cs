/*
 * Stateless helpers for PDF parsing. They search bytes with a skip table, compare byte ranges and
 * test for PDF whitespace and delimiters. They also escape names to #XX hex codes and back, fill
 * arrays and generate random bytes. The class cannot be constructed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace Mivoza.Pdf.NetStandard
{
	internal class ParserUtils
	{
		private ParserUtils()
		{
		}

		internal static int IndexOf(byte[] data, int startIndex, byte[] pattern)
		{
			// skipTable[b] is the distance from b's last position in the pattern to the pattern's
			// end; bytes absent from the pattern stay 0.
			byte[] skipTable = new byte[256];
			for (int i = 0; i < pattern.Length; i++)
			{
				skipTable[(int)pattern[i]] = (byte)(pattern.Length - i - 1);
			}
			int position = startIndex;
			while (position <= data.Length - pattern.Length)
			{
				int j = pattern.Length - 1;
				for (; j >= 0 && pattern[j] == data[position + j]; j--)
				{
				}
				if (j < 0)
				{
					return position;
				}
				// On a mismatch at j, the window moves so the pattern's last copy of the
				// mismatched byte lines up under it, by at least one step. Example: searching
				// "abc" in "xxabc", at position 0 data[2] is 'a' against 'c', skip 2 gives 2-3+1+2
				// = 2, and position 2 matches.
				position += Math.Max((int)skipTable[(int)data[position + j]] - pattern.Length + 1 + j, 1);
			}
			return -1;
		}

		internal static bool CompareBytes(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
		{
			bool flag = true;
			// There are no bounds checks, and a count of 0 gives true.
			for (int i = 0; i < count; i++)
			{
				if (first[firstOffset + i] != second[secondOffset + i])
				{
					flag = false;
					break;
				}
			}
			return flag;
		}

		internal static bool IsWhiteSpace(int value)
		{
			// ASCII NUL, tab, line feed, form feed, carriage return and space.
			return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
		}

		internal static bool IsDelimiter(int value)
		{
			// ASCII ( ) < > [ ] { } and /.
			return value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47;
		}

		internal static string EscapeName(string name)
		{
			return ParserUtils.EscapeName(name, false);
		}

		internal static string EscapeName(string name, bool hasLeadingSlash)
		{
			StringBuilder stringBuilder = new StringBuilder(hasLeadingSlash ? "/" : "");
			for (int i = hasLeadingSlash ? 1 : 0; i < name.Length; i++)
			{
				// Example: "A B" becomes "A#20B", and '#' and '%' are escaped too. With
				// hasLeadingSlash, the first character is replaced by "/" without being checked.
				if (ParserUtils.IsDelimiter((int)name[i]) || ParserUtils.IsWhiteSpace((int)name[i]) || name[i] > '\u007f' || name[i] == '#' || name[i] == '%')
				{
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", new object[]
					{
						(byte)name[i]
					});
				}
				else
				{
					stringBuilder.Append(name[i]);
				}
			}
			return stringBuilder.ToString();
		}

		internal static string UnescapeName(string name)
		{
			if (name == null)
			{
				return "";
			}
			StringBuilder stringBuilder = new StringBuilder();
			int i = 0;
			while (i < name.Length)
			{
				if (name[i] == '#')
				{
					// Each '#' consumes the next two characters as hex. int.Parse throws if they
					// are not hex digits, and a '#' too near the end makes Substring throw.
					int index = int.Parse(name.Substring(i + 1, 2), NumberStyles.HexNumber);
					stringBuilder.Append((char)index);
					i += 2;
				}
				else
				{
					stringBuilder.Append(name[i]);
				}
				i++;
			}
			return stringBuilder.ToString();
		}

		internal static void Fill(byte[] array, byte value)
		{
			int num = 32;
			int num2 = 0;
			int num3 = Math.Min(num, array.Length);
			// Sets up to 32 bytes one at a time; the loop below then copies the filled prefix over
			// the rest, doubling the block on each pass.
			while (num2 < num3)
			{
				array[num2++] = value;
			}
			num3 = array.Length;
			while (num2 < num3)
			{
				// num2 equals num on each pass, so the source range from 0 up to num is always
				// already filled. Example for 100 bytes: 32 are set, 32 are copied to reach 64,
				// then the last 36 are copied and num2 ends at 128.
				Buffer.BlockCopy(array, 0, array, num2, Math.Min(num, num3 - num2));
				num2 += num;
				num *= 2;
			}
		}

		internal static byte[] GenerateRandomBytes(int length)
		{
			byte[] array = new byte[length];
			// Uses the platform's cryptographic random generator; a length of 0 gives an empty
			// array.
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(array);
			}
			return array;
		}
	}
}
