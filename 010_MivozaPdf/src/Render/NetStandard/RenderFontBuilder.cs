/*
 * Builds RenderFont objects from PDF font dictionaries so glyphs can be drawn. The simple-font and
 * CID-font paths both go through LoadFontDescriptor, which picks one font program in this order:
 * an embedded stream, an exact substitution mapping, the "/Default" mapping, a standard font, and
 * finally a generic substitute. Mapped programs are cached in the substitution's FontCache and
 * shared by later fonts. Simple and Type3 fonts then get a 256-entry code-to-glyph table from
 * LoadEncoding and widths from LoadWidths, in that order, because LoadEncoding needs the loaded
 * program and the no-Widths path reads the glyph names it sets. CID fonts instead get an encoding
 * CMap, an optional CIDToGIDMap table and a sorted list of width ranges built from the W array.
 */
using System;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Services;

namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// All members are static, so the only state kept between calls is the FontCache of the
	/// substitution object that callers pass in.
	/// </summary>
	class RenderFontBuilder
	{
		#region PROTECTED_AREA METHODS

		/// <summary>
		/// Returns null when no font program could be loaded, so callers must handle a missing
		/// font.
		/// </summary>
		internal static RenderFont LoadSimpleFont (PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			string baseFontName = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");

			RenderFont RenFontEntity = new RenderFont ();

			PdfCosDictionary fontDescriptor;

			// Without a FontDescriptor, the BaseFont is loaded by name as a standard font, and
			// metrics such as Ascent keep their defaults.
			if ((fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary) != null) {

				LoadFontDescriptor (RenFontEntity, fontDescriptor, null, baseFontName, "", false, substitution);

			} else {

				LoadStandardFont (RenFontEntity, baseFontName, false);

			}

			// This check has to come before LoadEncoding, because LoadEncoding reads
			// FontFile.Program without testing it for null.
			if (RenFontEntity.FontFile == null || RenFontEntity.FontFile.Program == null) {
				return null;
			}

			LoadEncoding (RenFontEntity, fontDictionary);

			LoadWidths (RenFontEntity, fontDictionary);

			return RenFontEntity;
		}

		/// <summary>
		/// Only the first DescendantFonts entry is used, and it must be a CIDFontType0 or
		/// CIDFontType2 dictionary. Otherwise the method returns null.
		/// </summary>
		internal static RenderFont LoadType0Font (PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendantFonts == null || descendantFonts.Length == 0) {
				return null;
			}

			PdfCosDictionary cidFontDictionary = descendantFonts[0] as PdfCosDictionary;

			if (cidFontDictionary == null) {
				return null;
			}

			string subtype = cidFontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");

			if (subtype != "/CIDFontType0" && subtype != "/CIDFontType2") {
				return null;
			}

			// Encoding is read from the outer Type0 dictionary, not the descendant, and may be a
			// name or a CMap stream.
			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];

			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			return LoadCidFont (cidFontDictionary, encoding, toUnicode, substitution);
		}

		static void LoadFontDescriptor (RenderFont renFont, PdfCosDictionary fontDescriptor, string fontFileName, string baseFontName, string fontSubtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			// The substitution lookups below use baseFontName as their key, not this resolved
			// name, so an empty BaseFont looks up the key "".
			string name = baseFontName;
			if (name == "") {
				name = fontDescriptor.GetKeyValueAsString (PdfNames.FontName, "");
			}

			// Every metric read here defaults to 0 when the descriptor lacks it.
			renFont.Flags = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			renFont.ItalicAngle = fontDescriptor.GetKeyValueAsNumber (PdfNames.ItalicAngle, 0);
			renFont.Ascent = fontDescriptor.GetKeyValueAsNumber (PdfNames.Ascent, 0);
			renFont.Descent = fontDescriptor.GetKeyValueAsNumber (PdfNames.Descent, 0);
			renFont.CapHeight = fontDescriptor.GetKeyValueAsNumber (PdfNames.CapHeight, 0);
			renFont.XHeight = fontDescriptor.GetKeyValueAsNumber (PdfNames.XHeight, 0);
			renFont.MissingWidth = fontDescriptor.GetKeyValueAsNumber (PdfNames.MissingWidth, 0);

			PdfCosStream font1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream font2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream font3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			// FontFile is preferred, then FontFile2, then FontFile3. For example, a descriptor
			// with both FontFile2 and FontFile3 loads FontFile2.
			PdfCosStream font = font1 != null ? font1 : font2 != null ? font2 : font3;

			if (font != null) {

				// The boolean result is ignored; a failed load leaves FontFile null, and
				// LoadSimpleFont and LoadCidFont then return null.
				LoadFontProgram (renFont, name, fontSubtype, font, isCidFont);

				return;
			}

			if (substitution != null) {

				// An exact key match here wins over the "/Default" entry checked next.
				if (substitution.Mappings.ContainsKey (baseFontName)) {

					// A substituted program is loaded once per key and cached in FontCache;
					// later fonts share its FontFile and are marked as not embedded.
					if (substitution.FontCache.ContainsKey (baseFontName)) {

						renFont.FontFile = substitution.FontCache [baseFontName].FontFile;

						renFont.IsEmbedded = false;

						return;
					}

					// The mapped stream is loaded as not embedded, and LoadFontProgram restores
					// its read position afterwards.
					LoadFontProgram (renFont, name, fontSubtype, substitution.Mappings [baseFontName], false, isCidFont);

					// The first font to load a mapping becomes the cache entry, so its
					// FontFile is the one reused for every later font with the same key.
					substitution.FontCache [baseFontName] = renFont;

					return;
				}
			}

			if (substitution != null) {

				// "/Default" is the catch-all mapping and is cached under its own key in the same
				// way as exact mappings.
				if (substitution.Mappings.ContainsKey ("/Default")) {

					if (substitution.FontCache.ContainsKey ("/Default")) {

						renFont.FontFile = substitution.FontCache ["/Default"].FontFile;

						renFont.IsEmbedded = false;

						return;
					}

					LoadFontProgram (renFont, name, fontSubtype, substitution.Mappings ["/Default"], false, isCidFont);

					substitution.FontCache ["/Default"] = renFont;

					return;
				}
			}

			// CID fonts never take the standard-font path. The test uses the resolved name, but
			// the font is loaded by baseFontName.
			if (!isCidFont && StandardFontProgram.IsStandardFont (name)) {

				LoadStandardFont (renFont, baseFontName, true);

				return;
			}

			// This is the last resort when there is no embedded program, no matching mapping and
			// no standard font name.
			LoadSubstituteFont (renFont, baseFontName, true, isCidFont);
		}

		static void LoadStandardFont (RenderFont renFont, string fontName, bool isSubstitute)
		{
			renFont.IsEmbedded = false;

			// The call has no stream and no subtype, so the program is found by fontName alone,
			// with the CID flag always false.
			renFont.FontFile = FontFile.Load (null, "", fontName, 0, true, false);

			// Standard fonts overwrite the descriptor Flags with the loaded program's own value,
			// which changes the symbolic test in LoadEncoding. A program that failed to load is
			// left for the caller's check, which drops the font.
			if (renFont.FontFile.Program != null) {
				renFont.Flags = renFont.FontFile.Program.Flags;
			}
		}

		/// <summary>
		/// Same as LoadStandardFont except that it passes the CID flag through and keeps the
		/// descriptor's Flags.
		/// </summary>
		static void LoadSubstituteFont (RenderFont renFont, string fontName, bool isSubstitute, bool isCidFont)
		{
			renFont.IsEmbedded = false;

			renFont.FontFile = FontFile.Load (null, "", fontName, 0, true, isCidFont);
		}

		static bool LoadFontProgram (RenderFont renFont, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// A Subtype on the stream itself, as FontFile3 streams carry, overrides the subtype
			// from the caller. Otherwise the caller's value is kept.
			subtype = fontFile.GetKeyValueAsString (PdfNames.Subtype, subtype);

			Stream fontStream = fontFile.DecodedStream;

			return LoadFontProgram (renFont, fontName, subtype, fontStream, true, isCidFont);
		}

		static bool LoadFontProgram (RenderFont renFont, string fontName, string subtype, Stream fontStream, bool isEmbedded, bool isCidFont)
		{
			// The stream position is saved and restored around the load so that a shared stream,
			// such as a substitution mapping, is left where it was.
			long position = fontStream.Position;

			renFont.IsEmbedded = isEmbedded;

			renFont.FontFile = FontFile.Load (fontStream, subtype, fontName, 0, true, isCidFont);

			fontStream.Position = position;

			return renFont.FontFile != null;
		}

		/// <summary>
		/// Chooses a cmap record and builds the 256-entry code-to-glyph table in CodeToGlyphMap. Glyph
		/// names come from the Encoding name, from BaseEncoding plus Differences, or from a
		/// built-in fallback.
		/// </summary>
		static void LoadEncoding (RenderFont renFont, PdfCosDictionary fontDictionary)
		{
			FontProgram fontLoader = renFont.FontFile.Program;

			int i = 0;

			// Bit value 4 of Flags is the Symbolic flag of PDF font descriptors; for standard
			// fonts, LoadStandardFont has already replaced Flags with the program's value.
			bool isSymbolic = (renFont.Flags & 0x04) == 0x04;

			EncodingRecord encoding = null;

			// The first cmap record is the default when none of the preferred records below match.
			if (fontLoader.EncodingRecords != null && fontLoader.EncodingRecords.Length > 0) {
				encoding = fontLoader.EncodingRecords [0];
			}

			FontProgramKind fontType = fontLoader.Kind;

			// Later matches overwrite earlier ones, so the last qualifying record wins regardless
			// of its pair. For example, with records (3,1) then (1,0), the result is (1,0).
			for (i = 0; fontLoader.EncodingRecords != null && i < fontLoader.EncodingRecords.Length; i++) {

				EncodingRecord record = fontLoader.EncodingRecords [i];

				if (fontType == FontProgramKind.Type1) {
					if (record.PlatformID == 7) {
						encoding = record;
					}
				} else if (fontType == 0) {
					if (record.PlatformID == 1 && record.EncodingID == 0) {
						encoding = record;
					} else if (record.PlatformID == 3 && record.EncodingID == 1) {
						encoding = record;
					} else if (isSymbolic && record.PlatformID == 3 && record.EncodingID == 0) {
						encoding = record;
					}
				}
			}

			if (encoding != null) {
				fontLoader.EncodingRecord = encoding;
			}

			// lsb is reused, first as the Differences cursor and later as a position in
			// MacGlyphOrder.
			int lsb = 0;

			ushort[] indexes = new ushort[256];

			string[] names = new string[256];

			// A name-form Encoding supplies the whole 256-name table, and no Differences are read.
			PdfCosName encodingNameObj = fontDictionary [PdfNames.Encoding] as PdfCosName;

			if (encodingNameObj != null) {

				names = SimpleEncodings.GlyphNames (encodingNameObj.Value);

			} else {

				PdfCosDictionary encodingDict = fontDictionary [PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDict != null) {

					PdfCosName baseEncodingName = encodingDict [PdfNames.BaseEncoding] as PdfCosName;

					// Without BaseEncoding, StandardEncoding is used only for non-embedded,
					// non-symbolic fonts. Otherwise names stays all null before Differences are
					// applied.
					if (baseEncodingName != null) {

						names = SimpleEncodings.GlyphNames (baseEncodingName.Value);

					} else if (!renFont.IsEmbedded && !isSymbolic) {

						names = SimpleEncodings.GlyphNames ("/StandardEncoding");
					}

					PdfCosArray differences = encodingDict [PdfNames.Differences] as PdfCosArray;

					if (differences != null) {

						// A number moves the cursor and each following name fills one code, then
						// advances it. For example, [32 /space /exclam 65 /A] sets codes 32, 33
						// and 65 to "space", "exclam" and "A".
						for (i = 0; i < differences.Length; i++) {

							PdfCosNumber charCode = differences [i] as PdfCosNumber;

							if (charCode != null) {
								lsb = (int)charCode.Value;
							}

							PdfCosName glyphName = differences [i] as PdfCosName;

							if (glyphName != null && lsb >= 0 && lsb < names.Length) {

								// Substring(1) strips the leading slash, and a bare "/" is skipped
								// without moving the cursor.
								if (glyphName.Value.Length > 1) {
									names [lsb++] = glyphName.Value.Substring (1);
								}
							}
						}
					}

				} else {

					// With no Encoding entry, an embedded Type1 program uses its own built-in
					// names. Symbolic or embedded non-Type1 fonts get names only when the program
					// is Symbol or ZapfDingbats; any other font keeps all nulls.
					if (renFont.IsEmbedded && renFont.FontFile.Program.Kind == FontProgramKind.Type1) {

						names = (renFont.FontFile.Program as Type1FontProgram).GlyphNames;

					} else if (!renFont.IsEmbedded && !isSymbolic) {

						names = SimpleEncodings.GlyphNames ("/StandardEncoding");

					} else {

						if (renFont.FontFile.Program.FontName == "Symbol") {

							names = SimpleEncodings.GlyphNames ("/Symbol");

						} else if (renFont.FontFile.Program.FontName == "ZapfDingbats") {

							names = SimpleEncodings.GlyphNames ("/ZapfDingbats");
						}
					}
				}
			}

			fontLoader.GlyphNames = names;

			// This pass maps each code directly through the chosen cmap and is the baseline that
			// the kind-specific passes below may overwrite.
			for (i = 0; i < 256; i++) {
				indexes [i] = (ushort)fontLoader.GlyphIndexOfCode (i);
			}

			string subtype = fontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");

			// The dictionary Subtype overrides the program kind. For example, a /TrueType font
			// backed by a standard or CFF program is looked up by glyph name like Type1. Unlisted
			// subtypes such as /Type3 keep the program's Kind.
			switch (subtype) {
			case "/Type1":

				fontType = FontProgramKind.Type1;

				if (fontLoader is SubstituteTrueTypeProgram) {
					fontType = ((SubstituteTrueTypeProgram)fontLoader).SubstitutedKind;
				}

				break;
			case "/MMType1":

				fontType = FontProgramKind.Type1;

				break;
			case "/TrueType":

				if (fontLoader is StandardFontProgram || fontLoader is CffFontProgram) {

					fontType = FontProgramKind.Type1;

				} else {

					fontType = FontProgramKind.TrueType;
				}

				break;
			case "/CIDFontType0":

				fontType = FontProgramKind.Type1;

				break;
			case "/CIDFontType2":

				fontType = FontProgramKind.TrueType;

				break;
			}

			if (fontType == FontProgramKind.Type1) {

				// Only codes that have a glyph name are remapped; codes with null names keep the
				// glyph from the direct code lookup.
				for (i = 0; i < 256; i++) {

					if (names [i] != null) {

						indexes[i] = (ushort)fontLoader.GlyphIndexOfName (names [i]);
					}
				}

			} else if (fontType == 0) {

				// With a Windows (platform 3) cmap, names go through the Adobe Glyph List to
				// Unicode. For example, "A" gives 0x41 and then the glyph for U+0041, while an
				// unknown name gives glyph 0.
				if (!isSymbolic && fontLoader.EncodingRecord != null && fontLoader.EncodingRecord.PlatformID == 3) {
					
					for (i = 0; i < 256; i++) {
						if (names [i] != null) {

							int glyphCode = PdfAdobeGlyphList.LookupGlyphCode (names [i]);

							if (glyphCode == 0) {
								indexes [i] = 0;
							} else {

								indexes [i] = (ushort)fontLoader.GlyphIndexOfCode (glyphCode);
							}
						}
					}

				} else if (!isSymbolic && fontLoader.EncodingRecord != null && fontLoader.EncodingRecord.PlatformID == 1) {

					for (i = 0; i < 256; i++) {

						if (names [i] != null) {

							// With a Mac cmap, the name's position in MacGlyphOrder is used as the
							// code. IndexOf returns -1 for a missing name, and both that and
							// position 0 fall back to lookup by name.
							lsb = Array.IndexOf (SimpleEncodings.MacGlyphOrder, names [i]);

							if (lsb <= 0) {
								
								indexes [i] = (ushort)fontLoader.GlyphIndexOfName (names [i]);

							} else {

								indexes [i] = (ushort)fontLoader.GlyphIndexOfCode (lsb);
							}
						}
					}

				} else if (fontLoader.EncodingRecord == null || fontLoader.EncodingRecord.Encoding != PdfFontEncoding.MacRoman) {

					// This covers symbolic fonts and cmaps that are neither handled above nor
					// MacRoman. Lookup by name comes first, and a result of 0 retries the raw
					// code. A MacRoman record here keeps the baseline table.
					for (i = 0; i < 256; i++) {

						if (names [i] != null) {
							
							indexes [i] = (ushort)fontLoader.GlyphIndexOfName (names [i]);

							if (indexes [i] == 0) {
								indexes [i] = (ushort)fontLoader.GlyphIndexOfCode (i);
							}
						}
					}
				}
			}

			// Codes that map to a real glyph but have no name get a fallback name, so every mapped
			// code ends up named in GlyphNames.
			for (i = 0; i < 256; i++) {

				if (indexes [i] != 0 && names [i] == null) {
					names [i] = SimpleEncodings.FallbackNames [i];
				}
			}

			fontLoader.GlyphNames = names;

			renFont.CodeToGlyphMap = indexes;

			// With a one-byte identity CMap, each byte of a string is used directly as the index
			// into CodeToGlyphMap.
			renFont.EncodingCMap = CMap.Identity (true, 1);

			if (encodingNameObj != null) {
				renFont.EncodingCMap.Name = encodingNameObj.Value;
			}
		}

		static void LoadWidths (RenderFont renFont, PdfCosDictionary fontDictionary)
		{
			// Simple fonts use scale 1; Type3 fonts pass their FontMatrix scale instead.
			LoadWidths (renFont, fontDictionary, 1);
		}

		static void LoadWidths (RenderFont renFont, PdfCosDictionary fontDictionary, double widthScale)
		{
			// The MissingWidth slot is written before DefaultWidth may be replaced below, so it is
			// lost on the no-Widths path.
			renFont.DefaultWidth[2] = (ushort)renFont.MissingWidth;

			PdfCosArray widthArray = fontDictionary [PdfNames.Widths] as PdfCosArray;

			if (widthArray != null) {

				// A missing FirstChar or LastChar reads as 0.
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber (PdfNames.FirstChar, 0);

				int lastChar = (int)fontDictionary.GetKeyValueAsNumber (PdfNames.LastChar, 0);

				//if first char or last char are out of range, fall back to a single entry range.

				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar) {
					// For example, FirstChar 40 with LastChar 30 collapses to the single code 0.
					firstChar = lastChar = 0;
				}

				ushort width = 0;

				// The array is sized from the code range. If Widths is shorter, the trailing
				// triples stay {0,0,0}; for example, range 32..40 with 5 widths leaves 4 zero
				// triples.
				renFont.Widths = new ushort[3 * (lastChar - firstChar + 1)];

				int len = lastChar - firstChar + 1;

				if (len > widthArray.Length) {
					len = widthArray.Length;
				}

				for (int i = 0; i < len; i++) {

					width = (ushort)(widthArray.GetElementAsNumber (i) * widthScale);

					renFont.Widths [3 * i] = (ushort)(i + firstChar);
					renFont.Widths [3 * i + 1] = (ushort)(i + firstChar);
					renFont.Widths [3 * i + 2] = width;
				}

			} else { //no widths in the PDF, use AFM widths.

				// When there is no Widths array, the default triple covers codes 0..65535 at width
				// 1000. Per-glyph widths come from standard metrics looked up by the base font
				// name and the glyph names set by LoadEncoding.
				renFont.DefaultWidth = new ushort[3] { 0, 65535, 1000 };

				string baseFontNameObj = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");

				renFont.Widths = StandardFontProgram.GlyphWidths (baseFontNameObj, renFont.FontFile.Program.GlyphNames);
			}
		}

		/// <summary>
		/// Order matters here: the encoding CMap is set before the program loads and is read
		/// afterwards for IsHorizontal. Widths come last and do not depend on the program.
		/// </summary>
		static RenderFont LoadCidFont (PdfCosDictionary cidFontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			RenderFont RenFont = new RenderFont ();

			PdfCosDictionary fontDescriptor;
			if ((fontDescriptor = cidFontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary) == null) {
				//FontDescriptor is required
				return null;
			}

			string ordering = "";

			PdfCosDictionary cidSystemInfo = cidFontDictionary [PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSystemInfo != null) {

				string registry = cidSystemInfo.GetKeyValueAsString (PdfNames.Registry, "");

				string orderingX = cidSystemInfo.GetKeyValueAsString (PdfNames.Ordering, "");

				// For example, Registry "Adobe" with Ordering "Japan1" gives "Adobe-Japan1", which
				// selects the UCS2 CMap below. A missing CIDSystemInfo leaves the string empty.
				ordering = registry + "-" + orderingX;
			}

			PdfCosName encodingName = encoding as PdfCosName;

			if(encodingName != null) {

				// Identity-H and Identity-V are two-byte identity CMaps, horizontal and vertical.
				// Any other name is looked up as a predefined CMap.
				if (encodingName.Value == "/Identity-H") {

					RenFont.EncodingCMap = CMap.Identity (true, 2);

				} else if (encodingName.Value == "/Identity-V") {

					RenFont.EncodingCMap = CMap.Identity (false, 2);

				} else {

					RenFont.EncodingCMap = CMap.Predefined (encodingName.Value);
				}

			} else if (encoding is PdfCosStream) {

				PdfCosName cmapName = ((PdfCosStream)encoding) [PdfNames.CMapName] as PdfCosName;

				if (cmapName != null) {

					// For embedded CMap streams, GB-EUC-H is swapped for the predefined GBK-EUC-H
					// and DLIdent-H for a two-byte horizontal identity. Any other stream is
					// parsed.
					if (cmapName.Value == "/GB-EUC-H") {

						RenFont.EncodingCMap = CMap.Predefined ("/GBK-EUC-H");

					} else if (cmapName.Value == "/DLIdent-H") {

						RenFont.EncodingCMap = CMap.Identity (true, 2);

					} else {

						RenFont.EncodingCMap = CMap.Parse (encoding as PdfCosStream);
					}
				} else {

					RenFont.EncodingCMap = CMap.Parse (encoding as PdfCosStream);
				}
			}

			string subtype = cidFontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");

			// Passing true for the CID flag skips the standard-font path in LoadFontDescriptor.
			RenderFontBuilder.LoadFontDescriptor (RenFont, fontDescriptor, "", cidFontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "") , subtype, true, substitution);

			FontProgram loader = RenFont.FontFile != null ? RenFont.FontFile.Program : null;

			if(loader == null) {
				return null;
			}

			FontProgramKind fontType = loader.Kind;

			PdfCosStream cidMapStrm;
			// The map is read as big-endian 16-bit glyph ids indexed by CID, so bytes 00 05 at
			// offset 2 map CID 1 to glyph 5. An odd trailing byte is dropped by the integer
			// division.
			if ((cidMapStrm = cidFontDictionary [PdfNames.CIDToGIDMap] as PdfCosStream) != null) {

				PdfStream stream = cidMapStrm.DecodedStream;

				RenFont.CodeToGlyphMap = new ushort[stream.Length / 2];

				for (int i = 0; i < RenFont.CodeToGlyphMap.Length; i++) {
					RenFont.CodeToGlyphMap [i] = (ushort)((stream.ReadByte () << 8) + stream.ReadByte ());
				}

			} else if (!RenFont.IsEmbedded) {
				 
				// Without a CIDToGIDMap, a non-embedded program is told its encoding is known and
				// gets a UCS2 CMap chosen by ordering. Orderings not listed leave UnicodeCMap
				// unset.
				loader.OnEncodingKnown ();

				switch (ordering) {
				case "Adobe-CNS1":

					RenFont.UnicodeCMap = CMap.Predefined ("/Adobe-CNS1-UCS2");
					break;

				case "Adobe-GB1":

					RenFont.UnicodeCMap = CMap.Predefined ("/Adobe-GB1-UCS2");
					break;

				case "Adobe-Japan1":

					RenFont.UnicodeCMap = CMap.Predefined ("/Adobe-Japan1-UCS2");
					break;

				case "Adobe-Japan2":

					RenFont.UnicodeCMap = CMap.Predefined ("/Adobe-Japan2-UCS2");
					break;

				case "Adobe-Korea1":

					RenFont.UnicodeCMap = CMap.Predefined ("/Adobe-Korea1-UCS2");
					break;
				}
			}

			// Assumes EncodingCMap was set above; an encoding that is neither a name nor a
			// stream leaves it null.
			RenFont.IsHorizontal = RenFont.EncodingCMap.IsHorizontal;

			// For these kinds, a CIDToGIDMap stream is read again through PdfNumberReader,
			// replacing the table filled above.
			if (fontType == 0 || fontType == FontProgramKind.idInitialized) {

				//Optional character names (CIDs) correspondance
				PdfCosStream cidMap;
				if ((cidMap = cidFontDictionary [PdfNames.CIDToGIDMap] as PdfCosStream) != null) {

					byte[] buffer = new byte[64];

					PdfStream stream = cidMap.DecodedStream;

					RenFont.CodeToGlyphMap = new ushort[stream.Length / 2];

					for (int i = 0; i < RenFont.CodeToGlyphMap.Length; i++) {
						RenFont.CodeToGlyphMap [i] = PdfNumberReader.ReadUShort (stream, buffer);
					}
				}
			}

			// DW defaults to 1000 and becomes the width of the default triple covering CIDs
			// 0..65535.
			ushort defaultWidth = (ushort)cidFontDictionary.GetKeyValueAsNumber (PdfNames.DW, 1000);

			RenFont.DefaultWidth = new ushort[3] { 0, 65535, defaultWidth };

			PdfCosArray widthArray;

			// W entries come in two forms: "c [w1 w2 ...]" gives one triple per CID from c, and
			// "cfirst clast w" gives one range triple. For example, [1 [500 600] 10 20 700] gives
			// {1,1,500, 2,2,600, 10,20,700}.
			if ((widthArray = cidFontDictionary [PdfNames.W] as PdfCosArray) != null) {

				ushort indexStart, index, width;
				int k;

				PdfCosArray arr = null;

				System.Collections.Generic.List<ushort> wa = new System.Collections.Generic.List<ushort> ();
				int pos = 0;

				int len = widthArray.Length;

				for (int i = 0; i + 1 < len; ) {

					indexStart = (ushort)widthArray.GetElementAsNumber (i);

					arr = widthArray [i + 1] as PdfCosArray;

					pos = wa.Count;
					// The loop scans triples backwards and stops at the first start not greater
					// than indexStart, so the list stays sorted even if W entries are out of
					// order. For example, with starts 10 and 30, a new start 20 is inserted before
					// 30.
					for (k = wa.Count - 3; k >= 0; k -= 3) {
						if (indexStart >= wa [k])
							break;
						pos = k;
					}

					if (arr != null) {

						int cnt = arr.Length;

						for (int j = 0; j < cnt; j++) {

							width = (ushort)arr.GetElementAsNumber (j);

							wa.Insert (pos++, (ushort)(indexStart + j));
							wa.Insert (pos++, (ushort)(indexStart + j));
							wa.Insert (pos++, width);
						}

						i += 2;

					} else {

						// A range form missing its last or width value ends parsing.
						if (i + 2 >= len) {
							break;
						}

						index = (ushort)widthArray.GetElementAsNumber (i + 1);
						width = (ushort)widthArray.GetElementAsNumber (i + 2);

						wa.Insert (pos++, indexStart);
						wa.Insert (pos++, index);
						wa.Insert (pos++, width);

						i += 3;
					}
				}

				if (wa.Count > 0) {
					if (wa [0] != 0) {
						//always insert an empty range entry at start to simplify width lookup.
						wa.InsertRange (0, new ushort[] { 0, 0, 0 });
					}
				}

				// A W array that yields no entries produces an empty Widths array rather than
				// null.
				RenFont.Widths = wa.ToArray ();
			}

			return RenFont;
		}

		/// <summary>
		/// Type3 fonts have no descriptor or program file; the program comes from FontFile.Load
		/// with the "/Type3" subtype. FontMatrix and FontBBox are applied only when they have
		/// exactly 6 and 4 numbers.
		/// </summary>
		internal static RenderFont LoadType3Font (PdfCosDictionary fontDictionary)
		{
			RenderFont RenFont = new RenderFont () { FontFile = FontFile.Load (null, "/Type3", "", 0, false, false) };

			Type3FontProgram cff = RenFont.FontFile.Program as Type3FontProgram;

			PdfCosArray fontMatrixArray;
			if ((fontMatrixArray = fontDictionary [PdfNames.FontMatrix] as PdfCosArray) != null) {

				if (fontMatrixArray.Length == 6) {

					double[] matrix = NumberArrays.ToDoubles (fontMatrixArray);

					cff.FontMatrix = new Mivoza.Pdf.Graphics.PdfMatrix (matrix [0], matrix [1], matrix [2], matrix [3], matrix [4], matrix [5]);
				}
			}

			PdfCosArray fontBBoxArray;
			if ((fontBBoxArray = fontDictionary [PdfNames.FontBBox] as PdfCosArray) != null) {

				if (fontBBoxArray.Length == 4) {
					cff.FontBBox = NumberArrays.ToDoubles (fontBBoxArray);
				}
			}

			// The bounding box is replaced by its image under FontMatrix, so from here on it is in
			// text space rather than glyph space.
			cff.FontBBox = cff.FontMatrix.TransformRectangle (cff.FontBBox [0], cff.FontBBox [1], cff.FontBBox [2], cff.FontBBox [3]);

			LoadEncoding (RenFont, fontDictionary);

			// Widths are scaled by M11 times 1000. For example, an M11 of 0.001 keeps widths
			// unchanged, while 0.002 turns a width of 500 into 1000.
			LoadWidths (RenFont, fontDictionary, cff.FontMatrix.M11 * 1000);

			PdfCosDictionary charProcsObj;
			if ((charProcsObj = fontDictionary [PdfNames.CharProcs] as PdfCosDictionary) != null) {
				// Glyph procedures are loaded last, after the encoding and widths are set up.
				cff.LoadCharProcs (charProcsObj);
			}

			return RenFont;
		}

		#endregion
	}
}
