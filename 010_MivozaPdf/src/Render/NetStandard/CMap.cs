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

		private CMap useCMap;

		private bool isHorizontal;

		private List<CodespaceRange> codespaceRanges;

		private List<CodeRange> ranges;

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

		internal List<CodespaceRange> CodespaceRanges => codespaceRanges;

		internal List<CodeRange> Ranges => ranges;

		internal List<ushort> Values => values;

		internal CMap()
		{
			codespaceRanges = new List<CodespaceRange>();
			ranges = new List<CodeRange>();
			values = new List<ushort>();
		}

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

		internal void AddMapping(ushort first, ushort last, ushort value)
		{
			CodeRangeKind num;
			if (last - first != 0)
			{
				num = CodeRangeKind.Range;
			}
			else
			{
				num = CodeRangeKind.Single;
			}
			AddRange(first, last, num, value);
		}

		internal void Compact()
		{
			if (ranges.Count <= 1)
			{
				return;
			}
			ranges.Sort(CodeRange.CompareByFirst);
			int num = 0;
			int num2 = 1;
			CodeRange range = ranges[num2];
			while (num2 < ranges.Count)
			{
				if (ranges[num2].Kind == CodeRangeKind.MultiValue)
				{
					ranges[++num] = ranges[num2];
				}
				else if (ranges[num].Last + 1 == ranges[num2].First)
				{
					if (ranges[num].Last - ranges[num].First + ranges[num].Value + 1 == ranges[num2].Value)
					{
						if ((ranges[num].Kind == CodeRangeKind.Single || ranges[num].Kind == CodeRangeKind.Range) && ranges[num2].Last - ranges[num].First <= 16383)
						{
							ranges[num].Kind = CodeRangeKind.Range;
							ranges[num].Length = (ushort)(ranges[num2].Last - ranges[num].First);
						}
						else if (ranges[num].Kind == CodeRangeKind.Indexed && ranges[num2].Kind == CodeRangeKind.Single && ranges[num2].Last - ranges[num].First <= 16383)
						{
							if (AddValue(ranges[num2].Value))
							{
								ranges[num].Length = (ushort)(ranges[num2].Last - ranges[num].First);
							}
							else
							{
								ranges[++num] = ranges[num2];
							}
						}
						else if (ranges[num].Kind == CodeRangeKind.Indexed && ranges[num2].Kind == CodeRangeKind.Range)
						{
							ranges[++num] = ranges[num2];
						}
						else
						{
							ranges[++num] = ranges[num2];
						}
					}
					else if (ranges[num].Kind == CodeRangeKind.Single && ranges[num2].Kind == CodeRangeKind.Single)
					{
						if (!AddValue(ranges[num].Value) | !AddValue(ranges[num2].Value))
						{
							ranges[++num] = ranges[num2];
						}
						else
						{
							ranges[num].Kind = CodeRangeKind.Indexed;
							ranges[num].Length = (ushort)(ranges[num2].Last - ranges[num].First);
							ranges[num].Value = (ushort)(values.Count - 2);
						}
					}
					else if (ranges[num].Kind == CodeRangeKind.Indexed && ranges[num2].Kind == CodeRangeKind.Single && ranges[num2].Last - ranges[num].First <= 16383)
					{
						if (!AddValue(ranges[num2].Value))
						{
							ranges[++num] = ranges[num2];
						}
						else
						{
							ranges[num].Length = (ushort)(ranges[num2].Last - ranges[num].First);
						}
					}
					else
					{
						ranges[++num] = ranges[num2];
					}
				}
				else
				{
					ranges[++num] = ranges[num2];
				}
				num2++;
			}
			ranges.RemoveRange(num + 1, ranges.Count - num - 1);
		}

		internal int ReadCode(byte[] bytes, int offset, out int length)
		{
			int num = 0;
			int num2 = Math.Min(bytes.Length - offset, 4);
			for (int i = 0; i < num2; i++)
			{
				num = (num << 8) | bytes[i + offset];
				for (int j = 0; j < codespaceRanges.Count; j++)
				{
					if (codespaceRanges[j].ByteLength == i + 1 && num >= codespaceRanges[j].Low && num <= codespaceRanges[j].High)
					{
						length = i + 1;
						return num;
					}
				}
			}
			length = 1;
			return 0;
		}

		internal int Lookup(int code)
		{
			int num = 0;
			int num2 = ranges.Count - 1;
			while (num <= num2)
			{
				int num3 = (num + num2) >> 1;
				if (code < ranges[num3].First)
				{
					num2 = num3 - 1;
				}
				else if (code > ranges[num3].Last)
				{
					num = num3 + 1;
				}
				else
				{
					int num4 = code - ranges[num3].First + ranges[num3].Value;
					if (ranges[num3].Kind == CodeRangeKind.Indexed)
					{
						if (num4 >= values.Count)
						{
							return -1;
						}
						return values[num4];
					}
					if (ranges[num3].Kind == CodeRangeKind.MultiValue)
					{
						return -1;
					}
					return num4;
				}
			}
			if (useCMap != null)
			{
				return useCMap.Lookup(code);
			}
			return -1;
		}

		internal int LookupValues(int code, int[] result)
		{
			int num = 0;
			int num2 = ranges.Count - 1;
			while (num <= num2)
			{
				int num3 = (num + num2) >> 1;
				if (code < ranges[num3].First)
				{
					num2 = num3 - 1;
				}
				else if (code > ranges[num3].Last)
				{
					num = num3 + 1;
				}
				else
				{
					int num4 = code - ranges[num3].First + ranges[num3].Value;
					if (ranges[num3].Kind == CodeRangeKind.Indexed)
					{
						if (num4 >= values.Count)
						{
							return 0;
						}
						result[0] = values[num4];
						return 1;
					}
					if (ranges[num3].Kind != CodeRangeKind.MultiValue)
					{
						result[0] = num4;
						return 1;
					}
					int connectDatabase = ranges[num3].Value;
					if (connectDatabase >= values.Count)
					{
						return 0;
					}
					int num5 = Math.Min(values[connectDatabase], Math.Min(values.Count - connectDatabase - 1, result.Length));
					for (int i = 0; i < num5; i++)
					{
						result[i] = values[connectDatabase + i + 1];
					}
					return num5;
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
			cmap.CodespaceRanges.Add(new CodespaceRange((ushort)byteLength, 0, ushort.MaxValue));
			cmap.AddMapping(0, ushort.MaxValue, 0);
			cmap.Compact();
			return cmap;
		}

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
					operands[valueCount++] = ToUInt16(token, tokenLength);
					operands[valueCount++] = (ushort)tokenLength;
					if (valueCount == 4)
					{
						cmap.CodespaceRanges.Add(new CodespaceRange(operands[1], operands[0], operands[2]));
						valueCount = 0;
					}
					continue;
				}
				if (!inCidChar && !inCidRange)
				{
					continue;
				}
				if (tokenKind == PdfTokenKind.String)
				{
					operands[valueCount++] = ToUInt16(token, tokenLength);
				}
				else
				{
					operands[valueCount++] = (ushort)ParseDecimal(token, tokenLength);
				}
				operands[valueCount++] = (ushort)tokenLength;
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

		private static int ReadToken(Stream stream, byte[] buffer)
		{
			int num = 0;
			int num2 = 0;
			bool num3 = false;
			while (num < buffer.Length)
			{
				num2 = stream.ReadByte();
				if (num2 == -1)
				{
					break;
				}
				if (num2 == 32 || num2 == 10 || num2 == 13 || num2 == 9)
				{
					if (num3)
					{
						break;
					}
					continue;
				}
				buffer[num++] = (byte)num2;
				num3 = true;
			}
			return num;
		}

		private static ushort ToUInt16(byte[] bytes, int length)
		{
			ushort num = 0;
			if (length == 1)
			{
				return bytes[0];
			}
			if (length == 2)
			{
				return (ushort)((bytes[0] << 8) | bytes[1]);
			}
			return num;
		}

		private static int ParseDecimal(byte[] digits, int length)
		{
			int num = 0;
			int num2 = 1;
			for (int num3 = length - 1; num3 >= 0; num3--)
			{
				num += (digits[num3] - 48) * num2;
				num2 *= 10;
			}
			return num;
		}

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
			string folder = Environment.GetEnvironmentVariable("SKETCHCHIM_CMAPS");
			string path = Path.Combine(string.IsNullOrEmpty(folder) ? "/usr/share/poppler/cMap" : folder, collection, name);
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
