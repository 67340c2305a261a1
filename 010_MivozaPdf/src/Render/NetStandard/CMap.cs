/*
 * Maps character codes from PDF strings to CIDs for the renderer. Parse reads the codespace ranges
 * and cidchar and cidrange blocks of a CMap stream into CodeRange entries. Compact then sorts
 * these by first code and merges neighbours, which Lookup and LookupValues need because they
 * binary-search the list. Indexed and multi-value ranges point into the shared values list instead
 * of holding a start value. ReadCode splits a byte string into codes by the codespace ranges, and
 * codes found in no range fall back to useCMap. Identity builds a map of codes to themselves, and
 * Predefined loads named CMaps from files.
 */
using System;
using PdfTokenKind = Mivoza.Pdf.NetStandard.PdfTokenKind;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Mivoza.Pdf.Render.NetStandard
{
	internal partial class CMap
	{
		private string name;

		/// <summary>
		/// Consulted by both lookups when a code falls in none of this map's ranges.
		/// </summary>
		private CMap useCMap;

		private bool isHorizontal;

		private List<CodespaceRange> codespaceRanges;

		private List<CodeRange> ranges;

		/// <summary>
		/// Shared targets of Indexed ranges, whose Value is the index of their first entry, and of
		/// MultiValue ranges, whose Value points at a count followed by that many values.
		/// </summary>
		private List<ushort> values;

		internal string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		internal CMap UseCMap
		{
			get
			{
				return useCMap;
			}
			set
			{
				useCMap = value;
			}
		}

		internal bool IsHorizontal
		{
			get
			{
				return isHorizontal;
			}
			set
			{
				isHorizontal = value;
			}
		}

		/// <summary>
		/// Callers such as Identity add codespace ranges to this list directly.
		/// </summary>
		internal List<CodespaceRange> CodespaceRanges => codespaceRanges;

		internal List<CodeRange> Ranges => ranges;

		internal List<ushort> Values => values;

		internal CMap()
		{
			codespaceRanges = new List<CodespaceRange>();
			ranges = new List<CodeRange>();
			values = new List<ushort>();
		}

		/// <summary>
		/// Returns false once 65536 values are stored, and Compact then keeps the range unmerged
		/// instead.
		/// </summary>
		private bool AddValue(ushort value)
		{
			if (values.Count >= 65536)
			{
				return false;
			}
			values.Add(value);
			return true;
		}

		internal void AddRange(ushort first, ushort last, CodeRangeKind kind, ushort value)
		{
			if (first > last)
			{
				return;
			}
			// Longer spans are split into pieces of at most 16383 steps, and each later piece's
			// value is advanced by the same amount as its first code.
			if (last - first > 16383)
			{
				AddRange(first, (ushort)(first + 16383), kind, value);
				AddRange((ushort)(first + 16383), last, kind, (ushort)(value + 16383));
				return;
			}
			CodeRange item = new CodeRange
			{
				First = first,
				Length = (ushort)(last - first),
				Kind = kind,
				Value = value
			};
			ranges.Add(item);
		}

		/// <summary>
		/// A single code is stored as Single, and a span as Range, which maps consecutive codes to
		/// consecutive values.
		/// </summary>
		internal void AddMapping(ushort first, ushort last, ushort value)
		{
			CodeRangeKind kind;
			if (last - first != 0)
			{
				kind = CodeRangeKind.Range;
			}
			else
			{
				kind = CodeRangeKind.Single;
			}
			AddRange(first, last, kind, value);
		}

		/// <summary>
		/// Folds each sorted range into the previous one when their codes are adjacent. A Range
		/// continues when its value follows on, so 10..12 to 100 and 13..15 to 103 become 10..15
		/// from 100. Two Singles with unrelated values become one Indexed range whose values are
		/// appended to values, and later Singles extend it. No merge grows a range beyond 16383
		/// steps.
		/// </summary>
		internal void Compact()
		{
			if (ranges.Count <= 1)
			{
				return;
			}
			ranges.Sort(CodeRange.CompareByFirst);
			int last = 0;
			int next = 1;
			CodeRange range = ranges[next];
			while (next < ranges.Count)
			{
				if (ranges[next].Kind == CodeRangeKind.MultiValue)
				{
					ranges[++last] = ranges[next];
				}
				else if (ranges[last].Last + 1 == ranges[next].First)
				{
					if (ranges[last].Last - ranges[last].First + ranges[last].Value + 1 == ranges[next].Value)
					{
						if ((ranges[last].Kind == CodeRangeKind.Single || ranges[last].Kind == CodeRangeKind.Range) && ranges[next].Last - ranges[last].First <= 16383)
						{
							ranges[last].Kind = CodeRangeKind.Range;
							ranges[last].Length = (ushort)(ranges[next].Last - ranges[last].First);
						}
						else if (ranges[last].Kind == CodeRangeKind.Indexed && ranges[next].Kind == CodeRangeKind.Single && ranges[next].Last - ranges[last].First <= 16383)
						{
							if (AddValue(ranges[next].Value))
							{
								ranges[last].Length = (ushort)(ranges[next].Last - ranges[last].First);
							}
							else
							{
								ranges[++last] = ranges[next];
							}
						}
						else if (ranges[last].Kind == CodeRangeKind.Indexed && ranges[next].Kind == CodeRangeKind.Range)
						{
							ranges[++last] = ranges[next];
						}
						else
						{
							ranges[++last] = ranges[next];
						}
					}
					else if (ranges[last].Kind == CodeRangeKind.Single && ranges[next].Kind == CodeRangeKind.Single)
					{
						if (!AddValue(ranges[last].Value) | !AddValue(ranges[next].Value))
						{
							ranges[++last] = ranges[next];
						}
						else
						{
							ranges[last].Kind = CodeRangeKind.Indexed;
							ranges[last].Length = (ushort)(ranges[next].Last - ranges[last].First);
							// Value becomes the index of the first of the two values just
							// appended, so Lookup reads values[code - First + Value].
							ranges[last].Value = (ushort)(values.Count - 2);
						}
					}
					else if (ranges[last].Kind == CodeRangeKind.Indexed && ranges[next].Kind == CodeRangeKind.Single && ranges[next].Last - ranges[last].First <= 16383)
					{
						if (!AddValue(ranges[next].Value))
						{
							ranges[++last] = ranges[next];
						}
						else
						{
							ranges[last].Length = (ushort)(ranges[next].Last - ranges[last].First);
						}
					}
					else
					{
						ranges[++last] = ranges[next];
					}
				}
				else
				{
					ranges[++last] = ranges[next];
				}
				next++;
			}
			// Entries after last were folded in or copied forward, so they are dropped.
			ranges.RemoveRange(last + 1, ranges.Count - last - 1);
		}

		/// <summary>
		/// Adds one byte at a time, up to four, and returns as soon as the code so far lies in a
		/// codespace range of that byte length. With a two-byte range 0000..FFFF, bytes 01 02 give
		/// 258 with length 2. When nothing matches, the result is code 0 with length 1, so the
		/// caller moves on by one byte.
		/// </summary>
		internal int ReadCode(byte[] bytes, int offset, out int length)
		{
			int code = 0;
			int maxLength = Math.Min(bytes.Length - offset, 4);
			for (int i = 0; i < maxLength; i++)
			{
				code = (code << 8) | bytes[i + offset];
				for (int j = 0; j < codespaceRanges.Count; j++)
				{
					if (codespaceRanges[j].ByteLength == i + 1 && code >= codespaceRanges[j].Low && code <= codespaceRanges[j].High)
					{
						length = i + 1;
						return code;
					}
				}
			}
			length = 1;
			return 0;
		}

		/// <summary>
		/// Inside a range the result is code - First + Value: code 12 in 10..15 from 100 gives 102;
		/// for Indexed ranges that sum is an index into values instead.
		/// </summary>
		internal int Lookup(int code)
		{
			int low = 0;
			int high = ranges.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) >> 1;
				if (code < ranges[middle].First)
				{
					high = middle - 1;
				}
				else if (code > ranges[middle].Last)
				{
					low = middle + 1;
				}
				else
				{
					int mapped = code - ranges[middle].First + ranges[middle].Value;
					if (ranges[middle].Kind == CodeRangeKind.Indexed)
					{
						if (mapped >= values.Count)
						{
							return -1;
						}
						return values[mapped];
					}
					if (ranges[middle].Kind == CodeRangeKind.MultiValue)
					{
						// A multi-value range has no single result, so only LookupValues can read
						// it.
						return -1;
					}
					return mapped;
				}
			}
			if (useCMap != null)
			{
				return useCMap.Lookup(code);
			}
			// -1 marks a code found neither here nor in useCMap.
			return -1;
		}

		/// <summary>
		/// Works like Lookup but fills result and returns how many entries it wrote, with 0 meaning
		/// not found.
		/// </summary>
		internal int LookupValues(int code, int[] result)
		{
			int low = 0;
			int high = ranges.Count - 1;
			while (low <= high)
			{
				int middle = (low + high) >> 1;
				if (code < ranges[middle].First)
				{
					high = middle - 1;
				}
				else if (code > ranges[middle].Last)
				{
					low = middle + 1;
				}
				else
				{
					int mapped = code - ranges[middle].First + ranges[middle].Value;
					if (ranges[middle].Kind == CodeRangeKind.Indexed)
					{
						if (mapped >= values.Count)
						{
							return 0;
						}
						result[0] = values[mapped];
						return 1;
					}
					if (ranges[middle].Kind != CodeRangeKind.MultiValue)
					{
						result[0] = mapped;
						return 1;
					}
					int valueIndex = ranges[middle].Value;
					if (valueIndex >= values.Count)
					{
						return 0;
					}
					// The copy is bounded by the stored count, the end of values and the length of
					// result: a count of 3 with a result of length 2 copies 2.
					int count = Math.Min(values[valueIndex], Math.Min(values.Count - valueIndex - 1, result.Length));
					for (int i = 0; i < count; i++)
					{
						result[i] = values[valueIndex + i + 1];
					}
					return count;
				}
			}
			if (this.useCMap != null)
			{
				return this.useCMap.LookupValues(code, result);
			}
			return 0;
		}

		internal static CMap Identity(bool horizontal, int byteLength)
		{
			CMap cmap = new CMap();
			string obj2 = "Identity-";
			string text;
			if (!horizontal)
			{
				text = "V";
			}
			else
			{
				text = "H";
			}
			cmap.Name = obj2 + text;
			cmap.IsHorizontal = horizontal;
			// The codespace takes codes of byteLength bytes, and AddRange splits 0..65535 into
			// pieces that Compact cannot merge back beyond 16383 steps.
			cmap.CodespaceRanges.Add(new CodespaceRange((ushort)byteLength, 0, ushort.MaxValue));
			cmap.AddMapping(0, ushort.MaxValue, 0);
			cmap.Compact();
			return cmap;
		}

		/// <summary>
		/// Tracks which block the tokenizer is in and collects operands in pairs. Tokens outside
		/// codespacerange, cidchar and cidrange blocks are skipped.
		/// </summary>
		internal static CMap Parse(Mivoza.Pdf.Core.Cos.PdfCosStream stream)
		{
			CMap cmap = new CMap();
			cmap.IsHorizontal = true;
			byte[] token = new byte[16384];
			bool inCidChar = false;
			bool inCidRange = false;
			bool inCodespaceRange = false;
			Mivoza.Pdf.Core.PdfBlockStream pdfBlockStream = stream.DecodedStream as Mivoza.Pdf.Core.PdfBlockStream;
			bool done = false;
			int tokenLength = 0;
			int valueCount = 0;
			ushort[] operands = new ushort[128];
			PdfTokenizer tokenizer = new PdfTokenizer(pdfBlockStream);
			PdfTokenKind tokenKind = PdfTokenKind.EndOfFile;
			while (!done)
			{
				tokenLength = tokenizer.ReadTokenData(token, out tokenKind);
				if (tokenLength < 0 || tokenKind == PdfTokenKind.EndOfFile)
				{
					done = true;
					break;
				}
				string text = Encoding.UTF8.GetString(token, 0, tokenLength).Trim();
				if (text == "begincodespacerange")
				{
					inCodespaceRange = true;
					valueCount = 0;
					continue;
				}
				if (text == "endcodespacerange")
				{
					inCodespaceRange = false;
					continue;
				}
				if (text == "begincidchar")
				{
					inCidChar = true;
					valueCount = 0;
					continue;
				}
				if (text == "begincidrange")
				{
					inCidRange = true;
					valueCount = 0;
					continue;
				}
				if (text == "endcidchar")
				{
					inCidChar = false;
					continue;
				}
				if (text == "endcidrange")
				{
					inCidRange = false;
					continue;
				}
				if (inCodespaceRange)
				{
					// Each string adds its value and its byte length, so two strings fill four
					// operands and make one range.
					operands[valueCount++] = ToUInt16(token, tokenLength);
					operands[valueCount++] = (ushort)tokenLength;
					if (valueCount == 4)
					{
						// operands[1] is the first string's byte length, [0] its value and [2] the
						// second's value: <0000> <FFFF> gives a two-byte range 0..65535.
						cmap.CodespaceRanges.Add(new CodespaceRange(operands[1], operands[0], operands[2]));
						valueCount = 0;
					}
					continue;
				}
				if (!inCidChar && !inCidRange)
				{
					continue;
				}
				// Strings hold code bytes; any other token is read as a decimal CID.
				if (tokenKind == PdfTokenKind.String)
				{
					operands[valueCount++] = ToUInt16(token, tokenLength);
				}
				else
				{
					operands[valueCount++] = (ushort)ParseDecimal(token, tokenLength);
				}
				operands[valueCount++] = (ushort)tokenLength;
				// After two tokens a cidchar entry is complete: code, then CID.
				if (valueCount == 4)
				{
					if (inCidChar)
					{
						cmap.AddRange(operands[0], operands[0], CodeRangeKind.Single, operands[2]);
						valueCount = 0;
					}
					else if (!inCidRange)
					{
						valueCount = 0;
					}
				}
				// After three tokens a cidrange entry is complete: low code, high code, first CID.
				if (valueCount == 6)
				{
					if (inCidRange)
					{
						cmap.AddRange(operands[0], operands[2], CodeRangeKind.Range, operands[4]);
					}
					valueCount = 0;
				}
			}
			cmap.Compact();
			return cmap;
		}

		/// <summary>
		/// Skips leading space, LF, CR and tab bytes, and returns the length of the next run of
		/// other bytes, 0 at end of stream.
		/// </summary>
		private static int ReadToken(Stream stream, byte[] buffer)
		{
			int length = 0;
			int c = 0;
			bool started = false;
			while (length < buffer.Length)
			{
				c = stream.ReadByte();
				if (c == -1)
				{
					break;
				}
				if (c == 32 || c == 10 || c == 13 || c == 9)
				{
					if (started)
					{
						break;
					}
					continue;
				}
				buffer[length++] = (byte)c;
				started = true;
			}
			return length;
		}

		/// <summary>
		/// One byte gives its value and two combine big-endian, so 01 02 gives 258; any other
		/// length gives 0.
		/// </summary>
		private static ushort ToUInt16(byte[] bytes, int length)
		{
			ushort result = 0;
			if (length == 1)
			{
				return bytes[0];
			}
			if (length == 2)
			{
				return (ushort)((bytes[0] << 8) | bytes[1]);
			}
			return result;
		}

		/// <summary>
		/// Treats every byte as an ASCII digit, read right to left: 123 is 3 + 20 + 100.
		/// </summary>
		private static int ParseDecimal(byte[] digits, int length)
		{
			int value = 0;
			int scale = 1;
			for (int i = length - 1; i >= 0; i--)
			{
				value += (digits[i] - 48) * scale;
				scale *= 10;
			}
			return value;
		}

		/// <summary>
		/// Names carry the leading slash of a PDF name; any name not listed throws
		/// NotSupportedException.
		/// </summary>
		internal static CMap Predefined(string name)
		{
			CMap result = null;
			switch (name)
			{
			case "/Adobe-CNS1-UCS2":
				result = LoadAdobeCns1Ucs2();
				break;
			case "/90ms-RKSJ-V":
				result = Load90msRksjH();
				break;
			case "/Adobe-Korea1-UCS2":
				result = LoadAdobeKorea1Ucs2();
				break;
			case "/Adobe-Japan1-UCS2":
			case "/Adobe-Japan2-UCS2":
				result = LoadAdobeJapan1Ucs2();
				break;
			case "/GBK-EUC-H":
				result = LoadGbkEucH();
				break;
			case "/UniKS-UTF16-H":
				result = LoadUniKsUtf16H();
				break;
			case "/Adobe-GB1-UCS2":
				result = LoadAdobeGb1Ucs2();
				break;
			case "/KSCpc-EUC-H":
				result = LoadKscpcEucH();
				break;
			case "/UniJIS-UTF16-H":
				result = LoadUniJisUcs2H();
				break;
			case "/83pv-RKSJ-H":
				result = Load83pvRksjH();
				break;
			case "/UniGB-UTF16-H":
				result = LoadUniGbUtf16H();
				break;
			case "/UniJIS-UCS2-H":
				result = LoadUniJisUcs2H();
				break;
			case "/UniGB-UCS2-H":
				result = LoadUniGbUcs2H();
				break;
			case "/90ms-RKSJ-H":
				result = Load90msRksjH();
				break;
			default:
				throw new NotSupportedException();
			}
			return result;
		}

		/// <summary>
		/// The predefined CMaps are read from Adobe's CMap files in the folder the environment
		/// variable SKETCHCHIM_CMAPS names (Debian's poppler-data folder when it is not set), one
		/// subfolder per character collection.
		/// </summary>
		private static CMap LoadPredefined(string collection, string name)
		{
			// An unset or empty variable falls back to a fixed system folder; the file is read
			// from folder/collection/name.
			string folder = Environment.GetEnvironmentVariable("SKETCHCHIM_CMAPS");
			string path = Path.Combine(string.IsNullOrEmpty(folder) ? "/usr/share/poppler/cMap" : folder, collection, name);
			// The file is copied into a block stream and wrapped in a COS stream so the same Parse
			// used for embedded CMaps reads it; Position is reset so reading starts at the first
			// byte.
			Mivoza.Pdf.Core.PdfBlockStream data = new Mivoza.Pdf.Core.PdfBlockStream();
			byte[] bytes = File.ReadAllBytes(path);
			data.Write(bytes, 0, bytes.Length);
			data.Position = 0;
			Mivoza.Pdf.Core.Cos.PdfCosStream stream = new Mivoza.Pdf.Core.Cos.PdfCosStream();
			stream.InternalStream = data;
			return Parse(stream);
		}

		private static CMap LoadAdobeCns1Ucs2() => LoadPredefined("Adobe-CNS1", "Adobe-CNS1-UCS2");

		private static CMap Load90msRksjH() => LoadPredefined("Adobe-Japan1", "90ms-RKSJ-H");

		private static CMap LoadAdobeKorea1Ucs2() => LoadPredefined("Adobe-Korea1", "Adobe-Korea1-UCS2");

		private static CMap LoadAdobeJapan1Ucs2() => LoadPredefined("Adobe-Japan1", "Adobe-Japan1-UCS2");

		private static CMap LoadGbkEucH() => LoadPredefined("Adobe-GB1", "GBK-EUC-H");

		private static CMap LoadUniKsUtf16H() => LoadPredefined("Adobe-Korea1", "UniKS-UTF16-H");

		private static CMap LoadAdobeGb1Ucs2() => LoadPredefined("Adobe-GB1", "Adobe-GB1-UCS2");

		private static CMap LoadKscpcEucH() => LoadPredefined("Adobe-Korea1", "KSCpc-EUC-H");

		private static CMap LoadUniJisUcs2H() => LoadPredefined("Adobe-Japan1", "UniJIS-UCS2-H");

		private static CMap Load83pvRksjH() => LoadPredefined("Adobe-Japan1", "83pv-RKSJ-H");

		private static CMap LoadUniGbUtf16H() => LoadPredefined("Adobe-GB1", "UniGB-UTF16-H");

		private static CMap LoadUniGbUcs2H() => LoadPredefined("Adobe-GB1", "UniGB-UCS2-H");
	}
}
