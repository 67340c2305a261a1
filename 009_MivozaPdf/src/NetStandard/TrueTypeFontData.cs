/*
 * Reads a TrueType font program so it can be used as a PDF composite font. Load copies the source
 * stream into memory once and then calls the subclass's ReadDirectory. ReadTables reads the
 * metric, cmap and name tables through tableReader, using the offsets that GetTableEntry supplies;
 * it fills the private table objects that later lookups share. Text is mapped to glyph ids with
 * GetGlyph and measured with GetGlyphWidth, and MarkUsed(string) records glyph-to-character pairs
 * for CreateToUnicode. CreateFontDictionary builds the Type0/CIDFontType2 dictionaries, and when
 * embedded it puts this object in the dictionary so CreateFontFile and CreateToUnicode can supply
 * the streams at save time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Fonts.TrueType;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A TrueType font program: reads the tables the PDF font needs (head, hhea, hmtx, maxp, cmap,
    /// name, OS/2, post), maps characters to glyphs, measures glyphs and builds the composite
    /// (Type0, Identity-H) font dictionary. When the document is saved the whole font program is
    /// embedded as FontFile2 with a ToUnicode map of the characters drawn.
    /// </summary>
    internal abstract class TrueTypeFontData
    {
        /// <summary>The font file.</summary>
        protected Stream fontStream;

        /// <summary>Reader of the font file while the tables are read.</summary>
        protected BinaryReader tableReader;

        /// <summary>The offset table.</summary>
        protected OffsetTable offsetTable;

        /// <summary>The table directory by tag.</summary>
        protected Dictionary<string, DirectoryEntry> tableDirectory = new Dictionary<string, DirectoryEntry>();

        /// <summary>
        /// Set before any reading happens, so a second Load returns at once even if the first call
        /// threw partway.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// The complete font bytes, filled by Load and written out unchanged by CreateFontFile, so
        /// Load must have run before a font file is made.
        /// </summary>
        private byte[] fontData;
        private HeadTable head = new HeadTable();
        private HheaTable hhea = new HheaTable();
        private HmtxTable hmtx = new HmtxTable();
        private MaxpTable maxp = new MaxpTable();
        private PostTable post = new PostTable();
        /// <summary>
        /// Stays null when the font has no OS/2 table; every use in CreateFontDictionary checks for
        /// null first.
        /// </summary>
        private OS2Table os2;
        private EncodingRecord cmap = new EncodingRecord();
        /// <summary>
        /// The head table's xMin, yMin, xMax and yMax, in font units, read as signed values.
        /// </summary>
        private short[] bbox = new short[4];
        /// <summary>
        /// Kept as is when the name table is missing or holds neither name ID 4 nor name ID 6.
        /// </summary>
        private string fontName = "TrueTypeFont";
        /// <summary>
        /// Keyed by glyph id, so CreateToUnicode emits entries in ascending glyph order; the first
        /// character seen for a glyph wins.
        /// </summary>
        private SortedDictionary<int, string> usedText = new SortedDictionary<int, string>();
        /// <summary>
        /// Only affects the name written (a random tag prefix); the font data embedded is still the
        /// whole file.
        /// </summary>
        private bool subset;

        /// <summary>
        /// The table directory by tag.
        /// </summary>
        protected Dictionary<string, DirectoryEntry> TableDirectory
        {
            get { return tableDirectory; }
        }

        /// <summary>
        /// Reads the offset table and the table directory.
        /// </summary>
        protected abstract void ReadDirectory();

        /// <summary>
        /// The directory entry of a table, or null.
        /// </summary>
        protected abstract DirectoryEntry GetTableEntry(string tag);

        /// <summary>Reads a big-endian 32-bit number.</summary>
        protected static uint ReadUInt32(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(4);
            // Most significant byte first: bytes 00 01 00 00 give 65536. Near the end of the
            // stream ReadBytes returns fewer than 4 bytes and the indexing throws.
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        /// <summary>Reads a big-endian 16-bit number.</summary>
        protected static ushort ReadUInt16(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(2);
            // Bytes 03 E8 give 1000; as with ReadUInt32, a short read throws on indexing.
            return (ushort)(b[0] << 8 | b[1]);
        }

        /// <summary>
        /// Whether the font name is written with a subset tag.
        /// </summary>
        internal bool Subset
        {
            get { return subset; }
            set { subset = value; }
        }

        /// <summary>
        /// The PostScript name of the font.
        /// </summary>
        internal string FontName
        {
            get { return fontName; }
        }

        /// <summary>
        /// Reads the font once.
        /// </summary>
        internal void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            // A non-seekable stream is copied from wherever it currently stands.
            if (fontStream.CanSeek)
            {
                fontStream.Position = 0;
            }
            // Copying to memory lets the table readers seek freely and keeps the bytes for
            // CreateFontFile; the caller's stream is no longer referenced after this.
            MemoryStream copy = new MemoryStream();
            fontStream.CopyTo(copy);
            fontData = copy.ToArray();
            fontStream = new MemoryStream(fontData);
            ReadDirectory();
        }

        /// <summary>
        /// Reads the tables listed in the directory.
        /// </summary>
        protected void ReadTables()
        {
            // tableReader must already be set over the font data when this runs; every table read
            // below goes through it.
            BinaryReader reader = tableReader;
            DirectoryEntry entry = Seek(reader, "head");
            if (entry != null)
            {
                // In the head table, unitsPerEm is at offset 18, the four bbox values start at 36,
                // and macStyle is at 44.
                reader.BaseStream.Seek(entry.Offset + 18, SeekOrigin.Begin);
                head.UnitsPerEm = ReadUInt16(reader);
                reader.BaseStream.Seek(entry.Offset + 36, SeekOrigin.Begin);
                for (int i = 0; i < 4; i++)
                {
                    bbox[i] = (short)ReadUInt16(reader);
                }
                reader.BaseStream.Seek(entry.Offset + 44, SeekOrigin.Begin);
                head.MacStyle = ReadUInt16(reader);
            }
            // A missing head table or a zero value falls back to 1000 so that Scale and
            // GetGlyphWidth never divide by zero; at 1000, font units equal PDF glyph units.
            if (head.UnitsPerEm == 0)
            {
                head.UnitsPerEm = 1000;
            }

            if (Seek(reader, "hhea") != null)
            {
                // Skips the 4-byte version so the next reads get ascender, descender, lineGap and
                // advanceWidthMax at offsets 4 to 10.
                reader.ReadBytes(4);
                hhea.Ascender = (short)ReadUInt16(reader);
                hhea.Descender = (short)ReadUInt16(reader);
                hhea.LineGap = (short)ReadUInt16(reader);
                hhea.AdvanceWidthMax = ReadUInt16(reader);
                // Skips offsets 12 to 33 to reach numberOfHMetrics at offset 34.
                reader.ReadBytes(22);
                hhea.NumberOfHMetrics = ReadUInt16(reader);
            }

            if (Seek(reader, "maxp") != null)
            {
                // Skips the 4-byte version; numGlyphs follows.
                reader.ReadBytes(4);
                maxp.NumGlyphs = ReadUInt16(reader);
            }

            // At least one slot, so GetGlyphWidth always has a last entry to clamp to; without an
            // hmtx table all widths stay 0.
            hmtx.AdvanceWidth = new ushort[Math.Max(hhea.NumberOfHMetrics, 1)];
            if (Seek(reader, "hmtx") != null)
            {
                // Each record is a 16-bit advance followed by a 16-bit left side bearing, and the
                // bearing is skipped.
                for (int i = 0; i < hhea.NumberOfHMetrics; i++)
                {
                    hmtx.AdvanceWidth[i] = ReadUInt16(reader);
                    reader.ReadBytes(2);
                }
            }

            entry = Seek(reader, "post");
            if (entry != null)
            {
                reader.ReadBytes(4);
                // The italic angle is 16.16 fixed point, and the int cast keeps the sign:
                // 0xFFF40000 becomes -786432, which divided by 65536 gives -12.0.
                post.ItalicAngle = (int)ReadUInt32(reader) / 65536.0;
                // Skips underlinePosition and underlineThickness (2 bytes each) to reach
                // isFixedPitch, where non-zero means monospaced.
                reader.ReadBytes(4);
                post.IsFixedPitch = ReadUInt32(reader);
            }

            entry = Seek(reader, "OS/2");
            if (entry != null)
            {
                os2 = new OS2Table();
                ushort version = ReadUInt16(reader);
                os2.AvgCharWidth = (short)ReadUInt16(reader);
                os2.WeightClass = ReadUInt16(reader);
                // Version, xAvgCharWidth and usWeightClass are at offsets 0 to 4; sTypoAscender
                // and sTypoDescender are at 68 and 70.
                reader.BaseStream.Seek(entry.Offset + 68, SeekOrigin.Begin);
                os2.TypoAscender = (short)ReadUInt16(reader);
                os2.TypoDescender = (short)ReadUInt16(reader);
                // sxHeight (offset 86) and sCapHeight (88) exist only from version 2, and reading
                // both needs the table to be at least 90 bytes.
                if (version >= 2 && entry.Length >= 90)
                {
                    reader.BaseStream.Seek(entry.Offset + 86, SeekOrigin.Begin);
                    os2.XHeight = (short)ReadUInt16(reader);
                    os2.CapHeight = (short)ReadUInt16(reader);
                }
            }

            // Each of these finds its own table with Seek, so the reader's position left by the
            // reads above does not matter.
            ReadCmap(reader);
            ReadName(reader);
        }

        /// <summary>
        /// Leaves the reader at the first byte of the table, so callers read fields in order from
        /// there; when the tag is absent the position is unchanged and null is returned.
        /// </summary>
        private DirectoryEntry Seek(BinaryReader reader, string tag)
        {
            DirectoryEntry entry = GetTableEntry(tag);
            if (entry != null)
            {
                reader.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
            }
            return entry;
        }

        /// <summary>
        /// Reads the Unicode subtable of cmap (format 4, or format 12 for the basic plane).
        /// </summary>
        private void ReadCmap(BinaryReader reader)
        {
            DirectoryEntry entry = Seek(reader, "cmap");
            if (entry == null)
            {
                return;
            }
            // Skips the cmap version; the count of encoding records follows.
            reader.ReadBytes(2);
            int count = ReadUInt16(reader);
            long best = -1;
            int bestScore = -1;
            for (int i = 0; i < count; i++)
            {
                int platform = ReadUInt16(reader);
                int encodingId = ReadUInt16(reader);
                uint offset = ReadUInt32(reader);
                // Ranks the records: (3,10) scores 3, (3,1) scores 2, any platform 0 scores 1, and
                // (3,0) symbol scores 0. Other records score -1 and can never win, because
                // bestScore starts at -1 and a record must score strictly higher; ties keep the
                // earlier record. For records (0,3) and (3,1), the (3,1) record wins with a score
                // of 2.
                int score = platform == 3 && encodingId == 10 ? 3 : platform == 3 && encodingId == 1 ? 2 : platform == 0 ? 1 : platform == 3 && encodingId == 0 ? 0 : -1;
                if (score > bestScore)
                {
                    bestScore = score;
                    // Subtable offsets count from the start of the cmap table.
                    best = entry.Offset + offset;
                    cmap.PlatformID = (ushort)platform;
                    cmap.EncodingID = (ushort)encodingId;
                }
            }
            // With no usable record, EncodingMap stays empty and GetGlyph returns -1 for every
            // character.
            if (best < 0)
            {
                return;
            }
            reader.BaseStream.Seek(best, SeekOrigin.Begin);
            cmap.Format = ReadUInt16(reader);
            bool symbol = cmap.PlatformID == 3 && cmap.EncodingID == 0;
            if (cmap.Format == 4)
            {
                // Skips length and language; segCountX2 is halved to get the segment count.
                reader.ReadBytes(4);
                int segments = ReadUInt16(reader) / 2;
                // Skips searchRange, entrySelector and rangeShift.
                reader.ReadBytes(6);
                int[] ends = ReadArray(reader, segments);
                // Skips reservedPad, which lies between the end codes and the start codes.
                reader.ReadBytes(2);
                int[] starts = ReadArray(reader, segments);
                // Deltas are read unsigned, but the & 0xFFFF below makes the sums wrap modulo
                // 65536, which gives the same result as signed deltas.
                int[] deltas = ReadArray(reader, segments);
                // idRangeOffset values count from each value's own position, so slot s is at
                // rangeStart + 2 * s.
                long rangeStart = reader.BaseStream.Position;
                int[] ranges = ReadArray(reader, segments);
                for (int s = 0; s < segments; s++)
                {
                    // c is an int and stops before 0xFFFF, so the closing segment that ends at
                    // 0xFFFF ends the loop and code 0xFFFF is never mapped.
                    for (int c = starts[s]; c <= ends[s] && c != 0xFFFF; c++)
                    {
                        int glyph;
                        if (ranges[s] == 0)
                        {
                            // For example, code 0x41 with delta 0xFFE3 gives 65 + 65507 = 65572,
                            // and masking leaves 36.
                            glyph = (c + deltas[s]) & 0xFFFF;
                        }
                        else
                        {
                            // The glyph is found at the segment's idRangeOffset slot, plus that
                            // slot's value, plus 2 bytes per code past the segment start.
                            reader.BaseStream.Seek(rangeStart + 2 * s + ranges[s] + 2 * (c - starts[s]), SeekOrigin.Begin);
                            glyph = ReadUInt16(reader);
                            // A zero from the glyph array means no glyph and gets no delta.
                            if (glyph != 0)
                            {
                                glyph = (glyph + deltas[s]) & 0xFFFF;
                            }
                        }
                        // Glyph 0 is not stored, so such characters report -1 from GetGlyph.
                        if (glyph != 0)
                        {
                            cmap.EncodingMap[(char)c] = glyph;
                            // Codes U+F000 to U+F0FF of a (3,0) symbol font are also entered at
                            // 0x00 to 0xFF, so U+F041 is also found as 'A' (0x41).
                            if (symbol && c >= 0xF000 && c <= 0xF0FF)
                            {
                                cmap.EncodingMap[(char)(c - 0xF000)] = glyph;
                            }
                        }
                    }
                }
            }
            else if (cmap.Format == 12)
            {
                // Skips reserved (2), length (4) and language (4); numGroups follows.
                reader.ReadBytes(10);
                uint groups = ReadUInt32(reader);
                for (uint g = 0; g < groups; g++)
                {
                    uint start = ReadUInt32(reader);
                    uint end = ReadUInt32(reader);
                    uint glyph = ReadUInt32(reader);
                    // Only codes up to 0xFFFF fit the char-keyed map; the c <= 0xFFFF test also
                    // ends the loop for groups that reach beyond that range.
                    for (uint c = start; c <= end && c <= 0xFFFF; c++)
                    {
                        // Glyphs rise with the code inside a group: with start 0x20 and start
                        // glyph 3, 'A' (0x41) maps to 3 + 0x21 = 36.
                        cmap.EncodingMap[(char)c] = (int)(glyph + c - start);
                    }
                }
            }
        }

        /// <summary>
        /// Reads count big-endian 16-bit values, each between 0 and 65535.
        /// </summary>
        private static int[] ReadArray(BinaryReader reader, int count)
        {
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = ReadUInt16(reader);
            }
            return values;
        }

        /// <summary>
        /// Takes the PostScript name (name ID 6), else the full name (4).
        /// </summary>
        private void ReadName(BinaryReader reader)
        {
            DirectoryEntry entry = Seek(reader, "name");
            if (entry == null)
            {
                return;
            }
            // Skips the format; the count and the string storage offset (counted from the start of
            // the table) follow.
            reader.ReadBytes(2);
            int count = ReadUInt16(reader);
            int storage = ReadUInt16(reader);
            string found = null;
            int foundId = 0;
            for (int i = 0; i < count; i++)
            {
                int platform = ReadUInt16(reader);
                // Skips encodingID and languageID.
                reader.ReadBytes(4);
                int nameId = ReadUInt16(reader);
                int length = ReadUInt16(reader);
                int offset = ReadUInt16(reader);
                // Keeps the first ID 4 or ID 6 record found. A later ID 6 replaces an ID 4 but
                // never an earlier ID 6, and a later ID 4 replaces nothing; records ID 4 then ID 6
                // end with the ID 6 name.
                if ((nameId == 6 || nameId == 4) && (found == null || (nameId == 6 && foundId != 6)))
                {
                    // The position is saved and restored so the loop goes on with the next record.
                    long position = reader.BaseStream.Position;
                    reader.BaseStream.Seek(entry.Offset + storage + offset, SeekOrigin.Begin);
                    byte[] bytes = reader.ReadBytes(length);
                    reader.BaseStream.Seek(position, SeekOrigin.Begin);
                    // Platform 1 strings are decoded as ASCII; strings from all other platforms
                    // are decoded as UTF-16 big-endian.
                    found = platform == 1 ? Encoding.ASCII.GetString(bytes) : Encoding.BigEndianUnicode.GetString(bytes);
                    foundId = nameId;
                }
            }
            if (!string.IsNullOrEmpty(found))
            {
                // Spaces are removed, so "Arial Bold" becomes "ArialBold".
                fontName = found.Replace(" ", "");
            }
        }

        /// <summary>
        /// The glyph of a character, or -1 when the font has none.
        /// </summary>
        internal int GetGlyph(char c)
        {
            int glyph;
            return cmap.EncodingMap.TryGetValue(c, out glyph) ? glyph : -1;
        }

        /// <summary>
        /// The advance width of a glyph in 1/1000 of the font size.
        /// </summary>
        internal double GetGlyphWidth(int glyph)
        {
            // The -1 from GetGlyph for an unmapped character gives width 0.
            if (glyph < 0)
            {
                return 0;
            }
            ushort[] widths = hmtx.AdvanceWidth;
            // Glyph ids at or past the last hmtx entry use the last advance width, as hmtx stores
            // one shared width for trailing glyphs. With unitsPerEm 2048 and an advance of 1229:
            // 1229 * 1000 / 2048 = 600.1, which rounds to 600.
            ushort width = widths[Math.Min(glyph, widths.Length - 1)];
            return Math.Round(width * 1000.0 / head.UnitsPerEm);
        }

        /// <summary>
        /// GetGlyphWidth has already rounded the value, so the cast only changes its type.
        /// </summary>
        internal ushort GetGlyphWidthAsUInt16(int glyph)
        {
            return (ushort)GetGlyphWidth(glyph);
        }

        /// <summary>
        /// Marks glyphs as used (the whole font program is embedded, so nothing else is kept).
        /// </summary>
        internal void MarkUsed(int[] glyphs)
        {
        }

        /// <summary>
        /// Records the characters drawn, for the ToUnicode map.
        /// </summary>
        internal void MarkUsed(string text)
        {
            // Characters with no glyph are skipped; a null text makes foreach throw.
            foreach (char c in text)
            {
                int glyph = GetGlyph(c);
                if (glyph >= 0 && !usedText.ContainsKey(glyph))
                {
                    usedText[glyph] = c.ToString();
                }
            }
        }

        private double Scale(double value)
        {
            // Converts font units to 1/1000 text space units and rounds; for example, 1024 at 2048
            // units per em gives 500.
            return Math.Round(value * 1000.0 / head.UnitsPerEm);
        }

        /// <summary>
        /// Builds the Type0 font dictionary (Identity-H) with its CIDFontType2 descendant and font
        /// descriptor; the descendant's W array grows as text is drawn.
        /// </summary>
        internal PdfCosDictionaryContainer CreateFontDictionary(bool embedded, bool random)
        {
            // The escaped name with a leading slash; the same name is used in all three
            // dictionaries.
            string baseFont = "/" + PdfSyntax.EscapeName(fontName);
            if (embedded && subset)
            {
                // A new Random on each call gives a fresh six-letter capital tag, for example
                // "ABCDEF+ArialBold".
                Random generator = new Random();
                char[] tag = new char[6];
                for (int i = 0; i < tag.Length; i++)
                {
                    tag[i] = (char)('A' + generator.Next(26));
                }
                baseFont = "/" + new string(tag) + "+" + baseFont.Substring(1);
            }

            // OS/2 typographic values are used when non-zero, else the hhea values; cap height
            // falls back to the ascent.
            double ascent = Scale(os2 != null && os2.TypoAscender != 0 ? os2.TypoAscender : hhea.Ascender);
            double descent = Scale(os2 != null && os2.TypoDescender != 0 ? os2.TypoDescender : hhea.Descender);
            double capHeight = os2 != null && os2.CapHeight != 0 ? Scale(os2.CapHeight) : ascent;
            // PDF font flags: FixedPitch (1) when isFixedPitch is set, Nonsymbolic (32) in every
            // case, and Italic (64) for a non-zero angle. An upright monospaced font gets 33.
            int flags = (post.IsFixedPitch != 0 ? 1 : 0) | 32 | (post.ItalicAngle != 0 ? 64 : 0);

            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
            descriptor[PdfNames.Type] = new PdfCosName("/FontDescriptor");
            descriptor[PdfNames.FontName] = new PdfCosName(baseFont);
            descriptor[PdfNames.Flags] = new PdfCosNumber(flags);
            descriptor[PdfNames.FontBBox] = new PdfCosArray(Scale(bbox[0]), Scale(bbox[1]), Scale(bbox[2]), Scale(bbox[3]));
            descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(post.ItalicAngle);
            descriptor[PdfNames.Ascent] = new PdfCosNumber(ascent);
            descriptor[PdfNames.Descent] = new PdfCosNumber(descent);
            descriptor[PdfNames.CapHeight] = new PdfCosNumber(capHeight);
            // Weight class 600 or more gives 120; lighter fonts, and fonts with no OS/2 table, get
            // 80.
            descriptor[PdfNames.StemV] = new PdfCosNumber(os2 != null && os2.WeightClass >= 600 ? 120 : 80);
            if (os2 != null && os2.XHeight != 0)
            {
                descriptor[PdfNames.XHeight] = new PdfCosNumber(Scale(os2.XHeight));
            }

            PdfCosDictionaryContainer descendant = new PdfCosDictionaryContainer();
            descendant[PdfNames.Type] = PdfNames.Font;
            descendant[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendant[PdfNames.BaseFont] = new PdfCosName(baseFont);
            PdfCosDictionary systemInfo = new PdfCosDictionary();
            systemInfo[PdfNames.Registry] = new PdfCosString("Adobe");
            systemInfo[PdfNames.Ordering] = new PdfCosString("Identity");
            systemInfo[PdfNames.Supplement] = new PdfCosNumber(0);
            descendant[PdfNames.CIDSystemInfo] = systemInfo;
            descendant[PdfNames.FontDescriptor] = descriptor;
            // The default width is the width of glyph 0.
            descendant[PdfNames.DW] = new PdfCosNumber(GetGlyphWidth(0));
            descendant[PdfNames.W] = new PdfCosArray();
            // With Identity-H and an Identity CIDToGIDMap, the two-byte codes in content streams
            // are glyph ids themselves.
            descendant["/CIDToGIDMap"] = new PdfCosName("/Identity");

            PdfCosArray descendants = new PdfCosArray();
            descendants.Add(descendant);

            PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.Type0;
            font[PdfNames.BaseFont] = new PdfCosName(baseFont);
            font[PdfNames.Encoding] = new PdfCosName("/Identity-H");
            font[PdfNames.DescendantFonts] = descendants;
            // A font that is not embedded gets no holder, so no font file and no ToUnicode stream
            // are attached to it.
            if (embedded)
            {
                // Read when the document is saved: the font program and ToUnicode are added then.
                font["/XFPDF:P"] = new PdfCosValueHolder(this);
            }
            return font;
        }

        /// <summary>
        /// The font program written as FontFile2.
        /// </summary>
        internal PdfBlockStream CreateFontFile()
        {
            PdfBlockStream stream = new PdfBlockStream();
            stream.Write(fontData, 0, fontData.Length);
            // The stream is rewound to the start so whoever reads it gets the whole font.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The CIDSet stream; none is written, as the whole font program is embedded.
        /// </summary>
        internal PdfBlockStream CidSet
        {
            get { return null; }
        }

        /// <summary>
        /// The ToUnicode CMap of the glyphs drawn.
        /// </summary>
        internal PdfCosStream CreateToUnicode()
        {
            StringBuilder cmapText = new StringBuilder();
            cmapText.Append("/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n");
            cmapText.Append("/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n");
            cmapText.Append("/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n");
            // A two-byte code space from 0000 to FFFF, matching the Identity-H codes.
            cmapText.Append("1 begincodespacerange\n<0000> <FFFF>\nendcodespacerange\n");
            // A copy of the sorted dictionary, in ascending glyph order.
            List<KeyValuePair<int, string>> entries = new List<KeyValuePair<int, string>>(usedText);
            // Blocks hold at most 100 bfchar entries: 250 glyphs give blocks of 100, 100 and 50.
            for (int start = 0; start < entries.Count; start += 100)
            {
                int count = Math.Min(100, entries.Count - start);
                cmapText.Append(count.ToString(CultureInfo.InvariantCulture)).Append(" beginbfchar\n");
                for (int i = start; i < start + count; i++)
                {
                    // The glyph id as four hex digits: glyph 36 becomes <0024>.
                    cmapText.AppendFormat(CultureInfo.InvariantCulture, "<{0:X4}> <", entries[i].Key);
                    // Each UTF-16 unit becomes four hex digits, so 'A' gives the line "<0024>
                    // <0041>".
                    foreach (char c in entries[i].Value)
                    {
                        cmapText.AppendFormat(CultureInfo.InvariantCulture, "{0:X4}", (int)c);
                    }
                    cmapText.Append(">\n");
                }
                cmapText.Append("endbfchar\n");
            }
            cmapText.Append("endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n");
            PdfCosStream stream = new PdfCosStream();
            // Every character written is ASCII, so ASCII encoding keeps the text unchanged.
            stream.Stream = Encoding.ASCII.GetBytes(cmapText.ToString());
            return stream;
        }

        /// <summary>
        /// Finds the file of an installed font by name (font file names without spaces, case
        /// ignored), or null.
        /// </summary>
        internal static Stream FindInstalledFont(string fontName, int index)
        {
            if (string.IsNullOrEmpty(fontName))
            {
                return null;
            }
            // Normalises the name: the leading slash is dropped, spaces are removed, commas become
            // hyphens and letters become lower case, so "/Arial,Bold" becomes "arial-bold".
            string wanted = fontName.TrimStart('/').Replace(" ", "").Replace(",", "-").ToLowerInvariant();
            // The system font folder, which is empty on some platforms and then skipped, and two
            // common Unix font folders.
            string[] folders = { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" };
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    continue;
                }
                // Searches only .ttf files in all subfolders, and the first match in enumeration
                // order wins; GetFiles throws if a subfolder cannot be read.
                foreach (string file in Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories))
                {
                    // File names get the same space removal and lower-casing but no comma change,
                    // so "Arial-Bold.ttf" matches "/Arial,Bold".
                    if (Path.GetFileNameWithoutExtension(file).Replace(" ", "").ToLowerInvariant() == wanted)
                    {
                        // The whole file is read into a new MemoryStream, so no file handle stays
                        // open.
                        return new MemoryStream(File.ReadAllBytes(file));
                    }
                }
            }
            return null;
        }
    }
}
