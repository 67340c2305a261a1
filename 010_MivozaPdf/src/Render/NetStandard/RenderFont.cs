/*
 * Holds one font's metrics and lookup tables and answers two queries from them: the width entry
 * for a character code and the glyph index for a code. Widths are a flat table of triples (first
 * code, last code, width) that GetWidth and ChangeForm binary-search, with DefaultWidth as the
 * fallback triple. All values are set through properties; the constructor only seeds the default
 * triple, an empty SearchResource array and horizontal writing.
 */
using System;

namespace Mivoza.Pdf.Render.NetStandard
{
	class RenderFont
	{
		int flags;
		double italicAngle;
		double ascent;
		double descent;
		double capHeight;
		double xHeight;
		double missingWidth;
		FontFile fontFile;
		bool isEmbedded;
		bool isHorizontal;
		CMap encodingCMap;
		CMap containerInstance;
		CMap unicodeCMap;
		ushort[] codeToGlyphMap;
		ushort[] firstUrl;
		ushort[] defaultWidth;
		/// <summary>
		/// Read in groups of three, which the search assumes are sorted by first code and do not
		/// overlap; a length not divisible by three leaves the trailing elements unread.
		/// </summary>
		ushort[] widths;

		internal RenderFont()
		{
			// One range, 0 to 65535, with width 1000, so every ushort code lands in it when
			// nothing else matches.
			defaultWidth = new ushort[] { 0, UInt16.MaxValue, 1000 };
			firstUrl = new ushort[0];
			isHorizontal = true;
		}

		internal Int32 Flags { get => flags; set => flags = value; }

		internal double ItalicAngle { get => italicAngle; set => italicAngle = value; }

		internal double Ascent { get => ascent; set => ascent = value; }

		internal double Descent { get => descent; set => descent = value; }

		internal double CapHeight { get => capHeight; set => capHeight = value; }

		internal double XHeight { get => xHeight; set => xHeight = value; }

		internal double MissingWidth { get => missingWidth; set => missingWidth = value; }

		internal FontFile FontFile { get => fontFile; set => fontFile = value; }

		internal bool IsEmbedded { get => isEmbedded; set => isEmbedded = value; }

		internal bool IsHorizontal { get => isHorizontal; set => isHorizontal = value; }

		internal CMap EncodingCMap { get => encodingCMap; set => encodingCMap = value; }

		internal CMap InsertStub { get => containerInstance; set => containerInstance = value; }

		internal CMap UnicodeCMap { get => unicodeCMap; set => unicodeCMap = value; }

		internal UInt16[] CodeToGlyphMap { get => codeToGlyphMap; set => codeToGlyphMap = value; }

		internal UInt16[] SearchResource { get => firstUrl; set => firstUrl = value; }

		internal UInt16[] DefaultWidth { get => defaultWidth; set => defaultWidth = value; }

		internal UInt16[] Widths { get => widths; set => widths = value; }

		/// <summary>
		/// Copies the matching triple into width[0..2], so width needs at least three slots;
		/// Array.Copy widens the ushorts to double. Example: widths {32,126,500, 200,300,600} and
		/// code 250: index 0, 250 &gt; 126 so left becomes 1; index 1 spans 200..300, so
		/// {200,300,600} is copied.
		/// </summary>
		internal void GetWidth(int code, double[] width)
		{
			if (this.widths == null)
			{
				Array.Copy(this.defaultWidth, width, 3);
				return;
			}
			var found = false;
			var left = 0;
			var right = (this.widths.Length) / 3 - 1;
			while (left <= right)
			{
				// Parsed as (left + right) >> 1, since + binds tighter than >>.
				var index = left + right >> 1;
				if (code < this.widths[3 * index])
				{
					right = index - 1;
				}
				else if (code > this.widths[3 * index + 1])
				{
					left = index + 1;
				}
				else
				{
					Array.Copy(this.widths, 3 * index, width, 0, 3);
					found = true;
					break;
				}
			}
			// Codes in a gap between ranges or outside all of them get the default triple.
			if (!found)
			{
				Array.Copy(this.defaultWidth, width, 3);
			}
		}

		/// <summary>
		/// Same range search as GetWidth over the same table, with the same fallback.
		/// </summary>
		internal void ChangeForm(int code, double[] width)
		{
			if (this.widths == null)
			{
				Array.Copy(this.defaultWidth, width, 3);
				return;
			}
			var found = false;
			var left = 0;
			var right = (this.widths.Length) / 3 - 1;
			while (left <= right)
			{
				var index = left + right >> 1;
				if (code < this.widths[3 * index])
				{
					right = index - 1;
				}
				else if (code > this.widths[3 * index + 1])
				{
					left = index + 1;
				}
				else
				{
					Array.Copy(this.widths, 3 * index, width, 0, 3);
					found = true;
					break;
				}
			}
			if(!found)
			{
				Array.Copy(this.defaultWidth, width, 3);
			}
		}

		/// <summary>
		/// Without a font program the code comes back unchanged. With UnicodeCMap set, the code
		/// goes through that map and then the program's glyph lookup. The result then indexes
		/// CodeToGlyphMap only when it lies inside that array; otherwise it is returned as is.
		/// </summary>
		internal Int32 GlyphIndex(int code)
		{
			if (this.fontFile.Program != null)
			{
				if (this.unicodeCMap != null)
				{
					code = this.unicodeCMap.Lookup(code);
					code = this.fontFile.Program.GlyphIndexOfCode(code);
				}
				if (this.codeToGlyphMap != null && code < this.codeToGlyphMap.Length && code >= 0)
				{
					return this.codeToGlyphMap[code];
				}
				return code;
			}
			return code;
		}
	}
}
