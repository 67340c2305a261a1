/*
 * Parses a whole CFF font program from a byte array when it is constructed. It then serves
 * charstrings, subroutines and glyph lookups to the Type 2 charstring interpreter that LoadGlyph
 * creates for each glyph. Read walks the header and the four back-to-back INDEXes, then decodes
 * the top DICT. It follows the top DICT's offsets to the CharStrings INDEX and the Private DICT,
 * and for CID-keyed fonts to the FDArray and FDSelect, before it builds the charset and then the
 * encoding. A font counts as CID-keyed when its top DICT holds a cidCount other than 65535. That
 * test picks the local subroutines, whether the FDArray is read and whether an encoding map is
 * built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.Core.Fonts;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Reads a CFF font program (Type 1C and CID-keyed CIDFontType0C, or the CFF table of an
    /// OpenType font): its charstrings, subroutines, charset, encoding and font DICTs. Outlines
    /// are drawn by the Type 2 charstring interpreter.
    /// </summary>
    internal class CffFontProgram : FontProgram
    {
        /// <summary>
        /// Predefined strings in SID order, built on first use by StandardStrings and shared by
        /// every instance.
        /// </summary>
        private static string[] standardStrings;

        /// <summary>
        /// The whole font program; every offset stored in a font DICT counts from its first byte.
        /// </summary>
        private byte[] data;
        private CffFontDict top = new CffFontDict();
        /// <summary>
        /// FDArray font DICTs with their Private DICTs and local subroutines; filled only for
        /// CID-keyed fonts that have an FDArray offset.
        /// </summary>
        private List<CffFontDict> fontDictionaries = new List<CffFontDict>();
        /// <summary>
        /// Charstring of each glyph, indexed by glyph number; its count sets glyphCount and the
        /// length of the charset and FDSelect arrays.
        /// </summary>
        private List<byte[]> charStrings = new List<byte[]>();
        private List<byte[]> globalSubrs = new List<byte[]>();
        /// <summary>
        /// Strings of the String INDEX; SIDs past the predefined names index into this list.
        /// </summary>
        private List<string> strings = new List<string>();
        private Charset charset = new Charset();
        /// <summary>
        /// Font DICT number of each glyph; stays null for name-keyed fonts, so FontDictOf then
        /// gives 0.
        /// </summary>
        private byte[] fdSelect;
        private EncodingRecord[] encodings;

        /// <summary>
        /// Glyph ids by position: the SID (or CID) of each glyph, glyph 0 included.
        /// </summary>
        internal class Charset
        {
            /// <summary>
            /// Entry n holds the SID or CID of glyph n; ReadCharset leaves entry 0 at 0 for the
            /// .notdef glyph.
            /// </summary>
            internal ushort[] ids;

            /// <summary>
            /// Glyph of a SID or CID; 0 when no glyph has it.
            /// </summary>
            internal int GlyphOf(ushort id)
            {
                // A linear search that takes the first glyph holding the id, so a duplicate id
                // resolves to the lowest glyph. A missing id or an unread charset gives 0, the
                // same result as glyph 0 itself.
                int glyph = ids != null ? Array.IndexOf(ids, id) : -1;
                return glyph < 0 ? 0 : glyph;
            }
        }

        internal CffFontProgram(byte[] data)
        {
            this.data = data;
            programKind = FontProgramKind.Type1;
            // All parsing happens here, eagerly; an offset in the data that points past the array
            // makes the constructor throw IndexOutOfRangeException.
            Read();
        }

        internal CffFontDict TopDict
        {
            get { return top; }
        }

        internal Charset GlyphCharset
        {
            get { return charset; }
        }

        internal List<CffFontDict> FontDicts
        {
            get { return fontDictionaries; }
        }

        internal override EncodingRecord[] EncodingRecords
        {
            get { return encodings; }
        }

        internal byte[] CharString(int glyph)
        {
            // A glyph outside the CharStrings INDEX gives null rather than an exception.
            return glyph >= 0 && glyph < charStrings.Count ? charStrings[glyph] : null;
        }

        /// <summary>
        /// Font DICT of a glyph of a CID-keyed font.
        /// </summary>
        internal int FontDictOf(int glyph)
        {
            // Glyphs without an entry, and every glyph of a name-keyed font, fall back to font
            // DICT 0.
            return fdSelect != null && glyph >= 0 && glyph < fdSelect.Length ? fdSelect[glyph] : 0;
        }

        /// <summary>
        /// Glyph of a standard encoding code, as seac names its base and accent.
        /// </summary>
        internal int StandardEncodingGlyph(int code)
        {
            string[] names = SimpleEncodings.GlyphNames("/StandardEncoding");
            // Codes outside 0 to 255, codes with no standard name, and names that no glyph in the
            // charset carries all give glyph 0.
            return code >= 0 && code < 256 && names[code] != null ? GlyphIndexOfName(names[code]) : 0;
        }

        /// <summary>
        /// Local subroutine of a font DICT; biased numbers are made plain first when asked.
        /// </summary>
        internal byte[] LocalSubr(int fontDictionary, int index, bool biased)
        {
            List<byte[]> subrs = top.subrs;
            // Only a CID-keyed font uses the font DICT's subroutines; a name-keyed font, or a font
            // DICT number outside the FDArray, uses the top DICT's list.
            if (top.cidCount != 65535 && fontDictionary >= 0 && fontDictionary < fontDictionaries.Count)
            {
                subrs = fontDictionaries[fontDictionary].subrs;
            }

            return Subroutine(subrs, index, biased);
        }

        internal byte[] GlobalSubr(int index, bool biased)
        {
            return Subroutine(globalSubrs, index, biased);
        }

        internal override int GlyphIndexOfName(string name)
        {
            // Each id goes through String, so a CID-keyed font's ids are read as SIDs too; the
            // first matching glyph wins and no match gives 0.
            for (int glyph = 0; charset.ids != null && glyph < charset.ids.Length; glyph++)
            {
                if (String(charset.ids[glyph]) == name)
                {
                    return glyph;
                }
            }

            return 0;
        }

        protected override GlyphDefinition LoadGlyph(int glyph)
        {
            // A fresh interpreter for each glyph, reading charstrings and subroutines back through
            // this program.
            return new Type2CharStringInterpreter(this).BuildGlyph(glyph);
        }

        private static byte[] Subroutine(List<byte[]> subrs, int index, bool biased)
        {
            if (biased)
            {
                // The bias depends only on the size of the list: fewer than 1240 subroutines adds
                // 107, fewer than 33900 adds 1131, and otherwise 32768. With 500 local
                // subroutines, an operand of -107 becomes index 0 and 392 becomes the last index,
                // 499.
                index += subrs.Count < 1240 ? 107 : subrs.Count < 33900 ? 1131 : 32768;
            }

            // An index outside the list, biased or not, yields null.
            return index >= 0 && index < subrs.Count ? subrs[index] : null;
        }

        private string String(int sid)
        {
            // SIDs below the number of predefined names resolve there. Larger SIDs index the
            // String INDEX after that number is subtracted, and any past its end give null.
            string[] standard = StandardStrings();
            if (sid < standard.Length)
            {
                return standard[sid];
            }

            return sid - standard.Length < strings.Count ? strings[sid - standard.Length] : null;
        }

        private void Read()
        {
            // The third header byte is the header size, so the Name INDEX starts right after the
            // header.
            int position = data[2];
            // The Name INDEX is read only to step past it; each ReadIndex leaves position at the
            // start of the next INDEX.
            ReadIndex(ref position);
            List<byte[]> topDictionaries = ReadIndex(ref position);
            foreach (byte[] name in ReadIndex(ref position))
            {
                strings.Add(System.Text.Encoding.ASCII.GetString(name));
            }

            globalSubrs = ReadIndex(ref position);
            if (topDictionaries.Count > 0)
            {
                // Only the first top DICT is used, so a font set holding several fonts yields its
                // first font.
                ReadDictionary(topDictionaries[0], top);
            }

            if (top.charStrings >= 0)
            {
                int offset = top.charStrings;
                // A copy serves as the moving position because ReadIndex advances it, which leaves
                // the top DICT's offset unchanged.
                charStrings = ReadIndex(ref offset);
            }

            glyphCount = charStrings.Count;
            // With the default FontMatrix, M11 is 0.001 and this gives 1000; a matrix scaling by
            // 1/2048 gives 2048.
            unitsPerEm = (int)Math.Round(1 / top.fontMatrix.M11);
            // The top DICT's Private DICT is read for every font; the FDArray entries of a
            // CID-keyed font read their own afterwards.
            ReadPrivate(top);
            // Needs both the CID marker and an FDArray offset; without the offset, no font DICTs
            // and no FDSelect are read.
            if (top.cidCount != 65535 && top.fdArray >= 0)
            {
                int offset = top.fdArray;
                foreach (byte[] dictionary in ReadIndex(ref offset))
                {
                    CffFontDict fontDictionary = new CffFontDict();
                    ReadDictionary(dictionary, fontDictionary);
                    ReadPrivate(fontDictionary);
                    fontDictionaries.Add(fontDictionary);
                }

                // Comes after the CharStrings INDEX, because the FDSelect array is sized by the
                // glyph count.
                ReadFdSelect();
            }

            // The charset must come before the encoding, because ReadEncoding looks glyph names up
            // through it for the standard encoding.
            ReadCharset();
            ReadEncoding();
        }

        private List<byte[]> ReadIndex(ref int position)
        {
            List<byte[]> items = new List<byte[]>();
            // The count is a big-endian 16-bit value; an empty INDEX is only these two bytes, with
            // no offset size or offset array.
            int count = (data[position] << 8) | data[position + 1];
            position += 2;
            if (count == 0)
            {
                return items;
            }

            int offSize = data[position++];
            // count + 1 offsets are stored; the last one marks the end of the final item.
            int[] offsets = new int[count + 1];
            for (int i = 0; i <= count; i++)
            {
                offsets[i] = ReadOffset(position, offSize);
                position += offSize;
            }

            // Offsets count from 1, relative to the byte before the data, so start sits one byte
            // before the first item. With count 2, offSize 1 and offsets 1, 4, 6, the items are 3
            // and 2 bytes long, and position ends at start + 6, just past the data.
            int start = position - 1;
            for (int i = 0; i < count; i++)
            {
                // A decreasing pair of offsets yields an empty item rather than a negative length.
                byte[] item = new byte[Math.Max(0, offsets[i + 1] - offsets[i])];
                Array.Copy(data, start + offsets[i], item, 0, item.Length);
                items.Add(item);
            }

            position = start + offsets[count];
            return items;
        }

        private int ReadOffset(int position, int size)
        {
            int value = 0;
            for (int i = 0; i < size; i++)
            {
                // Big-endian value of 1 to 4 bytes; a size of 0 gives 0.
                value = (value << 8) | data[position + i];
            }

            return value;
        }

        private void ReadDictionary(byte[] dictionary, CffFontDict target)
        {
            List<double> operands = new List<double>();
            int i = 0;
            while (i < dictionary.Length)
            {
                // Bytes 22 to 27, 31 and 255 match no branch and are skipped one byte at a time.
                int b0 = dictionary[i++];
                if (b0 <= 21)
                {
                    // Bytes 0 to 21 are operators; the escape byte 12 takes the next byte as a
                    // second operator byte, so 12 7 becomes 1207.
                    int op = b0 == 12 ? 1200 + dictionary[i++] : b0;
                    Apply(op, operands, target);
                    operands.Clear();
                }
                else if (b0 == 28)
                {
                    // Operand 28 is a signed 16-bit value; the cast to short keeps negative values
                    // negative.
                    operands.Add((short)((dictionary[i] << 8) | dictionary[i + 1]));
                    i += 2;
                }
                else if (b0 == 29)
                {
                    operands.Add((dictionary[i] << 24) | (dictionary[i + 1] << 16) | (dictionary[i + 2] << 8) | dictionary[i + 3]);
                    i += 4;
                }
                else if (b0 == 30)
                {
                    operands.Add(ReadReal(dictionary, ref i));
                }
                else if (b0 >= 32 && b0 <= 246)
                {
                    // One-byte operands cover -107 to 107: byte 139 is 0 and byte 32 is -107.
                    operands.Add(b0 - 139);
                }
                else if (b0 >= 247 && b0 <= 250)
                {
                    // Two-byte positive operands cover 108 to 1131: bytes 247 0 give 108 and bytes
                    // 250 255 give 1131.
                    operands.Add((b0 - 247) * 256 + dictionary[i++] + 108);
                }
                else if (b0 >= 251 && b0 <= 254)
                {
                    // Mirrors the positive form: bytes 251 0 give -108 and bytes 254 255 give
                    // -1131.
                    operands.Add(-(b0 - 251) * 256 - dictionary[i++] - 108);
                }
            }
        }

        private static double ReadReal(byte[] dictionary, ref int i)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            while (i < dictionary.Length)
            {
                int b = dictionary[i++];
                // Each byte holds two nibbles, high nibble first; a nibble of 15 ends the number
                // even in the high half.
                foreach (int nibble in new[] { b >> 4, b & 15 })
                {
                    if (nibble == 15)
                    {
                        double value;
                        // Parsed with the invariant culture, so "." is the decimal point whatever
                        // the thread culture; text that does not parse gives 0.
                        return double.TryParse(text.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
                    }

                    // Nibbles 10 to 14 become ".", "E", "E-", nothing and "-", so the nibbles e 2
                    // a 5 f spell -2.5.
                    text.Append(nibble < 10 ? nibble.ToString() : nibble == 10 ? "." : nibble == 11 ? "E" : nibble == 12 ? "E-" : nibble == 14 ? "-" : "");
                }
            }

            // A number with no end nibble before the DICT ends gives 0 and leaves i at the end.
            return 0;
        }

        private void Apply(int op, List<double> operands, CffFontDict target)
        {
            // An operator with no operands is ignored, so it cannot overwrite an earlier value.
            if (operands.Count == 0)
            {
                return;
            }

            // Single-value operators take the last operand; any operands before it are ignored.
            double last = operands[operands.Count - 1];
            switch (op)
            {
                case 15:
                    target.charset = (int)last;
                    break;
                case 16:
                    target.encoding = (int)last;
                    break;
                case 17:
                    target.charStrings = (int)last;
                    break;
                case 18:
                    if (operands.Count >= 2)
                    {
                        // Private takes two operands, size first and offset second.
                        target.privateSize = (int)operands[0];
                        target.privateOffset = (int)operands[1];
                    }
                    break;
                case 19:
                    // Comes from a Private DICT, because ReadPrivate decodes into the same object;
                    // the offset counts from the start of that Private DICT.
                    target.subrsOffset = (int)last;
                    break;
                case 1207:
                    if (operands.Count >= 6)
                    {
                        target.fontMatrix = new PdfMatrix(operands[0], operands[1], operands[2], operands[3], operands[4], operands[5]);
                    }
                    break;
                case 1230:
                    // ROS makes the font CID-keyed; CIDCount may follow and replace the marker.
                    if (target.cidCount == 65535)
                    {
                        target.cidCount = 8720;
                    }
                    break;
                case 1234:
                    // Capped at 65534, so a CIDCount can never equal the 65535 name-keyed marker.
                    target.cidCount = (ushort)Math.Min(65534, last);
                    break;
                case 1236:
                    target.fdArray = (int)last;
                    break;
                case 1237:
                    target.fdSelect = (int)last;
                    break;
            }
        }

        /// <summary>
        /// Reads the Private DICT of a font DICT and its local subroutines, whose offset counts
        /// from the Private DICT.
        /// </summary>
        private void ReadPrivate(CffFontDict dictionary)
        {
            // Skipped when the DICT has no Private entry, an empty size, or a range that runs past
            // the data.
            if (dictionary.privateOffset < 0 || dictionary.privateSize <= 0 || dictionary.privateOffset + dictionary.privateSize > data.Length)
            {
                return;
            }

            byte[] privateDictionary = new byte[dictionary.privateSize];
            Array.Copy(data, dictionary.privateOffset, privateDictionary, 0, privateDictionary.Length);
            // Decodes into the same object, so Subrs and any other operator in the Private DICT
            // land on this font DICT.
            ReadDictionary(privateDictionary, dictionary);
            if (dictionary.subrsOffset >= 0)
            {
                // Example: a Private DICT at 5000 with Subrs 120 puts the local subroutine INDEX
                // at 5120.
                int offset = dictionary.privateOffset + dictionary.subrsOffset;
                dictionary.subrs = ReadIndex(ref offset);
            }
        }

        private void ReadFdSelect()
        {
            int count = charStrings.Count;
            // Sized by the glyph count and zero-filled, so glyphs the table leaves out use font
            // DICT 0.
            fdSelect = new byte[count];
            int position = top.fdSelect;
            if (position < 0)
            {
                return;
            }

            int format = data[position++];
            if (format == 0)
            {
                // Format 0 holds one font DICT byte per glyph; the copy stops at the glyph count
                // or at the end of the data.
                Array.Copy(data, position, fdSelect, 0, Math.Min(count, data.Length - position));
                return;
            }

            // Any other format is read as ranges. A 16-bit range count comes first, then for each
            // range a 16-bit first glyph and a font DICT byte. Each range ends where the next
            // range's first glyph, or the final sentinel, begins.
            int ranges = (data[position] << 8) | data[position + 1];
            position += 2;
            for (int r = 0; r < ranges; r++)
            {
                int first = (data[position] << 8) | data[position + 1];
                int fd = data[position + 2];
                int next = (data[position + 3] << 8) | data[position + 4];
                for (int glyph = first; glyph < next && glyph < count; glyph++)
                {
                    fdSelect[glyph] = (byte)fd;
                }

                // Steps 3 bytes, so the next pass reads the range whose first glyph this pass used
                // as its end. Ranges (0, FD 1) and (5, FD 0) with sentinel 9 put glyphs 0 to 4 in
                // FD 1 and glyphs 5 to 8 in FD 0.
                position += 3;
            }
        }

        private void ReadCharset()
        {
            int count = charStrings.Count;
            ushort[] ids = new ushort[count];
            int position = top.charset;
            // Offsets 0, 1 and 2 name predefined charsets rather than positions in the data.
            if (position <= 2)
            {
                // The predefined ISOAdobe charset names glyph n by SID n; the expert sets are
                // left that way too.
                for (int glyph = 0; glyph < count; glyph++)
                {
                    ids[glyph] = (ushort)glyph;
                }
            }
            else
            {
                int format = data[position++];
                // Glyph 0 is .notdef and has no entry in the data, so its id stays 0.
                int glyph = 1;
                while (glyph < count)
                {
                    if (format == 0)
                    {
                        // Format 0 lists one 16-bit id per glyph.
                        ids[glyph++] = (ushort)((data[position] << 8) | data[position + 1]);
                        position += 2;
                        continue;
                    }

                    int first = (data[position] << 8) | data[position + 1];
                    // Format 1 stores the count left in one byte, any other format in two. A range
                    // covers first to first + left inclusive, so first 34 with left 2 gives the
                    // ids 34, 35 and 36.
                    int left = format == 1 ? data[position + 2] : (data[position + 2] << 8) | data[position + 3];
                    position += format == 1 ? 3 : 4;
                    // The glyph test cuts off a range that runs past the glyph count.
                    for (int i = 0; i <= left && glyph < count; i++)
                    {
                        ids[glyph++] = (ushort)(first + i);
                    }
                }
            }

            // Name-keyed fonts give SIDs, CID-keyed fonts CIDs; the interpreter remaps CIDs only.
            charset.ids = ids;
        }

        /// <summary>
        /// The built-in encoding as a code-to-glyph map of an Adobe (platform 7) record; the
        /// predefined standard encoding goes through the glyph names.
        /// </summary>
        private void ReadEncoding()
        {
            EncodingRecord record = new EncodingRecord();
            record.PlatformID = 7;
            // Only name-keyed fonts get a map; a CID-keyed font ends up with an empty record.
            if (top.cidCount == 65535)
            {
                int position = top.encoding;
                // Offsets 0 and 1 name predefined encodings, and both take the standard-encoding
                // path below.
                if (position > 1)
                {
                    int format = data[position++];
                    // The high bit of the format byte is masked off before the format is tested.
                    if ((format & 0x7f) == 0)
                    {
                        int codes = data[position++];
                        // Format 0 gives glyphs 1 to n one code each, in order; glyph 0 gets no
                        // code.
                        for (int glyph = 1; glyph <= codes; glyph++)
                        {
                            record.EncodingMap[(char)data[position++]] = glyph;
                        }
                    }
                    else
                    {
                        int ranges = data[position++];
                        int glyph = 1;
                        for (int r = 0; r < ranges; r++)
                        {
                            int first = data[position], left = data[position + 1];
                            position += 2;
                            // Each range maps first to first + left onto consecutive glyphs,
                            // carrying on from the previous range: first 65 with left 2 maps codes
                            // 65, 66 and 67 to glyphs 1, 2 and 3.
                            for (int i = 0; i <= left; i++)
                            {
                                record.EncodingMap[(char)(first + i)] = glyph++;
                            }
                        }
                    }
                }
                else
                {
                    string[] standard = SimpleEncodings.GlyphNames("/StandardEncoding");
                    for (int code = 0; code < 256; code++)
                    {
                        if (standard[code] != null)
                        {
                            int glyph = GlyphIndexOfName(standard[code]);
                            // Codes whose name no glyph carries stay unmapped rather than pointing
                            // at glyph 0.
                            if (glyph != 0)
                            {
                                record.EncodingMap[(char)code] = glyph;
                            }
                        }
                    }
                }
            }

            encodings = new EncodingRecord[] { record };
            // The same record becomes the program's current encoding and the only entry of
            // EncodingRecords.
            encodingRecord = record;
        }

        private static string[] StandardStrings()
        {
            // The list is built once and stored in the static field; later calls return that same
            // array.
            if (standardStrings != null)
            {
                return standardStrings;
            }

            // Names are appended in SID order, so each name's position in the list is its SID.
            List<string> list = new List<string>();
            list.AddRange(".notdef space exclam quotedbl numbersign dollar percent ampersand quoteright parenleft parenright asterisk plus comma hyphen period slash".Split(' '));
            list.AddRange("zero one two three four five six seven eight nine".Split(' '));
            list.AddRange("colon semicolon less equal greater question at".Split(' '));
            for (char c = 'A'; c <= 'Z'; c++) list.Add(c.ToString());
            list.AddRange("bracketleft backslash bracketright asciicircum underscore quoteleft".Split(' '));
            for (char c = 'a'; c <= 'z'; c++) list.Add(c.ToString());
            list.AddRange(("braceleft bar braceright asciitilde exclamdown cent sterling fraction yen florin section currency " +
                "quotesingle quotedblleft guillemotleft guilsinglleft guilsinglright fi fl endash dagger daggerdbl periodcentered " +
                "paragraph bullet quotesinglbase quotedblbase quotedblright guillemotright ellipsis perthousand questiondown grave " +
                "acute circumflex tilde macron breve dotaccent dieresis ring cedilla hungarumlaut ogonek caron emdash AE " +
                "ordfeminine Lslash Oslash OE ordmasculine ae dotlessi lslash oslash oe germandbls onesuperior logicalnot mu " +
                "trademark Eth onehalf plusminus Thorn onequarter divide brokenbar degree thorn threequarters twosuperior " +
                "registered minus eth multiply threesuperior copyright Aacute Acircumflex Adieresis Agrave Aring Atilde " +
                "Ccedilla Eacute Ecircumflex Edieresis Egrave Iacute Icircumflex Idieresis Igrave Ntilde Oacute Ocircumflex " +
                "Odieresis Ograve Otilde Scaron Uacute Ucircumflex Udieresis Ugrave Yacute Ydieresis Zcaron aacute acircumflex " +
                "adieresis agrave aring atilde ccedilla eacute ecircumflex edieresis egrave iacute icircumflex idieresis " +
                "igrave ntilde oacute ocircumflex odieresis ograve otilde scaron uacute ucircumflex udieresis ugrave yacute " +
                "ydieresis zcaron exclamsmall Hungarumlautsmall dollaroldstyle dollarsuperior ampersandsmall Acutesmall " +
                "parenleftsuperior parenrightsuperior twodotenleader onedotenleader").Split(' '));
            foreach (string digit in "zero one two three four five six seven eight nine".Split(' ')) list.Add(digit + "oldstyle");
            list.AddRange(("commasuperior threequartersemdash periodsuperior questionsmall asuperior bsuperior centsuperior " +
                "dsuperior esuperior isuperior lsuperior msuperior nsuperior osuperior rsuperior ssuperior tsuperior ff ffi ffl " +
                "parenleftinferior parenrightinferior Circumflexsmall hyphensuperior Gravesmall").Split(' '));
            for (char c = 'A'; c <= 'Z'; c++) list.Add(c + "small");
            list.AddRange(("colonmonetary onefitted rupiah Tildesmall exclamdownsmall centoldstyle Lslashsmall Scaronsmall " +
                "Zcaronsmall Dieresissmall Brevesmall Caronsmall Dotaccentsmall Macronsmall figuredash hypheninferior " +
                "Ogoneksmall Ringsmall Cedillasmall questiondownsmall oneeighth threeeighths fiveeighths seveneighths onethird " +
                "twothirds zerosuperior foursuperior fivesuperior sixsuperior sevensuperior eightsuperior ninesuperior").Split(' '));
            foreach (string digit in "zero one two three four five six seven eight nine".Split(' ')) list.Add(digit + "inferior");
            list.AddRange(("centinferior dollarinferior periodinferior commainferior Agravesmall Aacutesmall Acircumflexsmall " +
                "Atildesmall Adieresissmall Aringsmall AEsmall Ccedillasmall Egravesmall Eacutesmall Ecircumflexsmall " +
                "Edieresissmall Igravesmall Iacutesmall Icircumflexsmall Idieresissmall Ethsmall Ntildesmall Ogravesmall " +
                "Oacutesmall Ocircumflexsmall Otildesmall Odieresissmall OEsmall Oslashsmall Ugravesmall Uacutesmall " +
                "Ucircumflexsmall Udieresissmall Yacutesmall Thornsmall Ydieresissmall 001.000 001.001 001.002 001.003 Black " +
                "Bold Book Light Medium Regular Roman Semibold").Split(' '));
            standardStrings = list.ToArray();
            return standardStrings;
        }
    }
}
