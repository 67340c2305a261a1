/*
 * Reads a PFM font metrics file and turns it into an AfmFontMetrics. Read first parses the header
 * from the stream's current position, then seeks to the absolute offsets stored in the header to
 * read the extension record, the face name and the width table. The font name, ascent, cap height,
 * x-height, slant and widths are copied from those records, while the bounding box and StdVW are
 * estimates. The file name passed to the constructor is used only when the face name is empty.
 */
using System;
using System.IO;
namespace Mivoza.Pdf.NetStandard
{
	internal class PfmReader
	{
		internal PfmReader(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Used only to derive a font name when the face name stored in the file is empty.
		/// </summary>
		protected string fileName;

		/// <summary>
		/// The header has to be read first and from the start of the file, because ReadHeader reads
		/// sequentially from the current position. The later reads each seek to an absolute offset,
		/// so their order does not matter. Widths are copied into metrics.Widths at their character
		/// codes, and the width stored for code 32 becomes SpaceWidth. SpaceWidth stays 0 when code
		/// 32 lies outside the range.
		/// </summary>
		internal AfmFontMetrics Read(Stream buffer)
		{
			LittleEndianDataReader reader = new LittleEndianDataReader(buffer);
			PfmHeader header = ReadHeader(reader);
			PfmExtension extension = ReadExtension(reader, (long)header.extMetricsOffset);
			string name = ReadFaceName(reader, (long)header.driverInfo);
			int[] offsets;
			if (name == "")
			{
				// The fallback name is the text between the last backslash and the last dot, so
				// "fonts\Demo.pfm" gives "Demo". A name without a dot runs to the end, and only
				// backslashes are treated as separators.
				int dotPos = fileName.LastIndexOf("\\");
				dotPos = (dotPos == -1) ? 0 : (dotPos + 1);
				int dotPosEx = fileName.LastIndexOf(".");
				dotPosEx = (dotPosEx == -1) ? fileName.Length : dotPosEx;
				name = fileName.Substring(dotPos, dotPosEx - dotPos);
			}
			offsets = ReadWidths(reader, (long)header.extentTable, header.firstChar, header.lastChar);
			AfmFontMetrics metrics = new AfmFontMetrics();
			metrics.FontName = name;
			// A fixed pitch is inferred from either the low pitch bit or an average width equal to
			// the maximum width.
			metrics.IsFixedPitch = ((header.pitchAndFamily & 1) == 1 || header.avgWidth == header.maxWidth);
			metrics.Ascender = header.ascent;
			metrics.CapHeight = extension.capHeight;
			metrics.Descender = extension.lowerCaseDescent;
			// This is an estimated box, not one read from the file. For example, maxWidth 1000,
			// ascent 700 and descent 200 in a proportional font give [-100, -205, 1010, 705].
			metrics.FontBBox = new double[] { (metrics.IsFixedPitch ? -20 : -100), -(extension.lowerCaseDescent + 5), header.maxWidth + 10, header.ascent + 5 };
			// The stored slant is divided by 10, so a stored -120 gives an italic angle of -12.
			metrics.ItalicAngle = extension.slant / 10f;
			metrics.StdVW = 80;
			metrics.XHeight = extension.xHeight;
			metrics.FirstChar = header.firstChar;
			metrics.LastChar = header.lastChar;
			double spaceWidth = 0;
			for (int index = header.firstChar; index <= header.lastChar; index++)
			{
				// offsets is zero-based from firstChar, so code c reads offsets[c - firstChar].
				metrics.Widths[index] = (double)offsets[index - header.firstChar];
				if (index == 32)
					spaceWidth = offsets[index - header.firstChar];
			}
			metrics.SpaceWidth = spaceWidth;
			return metrics;
		}

		/// <summary>
		/// C# object initializers assign in the order they are written, so the field order here is
		/// the byte order of the file. Moving a line shifts every field after it.
		/// </summary>
		private PfmHeader ReadHeader(StreamDataReader reader)
		{
			return new PfmHeader()
			{
				version = reader.ReadUInt16(),
				size = reader.ReadUInt32(),
				copyright = reader.ReadBytes(60),
				type = reader.ReadUInt16(),
				points = reader.ReadUInt16(),
				vertRes = reader.ReadUInt16(),
				horizRes = reader.ReadUInt16(),
				ascent = reader.ReadUInt16(),
				internalLeading = reader.ReadUInt16(),
				externalLeading = reader.ReadUInt16(),
				italic = (byte)reader.ReadByte(),
				underline = (byte)reader.ReadByte(),
				strikeOut = (byte)reader.ReadByte(),
				weight = reader.ReadUInt16(),
				charSet = (byte)reader.ReadByte(),
				pixWidth = reader.ReadUInt16(),
				pixHeight = reader.ReadUInt16(),
				pitchAndFamily = (byte)reader.ReadByte(),
				avgWidth = reader.ReadUInt16(),
				maxWidth = reader.ReadUInt16(),
				firstChar = (byte)reader.ReadByte(),
				lastChar = (byte)reader.ReadByte(),
				defaultChar = (byte)reader.ReadByte(),
				breakChar = (byte)reader.ReadByte(),
				widthBytes = reader.ReadUInt16(),
				device = reader.ReadUInt32(),
				face = reader.ReadUInt32(),
				bitsPointer = reader.ReadUInt32(),
				bitsOffset = reader.ReadUInt32(),
				sizeFields = reader.ReadUInt16(),
				extMetricsOffset = reader.ReadUInt32(),
				extentTable = reader.ReadUInt32(),
				originTable = reader.ReadUInt32(),
				pairKernTable = reader.ReadUInt32(),
				trackKernTable = reader.ReadUInt32(),
				driverInfo = reader.ReadUInt32(),
			};
		}

		/// <summary>
		/// As in ReadHeader, the order of the initializer lines is the file order. superScript is
		/// read before subScript, which differs from the order of the declarations.
		/// </summary>
		private PfmExtension ReadExtension(StreamDataReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			var extension = new PfmExtension
			{
				size = reader.ReadUInt16(),
				scaleFields = reader.ReadBytes(12),
				capHeight = reader.ReadUInt16(),
				xHeight = reader.ReadUInt16(),
				lowerCaseAscent = reader.ReadUInt16(),
				lowerCaseDescent = reader.ReadUInt16(),
				slant = reader.ReadInt16(),
				superScript = reader.ReadInt16(),
				subScript = reader.ReadInt16(),
				superScriptSize = reader.ReadInt16(),
				subScriptSize = reader.ReadInt16(),
				underlineOffset = reader.ReadInt16(),
				underlineWidth = reader.ReadInt16(),
			};
			return extension;
		}

		/// <summary>
		/// Reads 256 bytes from the offset and decodes them with WinAnsi up to the first zero byte,
		/// or all 256 when there is none. A zero first byte gives "", which makes Read fall back to
		/// the file name.
		/// </summary>
		private string ReadFaceName(StreamDataReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			byte[] bytes = reader.ReadBytes(256);
			int len = 0;
			while (len < 256)
			{
				if (bytes[len] == 0)
					break;
				len++;
			}
			return WinAnsiEncoding.Instance.GetString(bytes, 0, len);
		}

		/// <summary>
		/// Reads one little-endian UInt16 width for each code from start to end inclusive. For
		/// example, start 32 and end 255 read 224 widths.
		/// </summary>
		private int[] ReadWidths(StreamDataReader reader, long offset, byte start, byte end)
		{
			var widths = new int[end - start + 1];
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
				widths[i] = reader.ReadUInt16();
			return widths;
		}
	}
}
