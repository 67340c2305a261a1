/*
 * Parses a TrueType or OpenType font file, or one face of a font collection, into the metric,
 * character-map and glyph-location data a FontProgram needs. Read drives the work: it finds the
 * face's start from the collection header, reads the offset table and table directory, then either
 * returns the raw CFF table bytes or reads the tables in a fixed order and copies their values
 * into inherited metric fields. The readers share one scratch buffer and the table fields filled
 * before them, so later tables depend on head, maxp and hhea being read first. Glyph outlines are
 * not decoded here; LoadGlyph hands each glyph to a glyph reader when it is asked for.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;
using Mivoza.Pdf.Services;

namespace Mivoza.Pdf.Render.NetStandard
{
    #region internal class TrueTypeFontProgram   
    /// <summary>
    /// Holds the parsed tables of one font face; the fields stay null until Read fills them, and
    /// tables absent from the font stay null afterwards.
    /// </summary>
    internal class TrueTypeFontProgram : FontProgram
    {
        #region private fields

        /// <summary>
        /// Scratch bytes handed to every PdfNumberReader call so that no per-read array is
        /// allocated; its contents carry no meaning between calls.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Holds the start offset of every face; a plain single-font file is recorded as a one-face
        /// collection starting where the stream stood.
        /// </summary>
        private CollectionHeader collectionHeader;
        private OffsetTable offsetTable;
        private HeadTable head;
        private MaxpTable maxp;
        private CmapTable cmap;
        private PostTable post;
        private HheaTable hhea;
        private HmtxTable hmtx;
        private OS2Table os2;
        /// <summary>
        /// Maps each table tag to its directory entry, keeping only entries whose whole byte range
        /// lies inside the stream; every table reader looks its table up here.
        /// </summary>
        private System.Collections.Generic.Dictionary<PdfTrueTypeTags, DirectoryEntry> tableDirectory;
        /// <summary>
        /// Start of each glyph inside the glyf table, with NumGlyphs + 1 entries, so that glyph i
        /// occupies the bytes from entry i up to entry i + 1.
        /// </summary>
        private int[] glyphOffsets;
        /// <summary>
        /// Copy of the whole glyf table, addressed by the offsets in glyphOffsets.
        /// </summary>
        private MemoryStream glyfStream;

        #endregion

        #region internal constructors

        #region internal TrueTypeFontProgram()
        /// <summary>
        /// Prepares an empty program; Read must be called before any table data or metric is
        /// available.
        /// </summary>
        internal TrueTypeFontProgram()
        {
            buffer = new byte[1024];
            collectionHeader = new CollectionHeader();
            programKind = FontProgramKind.TrueType;
        }
        #endregion    

        #endregion

        #region internal properties

        #region internal HmtxTable Hmtx
        /// <summary>
        /// Horizontal metrics, or null when Read has not run or the font has no hmtx table.
        /// </summary>
        internal HmtxTable Hmtx
        {
            get
            {
                return hmtx;
            }
        }
        #endregion

        #region internal int[] GlyphOffsets
        /// <summary>
        /// Null until Read has found a loca table; entries stay zero when head.IndexToLocFormat is
        /// neither 0 nor 1.
        /// </summary>
        internal int[] GlyphOffsets
        {
            get
            {
                return glyphOffsets;
            }
        }
        #endregion

        #region internal MemoryStream GlyfStream
        /// <summary>
        /// Null until Read has found a glyf table.
        /// </summary>
        internal MemoryStream GlyfStream
        {
            get
            {
                return glyfStream;
            }
        }
        #endregion

        #region internal override EncodingRecord[] EncodingRecords
        /// <summary>
        /// Yields the cmap subtable records with their decoded character-to-glyph maps, or null
        /// while no cmap table has been read.
        /// </summary>
        internal override EncodingRecord[] EncodingRecords
        {
            get
            {
                if (cmap == null)
                {
                    return null;
                }

                return cmap.EncodingRecords;
            }
        }

        #endregion

        #endregion

        #region internal methods

        #region internal static bool IsTrueType(Stream stream)
        /// <summary>
        /// Reads one unsigned value from the current position and accepts the stream when it equals
        /// any of a fixed set of signatures, one of which is the 'ttcf' collection tag. The stream
        /// is left past the bytes read, so a caller that goes on to parse the same stream has to
        /// seek back first; Read treats the current position as the start of the font.
        /// </summary>
        internal static bool IsTrueType(Stream stream)
        {
            long offsetTable = PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (offsetTable == 65536 || offsetTable == 1953784678 || offsetTable == 1330926671 || offsetTable == 1953658213 || offsetTable == 1954115633 || offsetTable == 131072)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region internal byte[] Read(Stream stream, int face)
        /// <summary>
        /// Returns the CFF table bytes when the face is CFF-flavoured OpenType, and otherwise
        /// returns null after filling the tables and the inherited metrics. A negative face is
        /// treated as 0, and a face at or past the face count throws. On the CFF path faceCount,
        /// faceIndex, the metrics and OnEncodingKnown are all left untouched.
        /// </summary>
        internal byte[] Read(Stream stream, int face)
        {
            ReadCollectionHeader(stream);

            if (face < 0)
            {
                face = 0;
            }

            if (face >= collectionHeader.FaceOffsets.Length)
            {
                throw new ArgumentOutOfRangeException("faceIndex");
            }

            // Moves to the chosen face, which also undoes the signature read in
            // ReadCollectionHeader when the file is not a collection.
            stream.Seek(collectionHeader.FaceOffsets[face], SeekOrigin.Begin);
            ReadOffsetTable(stream);
            ReadTableDirectory(stream);

            // Check if file is OpenType file with CFF data.
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Cff))
            {
                return ReadCff(stream);
            }

            faceCount = collectionHeader.FaceOffsets.Length;
            faceIndex = face;

            // Must run before the lines below, which read head, maxp, hhea, os2 and post; a
            // missing maxp table leaves maxp null, so the glyph count cannot be read.
            ReadTables(stream);

            glyphCount = (int)maxp.NumGlyphs;

            fontBBox = new BoundingBox(head.Bounds[0], head.Bounds[1], head.Bounds[2], head.Bounds[3]);

            unitsPerEm = head.UnitsPerEm;

            ascent = hhea.Ascender;
            descent = hhea.Descender;
            // Line spacing is ascent minus the negative descent plus the gap: ascender 1900,
            // descender -500 and line gap 0 give 2400.
            lineSpacing = (short)(ascent - descent + hhea.LineGap);

            //If hhea ascender and descender are zero and OS/2 table is present, then use OS/2 values.

            if (ascent == 0 && descent == 0 && os2 != null)
            {
                // Typographic values are used when either of them is non-zero; otherwise the
                // Windows metrics are used, whose descent is stored as a positive number and is
                // therefore negated to match the hhea sign convention.
                if ((os2.TypoAscender != 0 || os2.TypoDescender != 0))
                {
                    ascent = os2.TypoAscender;
                    descent = os2.TypoDescender;
                    lineSpacing = (short)(ascent - descent + os2.TypoLineGap);
                }
                else
                {
                    ascent = (short)os2.WinAscent;
                    descent = (short)-os2.WinDescent;
                    lineSpacing = (short)(ascent - descent);
                }
            }

            maxAdvanceWidth = (short)hhea.AdvanceWidthMax;
            // The inherited field receives the line spacing computed above.
            containerInitialized = lineSpacing;

            if (post != null)
            {
                // Moves the stored position down by half the thickness using integer division:
                // position -150 and thickness 51 give -150 - 25 = -175.
                underlinePosition = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                underlineThickness = post.UnderlineThickness;
            }

            captionSet = new PdfMatrix();

            // Called only after every metric above is set, so code reacting to the encoding sees a
            // fully initialised program.
            OnEncodingKnown();
            return null;
        }
        #endregion

        #endregion

        #region private methods

        #region private void ReadCollectionHeader(Stream stream)
        /// <summary>
        /// Records the current position as the start of the data; every face offset read from a
        /// collection is relative to it.
        /// </summary>
        private void ReadCollectionHeader(Stream stream)
        {
            collectionHeader.Tag = 1953784678; // 'ttcf'

            long originalOffset = stream.Position;

            // Anything other than the 'ttcf' tag means a single font, whose only face starts at
            // the recorded position. The bytes consumed here are not rewound; Read's seek to the
            // face offset does that.
            if (PdfNumberReader.ReadUInt(stream, this.buffer) != 1953784678) // 'ttcf'
            {
                collectionHeader.Version = 65536;
                collectionHeader.FaceOffsets = new long[1];
                collectionHeader.FaceOffsets[0] = originalOffset;
            }
            else
            {
                PdfNumberReader.ReadUInt(stream, this.buffer); // version
                // The collection version is read only to move past it; the face count sizes the
                // offset array, so a count of zero leaves no faces and Read then throws for every
                // index.
                uint numFonts = PdfNumberReader.ReadUInt(stream, this.buffer);
                collectionHeader.FaceOffsets = new long[numFonts];
                for (int i = 0; i < numFonts; i++)
                {
                    // Face offsets in the file are relative to the collection start: a collection
                    // at position 100 whose first face offset is 12 gives an absolute offset of
                    // 112.
                    collectionHeader.FaceOffsets[i] = originalOffset + PdfNumberReader.ReadUInt(stream, this.buffer);
                }
            }
        }
        #endregion

        #region private void ReadOffsetTable(Stream stream)
        /// <summary>
        /// Reads the fixed header that starts each face; only NumTables is used later, to bound the
        /// directory loop.
        /// </summary>
        private void ReadOffsetTable(Stream stream)
        {
            offsetTable = new OffsetTable();

            offsetTable.SfntVersion = PdfNumberReader.ReadUInt(stream, this.buffer);
            offsetTable.NumTables = PdfNumberReader.ReadUShort(stream, this.buffer);
            offsetTable.SearchRange = PdfNumberReader.ReadUShort(stream, this.buffer);
            offsetTable.EntryRange = PdfNumberReader.ReadUShort(stream, this.buffer);
            offsetTable.RangeShift = PdfNumberReader.ReadUShort(stream, this.buffer);
        }
        #endregion

        #region private void ReadTableDirectory(Stream stream)
        private void ReadTableDirectory(Stream stream)
        {
            tableDirectory = new System.Collections.Generic.Dictionary<PdfTrueTypeTags, DirectoryEntry>();

            for (int i = 0; i < offsetTable.NumTables; i++)
            {
                DirectoryEntry currentDirectory = new DirectoryEntry();

                currentDirectory.Tag = PdfNumberReader.ReadUInt(stream, this.buffer);
                currentDirectory.CheckSum = PdfNumberReader.ReadUInt(stream, this.buffer);
                currentDirectory.Offset = PdfNumberReader.ReadUInt(stream, this.buffer);
                currentDirectory.Length = PdfNumberReader.ReadUInt(stream, this.buffer);

                // The sum is taken in ulong so that a huge offset plus length cannot wrap around
                // and slip past the bounds check.
                ulong endPos = (ulong)currentDirectory.Offset + (ulong)currentDirectory.Length;
                long size = stream.Length;
                if (endPos <= (ulong)size)
                {
                    // Entries that run past the end of the stream are dropped, so a truncated
                    // table counts as missing; when a tag occurs twice, the later entry replaces
                    // the earlier one.
                    tableDirectory[(PdfTrueTypeTags)currentDirectory.Tag] = currentDirectory;
                }
            }
        }
        #endregion

        #region private void ReadTables(Stream stream)
        /// <summary>
        /// The order matters: head supplies UnitsPerEm for hmtx and os2 and IndexToLocFormat for
        /// loca, maxp sizes the post name array and the loca array, and hhea supplies the metric
        /// count for hmtx.
        /// </summary>
        private void ReadTables(Stream stream)
        {
            ReadHead(stream);
            ReadMaxp(stream);
            ReadCmap(stream);
            ReadPost(stream);
            ReadHhea(stream);
            ReadHmtx(stream);
            ReadOs2(stream);
            ReadLoca(stream);
            ReadGlyf(stream);
        }
        #endregion

        #region private void ReadHead(Stream stream)
        /// <summary>
        /// Throws when head is missing or UnitsPerEm is zero; the zero check guards the divisions
        /// by UnitsPerEm in ReadHmtx.
        /// </summary>
        private void ReadHead(Stream stream)
        {
            head = new HeadTable();

            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Head))
            {
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Head];

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                head.Version = PdfNumberReader.ReadUInt(stream, this.buffer);
                head.FontRevision = PdfNumberReader.ReadUInt(stream, this.buffer);
                // The checksum adjustment, magic number and lowest recommended size below are read
                // only to advance the stream to the following fields.
                uint checkSumAdjustment = PdfNumberReader.ReadUInt(stream, this.buffer);
                uint magicNumber = PdfNumberReader.ReadUInt(stream, this.buffer);
                head.Flags = PdfNumberReader.ReadUShort(stream, this.buffer);
                head.UnitsPerEm = PdfNumberReader.ReadUShort(stream, this.buffer);
                if (head.UnitsPerEm == 0)
                {
                    throw new System.InvalidOperationException("Invalid UnitsPerEm entry in head table in TrueType font.");
                }
                head.Created1 = PdfNumberReader.ReadInt(stream, this.buffer);
                head.Created2 = PdfNumberReader.ReadInt(stream, this.buffer);
                head.Modified1 = PdfNumberReader.ReadInt(stream, this.buffer);
                head.Modified2 = PdfNumberReader.ReadInt(stream, this.buffer);
                // Holds the font bounding box as xMin, yMin, xMax and yMax, which Read copies into
                // fontBBox in that order.
                head.Bounds = new double[4];
                head.Bounds[0] = PdfNumberReader.ReadShort(stream, this.buffer);
                head.Bounds[1] = PdfNumberReader.ReadShort(stream, this.buffer);
                head.Bounds[2] = PdfNumberReader.ReadShort(stream, this.buffer);
                head.Bounds[3] = PdfNumberReader.ReadShort(stream, this.buffer);
                head.MacStyle = PdfNumberReader.ReadUShort(stream, this.buffer);
                ushort lowestRecPPEM = PdfNumberReader.ReadUShort(stream, this.buffer);
                head.FontDirection = PdfNumberReader.ReadShort(stream, this.buffer);
                head.IndexToLocFormat = PdfNumberReader.ReadShort(stream, this.buffer);
                head.GlyphDataFormat = PdfNumberReader.ReadShort(stream, this.buffer);
            }
            else
            {
                throw new System.InvalidOperationException("Invalid TrueType font. head table is missing.");
            }
        }
        #endregion

        #region private void ReadMaxp(Stream stream)
        /// <summary>
        /// Only the version and glyph count are read; without a maxp table the field stays null.
        /// </summary>
        private void ReadMaxp(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Maxp))
            {
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Maxp];

                maxp = new MaxpTable();

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                maxp.Version = PdfNumberReader.ReadInt(stream, this.buffer);
                maxp.NumGlyphs = PdfNumberReader.ReadUShort(stream, this.buffer);

            }
        }
        #endregion

        #region private void ReadCmap(Stream stream)
        /// <summary>
        /// Works in two passes: the first reads every encoding record header back to back, and the
        /// second seeks to each subtable and fills that record's character-to-glyph map. The passes
        /// cannot be merged, because the headers are contiguous while the subtables may lie
        /// anywhere inside the table.
        /// </summary>
        private void ReadCmap(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Cmap))
            {
                cmap = new CmapTable();

                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Cmap];

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                cmap.Version = PdfNumberReader.ReadUShort(stream, this.buffer);
                cmap.NumTables = PdfNumberReader.ReadUShort(stream, this.buffer);

                cmap.EncodingRecords = new EncodingRecord[cmap.NumTables];

                for (int i = 0; i < cmap.NumTables; i++)
                {
                    cmap.EncodingRecords[i] = new EncodingRecord();

                    cmap.EncodingRecords[i].PlatformID = PdfNumberReader.ReadUShort(stream, this.buffer);
                    cmap.EncodingRecords[i].EncodingID = PdfNumberReader.ReadUShort(stream, this.buffer);
                    cmap.EncodingRecords[i].Offset = PdfNumberReader.ReadInt(stream, this.buffer);
                    // The encoding is derived from the platform and encoding IDs alone, before the
                    // subtable itself is read.
                    cmap.EncodingRecords[i].Encoding = GetFontEncoding(cmap.EncodingRecords[i].PlatformID, cmap.EncodingRecords[i].EncodingID);
                }

                for (int i = 0; i < cmap.NumTables; i++)
                {
                    // Subtable offsets count from the start of the cmap table; a subtable whose
                    // start falls outside the stream is skipped and its map stays as the record
                    // was created.
                    if ((long)directory.Offset + cmap.EncodingRecords[i].Offset >= 0)
                    {
                        if (directory.Offset + cmap.EncodingRecords[i].Offset < stream.Length)
                        {
                            long encOffset = stream.Seek(directory.Offset + cmap.EncodingRecords[i].Offset, SeekOrigin.Begin);

                            cmap.EncodingRecords[i].Format = PdfNumberReader.ReadUShort(stream, this.buffer);
                            // The length is a 16-bit value that counts the whole subtable
                            // including these three header fields; format 4 uses it to size its
                            // glyph id array.
                            int length = (int)PdfNumberReader.ReadUShort(stream, this.buffer);
                            cmap.EncodingRecords[i].Language = PdfNumberReader.ReadUShort(stream, this.buffer);

                            switch (cmap.EncodingRecords[i].Format)
                            {
                                case 0:
                                    {
                                        // Format 0 is a single byte per code 0 to 255, so
                                        // character k maps straight to byte k.
                                        for (ushort k = 0; k < 256; k++)
                                        {
                                            cmap.EncodingRecords[i].EncodingMap[(char)k] = PdfNumberReader.ReadByte(stream);
                                        }
                                        break;
                                    }

                                case 2:
                                    {
                                        // Each of the 256 keys holds a sub-header index times 8,
                                        // so dividing by 8 gives the index, and the largest one
                                        // fixes how many sub-headers follow.
                                        ushort[] subHeadersKeys = new ushort[256];

                                        int maxSubHeadersNumber = 0;
                                        for (int k = 0; k < subHeadersKeys.Length; k++)
                                        {
                                            subHeadersKeys[k] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                            maxSubHeadersNumber = Math.Max(maxSubHeadersNumber, subHeadersKeys[k] / 8);
                                        }

                                        ushort[] firstCodes = new ushort[maxSubHeadersNumber + 1];
                                        ushort[] entryCounts = new ushort[maxSubHeadersNumber + 1];
                                        short[] idDeltas = new short[maxSubHeadersNumber + 1];
                                        ushort[] idRangeOffsets = new ushort[maxSubHeadersNumber + 1];
                                        long[] idRangePositions = new long[maxSubHeadersNumber + 1];

                                        for (int k = 0; k <= maxSubHeadersNumber; k++)
                                        {
                                            firstCodes[k] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                            entryCounts[k] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                            idDeltas[k] = PdfNumberReader.ReadShort(stream, this.buffer);
                                            // Each idRangeOffset is relative to the position of
                                            // its own field, so that position is saved before the
                                            // field is read.
                                            idRangePositions[k] = stream.Position;
                                            idRangeOffsets[k] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        }

                                        for (int k = 0; k <= maxSubHeadersNumber; k++)
                                        {
                                            int j = firstCodes[k];

                                            long idRangeOffset = stream.Seek(idRangePositions[k] + idRangeOffsets[k], SeekOrigin.Begin);
                                            for (int n = 0; n < entryCounts[k]; n++)
                                            {
                                                // With the multiplication done before the shift, the
                                                // code is k * 2048 + firstCode + n: for k = 1,
                                                // firstCode 0x40 and n = 0 this gives 2048 + 64 =
                                                // 2112.
                                                int charCode = (k * 8 << 8) + (j + n);
                                                int charGlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                                                // Because idDeltas holds 16-bit values, the
                                                // remainder by 65536 leaves the delta unchanged and
                                                // it is simply added to the glyph id read.
                                                charGlyphIndex += idDeltas[k] % 65536;

                                                cmap.EncodingRecords[i].EncodingMap[(char)charCode] = charGlyphIndex;
                                            }
                                        }
                                        break;
                                    }

                                case 4:
                                    {
                                        // The stored field is twice the segment count, so after
                                        // halving, the variable named segCountX2 holds the segment
                                        // count itself: a stored 8 means 4 segments.
                                        ushort segCountX2 = (ushort)(PdfNumberReader.ReadUShort(stream, this.buffer) / 2);
                                        ushort searchRange = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        ushort entrySelector = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        ushort rngeShift = PdfNumberReader.ReadUShort(stream, this.buffer);

                                        ushort[] start = new ushort[segCountX2];
                                        ushort[] end = new ushort[segCountX2];
                                        int[] idDelta = new int[segCountX2];
                                        ushort[] idRangeOffset = new ushort[segCountX2];

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            end[j] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        }

                                        // Separates the end-code array from the start-code array
                                        // and is read only to keep the reads aligned.
                                        ushort reservedPad = PdfNumberReader.ReadUShort(stream, this.buffer);

                                        ushort charCount = 0;
                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            start[j] = PdfNumberReader.ReadUShort(stream, this.buffer);

                                            if (end[j] != 0xFFFF)
                                            {
                                                // Segments ending at 0xFFFF are left out of this
                                                // count.
                                                charCount += (ushort)(end[j] - start[j] + 1);
                                            }
                                        }

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            idDelta[j] = PdfNumberReader.ReadShort(stream, this.buffer);
                                        }

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            idRangeOffset[j] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        }
                                        // Strips the 16 header bytes (seven 16-bit fields plus
                                        // reservedPad) and the four per-segment arrays, leaving
                                        // the byte size of the glyph id array; a subtable of
                                        // length 48 with 4 segments leaves 0 bytes, and a negative
                                        // remainder is clamped to 0.
                                        length -= segCountX2 * 8 + 16;
                                        if (length <= 0)
                                        {
                                            length = 0;
                                        }
                                        ushort[] glyphData = new ushort[length / 2];

                                        for (int j = 0; j < glyphData.Length; j++)
                                        {
                                            glyphData[j] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        }

                                        int mappings = 0;

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            // A segment ending at 0xFFFF is skipped as a whole;
                                            // with a ushort counter the condition k <= 0xFFFF
                                            // could never become false, so the loop would not end.
                                            if (end[j] != 0xFFFF)
                                            {
                                                for (ushort k = start[j]; k <= end[j]; k++)
                                                {
                                                    ushort charGlyphIndex = 0;
                                                    if (idRangeOffset[j] > 0)
                                                    {
                                                        // Translates the byte offset, which is relative to
                                                        // the segment's own idRangeOffset slot, into an
                                                        // index into glyphData: with 2 segments, j = 0,
                                                        // idRangeOffset 4 and k equal to start, (4 + 2) / 2
                                                        // - 3 + 0 = 0, the first glyph id.
                                                        int index = (idRangeOffset[j] + (j + 1) * 2) / 2 - (segCountX2 + 1) + (k - start[j]);
                                                        index %= 0x10000;
                                                        if (index >= 0 && index < glyphData.Length)
                                                        {
                                                            charGlyphIndex = glyphData[index];
                                                            // A glyph id of 0 means the missing glyph and stays
                                                            // 0; only non-zero ids get the delta added.
                                                            if (charGlyphIndex != 0)
                                                            {
                                                                charGlyphIndex = (ushort)((charGlyphIndex + idDelta[j]) % 0x10000);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Without a range offset the glyph is the code plus
                                                        // the delta, reduced mod 65536: code 0x41 with delta
                                                        // -29 gives glyph 36. A negative sum wraps through
                                                        // the ushort cast.
                                                        charGlyphIndex = (ushort)((k + idDelta[j]) % 0x10000);
                                                    }

                                                    cmap.EncodingRecords[i].EncodingMap[(char)k] = charGlyphIndex;
                                                    // re map symbol font to standard range
                                                    if (k >= 0xF001 && k < 0xF900)
                                                    {
                                                        ushort charCode = (ushort)(k & 0xff);
                                                        if (!cmap.EncodingRecords[i].EncodingMap.ContainsKey((char)charCode))
                                                        {
                                                            cmap.EncodingRecords[i].EncodingMap[(char)charCode] = charGlyphIndex;
                                                        }

                                                    }

                                                    mappings += 1;
                                                }
                                            }

                                        }
                                        break;
                                    }
                                case 6:
                                    {
                                        // Format 6 maps a contiguous run of codes starting at
                                        // firstCode, one 16-bit glyph id per code.
                                        ushort firstCode = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        ushort entryCount = PdfNumberReader.ReadUShort(stream, this.buffer);

                                        for (ushort j = 0; j < entryCount; j++)
                                        {
                                            cmap.EncodingRecords[i].EncodingMap[(char)(j + firstCode)] = PdfNumberReader.ReadUShort(stream, this.buffer);
                                        }
                                        break;
                                    }

                                // Formats 8, 10 and 12 are recognised but add no mappings, so
                                // their records keep an empty map.
                                case 8:
                                    {
                                        break;
                                    }

                                case 10:
                                    {
                                        break;
                                    }

                                case 12:
                                    {

                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region private void ReadPost(Stream stream)
        /// <summary>
        /// Only the fixed header is read; GlyphNames is sized from maxp, which therefore has to be
        /// read first, but no names are filled in here.
        /// </summary>
        private void ReadPost(Stream stream)
        {

            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Post))
            {
                post = new PostTable();

                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Post];
                post.GlyphNames = new string[maxp.NumGlyphs];

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                post.Version = PdfNumberReader.ReadUInt(stream, this.buffer);
                // The italic angle is kept as its raw 32-bit value, without conversion to a number
                // of degrees.
                post.ItalicAngle = PdfNumberReader.ReadUInt(stream, this.buffer);
                post.UnderlinePosition = PdfNumberReader.ReadShort(stream, this.buffer);
                post.UnderlineThickness = PdfNumberReader.ReadShort(stream, this.buffer);
                post.IsFixedPitch = PdfNumberReader.ReadUInt(stream, this.buffer);

                // The four memory-usage fields are read only to advance the stream and are not
                // kept.
                uint minMemType42 = PdfNumberReader.ReadUInt(stream, this.buffer);
                uint maxMemType42 = PdfNumberReader.ReadUInt(stream, this.buffer);
                uint minMemType1 = PdfNumberReader.ReadUInt(stream, this.buffer);
                uint maxMemType1 = PdfNumberReader.ReadUInt(stream, this.buffer);
            }
        }
        #endregion

        #region private void ReadHhea(Stream stream)
        /// <summary>
        /// Throws when hhea is missing, because the ascent, descent and line gap in Read and the
        /// metric count in ReadHmtx all come from this table.
        /// </summary>
        private void ReadHhea(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Hhea))
            {
                hhea = new HheaTable();
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Hhea];

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                hhea.Version = PdfNumberReader.ReadUInt(stream, this.buffer);
                hhea.Ascender = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.Descender = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.LineGap = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.AdvanceWidthMax = PdfNumberReader.ReadUShort(stream, this.buffer);
                hhea.MinLeftSideBearing = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.MinRightSideBearing = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.XMaxExtent = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.CaretSlopRise = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.CaretSlopRun = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.CaretOffset = PdfNumberReader.ReadShort(stream, this.buffer);

                // The reserved fields are read only to reach MetricDataFormat and
                // NumberOfHMetrics, which follow them.
                short reserved1 = PdfNumberReader.ReadShort(stream, this.buffer);
                PdfNumberReader.ReadShort(stream, this.buffer); //reserved
                short reserved3 = PdfNumberReader.ReadShort(stream, this.buffer); //reserved
                short reserved4 = PdfNumberReader.ReadShort(stream, this.buffer); //reserved
                hhea.MetricDataFormat = PdfNumberReader.ReadShort(stream, this.buffer);
                hhea.NumberOfHMetrics = PdfNumberReader.ReadUShort(stream, this.buffer);
            }
            else
            {
                throw new InvalidOperationException("Missing hhea table in TrueType font.");
            }
        }
        #endregion

        #region private void ReadHmtx(Stream stream)
        /// <summary>
        /// Reads NumberOfHMetrics pairs of advance width and left side bearing; any entries after
        /// them are not read, and a missing hmtx table leaves the field null.
        /// </summary>
        private void ReadHmtx(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Hmtx))
            {
                hmtx = new HmtxTable();
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Hmtx];

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                hmtx.Widths = new ushort[hhea.NumberOfHMetrics];
                hmtx.AdvanceWidth = new ushort[hhea.NumberOfHMetrics];
                hmtx.LeftSideBearing = new short[hhea.NumberOfHMetrics];
                for (int i = 0; i < hmtx.Widths.Length; i++)
                {
                    ushort advanceWidth = PdfNumberReader.ReadUShort(stream, this.buffer);
                    // Scales to 1000 units per em and rounds half up: advance 1229 with 2048 units
                    // per em gives 600.098 + 0.5, which truncates to 600.
                    hmtx.Widths[i] = (ushort)(advanceWidth * 1000d / head.UnitsPerEm + 0.5d);
                    hmtx.AdvanceWidth[i] = advanceWidth;
                    hmtx.LeftSideBearing[i] = PdfNumberReader.ReadShort(stream, this.buffer);
                }
            }
        }
        #endregion

        #region private void ReadOs2(Stream stream)
        /// <summary>
        /// Reads the OS/2 fields up to the Windows metrics for every version, then the code page
        /// ranges from version 1 on and the x-height and cap height from version 2 on.
        /// </summary>
        private void ReadOs2(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Os2))
            {
                os2 = new OS2Table();

                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Os2];

                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                ushort version = PdfNumberReader.ReadUShort(stream, this.buffer);

                os2.AvgCharWidth = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.WeightClass = PdfNumberReader.ReadUShort(stream, this.buffer);
                os2.WidthClass = PdfNumberReader.ReadUShort(stream, this.buffer);
                os2.Type = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SubscriptXSize = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SubscriptYSize = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SubscriptXOffset = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SubscriptYOffset = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SuperscriptXSize = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SuperscriptYSize = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SuperscriptXOffset = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.SuperscriptYOffset = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.StrikeoutSize = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.StrikeoutPosition = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.FamilyClass = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.Panose = new byte[10];
                int val = stream.Read(os2.Panose, 0, 10);

                // Skips 16 bytes between the Panose bytes and the vendor ID without reading them.
                long pos = stream.Seek(16, SeekOrigin.Current);
                os2.VendorID = new byte[4];

                val = stream.Read(os2.VendorID, 0, 4);

                os2.Selection = PdfNumberReader.ReadUShort(stream, this.buffer);
                os2.FirstCharIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
                os2.LastCharIndex = PdfNumberReader.ReadUShort(stream, this.buffer);

                os2.TypoAscender = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.TypoDescender = PdfNumberReader.ReadShort(stream, this.buffer);
                os2.TypoLineGap = PdfNumberReader.ReadShort(stream, this.buffer);
                // Derived from the three values just read: typographic ascender 1638, descender
                // -410 and gap 0 give 2048.
                os2.TypoLeading = (short)(os2.TypoAscender - os2.TypoDescender + os2.TypoLineGap);

                os2.WinAscent = PdfNumberReader.ReadUShort(stream, this.buffer);
                os2.WinDescent = PdfNumberReader.ReadUShort(stream, this.buffer);

                // Cleared first so that version 0 tables, which lack these fields, end up with
                // zero ranges.
                os2.CodePageRange1 = 0;
                os2.CodePageRange2 = 0;

                if (version > 0)
                {
                    os2.CodePageRange1 = (int)PdfNumberReader.ReadUInt(stream, this.buffer);
                    os2.CodePageRange2 = (int)PdfNumberReader.ReadUInt(stream, this.buffer);
                }

                if (version > 1)
                {
                    os2.XHeight = PdfNumberReader.ReadShort(stream, this.buffer);
                    os2.CapHeight = PdfNumberReader.ReadShort(stream, this.buffer);
                }
                else
                {
                    // Older tables have no cap height, so it is estimated as 70% of the em and
                    // truncated: 2048 units per em give 1433.
                    os2.CapHeight = (int)(0.7 * head.UnitsPerEm);
                }
            }
        }
        #endregion

        #region private void ReadLoca(Stream stream)
        /// <summary>
        /// Needs head.IndexToLocFormat and maxp.NumGlyphs, so head and maxp have to be read first;
        /// without a loca table the array stays null.
        /// </summary>
        private void ReadLoca(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Loca))
            {
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Loca];
                glyphOffsets = new int[maxp.NumGlyphs + 1];
                long offset = stream.Seek(directory.Offset, SeekOrigin.Begin);

                if (head.IndexToLocFormat == 0)
                {
                    for (int i = 0; i < glyphOffsets.Length; i++)
                    {
                        // The short format stores offsets divided by two, so a stored 0x0010 means
                        // byte 32 of the glyf table.
                        glyphOffsets[i] = PdfNumberReader.ReadUShort(stream, this.buffer) * 2;
                    }
                }
                else if (head.IndexToLocFormat == 1)
                {
                    for (int i = 0; i < glyphOffsets.Length; i++)
                    {
                        glyphOffsets[i] = (int)PdfNumberReader.ReadUInt(stream, this.buffer);
                    }
                }
            }
        }
        #endregion

        #region private void ReadGlyf(Stream stream)
        /// <summary>
        /// Copies the whole glyf table into memory so glyph reads can seek within it independently
        /// of the source stream; the loca offsets count from the start of this copy.
        /// </summary>
        private void ReadGlyf(Stream stream)
        {
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Glyf))
            {
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Glyf];
                byte[] glyphData = new byte[directory.Length];
                stream.Seek(directory.Offset, SeekOrigin.Begin);
                stream.Read(glyphData, 0, glyphData.Length);

                glyfStream = new MemoryStream(glyphData);
            }
        }
        #endregion

        #region private byte[] ReadCff(Stream stream)
        /// <summary>
        /// Returns the raw CFF table bytes, or null when the font has no CFF table.
        /// </summary>
        private byte[] ReadCff(Stream stream)
        {
            byte[] cffData = null;
            if (tableDirectory.ContainsKey(PdfTrueTypeTags.Cff))
            {
                DirectoryEntry directory = tableDirectory[PdfTrueTypeTags.Cff];

                cffData = new byte[directory.Length];
                stream.Seek(directory.Offset, SeekOrigin.Begin);
                stream.Read(cffData, 0, cffData.Length);
            }

            return cffData;
        }
        #endregion

        #region internal static PdfFontEncoding GetFontEncoding(int platformId, int encodingId)

        /// <summary>
        /// Picks a PdfFontEncoding from a cmap platform and encoding ID pair; every pair not listed
        /// falls through to None.
        /// </summary>
        internal static PdfFontEncoding GetFontEncoding(int platformId, int encodingId)
        {
            if (platformId == 2 && encodingId == -1)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (platformId == 0 && encodingId == -1)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (platformId == 1 && encodingId == 0)
            {
                return PdfFontEncoding.AdobeStandard;
            }
            else if (platformId == 3 && encodingId == 0)
            {
                return PdfFontEncoding.AdobeLatin1;
            }
            else if (platformId == 3 && encodingId == 10)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (platformId == 3 && encodingId == 1)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (platformId == 3 && encodingId == 2)
            {
                return PdfFontEncoding.ShiftJis;
            }
            else if (platformId == 3 && encodingId == 3)
            {
                return PdfFontEncoding.Big5;
            }
            else if (platformId == 3 && encodingId == 4)
            {
                return PdfFontEncoding.GB2312;
            }
            else if (platformId == 3 && encodingId == 5)
            {
                return PdfFontEncoding.Wansung;
            }
            else if (platformId == 3 && encodingId == 6)
            {
                return PdfFontEncoding.Johab;
            }
            else
            {
                return PdfFontEncoding.None;
            }
        }

        #endregion

        #region protected override GlyphDefinition LoadGlyph(int glyphIndex)
        /// <summary>
        /// Builds a fresh TrueTypeGlyphReader for every call and gives it this program, so glyphs
        /// can be loaded only after Read has filled the program's tables.
        /// </summary>
        protected override GlyphDefinition LoadGlyph(int glyphIndex)
        {
            return new TrueTypeGlyphReader(this).ReadGlyph(glyphIndex);
        }
        #endregion

        #endregion
    }
    #endregion
}
