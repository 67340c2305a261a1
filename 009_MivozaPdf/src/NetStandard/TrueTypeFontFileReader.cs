/*
 * Reads the sfnt header of a TrueType or OpenType font stream and builds the table directory the
 * base class uses. ReadDirectory detects a collection and picks the font at FontIndex. It then
 * reads the offset table and one entry per table into tableDirectory, keyed by tag name, and calls
 * ReadTables. GetTableEntry looks tags up in that directory and returns null when a tag is absent.
 * FontIndex has to be set before ReadDirectory runs for it to select a collection member.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts.TrueType;

namespace Mivoza.Pdf.NetStandard
{
    internal class TrueTypeFontFileReader : TrueTypeFontData
    {
        /// <summary>
        ///     Create new <see cref="TrueTypeFontFileReader">FontReader</see> instance.
        /// </summary>
        /// <param name="fontReader"> Stream</param>
        internal TrueTypeFontFileReader(Stream fontReader)
        {
            fontStream = fontReader;
        }

        private int fontIndex;

        /// <summary>
        ///     Gets or sets index of installed font to read.
        /// </summary>
        internal int FontIndex { get { return fontIndex; } set { fontIndex = value; } }

        /// <summary>
        ///     Read font tables.
        /// </summary>
        protected override void ReadDirectory()
        {
            // The first 32-bit value is compared with these tags. ttcf marks a collection, and the
            // other two are accepted as single-font headers.
            const uint oTTO = 0x4F54544F;
            const uint true1 = 0x74727565;
            const uint ttcf = 0x74746366;

            bool fileValid = true;

            if (fontStream != null)
            {
                tableReader = new BinaryReader(fontStream);
                uint tagValue;
                tagValue = ReadUInt32(tableReader);
                if (tagValue == ttcf)
                {
                    // The collection version is read only to advance past it. With numFonts 3,
                    // indexes 0 to 2 are accepted and 3 throws.
                    uint version = ReadUInt32(tableReader);
                    uint numFonts = ReadUInt32(tableReader);

                    if (fontIndex < 0 || fontIndex >= numFonts)
                    {
                        throw new ArgumentOutOfRangeException("fontIndex", "Font index cannot be less than zero or greater than number of fonts in the collection.");
                    }

                    uint[] offsetTables = new uint[numFonts];
                    for (int i = 0; i < numFonts; i++)
                    {
                        offsetTables[i] = ReadUInt32(tableReader);
                    }

                    // Seeking to the chosen font's offset and reading its first value puts the
                    // reader where a single-font file would start, so the rest of the method
                    // handles both cases alike.
                    tableReader.BaseStream.Seek(offsetTables[fontIndex], SeekOrigin.Begin);
                    tagValue = ReadUInt32(tableReader);
                }

                offsetTable = new OffsetTable();
                // Version 1.0 is stored as 0x00010000, so 65536 / 65536 gives 1 for the
                // SfntVersion test below.
                offsetTable.SfntVersion = (float)tagValue / 65536;

                if (offsetTable.SfntVersion == 1f || tagValue == true1 || tagValue == oTTO)
                {
                    offsetTable.NumTables = ReadUInt16(tableReader);
                    offsetTable.SearchRange = ReadUInt16(tableReader);
                    offsetTable.EntryRange = ReadUInt16(tableReader);
                    offsetTable.RangeShift = ReadUInt16(tableReader);

                    tableDirectory = new Dictionary<string, DirectoryEntry>();
                    for (int i = 0; i < offsetTable.NumTables; i++)
                    {
                        var d = new DirectoryEntry();

                        d.Tag = ReadUInt32(tableReader);
                        d.CheckSum = ReadUInt32(tableReader);
                        d.Offset = ReadUInt32(tableReader);
                        d.Length = ReadUInt32(tableReader);

                        // A repeated tag overwrites the earlier entry.
                        TableDirectory[d.TagName] = d;
                    }
                }
                else
                {
                    // An unrecognized header skips ReadTables.
                    fileValid = false;
                }
            }

            if (fileValid)
            {
                ReadTables();
                tableReader = null;
            }
        }

        protected override DirectoryEntry GetTableEntry(string tag)
        {
            DirectoryEntry d = null;

            if (TableDirectory.ContainsKey(tag))
            {
                d = TableDirectory[tag];
            }

            return d;
        }
    }
}
