/*
 * Copies the content of one optional-content section out of a page content stream into a new
 * content buffer, together with the page resources that content uses. The parser calls
 * HandleOperator once per operator. It tracks the graphics state stack throughout, and it
 * re-serialises each operator into ContentBuf only while inside a BDC /OC section whose property
 * list /Name equals OptionalContentTag. When such a section opens, it writes a prologue that
 * rebuilds the stacked graphics states and any open text object. When the section closes, it
 * writes ET, EMC and matching Q operators. Set OptionalContentTag before parsing starts.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Uses the inherited graphicsState stack and the context, reasonHandle and workBuffer members,
    /// none of which are declared here.
    /// </summary>
    internal class OptionalContentExtractor : PdfContentParser
    {
        /// <summary>
        /// Compared with the /Name value of each /OC property list. A property list without /Name
        /// yields "", so only a non-empty tag can match it.
        /// </summary>
        private string _optionalContentTag;
        /// <summary>
        /// Zero outside the wanted section. It becomes 1 on the matching BDC and rises by one for
        /// each BMC or BDC nested inside. Operators are copied only while it is above zero.
        /// </summary>
        private int _ocgContentLevel;
        /// <summary>
        /// True between BT and ET. It decides whether an opening or closing section must also open
        /// or close a text object in the output.
        /// </summary>
        private bool _textBlock;
        /// <summary>
        /// Serialises COS objects such as operands and inline image dictionaries into
        /// _contentBuffer.
        /// </summary>
        private SaveContext _objectWriter;
        /// <summary>
        /// Receives the extracted content stream text in the order the operators are handled.
        /// </summary>
        private PdfBlockStream _contentBuffer;
        /// <summary>
        /// Holds the resources the extracted content refers to. Its seven subdictionaries are the
        /// field instances below, so adding to those fields fills this dictionary.
        /// </summary>
        private PdfCosDictionary _optionalContentPageResources;
        /// <summary>
        /// Each of these maps a resource name used in the page content to the object resolved from
        /// the page resources. Meeting the same name again overwrites the entry, so duplicates
        /// collapse to one.
        /// </summary>
        private PdfCosDictionary _xObjects;
        private PdfCosDictionary _fonts;
        private PdfCosDictionary _colorSpaces;
        private PdfCosDictionary _extGStates;
        private PdfCosDictionary _shadings;
        private PdfCosDictionary _patterns;
        private PdfCosDictionary _properties;

        /// <summary>
        /// Minimal/default constructor.
        /// </summary>
        internal OptionalContentExtractor() : this(new PdfGraphicsState())
        {
        }

        /// <summary>
        /// Constructor for optional content lookups.
        /// </summary>
        /// <param name="graphicsState">Existing page graphics state.</param>
        internal OptionalContentExtractor(PdfGraphicsState graphicsState) : base(graphicsState)
        {
            // The writer on the next line is bound to this buffer instance.
            _contentBuffer = new PdfBlockStream();
            _objectWriter = new SaveContext(0, _contentBuffer, new PassThroughSecurityHandler(), false);
            _ocgContentLevel = 0;
            _textBlock = false;
            _xObjects = new PdfCosDictionary();
            _fonts = new PdfCosDictionary();
            _colorSpaces = new PdfCosDictionary();
            _extGStates = new PdfCosDictionary();
            _shadings = new PdfCosDictionary();
            _patterns = new PdfCosDictionary();
            _properties = new PdfCosDictionary();

            // Keys are wired to the subdictionary fields once, here. Later additions made in
            // HandleOperator show up under these keys without being stored again.
            _optionalContentPageResources = new PdfCosDictionary();
            _optionalContentPageResources[PdfNames.XObject] = _xObjects;
            _optionalContentPageResources[PdfNames.Font] = _fonts;
            _optionalContentPageResources[PdfNames.ColorSpace] = _colorSpaces;
            _optionalContentPageResources[PdfNames.ExtGState] = _extGStates;
            _optionalContentPageResources[PdfNames.Shading] = _shadings;
            _optionalContentPageResources[PdfNames.Pattern] = _patterns;
            _optionalContentPageResources[PdfNames.Properties] = _properties;
        }

        internal string OptionalContentTag
        {
            get { return _optionalContentTag; }
            set { _optionalContentTag = value; }
        }

        internal PdfBlockStream ContentBuf
        {
            get { return _contentBuffer; }
            set { _contentBuffer = value; }
        }

        internal PdfCosDictionary PageResources
        {
            get { return _optionalContentPageResources; }
            set { _optionalContentPageResources = value; }
        }

        /// <summary>
        /// Updates graphics and text state for the operator. It collects any resources the operator
        /// names and, when inside the section, writes the operator back out. doubleOperands[0]
        /// holds the count of numeric operands that follow from index 1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // This is the top of the stack before the operator runs. For q it remains the outer
            // state, and in the BDC branch it is the state written as the current one.
            var graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // A copy is pushed so that changes after q do not alter the saved state that Q
                // returns to.
                this.graphicsState.Push(new PdfGraphicsState(graphicsState));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects are collected only inside the section, since Do outside it is never
                // written.
                if (_ocgContentLevel > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var contentStream = FindXObjectInResources(context as PdfCosDictionary, name);
                    if (contentStream != null)
                    {
                        _xObjects[name] = contentStream;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                _textBlock = true;
                // BT resets the text matrix to identity; it is written as Tm, after the CTM's
                // cm, when the layer opens inside a text block.
                this.HandleBeginText(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                // Clearing the flag keeps a section opened later from writing BT and ET around
                // nothing.
                _textBlock = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are collected at any depth. A section opening later writes the current
                // FontDictionaryID in its prologue, so that name must resolve in the extracted
                // resources.
                var name = objectOperands[0] as PdfCosName;
                var fontDictionary = FindFontInResources(context as PdfCosDictionary, name);
                if (fontDictionary != null)
                {
                    _fonts[name] = fontDictionary;
                }
                // Index 1 is the size, because index 0 holds the operand count. For "/F1 12 Tf"
                // this stores 12 and "/F1".
                graphicsState.FontSize = doubleOperands[1];
                graphicsState.FontDictionaryID = name.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // ExtGState names are collected at any depth, like fonts.
                var name = objectOperands[0] as PdfCosName;
                var extGStateDictionary = FindExtGStateInResources(context as PdfCosDictionary, name);
                if (extGStateDictionary != null)
                {
                    _extGStates[name] = extGStateDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The stroke color space name is stored so the prologue can write it. Named spaces
                // are collected at any depth because of that.
                HandleSetStrokeColorSpace(graphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                var colorSpaceId = objectOperands[0] as PdfCosName;
                graphicsState.StrokeColorSpaceID = colorSpaceId.Value;
                // The three device spaces need no resource entry, so they are not looked up.
                if (colorSpaceId.Value != "/DeviceRGB" &&
                    colorSpaceId.Value != "/DeviceCMYK" &&
                    colorSpaceId.Value != "/DeviceGray")
                {
                    var colorSpace = FindColorSpaceInResources(context as PdfCosDictionary, colorSpaceId);
                    if (colorSpace != null)
                    {
                        _colorSpaces[colorSpaceId] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same as the stroke branch, for the fill color space used by the prologue's cs
                // operator.
                HandleSetFillColorSpace(graphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                var colorSpaceId = objectOperands[0] as PdfCosName;
                graphicsState.FillColorSpaceID = colorSpaceId.Value;
                if (colorSpaceId.Value != "/DeviceRGB" &&
                    colorSpaceId.Value != "/DeviceCMYK" &&
                    colorSpaceId.Value != "/DeviceGray")
                {
                    var colorSpace = FindColorSpaceInResources(context as PdfCosDictionary, colorSpaceId);
                    if (colorSpace != null)
                    {
                        _colorSpaces[colorSpaceId] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings, like XObjects, matter only for painting that is copied.
                if (_ocgContentLevel > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var shadingDictionary = FindShadingInResources(context as PdfCosDictionary, name);
                    if (shadingDictionary != null)
                    {
                        _shadings[name] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is read directly from the stream here. The image
                // data that follows is then consumed byte by byte, so it must be read in this
                // branch whether or not it is copied.
                var imageDictionary = reasonHandle.ReadDictionary(workBuffer, 0L, 0);
                bool addedEndInfo = false;
                // Inside the section the BI, the dictionary and ID are written now. Every byte
                // consumed below is mirrored to the buffer while addedEndInfo is set.
                if (_ocgContentLevel > 0)
                {
                    PdfTokenWriter.WriteString(_contentBuffer, "\nBI\n");
                    imageDictionary.OpenPath(_objectWriter, 0);
                    PdfTokenWriter.WriteString(_contentBuffer, "\nID");
                    addedEndInfo = true;
                }

                // This is the single whitespace byte that follows ID.
                int nextByte = reasonHandle.Stream.ReadByte();
                if (addedEndInfo)
                {
                    _contentBuffer.WriteByte((byte)nextByte);
                }
                // A CR LF pair after ID counts as one separator, so the LF is consumed too and is
                // not taken as image data.
                if (nextByte == '\r')
                {
                    if (reasonHandle.Stream.Peek() == '\n')
                    {
                        nextByte = reasonHandle.Stream.ReadByte();
                        if (addedEndInfo)
                        {
                            _contentBuffer.WriteByte((byte)nextByte);
                        }
                    }
                }

                // When the data size can be computed (unfiltered data only), that many bytes are
                // skipped directly so an "EI" sequence inside the binary data does not end the
                // image early. Example: W 10, H 5, BPC 1, /Gray gives ((10+7)/8)*5 = 10 bytes.
                ulong imageDataBytesToRead = 0;
                int width = imageDictionary.GetKeyValueAsInteger(PdfNames.W, 0);
                int height = imageDictionary.GetKeyValueAsInteger(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.GetIntValue("/BPC", 0);
                // An image without /CS defaults to "/Mask", which the 1-bit case below treats like
                // gray, as for an image mask.
                string colorSpaceName = imageDictionary.GetNameValue("/CS", "/Mask");
                // Only unfiltered data that is not in an external file has a predictable length.
                // Otherwise the count stays 0 and the scan for EI below is used.
                if (width > 0 && height > 0 && bitsPerComponent != 0 && imageDictionary[PdfNames.F] == null && imageDictionary[PdfNames.Filter] == null)
                {
                    if (bitsPerComponent == 8)
                    {
                        switch (colorSpaceName)
                        {
                            case "/RGB":
                                // Example: W 4, H 2, BPC 8, /RGB gives 4 * 2 * 3 = 24 bytes. Any
                                // other combination leaves the count at 0.
                                imageDataBytesToRead = (ulong)width * (ulong)height * 3;
                                break;
                            case "/CMYK":
                                imageDataBytesToRead = (ulong)width * (ulong)height * 4;
                                break;
                            case "/Gray":
                                imageDataBytesToRead = (ulong)width * (ulong)height;
                                break;
                        }
                    }
                    if (bitsPerComponent == 1)
                    {
                        switch (colorSpaceName)
                        {
                            case "/Gray":
                            case "/Mask":
                                imageDataBytesToRead = (((ulong)width + 7) / 8) * (ulong)height;
                                break;
                        }
                    }
                }
                if (imageDataBytesToRead > 0)
                {
                    // The buffer holds at most 4096 bytes. For 10000 bytes of data, the loop reads
                    // 4096, 4096 and then 1808.
                    byte[] imageData = new byte[(int)Math.Min(imageDataBytesToRead, 4096UL)];
                    while (imageDataBytesToRead > 0)
                    {
                        int read = reasonHandle.Stream.Read(imageData, 0, (int)Math.Min(imageDataBytesToRead, (ulong)imageData.Length));
                        // End of stream stops the skip early. The EI scan below then finds -1 and
                        // ends as well.
                        if (read <= 0)
                        {
                            break;
                        }
                        if (addedEndInfo)
                        {
                            _contentBuffer.Write(imageData, 0, read);
                        }
                        imageDataBytesToRead -= (ulong)read;
                    }
                }
                else
                {
                    // Without a known size, the first data byte is fetched so that the scan starts
                    // on image data.
                    nextByte = reasonHandle.Stream.ReadByte();
                    if (addedEndInfo)
                    {
                        _contentBuffer.WriteByte((byte)nextByte);
                    }
                }

                // Starting at 0 means an EI at the very beginning is not accepted, because 0 is
                // not one of the allowed preceding bytes.
                int prevByte = 0;
                while (nextByte != -1)
                {
                    // An end marker is E followed by I.
                    if (nextByte == 'E')
                    {
                        nextByte = reasonHandle.Stream.ReadByte();
                        if (addedEndInfo)
                        {
                            _contentBuffer.WriteByte((byte)nextByte);
                        }
                        if (nextByte == 'I')
                        {
                            if (PdfCharacterClassifier.IsDelimiter(reasonHandle.Stream.Peek()))
                            {
                                if (PdfCharacterClassifier.IsDelimiter(prevByte) || prevByte == '>' || prevByte == '~')
                                {
                                    if (addedEndInfo)
                                    {
                                        // A newline after the copied "EI" separates it from the
                                        // next operator. BeginImage is excluded from the generic
                                        // writer below, so this is where the image output ends.
                                        _contentBuffer.WriteByte((byte)'\n');
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    prevByte = nextByte;
                    nextByte = reasonHandle.Stream.ReadByte();
                    if (addedEndInfo)
                    {
                        _contentBuffer.WriteByte((byte)nextByte);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // For SCN the numeric components are applied first. A trailing name operand is a
                // pattern, collected at any depth so the prologue's pattern reference resolves.
                HandleSetStrokeColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    var patternName = objectOperands[0] as PdfCosName;
                    var patternDictionary = FindPatternInResources(context as PdfCosDictionary, patternName);
                    if (patternDictionary != null)
                    {
                        _patterns[patternName] = patternDictionary;
                    }
                    graphicsState.StrokePatternColorID = patternName.Value;

                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of SCN, keeping FillPatternColorID for the prologue.
                HandleSetFillColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    var patternName = objectOperands[0] as PdfCosName;
                    var patternDictionary = FindPatternInResources(context as PdfCosDictionary, patternName);
                    if (patternDictionary != null)
                    {
                        _patterns[patternName] = patternDictionary;
                    }
                    graphicsState.FillPatternColorID = patternName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Already being inside the section makes every nested BDC count as one more level,
                // whatever its tag.
                bool startOptionalContent = _ocgContentLevel > 0;
                PdfCosDictionary propertyList = null;
                var propertyListNameTag = objectOperands[0] as PdfCosName;
                var propertyListName = objectOperands[1] as PdfCosName;

                if (propertyListName != null)
                {
                    propertyList = FindPropertyInResources(context as PdfCosDictionary, propertyListName);
                }
                // Only an /OC BDC whose resolved property list has the wanted /Name can start a
                // section. A property list given inline, rather than by name, is not resolved
                // here.
                if (propertyListNameTag.Value == "/OC")
                {
                    if (propertyList != null)
                    {
                        if (propertyList.GetNameValue("/Name", "") == _optionalContentTag)
                        {
                            startOptionalContent = true;
                            // The prologue is written only when entering from outside. A matching
                            // /OC nested inside the section just adds a level.
                            if (_ocgContentLevel == 0)
                            {
                                PdfTokenWriter.WriteString(_contentBuffer, "\n");

                                // The stack is emptied into a list in bottom-to-top order, since
                                // Insert at 0 reverses the pop order. It is pushed back unchanged
                                // at the loop below.
                                int numRestoreRequired = this.graphicsState.Count;
                                List<PdfGraphicsState> graphicsStatesToSave = new List<PdfGraphicsState>();
                                while (this.graphicsState.Count > 0)
                                {
                                    graphicsStatesToSave.Insert(0, this.graphicsState.Pop());
                                }

                                // Each outer state is written and saved with q, once per state
                                // below the top. Example: with three states on the stack, two q
                                // operators are written, matching the Q operators written when the
                                // section closes.
                                for (int i = 0; i < numRestoreRequired - 1; i++)
                                {
                                    this.WriteGraphicsState(_contentBuffer, graphicsStatesToSave[i]);
                                    PdfTokenWriter.WriteString(_contentBuffer, "q\n");
                                    // Each level's CTM is written whole, so the saved one is undone
                                    // first.
                                    PdfMatrix inverse = graphicsStatesToSave[i].CTM.Invert();
                                    ContentStreamWriter.ConcatMatrix(_contentBuffer, inverse.M11, inverse.M12, inverse.M21, inverse.M22, inverse.TX, inverse.TY);
                                }

                                // Restores the stack exactly as it was before the prologue.
                                for (int i = 0; i < graphicsStatesToSave.Count; i++)
                                {
                                    this.graphicsState.Push(graphicsStatesToSave[i]);
                                }

                                // The current state is written last, so the copied operators start
                                // from the page's state at this point.
                                this.WriteGraphicsState(_contentBuffer, graphicsState);

                                // When the section opens inside a text object, a BT is written and
                                // the font, rendering mode and Tm are restored. The following text
                                // operators are then valid in the output.
                                if (_textBlock)
                                {
                                    PdfTokenWriter.WriteString(_contentBuffer, "BT\n");

                                    if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
                                    {
                                        PdfTokenWriter.WriteString(_contentBuffer, graphicsState.FontDictionaryID + " ");
                                        PdfTokenWriter.WriteNumbers((System.IO.Stream)_contentBuffer, new double[] { graphicsState.FontSize });
                                        PdfTokenWriter.WriteString(_contentBuffer, "Tf\n");
                                    }

                                    // The rendering mode is an enumeration written as its integer
                                    // value before Tr.
                                    PdfTokenWriter.WriteInteger(_contentBuffer, new long[] { (int)(graphicsState.TextRenderingMode) });
                                    PdfTokenWriter.WriteString(_contentBuffer, "Tr\n");

                                    PdfTokenWriter.WriteNumbers((System.IO.Stream)_contentBuffer, new double[]
                                    {
                                        graphicsState.Tm.M11,
                                        graphicsState.Tm.M12,
                                        graphicsState.Tm.M21,
                                        graphicsState.Tm.M22,
                                        graphicsState.Tm.TX,
                                        graphicsState.Tm.TY
                                    });
                                    PdfTokenWriter.WriteString(_contentBuffer, "Tm\n");
                                }
                            }
                        }
                    }
                }
                if (startOptionalContent)
                {
                    _ocgContentLevel++;
                }
                // The property list of this BDC, or of a nested BDC inside the section, is added
                // so the written operand name resolves.
                if (_ocgContentLevel > 0)
                {
                    if (propertyList != null)
                    {
                        _properties[propertyListName] = propertyList;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A BMC opened inside the section must be matched by its own EMC before the
                // section closes.
                if (_ocgContentLevel > 0)
                {
                    _ocgContentLevel++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Level 1 means this EMC closes the section itself. ET comes before EMC when a
                // text object is open, then a Q for each q written in the prologue.
                if (_ocgContentLevel == 1)
                {
                    if (_textBlock)
                    {
                        PdfTokenWriter.WriteString(_contentBuffer, "ET\n");
                    }
                    PdfTokenWriter.WriteString(_contentBuffer, "\nEMC\n");
                    // With stack depth n, n - 1 Q operators are written. This matches the prologue
                    // only if q and Q inside the section balanced out.
                    for (int i = 0; i < this.graphicsState.Count - 1; i++)
                    {
                        PdfTokenWriter.WriteString(_contentBuffer, "Q\n");
                    }
                }
                // An EMC outside the section does not change the level.
                if (_ocgContentLevel > 0)
                {
                    _ocgContentLevel--;
                }
            }

            // Reached after the level update, so the opening BDC, now at level 1, is written. The
            // closing EMC, now at level 0, is not, because it was written above. BeginImage wrote
            // its own output.
            if (_ocgContentLevel > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                string operatorStr;
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // For SC, SCN, sc and scn the numeric components come before a pattern name,
                    // as in "0.5 /P1 scn".
                    if (doubleOperands[0] > 0)
                    {
                        PdfTokenWriter.WriteNumbers((System.IO.Stream)_contentBuffer, doubleOperands, 1, (int)(doubleOperands[0]));
                    }
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].Save(_objectWriter, 0);
                        _contentBuffer.WriteByte((byte)' ');
                    }
                }
                else
                {
                    // Other operators write name or object operands first and then numbers, as in
                    // "/F1 12 Tf". Operators with both kinds of operand put the object first.
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].Save(_objectWriter, 0);
                        _contentBuffer.WriteByte((byte)' ');
                    }
                    if (doubleOperands[0] > 0)
                    {
                        PdfTokenWriter.WriteNumbers((System.IO.Stream)_contentBuffer, doubleOperands, 1, (int)(doubleOperands[0]));
                    }
                }
                // The operator keyword is rebuilt from its type, so the copied text depends only
                // on the parsed values.
                operatorStr = PdfContentStreamOperator.RebuildForm(op);
                PdfTokenWriter.WriteString(_contentBuffer, operatorStr + "\n");
            }
        }

        /// <summary>
        /// Writes one graphics state as absolute operators. It emits cm with the full CTM, line
        /// cap, join, width and miter limit, the stroke and fill color space and color, and the
        /// dash pattern. It then writes the font, rendering mode and text matrix inside a BT and ET
        /// pair.
        /// </summary>
        private void WriteGraphicsState(System.IO.Stream output, PdfGraphicsState graphicsState)
        {
            ContentStreamWriter.ConcatMatrix(output,
                graphicsState.CTM.M11,
                graphicsState.CTM.M12,
                graphicsState.CTM.M21,
                graphicsState.CTM.M22,
                graphicsState.CTM.TX,
                graphicsState.CTM.TY);

            ContentStreamWriter.SetLineCap(output, (int)(graphicsState.LineCap));

            ContentStreamWriter.SetLineJoin(output, (int)(graphicsState.LineJoin));

            ContentStreamWriter.SetLineWidth(output, graphicsState.LineWidth);

            ContentStreamWriter.SetMiterLimit(output, graphicsState.MiterLimit);

            ContentStreamWriter.SetStrokeColorSpace(output, graphicsState.StrokeColorSpaceID);
            // A pattern color space is detected either by its name or by the type of the resolved
            // space. Either way the color is written with the pattern name through SCN.
            if (graphicsState.StrokeColorSpaceID == "/Pattern" ||
                graphicsState.StrokeColorSpace != null && graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                ContentStreamWriter.SetStrokeColorN(output, graphicsState.StrokeColorSpace, graphicsState.StrokePatternColorID, graphicsState.StrokeColor, 0, graphicsState.StrokeColor.Length);
            }
            else
            {
                ContentStreamWriter.SetStrokeColor(output, graphicsState.StrokeColorSpace, graphicsState.StrokeColor, 0, graphicsState.StrokeColor.Length);
            }

            ContentStreamWriter.SetFillColorSpace(output, graphicsState.FillColorSpaceID);
            if (graphicsState.FillColorSpaceID == "/Pattern" ||
                graphicsState.FillColorSpace != null && graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                ContentStreamWriter.SetFillColorN(output, graphicsState.FillColorSpace, graphicsState.FillPatternColorID, graphicsState.FillColor, 0, graphicsState.FillColor.Length);
            }
            else
            {
                ContentStreamWriter.SetFillColor(output, graphicsState.FillColorSpace, graphicsState.FillColor, 0, graphicsState.FillColor.Length);
            }

            ContentStreamWriter.SetDashPattern(output, graphicsState.DashPattern, graphicsState.DashPhase);
            // Tf, Tr and Tm are placed inside a BT and ET pair here. Tf and Tr persist after ET,
            // while Tm is reset by the next BT.
            PdfTokenWriter.WriteString(output, "BT\n");
            if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
            {
                PdfTokenWriter.WriteString(output, graphicsState.FontDictionaryID + " ");
                PdfTokenWriter.WriteNumbers(output, new double[] { graphicsState.FontSize });
                PdfTokenWriter.WriteString(output, "Tf\n");
            }

            PdfTokenWriter.WriteInteger(output, new long[] { (int)(graphicsState.TextRenderingMode) });
            PdfTokenWriter.WriteString(output, "Tr\n");

            PdfTokenWriter.WriteNumbers(output, new double[]
            {
                graphicsState.Tm.M11,
                graphicsState.Tm.M12,
                graphicsState.Tm.M21,
                graphicsState.Tm.M22,
                graphicsState.Tm.TX,
                graphicsState.Tm.TY
            });
            PdfTokenWriter.WriteString(output, "Tm\n");
            PdfTokenWriter.WriteString(output, "ET\n");
        }
    }
}
