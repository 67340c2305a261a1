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
    internal class TrueTypeFontProgram : FontProgram
    {
        #region private fields

        private byte[] firstWindow;
        private MemoryManager previousValues;
        private OffsetTable namesList;
        private HeadTable lineCount;
        private MaxpTable managerMap;
        private CmapTable reason;
        private PostTable rootUrl;
        private HheaTable filterToken;
        private HmtxTable activeCaption;
        private OS2Table currentCancel;
        private System.Collections.Generic.Dictionary<PdfTrueTypeTags, DirectoryEntry> nextPropStore;
        private int[] messagePosition;
        private MemoryStream categoryCache;

        #endregion

        #region internal constructors

        #region internal TrueTypeFontProgram()
        internal TrueTypeFontProgram()
        {
            firstWindow = new byte[1024];
            previousValues = new MemoryManager();
            programKind = FontProgramKind.TrueType;
        }
        #endregion    

        #endregion

        #region internal properties

        #region internal HmtxTable RebuildPciture
        internal HmtxTable RebuildPciture
        {
            get
            {
                return activeCaption;
            }
        }
        #endregion

        #region internal int[] RegisterServer
        internal int[] RegisterServer
        {
            get
            {
                return messagePosition;
            }
        }
        #endregion

        #region internal MemoryStream IncreaseAspect
        internal MemoryStream IncreaseAspect
        {
            get
            {
                return categoryCache;
            }
        }
        #endregion

        #region internal override EncodingRecord[] EncodingRecords
        internal override EncodingRecord[] EncodingRecords
        {
            get
            {
                if (reason == null)
                {
                    return null;
                }

                return reason.EncodingRecords;
            }
        }

        #endregion

        #endregion

        #region internal methods

        #region internal static bool SearchAspect(Stream firstWindow)
        internal static bool SearchAspect(Stream firstWindow)
        {
            long offsetTable = PdfNumberReader.ReadUInt(firstWindow, new byte[8]);
            if (offsetTable == 65536 || offsetTable == 1953784678 || offsetTable == 1330926671 || offsetTable == 1953658213 || offsetTable == 1954115633 || offsetTable == 131072)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region internal byte[] DisposeProcess(Stream firstWindow, int variableMap)
        internal byte[] DisposeProcess(Stream firstWindow, int variableMap)
        {
            ResolveContext(firstWindow);

            if (variableMap < 0)
            {
                variableMap = 0;
            }

            if (variableMap >= previousValues.ConnectPage.Length)
            {
                throw new ArgumentOutOfRangeException("faceIndex");
            }

            firstWindow.Seek(previousValues.ConnectPage[variableMap], SeekOrigin.Begin);
            SaveToolbox(firstWindow);
            BuildDrive(firstWindow);

            // Check if file is OpenType file with CFF data.
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Cff))
            {
                return QuotePane(firstWindow);
            }

            faceCount = previousValues.ConnectPage.Length;
            faceIndex = variableMap;

            CheckDomain(firstWindow);

            glyphCount = (int)managerMap.NumGlyphs;

            fontBBox = new BoundingBox(lineCount.Bounds[0], lineCount.Bounds[1], lineCount.Bounds[2], lineCount.Bounds[3]);

            unitsPerEm = lineCount.UnitsPerEm;

            ascent = filterToken.Ascender;
            descent = filterToken.Descender;
            lineSpacing = (short)(ascent - descent + filterToken.LineGap);

            //If hhea ascender and descender are zero and OS/2 table is present, then use OS/2 values.

            if (ascent == 0 && descent == 0 && currentCancel != null)
            {
                if ((currentCancel.TypoAscender != 0 || currentCancel.TypoDescender != 0))
                {
                    ascent = currentCancel.TypoAscender;
                    descent = currentCancel.TypoDescender;
                    lineSpacing = (short)(ascent - descent + currentCancel.TypoLineGap);
                }
                else
                {
                    ascent = (short)currentCancel.WinAscent;
                    descent = (short)-currentCancel.WinDescent;
                    lineSpacing = (short)(ascent - descent);
                }
            }

            maxAdvanceWidth = (short)filterToken.AdvanceWidthMax;
            containerInitialized = lineSpacing;

            if (rootUrl != null)
            {
                underlinePosition = (short)(rootUrl.UnderlinePosition - rootUrl.UnderlineThickness / 2);
                underlineThickness = rootUrl.UnderlineThickness;
            }

            captionSet = new PdfMatrix();

            OnEncodingKnown();
            return null;
        }
        #endregion

        #endregion

        #region private methods

        #region private void ResolveContext(Stream firstWindow)
        private void ResolveContext(Stream firstWindow)
        {
            previousValues.DeployAspect = 1953784678; // 'ttcf'

            long originalOffset = firstWindow.Position;

            if (PdfNumberReader.ReadUInt(firstWindow, this.firstWindow) != 1953784678) // 'ttcf'
            {
                previousValues.ReplaceComponent = 65536;
                previousValues.ConnectPage = new long[1];
                previousValues.ConnectPage[0] = originalOffset;
            }
            else
            {
                PdfNumberReader.ReadUInt(firstWindow, this.firstWindow); // version
                uint numFonts = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                previousValues.ConnectPage = new long[numFonts];
                for (int i = 0; i < numFonts; i++)
                {
                    previousValues.ConnectPage[i] = originalOffset + PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                }
            }
        }
        #endregion

        #region private void SaveToolbox(Stream firstWindow)
        private void SaveToolbox(Stream firstWindow)
        {
            namesList = new OffsetTable();

            namesList.SfntVersion = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
            namesList.NumTables = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
            namesList.SearchRange = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
            namesList.EntryRange = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
            namesList.RangeShift = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
        }
        #endregion

        #region private void BuildDrive(Stream firstWindow)
        private void BuildDrive(Stream firstWindow)
        {
            nextPropStore = new System.Collections.Generic.Dictionary<PdfTrueTypeTags, DirectoryEntry>();

            for (int i = 0; i < namesList.NumTables; i++)
            {
                DirectoryEntry currentDirectory = new DirectoryEntry();

                currentDirectory.Tag = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                currentDirectory.CheckSum = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                currentDirectory.Offset = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                currentDirectory.Length = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);

                ulong endPos = (ulong)currentDirectory.Offset + (ulong)currentDirectory.Length;
                long size = firstWindow.Length;
                if (endPos <= (ulong)size)
                {
                    nextPropStore[(PdfTrueTypeTags)currentDirectory.Tag] = currentDirectory;
                }
            }
        }
        #endregion

        #region private void CheckDomain(Stream firstWindow)
        private void CheckDomain(Stream firstWindow)
        {
            ResolveConnection(firstWindow);
            BatchBuildPage(firstWindow);
            RegisterMenuItem(firstWindow);
            ConnectVector(firstWindow);
            CheckForm(firstWindow);
            ConnectXmlFile(firstWindow);
            ClearCommand(firstWindow);
            AddBitmap(firstWindow);
            CopyDialog(firstWindow);
        }
        #endregion

        #region private void ResolveConnection(Stream firstWindow)
        private void ResolveConnection(Stream firstWindow)
        {
            lineCount = new HeadTable();

            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Head))
            {
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Head];

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                lineCount.Version = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                lineCount.FontRevision = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                uint checkSumAdjustment = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                uint magicNumber = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                lineCount.Flags = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                lineCount.UnitsPerEm = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                if (lineCount.UnitsPerEm == 0)
                {
                    throw new System.InvalidOperationException("Invalid UnitsPerEm entry in head table in TrueType font.");
                }
                lineCount.Created1 = PdfNumberReader.ReadInt(firstWindow, this.firstWindow);
                lineCount.Created2 = PdfNumberReader.ReadInt(firstWindow, this.firstWindow);
                lineCount.Modified1 = PdfNumberReader.ReadInt(firstWindow, this.firstWindow);
                lineCount.Modified2 = PdfNumberReader.ReadInt(firstWindow, this.firstWindow);
                lineCount.Bounds = new double[4];
                lineCount.Bounds[0] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                lineCount.Bounds[1] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                lineCount.Bounds[2] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                lineCount.Bounds[3] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                lineCount.MacStyle = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                ushort lowestRecPPEM = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                lineCount.FontDirection = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                lineCount.IndexToLocFormat = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                lineCount.GlyphDataFormat = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
            }
            else
            {
                throw new System.InvalidOperationException("Invalid TrueType font. head table is missing.");
            }
        }
        #endregion

        #region private void BatchBuildPage(Stream firstWindow)
        private void BatchBuildPage(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Maxp))
            {
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Maxp];

                managerMap = new MaxpTable();

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                managerMap.Version = PdfNumberReader.ReadInt(firstWindow, this.firstWindow);
                managerMap.NumGlyphs = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

            }
        }
        #endregion

        #region private void RegisterMenuItem(Stream firstWindow)
        private void RegisterMenuItem(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Cmap))
            {
                reason = new CmapTable();

                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Cmap];

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                reason.Version = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                reason.NumTables = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                reason.EncodingRecords = new EncodingRecord[reason.NumTables];

                for (int i = 0; i < reason.NumTables; i++)
                {
                    reason.EncodingRecords[i] = new EncodingRecord();

                    reason.EncodingRecords[i].PlatformID = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                    reason.EncodingRecords[i].EncodingID = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                    reason.EncodingRecords[i].Offset = PdfNumberReader.ReadInt(firstWindow, this.firstWindow);
                    reason.EncodingRecords[i].Encoding = CloneDeployment(reason.EncodingRecords[i].PlatformID, reason.EncodingRecords[i].EncodingID);
                }

                for (int i = 0; i < reason.NumTables; i++)
                {
                    if ((long)directory.Offset + reason.EncodingRecords[i].Offset >= 0)
                    {
                        if (directory.Offset + reason.EncodingRecords[i].Offset < firstWindow.Length)
                        {
                            long encOffset = firstWindow.Seek(directory.Offset + reason.EncodingRecords[i].Offset, SeekOrigin.Begin);

                            reason.EncodingRecords[i].Format = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                            int length = (int)PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                            reason.EncodingRecords[i].Language = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                            switch (reason.EncodingRecords[i].Format)
                            {
                                case 0:
                                    {
                                        for (ushort k = 0; k < 256; k++)
                                        {
                                            reason.EncodingRecords[i].EncodingMap[(char)k] = PdfNumberReader.ReadByte(firstWindow);
                                        }
                                        break;
                                    }

                                case 2:
                                    {
                                        ushort[] subHeadersKeys = new ushort[256];

                                        int maxSubHeadersNumber = 0;
                                        for (int k = 0; k < subHeadersKeys.Length; k++)
                                        {
                                            subHeadersKeys[k] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                            maxSubHeadersNumber = (int)Math.Max(maxSubHeadersNumber, subHeadersKeys[k] / 8);
                                        }

                                        ushort[] firstCodes = new ushort[maxSubHeadersNumber + 1];
                                        ushort[] entryCounts = new ushort[maxSubHeadersNumber + 1];
                                        short[] idDeltas = new short[maxSubHeadersNumber + 1];
                                        ushort[] idRangeOffsets = new ushort[maxSubHeadersNumber + 1];
                                        long[] idRangePositions = new long[maxSubHeadersNumber + 1];

                                        for (int k = 0; k <= maxSubHeadersNumber; k++)
                                        {
                                            firstCodes[k] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                            entryCounts[k] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                            idDeltas[k] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                                            idRangePositions[k] = firstWindow.Position;
                                            idRangeOffsets[k] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        }

                                        for (int k = 0; k <= maxSubHeadersNumber; k++)
                                        {
                                            int j = firstCodes[k];

                                            long idRangeOffset = firstWindow.Seek(idRangePositions[k] + idRangeOffsets[k], SeekOrigin.Begin);
                                            for (int n = 0; n < entryCounts[k]; n++)
                                            {
                                                int charCode = (k * 8 << 8) + (j + n);
                                                int charGlyphIndex = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                                charGlyphIndex += idDeltas[k] % 65536;

                                                reason.EncodingRecords[i].EncodingMap[(char)charCode] = charGlyphIndex;
                                            }
                                        }
                                        break;
                                    }

                                case 4:
                                    {
                                        ushort segCountX2 = (ushort)(PdfNumberReader.ReadUShort(firstWindow, this.firstWindow) / 2);
                                        ushort searchRange = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        ushort entrySelector = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        ushort rngeShift = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                                        ushort[] start = new ushort[segCountX2];
                                        ushort[] end = new ushort[segCountX2];
                                        int[] idDelta = new int[segCountX2];
                                        ushort[] idRangeOffset = new ushort[segCountX2];

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            end[j] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        }

                                        ushort reservedPad = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                                        ushort charCount = 0;
                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            start[j] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                                            if (end[j] != 0xFFFF)
                                            {
                                                charCount += (ushort)(end[j] - start[j] + 1);
                                            }
                                        }

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            idDelta[j] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                                        }

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            idRangeOffset[j] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        }
                                        length -= segCountX2 * 8 + 16;
                                        if (length <= 0)
                                        {
                                            length = 0;
                                        }
                                        ushort[] glyphData = new ushort[length / 2];

                                        for (int j = 0; j < glyphData.Length; j++)
                                        {
                                            glyphData[j] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        }

                                        int mappings = 0;

                                        for (int j = 0; j < segCountX2; j++)
                                        {
                                            if (end[j] != 0xFFFF)
                                            {
                                                for (ushort k = start[j]; k <= end[j]; k++)
                                                {
                                                    ushort charGlyphIndex = 0;
                                                    if (idRangeOffset[j] > 0)
                                                    {
                                                        int index = (idRangeOffset[j] + (j + 1) * 2) / 2 - (segCountX2 + 1) + (k - start[j]);
                                                        index %= 0x10000;
                                                        if (index >= 0 && index < glyphData.Length)
                                                        {
                                                            charGlyphIndex = glyphData[index];
                                                            if (charGlyphIndex != 0)
                                                            {
                                                                charGlyphIndex = (ushort)((charGlyphIndex + idDelta[j]) % 0x10000);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        charGlyphIndex = (ushort)((k + idDelta[j]) % 0x10000);
                                                    }

                                                    reason.EncodingRecords[i].EncodingMap[(char)k] = charGlyphIndex;
                                                    // re map symbol font to standard range
                                                    if (k >= 0xF001 && k < 0xF900)
                                                    {
                                                        ushort charCode = (ushort)(k & 0xff);
                                                        if (!reason.EncodingRecords[i].EncodingMap.ContainsKey((char)charCode))
                                                        {
                                                            reason.EncodingRecords[i].EncodingMap[(char)charCode] = charGlyphIndex;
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
                                        ushort firstCode = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        ushort entryCount = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                                        for (ushort j = 0; j < entryCount; j++)
                                        {
                                            reason.EncodingRecords[i].EncodingMap[(char)(j + firstCode)] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                                        }
                                        break;
                                    }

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

        #region private void ConnectVector(Stream firstWindow)
        private void ConnectVector(Stream firstWindow)
        {

            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Post))
            {
                rootUrl = new PostTable();

                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Post];
                rootUrl.GlyphNames = new string[managerMap.NumGlyphs];

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                rootUrl.Version = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                rootUrl.ItalicAngle = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                rootUrl.UnderlinePosition = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                rootUrl.UnderlineThickness = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                rootUrl.IsFixedPitch = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);

                uint minMemType42 = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                uint maxMemType42 = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                uint minMemType1 = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                uint maxMemType1 = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
            }
        }
        #endregion

        #region private void CheckForm(Stream firstWindow)
        private void CheckForm(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Hhea))
            {
                filterToken = new HheaTable();
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Hhea];

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                filterToken.Version = PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                filterToken.Ascender = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.Descender = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.LineGap = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.AdvanceWidthMax = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                filterToken.MinLeftSideBearing = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.MinRightSideBearing = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.XMaxExtent = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.CaretSlopRise = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.CaretSlopRun = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.CaretOffset = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);

                short reserved1 = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                PdfNumberReader.ReadShort(firstWindow, this.firstWindow); //reserved
                short reserved3 = PdfNumberReader.ReadShort(firstWindow, this.firstWindow); //reserved
                short reserved4 = PdfNumberReader.ReadShort(firstWindow, this.firstWindow); //reserved
                filterToken.MetricDataFormat = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                filterToken.NumberOfHMetrics = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
            }
            else
            {
                throw new InvalidOperationException("Missing hhea table in TrueType font.");
            }
        }
        #endregion

        #region private void ConnectXmlFile(Stream firstWindow)
        private void ConnectXmlFile(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Hmtx))
            {
                activeCaption = new HmtxTable();
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Hmtx];

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                activeCaption.Widths = new ushort[filterToken.NumberOfHMetrics];
                activeCaption.AdvanceWidth = new ushort[filterToken.NumberOfHMetrics];
                activeCaption.LeftSideBearing = new short[filterToken.NumberOfHMetrics];
                for (int i = 0; i < activeCaption.Widths.Length; i++)
                {
                    ushort advanceWidth = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                    activeCaption.Widths[i] = (ushort)(advanceWidth * 1000d / lineCount.UnitsPerEm + 0.5d);
                    activeCaption.AdvanceWidth[i] = advanceWidth;
                    activeCaption.LeftSideBearing[i] = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                }
            }
        }
        #endregion

        #region private void ClearCommand(Stream firstWindow)
        private void ClearCommand(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Os2))
            {
                currentCancel = new OS2Table();

                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Os2];

                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                ushort version = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                currentCancel.AvgCharWidth = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.WeightClass = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                currentCancel.WidthClass = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                currentCancel.Type = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SubscriptXSize = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SubscriptYSize = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SubscriptXOffset = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SubscriptYOffset = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SuperscriptXSize = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SuperscriptYSize = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SuperscriptXOffset = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.SuperscriptYOffset = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.StrikeoutSize = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.StrikeoutPosition = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.FamilyClass = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.Panose = new byte[10];
                int val = firstWindow.Read(currentCancel.Panose, 0, 10);

                long pos = firstWindow.Seek(16, SeekOrigin.Current);
                currentCancel.VendorID = new byte[4];

                val = (int)firstWindow.Read(currentCancel.VendorID, 0, 4);

                currentCancel.Selection = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                currentCancel.FirstCharIndex = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                currentCancel.LastCharIndex = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                currentCancel.TypoAscender = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.TypoDescender = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.TypoLineGap = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                currentCancel.TypoLeading = (short)(currentCancel.TypoAscender - currentCancel.TypoDescender + currentCancel.TypoLineGap);

                currentCancel.WinAscent = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);
                currentCancel.WinDescent = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow);

                currentCancel.CodePageRange1 = 0;
                currentCancel.CodePageRange2 = 0;

                if (version > 0)
                {
                    currentCancel.CodePageRange1 = (int)PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                    currentCancel.CodePageRange2 = (int)PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                }

                if (version > 1)
                {
                    currentCancel.XHeight = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                    currentCancel.CapHeight = PdfNumberReader.ReadShort(firstWindow, this.firstWindow);
                }
                else
                {
                    currentCancel.CapHeight = (int)(0.7 * lineCount.UnitsPerEm);
                }
            }
        }
        #endregion

        #region private void AddBitmap(Stream firstWindow)
        private void AddBitmap(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Loca))
            {
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Loca];
                messagePosition = new int[managerMap.NumGlyphs + 1];
                long offset = firstWindow.Seek(directory.Offset, SeekOrigin.Begin);

                if (lineCount.IndexToLocFormat == 0)
                {
                    for (int i = 0; i < messagePosition.Length; i++)
                    {
                        messagePosition[i] = PdfNumberReader.ReadUShort(firstWindow, this.firstWindow) * 2;
                    }
                }
                else if (lineCount.IndexToLocFormat == 1)
                {
                    for (int i = 0; i < messagePosition.Length; i++)
                    {
                        messagePosition[i] = (int)PdfNumberReader.ReadUInt(firstWindow, this.firstWindow);
                    }
                }
            }
        }
        #endregion

        #region private void CopyDialog(Stream firstWindow)
        private void CopyDialog(Stream firstWindow)
        {
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Glyf))
            {
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Glyf];
                byte[] glyphData = new byte[directory.Length];
                firstWindow.Seek((long)directory.Offset, SeekOrigin.Begin);
                firstWindow.Read(glyphData, 0, glyphData.Length);

                categoryCache = new MemoryStream(glyphData);
            }
        }
        #endregion

        #region private byte[] QuotePane(Stream firstWindow)
        private byte[] QuotePane(Stream firstWindow)
        {
            byte[] cffData = null;
            if (nextPropStore.ContainsKey(PdfTrueTypeTags.Cff))
            {
                DirectoryEntry directory = nextPropStore[PdfTrueTypeTags.Cff];

                cffData = new byte[directory.Length];
                ulong offset = (ulong)firstWindow.Seek((long)directory.Offset, SeekOrigin.Begin);
                int read = firstWindow.Read(cffData, 0, cffData.Length);
            }

            return cffData;
        }
        #endregion

        #region internal static PdfFontEncoding CloneDeployment(int firstWindow, int variableMap)

        internal static PdfFontEncoding CloneDeployment(int firstWindow, int variableMap)
        {
            if (firstWindow == 2 && variableMap == -1)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (firstWindow == 0 && variableMap == -1)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (firstWindow == 1 && variableMap == 0)
            {
                return PdfFontEncoding.AdobeStandard;
            }
            else if (firstWindow == 3 && variableMap == 0)
            {
                return PdfFontEncoding.AdobeLatin1;
            }
            else if (firstWindow == 3 && variableMap == 10)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (firstWindow == 3 && variableMap == 1)
            {
                return PdfFontEncoding.MicrosoftSymbol;
            }
            else if (firstWindow == 3 && variableMap == 2)
            {
                return PdfFontEncoding.ShiftJis;
            }
            else if (firstWindow == 3 && variableMap == 3)
            {
                return PdfFontEncoding.Big5;
            }
            else if (firstWindow == 3 && variableMap == 4)
            {
                return PdfFontEncoding.GB2312;
            }
            else if (firstWindow == 3 && variableMap == 5)
            {
                return PdfFontEncoding.Wansung;
            }
            else if (firstWindow == 3 && variableMap == 6)
            {
                return PdfFontEncoding.Johab;
            }
            else
            {
                return PdfFontEncoding.None;
            }
        }

        #endregion

        #region protected override GlyphDefinition LoadGlyph(int firstWindow)
        protected override GlyphDefinition LoadGlyph(int firstWindow)
        {
            return new TrueTypeGlyphReader(this).ReadGlyph(firstWindow);
        }
        #endregion

        #endregion
    }
    #endregion
}
