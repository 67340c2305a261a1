/*
 * Reads a PDF content stream token by token, collects operands, and passes each operator to an
 * overridable HandleOperator hook. It also offers helpers that subclasses can call to update
 * PdfGraphicsState objects. ParseContent builds a PdfObjectParser over the stream, stores numbers
 * in a counted double array and names, strings, arrays and dictionaries in an object list, and
 * empties both after every operator keyword. IsValidOperator checks operand counts and types; the
 * Find...InResources methods look a name up in /Resources dictionaries, climbing the /Parent
 * chain; the Handle... methods write operand values into a given graphics state. HandleInlineImage
 * reads through reasonHandle, which is set only while ParseContent runs, and Stop sets a volatile
 * flag that the token loop checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.NetStandard;
using ComponentOwnerAttribute = System.ComponentModel.EditorBrowsableAttribute;
using ComponentState = System.ComponentModel.EditorBrowsableState;

namespace Mivoza.Pdf.Content
{
    /// <summary>Class PdfContentParser.</summary>
    public class PdfContentParser
    {
        /// <summary>The graphics state</summary>
        protected Stack<PdfGraphicsState> graphicsState;

        /// <summary>The stream lexer</summary>
        internal PdfObjectParser reasonHandle;

        /// <summary>The cancel</summary>
        private volatile bool cancel = false;

        /// <summary>The context</summary>
        protected object context = null;

        /// <summary>The operator start index</summary>
        protected long operatorStartIndex = 0;

        /// <summary>The operator end index</summary>
        protected long operatorEndIndex = 0;

        /// <summary>The object operands</summary>
        private List<PdfCosObject> objectOperands;

        /// <summary>The double operands</summary>
        private double[] doubleOperands;

        /// <summary>The work buffer</summary>
        protected byte[] workBuffer;

        /// <summary>Initializes a new instance of the <see cref="PdfContentParser" /> class.</summary>
        public PdfContentParser()
        {
            // The stack starts with one default PdfGraphicsState at its bottom, so a current state
            // exists before any operator has been handled.
            graphicsState = new Stack<PdfGraphicsState>();
            graphicsState.Push(new PdfGraphicsState());

            objectOperands = new List<PdfCosObject>();
            // Slot 0 holds the count of numeric operands and slots 1 to 64 hold their values, so
            // 65 entries allow 64 numbers per operator; for example "1 0 0 1 50 50 cm" leaves {6,
            // 1, 0, 0, 1, 50, 50}.
            doubleOperands = new double[65];
            doubleOperands[0] = 0;

            cancel = false;

            // Shared token buffer: each token is read into it and overwritten by the next one,
            // which is why string tokens are copied out before being kept as operands.
            workBuffer = new byte[16384];
        }


        [ComponentOwnerAttribute(ComponentState.Never)]
        public PdfContentParser(PdfGraphicsState initialGraphicsState)
        {
            graphicsState = new Stack<PdfGraphicsState>();
            // The supplied state is passed to a new PdfGraphicsState rather than pushed directly,
            // unlike ConnectNetwork, which pushes the instance it is given.
            graphicsState.Push(new PdfGraphicsState(initialGraphicsState));

            objectOperands = new List<PdfCosObject>();
            doubleOperands = new double[65];
            doubleOperands[0] = 0;

            workBuffer = new byte[16384];
        }

        /// <summary>Gets or sets the context.</summary>
        [ComponentOwnerAttribute(ComponentState.Never)]
        public object Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <summary>Parses the content.</summary>
        [ComponentOwnerAttribute(ComponentState.Never)]
        public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing)
        {
            // Loops until an end-of-stream or end-of-file token, or until Stop is called. Operands
            // pile up until a keyword arrives; the keyword is then turned into an operator type by
            // PdfContentStreamOperator.ToggleDrive, HandleOperator receives both operand
            // collections, and they are emptied. For "/F1 12 Tf" the handler sees objectOperands
            // [/F1] and doubleOperands {1, 12}, so the relative order of numbers and objects is
            // not kept. Token kinds not named in the switch are skipped.
            PdfTokenKind token;
            int tokenLen = 0;
            bool endOfPage = false;

            operatorStartIndex = operatorEndIndex = 0;

            // With clearOperandsList false, operands left over from an earlier call, such as ones
            // read after its last keyword, are carried into the first operator of this stream.
            if (clearOperandsList)
            {
                objectOperands.Clear();
                doubleOperands[0] = 0;
            }

            PdfCosObject obj = null;

            // reasonHandle is set only for the length of this call and set back to null at its
            // end, so HandleInlineImage and anything else that reads it has to run from inside
            // HandleOperator.
            reasonHandle = new PdfObjectParser(stream);

            while (!endOfPage)
            {
                // Checked once per token, so Stop takes effect between tokens, not inside a
                // handler; a cancelled run also skips HandleEndParsing.
                if (cancel)
                {
                    break;
                }

                tokenLen = reasonHandle.Lexer.ReadToken(workBuffer, out token);


                // A negative length from ReadToken aborts the whole parse with an exception
                // instead of skipping the bad token.
                if (tokenLen < 0)
                {
                    throw new PdfInvalidPageContentException("Invalid token in page content stream.");
                }


                switch (token)
                {
                    case PdfTokenKind.EndStream:
                    case PdfTokenKind.EndOfFile:
                        endOfPage = true;

                        break;

                    case PdfTokenKind.ArrayStart:
                        // Arrays and dictionaries are read whole by the object parser, so the
                        // numbers and names inside them end up in one object operand and never in
                        // the loose operand lists.
                        obj = reasonHandle.ReadArray(workBuffer, 0, 0);
                        objectOperands.Add(obj);

                        break;

                    case PdfTokenKind.DictionaryStart:
                        obj = reasonHandle.ReadDictionary(workBuffer, 0, 0);
                        objectOperands.Add(obj);

                        break;

                    case PdfTokenKind.Name:
                        // A leading slash is added to the WinAnsi-decoded bytes, giving values
                        // such as "/DeviceRGB" that FindColorSpaceInResources compares against.
                        obj = PdfNames.GetMatchingName("/" +
                                                       WinAnsiEncoding.Instance.GetString(workBuffer, 0, tokenLen));
                        objectOperands.Add(obj);

                        break;

                    case PdfTokenKind.Integer:
                    case PdfTokenKind.Real:
                        // The guard runs before the increment: with 64 numbers already stored,
                        // doubleOperands[0] equals 64, which is Length - 1, so a 65th number
                        // throws instead of writing past the array.
                        if (doubleOperands[0] >= doubleOperands.Length - 1)
                        {
                            throw new PdfInvalidPageContentException("Too many operands in page content stream.");
                        }

                        doubleOperands[0]++;
                        // The count is kept as a double and cast back to int to pick the slot for
                        // the new value.
                        doubleOperands[(int)doubleOperands[0]] = PdfStringHelper.ParseNumber(workBuffer, 0, tokenLen);

                        break;

                    case PdfTokenKind.String:
                        // The bytes are copied because workBuffer is overwritten by the next
                        // token; the copy becomes the string's BinaryValue.
                        byte[] data = new byte[tokenLen];
                        Array.Copy((Array)workBuffer, (Array)data, tokenLen);

                        obj = new PdfCosString();
                        (obj as PdfCosString).BinaryValue = data;

                        objectOperands.Add(obj);

                        break;

                    case PdfTokenKind.Keyword:
                        // Each operator's span runs from where the previous keyword ended to
                        // stream.Position now, so it covers this operator's operands and keyword;
                        // for the first operator it starts at 0.
                        operatorStartIndex = operatorEndIndex;
                        operatorEndIndex = stream.Position;

                        PdfContentStreamOperatorType op = PdfContentStreamOperator.ToggleDrive(workBuffer, tokenLen);

                        HandleOperator(op, doubleOperands, objectOperands);

                        // Operands are cleared after every operator, whether or not HandleOperator
                        // used them, so the next operator starts with an empty set.
                        objectOperands.Clear();
                        doubleOperands[0] = 0;

                        break;
                }
            }

            // HandleEndParsing runs only when the caller asks for it and the loop ended without
            // Stop.
            if (notifyEndParsing && !cancel)
            {
                HandleEndParsing();
            }

            reasonHandle = null;
        }


        /// <summary>
        /// Hook called once per operator keyword; the base version does nothing. The list and array
        /// passed in are the parser's own buffers and are cleared right after the call returns, so
        /// a subclass that needs the operands later has to copy them.
        /// </summary>
        [ComponentOwnerAttribute(ComponentState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
        }


        /// <summary>
        /// Hook called after the whole stream has been parsed, when ParseContent is asked to
        /// notify; empty in this class.
        /// </summary>
        [ComponentOwnerAttribute(ComponentState.Never)]
        public virtual void HandleEndParsing()
        {
        }


        /// <summary>
        /// cancel is volatile, so a call from another thread is seen by the running loop. Nothing
        /// in this class resets the flag, so later ParseContent calls on the same instance stop
        /// before reading a token.
        /// </summary>
        [ComponentOwnerAttribute(ComponentState.Never)]
        public void Stop()
        {
            cancel = true;
        }


        /// <summary>
        /// Discards every state on the stack, including any pushed by handlers, and leaves the
        /// given instance as the only one; because the instance itself is pushed, changes made to
        /// it during parsing are visible to whoever passed it in.
        /// </summary>
        internal void ConnectNetwork(PdfGraphicsState initialState)
        {
            graphicsState.Clear();
            graphicsState.Push(initialState);
        }


        /// <summary>
        /// Returns false only when an operator listed here has the wrong count of numbers
        /// (doubleOperands[0]) or the wrong count or type of object operands; any operator not
        /// listed passes. For example "10 20 m" gives count 2 and no objects, so MoveTo passes,
        /// while "10 m" fails.
        /// </summary>
        protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands)
        {
            bool validOperator = true;

            switch (op)
            {
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    // Six numbers and no objects are required here and in the next two cases,
                    // matching the six values their handlers read from slots 1 to 6.
                    validOperator = doubleOperands[0] == 6 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.CCurveTo:
                    validOperator = doubleOperands[0] == 6 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetTextMatrix:
                    validOperator = doubleOperands[0] == 6 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.DisplayXObject:
                    // Operators that take only a resource name require zero numbers and exactly
                    // one PdfCosName object.
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosName;

                    break;

                case PdfContentStreamOperatorType.LineTo:
                    validOperator = doubleOperands[0] == 2 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.MoveTextPosition:
                    validOperator = doubleOperands[0] == 2 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    validOperator = doubleOperands[0] == 2 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.MoveTo:
                    validOperator = doubleOperands[0] == 2 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetCmykFill:
                    validOperator = doubleOperands[0] == 4 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetCmykStroke:
                    validOperator = doubleOperands[0] == 4 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetGrayFill:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetGrayStroke:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetLineCap:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetLineJoin:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetLineWidth:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetMiterLimit:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetRgbStroke:
                    validOperator = doubleOperands[0] == 3 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosName;

                    break;

                case PdfContentStreamOperatorType.SetFillColorSpace:
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosName;

                    break;

                case PdfContentStreamOperatorType.SetGraphicsState:
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosName;

                    break;

                case PdfContentStreamOperatorType.SetRgbFill:
                    validOperator = doubleOperands[0] == 3 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetTextLeading:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetTextRendering:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetTextRise:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.ShowText:
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosString;

                    break;

                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // The one case that mixes both lists: exactly one number and one name, as in
                    // "/F1 12 Tf".
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosName;

                    break;

                case PdfContentStreamOperatorType.ShowText2:
                    // Requires a single PdfCosArray and no numbers.
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosArray;

                    break;

                case PdfContentStreamOperatorType.SetWordSpacing:
                    validOperator = doubleOperands[0] == 1 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.ShowText3:
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosString;

                    break;

                case PdfContentStreamOperatorType.ShowText4:
                    // Requires two numbers together with one string operand.
                    validOperator = doubleOperands[0] == 2 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosString;

                    break;

                case PdfContentStreamOperatorType.VCurveTo:
                    validOperator = doubleOperands[0] == 4 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.YCurveTo:
                    validOperator = doubleOperands[0] == 4 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.Rectangle:
                    validOperator = doubleOperands[0] == 4 && objectOperands.Count == 0;

                    break;

                case PdfContentStreamOperatorType.SetShading:
                    validOperator = doubleOperands[0] == 0 && objectOperands.Count == 1 &&
                                    objectOperands[0] is PdfCosName;

                    break;
            }

            return validOperator;
        }


        protected PdfCosDictionary FindFontInResources(PdfCosDictionary containerDictionary, PdfCosName fontID)
        {
            // Walks from the given dictionary up through its /Parent entries, checking each
            // level's /Resources and then /Font subdictionary for fontID, and returns the first
            // match, or null when the chain ends. For example, a page without its own /Font entry
            // whose parent node lists /F1 yields the parent's /F1 dictionary.
            PdfCosDictionary foundFontDictionary = null;

            while (containerDictionary != null)
            {
                // A missing /Resources or /Font entry, or one that is not a dictionary, counts as
                // no match at this level, and the search moves on to the parent rather than
                // failing.
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergeFonts = page[PdfNames.Font] as PdfCosDictionary;

                    if (mergeFonts != null)
                    {
                        foundFontDictionary = mergeFonts[fontID] as PdfCosDictionary;
                    }
                }

                if (foundFontDictionary != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundFontDictionary;
        }


        protected PdfCosObject FindColorSpaceInResources(PdfCosDictionary containerDictionary, PdfCosName colorSpaceID)
        {
            PdfCosObject foundColorSpace = null;

            // The three device color space names are returned as the name itself with no lookup,
            // so they resolve even when no /ColorSpace resource exists.
            if (colorSpaceID.Value == "/DeviceRGB" || colorSpaceID.Value == "/DeviceCMYK" ||
                colorSpaceID.Value == "/DeviceGray")
            {
                return colorSpaceID;
            }

            while (containerDictionary != null)
            {
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergeColorSpaces = page[PdfNames.ColorSpace] as PdfCosDictionary;

                    if (mergeColorSpaces != null)
                    {
                        // Any object type is accepted here, not only dictionaries, so name or
                        // array entries are found as well.
                        foundColorSpace = mergeColorSpaces[colorSpaceID];
                    }
                }

                if (foundColorSpace != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundColorSpace;
        }


        protected PdfCosStream FindXObjectInResources(PdfCosDictionary containerDictionary, PdfCosName xObjectID)
        {
            // Same /Parent-chain walk as FindFontInResources over /XObject, but only a
            // PdfCosStream counts as a match.
            PdfCosStream foundXObject = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergeXObjects = page[PdfNames.XObject] as PdfCosDictionary;

                    if (mergeXObjects != null)
                    {
                        foundXObject = mergeXObjects[xObjectID] as PdfCosStream;
                    }
                }

                if (foundXObject != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundXObject;
        }


        protected PdfCosDictionary FindShadingInResources(PdfCosDictionary containerDictionary, PdfCosName shadingID)
        {
            // Same /Parent-chain walk over /Shading; an entry that is not a dictionary counts as a
            // miss and the search continues upward.
            PdfCosDictionary foundShading = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergeShadings = page[PdfNames.Shading] as PdfCosDictionary;

                    if (mergeShadings != null)
                    {
                        foundShading = mergeShadings[shadingID] as PdfCosDictionary;
                    }
                }

                if (foundShading != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundShading;
        }


        protected PdfCosDictionary FindPatternInResources(PdfCosDictionary containerDictionary, PdfCosName patternID)
        {
            // /Parent-chain walk over /Pattern that accepts only PdfCosDictionary entries.
            PdfCosDictionary foundPattern = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergePatterns = page[PdfNames.Pattern] as PdfCosDictionary;

                    if (mergePatterns != null)
                    {
                        foundPattern = mergePatterns[patternID] as PdfCosDictionary;
                    }
                }

                if (foundPattern != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundPattern;
        }


        protected PdfCosDictionary FindExtGStateInResources(PdfCosDictionary containerDictionary, PdfCosName gsID)
        {
            // /Parent-chain walk over /ExtGState; the first dictionary found for gsID wins, even
            // if a parent defines the same name.
            PdfCosDictionary foundState = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergeExtGState = page[PdfNames.ExtGState] as PdfCosDictionary;

                    if (mergeExtGState != null)
                    {
                        foundState = mergeExtGState[gsID] as PdfCosDictionary;
                    }
                }

                if (foundState != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundState;
        }


        protected PdfCosDictionary FindPropertyInResources(PdfCosDictionary containerDictionary, PdfCosName propertyID)
        {
            // /Parent-chain walk over /Properties, returning the nearest dictionary entry for
            // propertyID or null.
            PdfCosDictionary foundProperty = null;

            while (containerDictionary != null)
            {
                PdfCosDictionary page = containerDictionary[PdfNames.Resources] as PdfCosDictionary;

                if (page != null)
                {
                    PdfCosDictionary mergeProperties = page[PdfNames.Properties] as PdfCosDictionary;

                    if (mergeProperties != null)
                    {
                        foundProperty = mergeProperties[propertyID] as PdfCosDictionary;
                    }
                }

                if (foundProperty != null)
                {
                    break;
                }

                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return foundProperty;
        }


        protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
        {
            // Slots 1 to 6 form the matrix, so "2 0 0 2 10 20 cm" passes (2, 0, 0, 2, 10, 20) to
            // gs.CTM.Multiply.
            PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4],
                doubleOperands[5], doubleOperands[6]);
            gs.CTM.Multiply(m);
        }


        protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container,
            PdfCosName colorSpaceID)
        {
            // The ID is recorded before the lookup, so it changes even when the lookup fails and
            // StrokeColorSpace keeps its earlier object.
            gs.StrokeColorSpaceID = colorSpaceID.Value;
            PdfCosObject colorSpace = FindColorSpaceInResources(container, colorSpaceID);

            if (colorSpace != null)
            {
                // If CreateFromCosColorSpace returns null, that null is stored and ResourceName is
                // not set.
                gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);

                if (gs.StrokeColorSpace != null)
                {
                    gs.StrokeColorSpace.ResourceName = colorSpaceID.Value;
                }
            }
            else
            {
                // A bare /Pattern with no /ColorSpace resource entry gets a PdfPatternColorSpace
                // built with null and marks StrokePatternColorID as "/Pattern"; any other
                // unresolved name leaves the color space object as it was.
                if (colorSpaceID.Value == "/Pattern")
                {
                    gs.StrokePatternColorID = "/Pattern";
                    gs.StrokeColorSpace = new PdfPatternColorSpace(null);
                    gs.StrokeColorSpace.ResourceName = colorSpaceID.Value;
                }
            }
        }


        protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // Fill-side counterpart: FillColorSpaceID changes first, and an unresolved name other
            // than /Pattern leaves FillColorSpace unchanged.
            gs.FillColorSpaceID = colorSpaceID.Value;
            PdfCosObject colorSpace = FindColorSpaceInResources(container, colorSpaceID);

            if (colorSpace != null)
            {
                gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);

                if (gs.FillColorSpace != null)
                {
                    gs.FillColorSpace.ResourceName = colorSpaceID.Value;
                }
            }
            else
            {
                if (colorSpaceID.Value == "/Pattern")
                {
                    gs.FillPatternColorID = "/Pattern";
                    gs.FillColorSpace = new PdfPatternColorSpace(null);
                    gs.FillColorSpace.ResourceName = colorSpaceID.Value;
                }
            }
        }


        protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
        {
            // Clears the stroke pattern ID, then copies as many values as doubleOperands[0] counts
            // into a new StrokeColor array; "0.5 0.5 0.5" gives {0.5, 0.5, 0.5}, and a count of 0
            // gives an empty array.
            gs.StrokePatternColorID = "";
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.StrokeColor, 0, gs.StrokeColor.Length);
        }


        protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
        {
            // Clears the fill pattern ID and copies the counted operands into a new FillColor
            // array, in the same way as the stroke version.
            gs.FillPatternColorID = "";
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.FillColor, 0, gs.FillColor.Length);
        }


        protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
        {
            // Sets the space to DeviceRGB and copies the counted operands; the array length comes
            // from operands[0] rather than a fixed 3, and IsValidOperator is where a count of 3 is
            // checked.
            gs.StrokeColorSpaceID = "/DeviceRGB";
            gs.StrokeColorSpace = new PdfRgbColorSpace();
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.StrokeColor, 0, gs.StrokeColor.Length);
        }


        protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
        {
            // Fill-side DeviceRGB: "0.2 0.4 0.6" gives FillColor {0.2, 0.4, 0.6}.
            gs.FillColorSpaceID = "/DeviceRGB";
            gs.FillColorSpace = new PdfRgbColorSpace();
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.FillColor, 0, gs.FillColor.Length);
        }


        protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
        {
            // DeviceCMYK for stroking; the component count again comes from operands[0], and
            // IsValidOperator checks for 4.
            gs.StrokeColorSpaceID = "/DeviceCMYK";
            gs.StrokeColorSpace = new PdfCmykColorSpace();
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.StrokeColor, 0, gs.StrokeColor.Length);
        }


        protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
        {
            // DeviceCMYK for filling, with the same counted copy from slot 1.
            gs.FillColorSpaceID = "/DeviceCMYK";
            gs.FillColorSpace = new PdfCmykColorSpace();
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.FillColor, 0, gs.FillColor.Length);
        }


        protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
        {
            // DeviceGray for stroking; a single operand such as 0.5 gives StrokeColor {0.5}.
            gs.StrokeColorSpaceID = "/DeviceGray";
            gs.StrokeColorSpace = new PdfGrayColorSpace();
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.StrokeColor, 0, gs.StrokeColor.Length);
        }


        protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
        {
            // DeviceGray for filling, copying the counted operands from slot 1.
            gs.FillColorSpaceID = "/DeviceGray";
            gs.FillColorSpace = new PdfGrayColorSpace();
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy((Array)operands, 1, (Array)gs.FillColor, 0, gs.FillColor.Length);
        }


        protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
        {
            // Only slot 1 is read; any extra numbers are ignored.
            gs.LineWidth = operands[1];
        }


        protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
        {
            // The number is truncated to int before the enum cast, so 1.7 gives 1; a value with no
            // matching member is kept as that raw number.
            gs.LineCap = (PdfLineCap)(int)operands[1];
        }


        protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
        {
            // Same truncating cast as HandleSetLineCap, applied to LineJoin.
            gs.LineJoin = (PdfLineJoin)(int)operands[1];
        }


        protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands,
            List<PdfCosObject> objectOperands)
        {
            // The dash phase comes from the first number only when one is present; otherwise the
            // previous phase stays. For "[3 2] 0 d" the phase is 0 and the pattern is {3, 2}.
            if (operands[0] > 0)
            {
                gs.DashPhase = operands[1];
            }

            if (objectOperands.Count > 0)
            {
                // The first object operand is read as an array and each element is converted with
                // GetElementAsNumber; an empty array gives an empty pattern.
                PdfCosArray arr = objectOperands[0] as PdfCosArray;
                double[] pattern = new double[arr.Length];

                for (int i = 0; i < pattern.Length; i++)
                {
                    pattern[i] = arr.GetElementAsNumber(i);
                }

                gs.DashPattern = pattern;
            }
        }


        protected void HandleBeginText(PdfGraphicsState gs)
        {
            // Both Tm and Tlm are replaced by newly made PdfMatrix objects, so nothing from an
            // earlier text block carries over.
            gs.Tm = new PdfMatrix();
            gs.Tlm = new PdfMatrix();
        }


        protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
        {
            // Tm is built from slots 1 to 6, and Tlm receives a new PdfMatrix made from Tm instead
            // of sharing the Tm object.
            gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }


        protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
        {
            // Tm is moved by the values in slots 1 and 2, then Tlm is rebuilt from the moved Tm.
            gs.Tm.Translate(operands[1], operands[2]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }


        protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
        {
            HandleMoveTextPosition(gs, operands);
            // The leading is set to minus the vertical offset: "0 -14" moves down 14 and sets
            // TextLeading to 14, which HandleMoveStartNextTextLine uses later.
            gs.TextLeading = -operands[2];
        }


        protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
        {
            // Moves down by the current leading: with TextLeading 14 this translates by (0, -14),
            // then Tlm is rebuilt from Tm.
            gs.Tm.Translate(0, -gs.TextLeading);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }


        protected void HandleSetCharacterSpacing(PdfGraphicsState gs, double[] operands)
        {
            gs.CharacterSpacing = operands[1];
        }


        protected void HandleSetWordSpacing(PdfGraphicsState gs, double[] operands)
        {
            gs.WordSpacing = operands[1];
        }


        protected void HandleSetTextHorizontalScaling(PdfGraphicsState gs, double[] operands)
        {
            // The operand is a percentage, so 100 becomes 1.0 and 50 becomes 0.5.
            gs.HorizontalScaling = operands[1] / 100;
        }


        protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
        {
            gs.TextLeading = operands[1];
        }


        protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
        {
            // Truncated to int and cast, so 2.9 becomes mode 2.
            gs.TextRenderingMode = (PdfTextRenderingMode)(int)operands[1];
        }


        protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
        {
            gs.TextRise = operands[1];
        }


        protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary,
            bool decodeImageData)
        {
            // Builds an image stream from the inline dictionary, can decode it, and leaves
            // reasonHandle's stream after the closing "EI" marker. A null imageDictionary means
            // the dictionary has not been read yet, so it is read here from the current position.
            if (imageDictionary == null)
            {
                imageDictionary = reasonHandle.ReadDictionary(workBuffer, 0, 0);
            }

            int b = reasonHandle.Stream.Peek();

            // Skips one CR, LF or space byte after the dictionary, plus one LF directly after it,
            // so CR LF counts as a single separator before the image bytes.
            if (b == 13 || b == 10 || b == 32)
            {
                reasonHandle.Stream.ReadByte();

                if (reasonHandle.Stream.Peek() == 10)
                {
                    b = reasonHandle.Stream.ReadByte();
                }
            }

            // The key fixes below apply to the stream returned by HideTreeNode, and the decoder
            // and the size computation read that same object.
            PdfCosStream stream = imageDictionary.HideTreeNode();

            // Each short inline-image key is moved to its full name only when the full key is
            // absent, and the short key is then set to null; when both exist, the full key wins
            // and the short one is left in place.
            if (stream[PdfNames.ColorSpace] == null)
            {
                stream[PdfNames.ColorSpace] = stream[PdfNames.CS];
                stream[PdfNames.CS] = null;
            }

            PdfCosName colorSpace = stream[PdfNames.ColorSpace] as PdfCosName;

            if (colorSpace != null)
            {
                // A named color space is replaced by the container's resource object when it has
                // one; otherwise the name stays, which covers device names such as /DeviceRGB.
                PdfCosObject resourceColorSpace = container.GetColorSpaceResource(colorSpace);

                if (resourceColorSpace != null)
                {
                    stream[PdfNames.ColorSpace] = resourceColorSpace;
                }
            }

            if (stream[PdfNames.Width] == null)
            {
                stream[PdfNames.Width] = stream[PdfNames.W];
                stream[PdfNames.W] = null;
            }

            if (stream[PdfNames.Height] == null)
            {
                stream[PdfNames.Height] = stream[PdfNames.H];
                stream[PdfNames.H] = null;
            }

            if (stream[PdfNames.BitsPerComponent] == null)
            {
                stream[PdfNames.BitsPerComponent] = stream["/BPC"];
                stream["/BPC"] = null;
            }

            if (stream[PdfNames.Decode] == null)
            {
                stream[PdfNames.Decode] = stream[PdfNames.D];
                stream[PdfNames.D] = null;
            }

            if (stream[PdfNames.ImageMask] == null)
            {
                stream[PdfNames.ImageMask] = stream["/IM"];
                stream["/IM"] = null;
            }

            if (stream[PdfNames.DecodeParms] == null)
            {
                stream[PdfNames.DecodeParms] = stream[PdfNames.DP];
                stream[PdfNames.DP] = null;
            }

            if (stream[PdfNames.Filter] == null)
            {
                stream[PdfNames.Filter] = stream[PdfNames.F];
                stream[PdfNames.F] = null;
            }

            int prevB = 0;
            PdfVisualImage visualImage = null;

            if (decodeImageData)
            {
                // The decoder reads straight from the content stream, with KeepPosition set, and
                // the position is sampled before and after decoding.
                stream.InternalStream = reasonHandle.Stream;
                stream.KeepPosition = true;
                long a1 = reasonHandle.Stream.Position;
                visualImage = PdfImageDecoder.Decode(stream, true, true, null);
                long a2 = reasonHandle.Stream.Position;

                // If decoding left the position where it was, the position is advanced by the
                // decoded ImageStream's length so that the scan below starts after the image data.
                if (a1 == a2)
                {
                    reasonHandle.Stream.Position += visualImage.ImageStream.Length;
                }

                b = reasonHandle.Stream.Peek();

                // If the next byte is 'I', b is set to 'E' (69) and prevB to a space, so the
                // loop's first pass reads that 'I' and can stop at once when whitespace follows
                // it.
                if (b == 'I')
                {
                    b = 69; prevB = 32;
                }
                else if (b == 'E')
                {
                    // If the next byte is 'E', it is consumed and prevB counts as whitespace, so
                    // the loop next reads the byte after it and can match 'I'.
                    prevB = 32;
                    int c = reasonHandle.Stream.ReadByte();
                }
            }
            else
            {
                // Without a filter the raw data size is computed and skipped. At 1 bit per
                // component a row takes (width + 7) / 8 bytes, so width 10 gives 2; at 8 bits it
                // takes width times the component count, so width 10 in RGB gives 30. Other bit
                // depths give 0 bytes per row, and with a filter nothing is skipped, so the marker
                // scan walks through the data itself.
                if (stream[PdfNames.Filter] == null)
                {
                    int wd = stream.EditMenu(PdfNames.Width, 0);
                    int ht = stream.EditMenu(PdfNames.Height, 0);
                    int bpc = stream.EditMenu(PdfNames.BitsPerComponent, 0);
                    int cc = 1;

                    if (stream[PdfNames.ColorSpace] != null)
                    {
                        // The component count stays at 1 when there is no color space entry.
                        cc = PdfColorSpace.CreateFromCosColorSpace(stream[PdfNames.ColorSpace]).ColorComponentCount;
                    }

                    int bpl = 0;

                    switch (bpc)
                    {
                        case 1: bpl = (wd + 7) / 8; break;
                        case 8: bpl = wd * cc; break;
                    }

                    // Skipping height times row bytes (5 rows of 30 bytes is 150) lands just after
                    // the data; b is set to a space so the scan starts by reading the next byte
                    // with no 'E' pending.
                    reasonHandle.Stream.Position += ht * bpl;
                    b = 32;
                }
            }

            // This scans for the 'E' 'I' pair that ends the inline image. It counts only when the
            // byte after 'I' passes PdfSyntax.IsWhiteSpace and the byte before 'E' passes it
            // too or is '>' or '~'. This keeps an "EI" inside the binary data from ending the
            // image early. At the end of the stream the loop stops without finding a marker.
            while (b != -1)
            {
                if (b == 69)
                {
                    b = reasonHandle.Stream.ReadByte();

                    if (b == 73)
                    {
                        if (PdfSyntax.IsWhiteSpace(reasonHandle.Stream.Peek()))
                        {
                            if (PdfSyntax.IsWhiteSpace(prevB) || prevB == '>' || prevB == '~')
                            {
                                break;
                            }
                        }
                    }
                }

                // The byte just examined becomes prevB before the next one is read, which gives
                // the whitespace test its preceding byte.
                prevB = b;
                b = reasonHandle.Stream.ReadByte();
            }

            // Null when decodeImageData is false; otherwise the object returned by
            // PdfImageDecoder.Decode.
            return visualImage;
        }
    }
}
