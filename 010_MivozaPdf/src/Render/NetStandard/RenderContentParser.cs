/*
 * Interprets a content stream for drawing. HandleOperator receives each operator with a
 * count-prefixed number array and its object operands, changes the state on top of the graphics
 * state stack, and raises events for painting, clipping, images, forms, shadings, patterns and
 * text. Path operators build one GraphicPath that the next painting operator hands out and then
 * replaces, and a W or W* clip waits until that operator. q and Q push and pop state copies, and
 * each pop, like the end of parsing, raises ClipRestored once for every clip level the popped
 * state held beyond the one it returns to. Fonts are built once per font dictionary and reused by
 * later Tf operators.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Runs a content stream for rendering: keeps the graphics and text state, builds the paths
    /// and glyph runs, and hands every painting step to the handlers. The resources come from
    /// Context, the page, form or pattern whose content is parsed.
    /// </summary>
    internal class RenderContentParser : PdfContentParser
    {
        /// <summary>
        /// Font programs for fonts the document does not embed.
        /// </summary>
        internal PdfFontSubstitution fontSubstitution;
        /// <summary>
        /// How images are decoded.
        /// </summary>
        internal PdfImageDecoderContext imageDecoderContext;
        /// <summary>
        /// What happens with damaged content.
        /// </summary>
        internal XfaErrorHandling errorHandling;

        /// <summary>
        /// Painting happens only in handlers of these events; the parser draws nothing itself and
        /// skips any event that has no handler.
        /// </summary>
        internal event StrokePathHandler PathStroked;
        internal event FillPathHandler PathFilled;
        internal event ClipPathHandler PathClipped;
        internal event RestoreClipHandler ClipRestored;
        internal event ShadingHandler ShadingPainted;
        internal event GraphicsStateHandler SoftMaskSet;
        internal event ImageHandler ImageDrawn;
        internal event ImageHandler MaskedImageDrawn;
        internal event ImageHandler ImageMaskDrawn;
        internal event FormHandler FormDrawn;
        internal event PatternHandler TilingPatternSelected;
        internal event GraphicsStateHandler TextShown;

        /// <summary>
        /// The path being built, replaced by an empty one after each painting operator;
        /// currentX/currentY track the current point that v needs, and startX/startY the subpath
        /// start that h returns to.
        /// </summary>
        private GraphicPath path;
        private double currentX, currentY, startX, startY;
        /// <summary>
        /// hasClip marks a W or W* seen since the last painting operator; clipMode keeps its fill
        /// rule until Paint applies it.
        /// </summary>
        private bool hasClip;
        /// <summary>
        /// The clip depth of the state the parser started from; HandleEndParsing closes only the
        /// levels above it.
        /// </summary>
        private int initialClipDepth;
        private PdfFillMode clipMode;
        /// <summary>
        /// Built fonts, keyed by font dictionary, kept for the life of this parser.
        /// </summary>
        private Dictionary<PdfCosDictionary, RenderFont> fonts = new Dictionary<PdfCosDictionary, RenderFont>();

        /// <summary>
        /// A page parser starts from a new default state, and its initial clip depth stays 0.
        /// </summary>
        internal RenderContentParser()
        {
            ConnectNetwork(new PdfRenderingGraphicsState());
            path = new GraphicPath();
        }

        /// <summary>
        /// A form or pattern parser starts from a state built from the caller's, and it records the
        /// caller's clip depth as its floor.
        /// </summary>
        internal RenderContentParser(PdfRenderingGraphicsState state)
        {
            ConnectNetwork(new PdfRenderingGraphicsState(state));
            path = new GraphicPath();
            initialClipDepth = state.ClipDepth;
        }

        /// <summary>
        /// Closes the clips the content opened and left open, so a form or pattern leaves the
        /// clip as it found it.
        /// </summary>
        public override void HandleEndParsing()
        {
            // Example: entered at depth 2 and ended at depth 5 gives three ClipRestored calls;
            // ending at depth 2 or below gives none.
            for (int i = initialClipDepth; i < State.ClipDepth; i++)
            {
                ClipRestored?.Invoke();
            }
        }

        /// <summary>
        /// The state on top of the stack, which every operator reads and changes.
        /// </summary>
        private PdfRenderingGraphicsState State
        {
            get { return (PdfRenderingGraphicsState)graphicsState.Peek(); }
        }

        /// <summary>
        /// The resource holder being parsed; when the context is not a PdfContentStreamContainer
        /// this is null, so every resource lookup below yields nothing and the operator is skipped.
        /// </summary>
        private PdfContentStreamContainer Container
        {
            get { return context as PdfContentStreamContainer; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // The first number is the count of numeric operands that follow. n gets a new array of
            // just those numbers, so storing n in the state, as the colour operators do, shares it
            // with no other call. Example: [3, 1, 0, 0] gives n = {1, 0, 0}.
            int count = (int)doubleOperands[0];
            double[] n = new double[count];
            Array.Copy(doubleOperands, 1, n, 0, count);
            // Each case below that checks count ignores an operator with too few numbers instead
            // of failing.
            PdfRenderingGraphicsState state = State;
            switch (op)
            {
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    // The new top is built from the current state, so later changes alter only it
                    // until the matching Q.
                    graphicsState.Push(new PdfRenderingGraphicsState(state));
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    // The bottom state is never popped, so an unmatched Q is ignored.
                    if (graphicsState.Count > 1)
                    {
                        // After the pop, State is the outer state; the loop raises one
                        // ClipRestored per level the inner state added. Example: depths 2 and 4
                        // give two calls.
                        PdfRenderingGraphicsState popped = (PdfRenderingGraphicsState)graphicsState.Pop();
                        // Every clip opened since the matching q is closed again.
                        for (int i = State.ClipDepth; i < popped.ClipDepth; i++)
                        {
                            ClipRestored?.Invoke();
                        }
                    }
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    if (count >= 6)
                    {
                        // The new matrix is put in front of the CTM, so it acts in the current
                        // user space: 1 0 0 1 10 20 cm shifts later drawing by (10, 20) in the
                        // current units.
                        state.CTM = PdfMatrix.Product(new PdfMatrix(n[0], n[1], n[2], n[3], n[4], n[5]), state.CTM);
                    }
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    if (count >= 1) state.LineWidth = n[0];
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    // The operand is truncated to an int before the cast, so 1.7 gives cap 1.
                    if (count >= 1) state.LineCap = (PdfLineCap)(int)n[0];
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    if (count >= 1) state.LineJoin = (PdfLineJoin)(int)n[0];
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    if (count >= 1) state.MiterLimit = n[0];
                    break;
                case PdfContentStreamOperatorType.SetLineDashPattern:
                    // Without an array, or with an empty one, the dash pattern is cleared; the
                    // phase defaults to 0 when no number is given.
                    PdfCosArray dashArray = objectOperands.Count > 0 ? objectOperands[0] as PdfCosArray : null;
                    state.DashPattern = dashArray != null && dashArray.Length > 0 ? dashArray.ToDoubleArray() : null;
                    state.DashPhase = count >= 1 ? n[0] : 0;
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    // Name takes the last object operand, here the ExtGState resource name.
                    SetGraphicsState(Name(objectOperands), state);
                    break;

                case PdfContentStreamOperatorType.MoveTo:
                    if (count >= 2)
                    {
                        // A move starts a subpath, so it sets both the current point and the start
                        // that h returns to.
                        path.GenMove(n[0], n[1]);
                        currentX = startX = n[0];
                        currentY = startY = n[1];
                    }
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    if (count >= 2)
                    {
                        path.GenLine(n[0], n[1]);
                        currentX = n[0];
                        currentY = n[1];
                    }
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    if (count >= 6)
                    {
                        path.GenC(n[0], n[1], n[2], n[3], n[4], n[5]);
                        currentX = n[4];
                        currentY = n[5];
                    }
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    if (count >= 4)
                    {
                        // v takes the current point as the first control point, which is why every
                        // path operator keeps currentX and currentY up to date.
                        path.GenC(currentX, currentY, n[0], n[1], n[2], n[3]);
                        currentX = n[2];
                        currentY = n[3];
                    }
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    if (count >= 4)
                    {
                        // y repeats the end point as the second control point.
                        path.GenC(n[0], n[1], n[2], n[3], n[2], n[3]);
                        currentX = n[2];
                        currentY = n[3];
                    }
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    if (count >= 4)
                    {
                        // re builds a closed four-sided subpath, and the current point becomes its
                        // corner (x, y). Example: 10 20 30 40 re gives corners (10,20), (40,20),
                        // (40,60) and (10,60).
                        path.GenMove(n[0], n[1]);
                        path.GenLine(n[0] + n[2], n[1]);
                        path.GenLine(n[0] + n[2], n[1] + n[3]);
                        path.GenLine(n[0], n[1] + n[3]);
                        path.AddPoly();
                        currentX = startX = n[0];
                        currentY = startY = n[1];
                    }
                    break;
                case PdfContentStreamOperatorType.CloseSubpath:
                    // h closes the subpath and moves the current point back to its start.
                    path.AddPoly();
                    currentX = startX;
                    currentY = startY;
                    break;

                case PdfContentStreamOperatorType.Stroke:
                    Paint(false, true, PdfFillMode.NonZeroWinding);
                    break;
                case PdfContentStreamOperatorType.CloseStroke:
                    // Closing first makes s also stroke the segment back to the subpath start.
                    path.AddPoly();
                    Paint(false, true, PdfFillMode.NonZeroWinding);
                    break;
                case PdfContentStreamOperatorType.FillNonZero:
                case PdfContentStreamOperatorType.FillNonZero2:
                    Paint(true, false, PdfFillMode.NonZeroWinding);
                    break;
                case PdfContentStreamOperatorType.FillOddEven:
                    Paint(true, false, PdfFillMode.EvenOdd);
                    break;
                case PdfContentStreamOperatorType.FillNonZeroStroke:
                    Paint(true, true, PdfFillMode.NonZeroWinding);
                    break;
                case PdfContentStreamOperatorType.FillEvenOddStroke:
                    Paint(true, true, PdfFillMode.EvenOdd);
                    break;
                case PdfContentStreamOperatorType.CloseFillNonZeroStroke:
                    path.AddPoly();
                    Paint(true, true, PdfFillMode.NonZeroWinding);
                    break;
                case PdfContentStreamOperatorType.CloseFillEvenOddStroke:
                    path.AddPoly();
                    Paint(true, true, PdfFillMode.EvenOdd);
                    break;
                case PdfContentStreamOperatorType.EndPath:
                    // n paints nothing but still applies a pending clip and discards the path.
                    Paint(false, false, PdfFillMode.NonZeroWinding);
                    break;
                case PdfContentStreamOperatorType.SetClipNonZero:
                    // The clip is only recorded here; it takes effect in Paint, after the same
                    // painting operator has drawn the path.
                    hasClip = true;
                    clipMode = PdfFillMode.NonZeroWinding;
                    break;
                case PdfContentStreamOperatorType.SetClipEvenOdd:
                    hasClip = true;
                    clipMode = PdfFillMode.EvenOdd;
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    // Changing the colour space resets the colour to that space's initial colour,
                    // so no sc or scn has to follow.
                    state.StrokeColorSpace = ColorSpace(Name(objectOperands));
                    state.StrokeColor = InitialColor(state.StrokeColorSpace);
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    state.FillColorSpace = ColorSpace(Name(objectOperands));
                    state.FillColor = InitialColor(state.FillColorSpace);
                    break;
                case PdfContentStreamOperatorType.SetStrokeColor:
                case PdfContentStreamOperatorType.SetStrokeColorN:
                    // SetColor handles both the plain component operators and the pattern-name
                    // form.
                    SetColor(state, true, n, objectOperands);
                    break;
                case PdfContentStreamOperatorType.SetFillColor:
                case PdfContentStreamOperatorType.SetFillColorN:
                    SetColor(state, false, n, objectOperands);
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    // The device colour operators replace both the space and the colour; n holds
                    // the components as given, one for g, three for rg and four for k.
                    state.StrokeColorSpace = new PdfGrayColorSpace();
                    state.StrokeColor = n;
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    state.FillColorSpace = new PdfGrayColorSpace();
                    state.FillColor = n;
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    state.StrokeColorSpace = new PdfRgbColorSpace();
                    state.StrokeColor = n;
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    state.FillColorSpace = new PdfRgbColorSpace();
                    state.FillColor = n;
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    state.StrokeColorSpace = new PdfCmykColorSpace();
                    state.StrokeColor = n;
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    state.FillColorSpace = new PdfCmykColorSpace();
                    state.FillColor = n;
                    break;

                case PdfContentStreamOperatorType.SetShading:
                    // The shading is painted at once with the current state; a name that does not
                    // resolve paints nothing.
                    PdfCosDictionary shading = Container != null ? Container.GetShadingResource(Name(objectOperands)) : null;
                    if (shading != null)
                    {
                        ShadingPainted?.Invoke(GraphicShading.FromDictionary(shading), state);
                    }
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    DisplayXObject(Name(objectOperands), state);
                    break;

                case PdfContentStreamOperatorType.BeginText:
                    // BT resets both the text matrix and the line matrix to identity.
                    state.Tm = new PdfMatrix();
                    state.Tlm = new PdfMatrix();
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    if (count >= 1) state.CharacterSpacing = n[0];
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    if (count >= 1) state.WordSpacing = n[0];
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    // Tz takes a percentage: 50 is stored as 0.5, which then scales glyph matrices
                    // and advances.
                    if (count >= 1) state.HorizontalScaling = n[0] / 100;
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    if (count >= 1) state.TextLeading = n[0];
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    if (count >= 1) state.TextRenderingMode = (PdfTextRenderingMode)(int)n[0];
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    if (count >= 1) state.TextRise = n[0];
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // Tf without a size number sets size 0.
                    SetFont(Name(objectOperands), count >= 1 ? n[0] : 0, state);
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    if (count >= 2) MoveText(state, n[0], n[1]);
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    if (count >= 2)
                    {
                        // TD also sets the leading to minus its y offset: 0 -14 TD gives leading
                        // 14, so a later T* moves down 14.
                        state.TextLeading = -n[1];
                        MoveText(state, n[0], n[1]);
                    }
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    if (count >= 6)
                    {
                        // Tm sets both matrices, and Tlm gets its own copy so that Advance never
                        // moves the line start.
                        state.Tm = new PdfMatrix(n[0], n[1], n[2], n[3], n[4], n[5]);
                        state.Tlm = new PdfMatrix(state.Tm);
                    }
                    break;
                case PdfContentStreamOperatorType.MoveStartNextTextLine:
                    // T* moves to the next line by the current leading.
                    MoveText(state, 0, -state.TextLeading);
                    break;
                case PdfContentStreamOperatorType.ShowText:
                    ShowText(state, objectOperands.Count > 0 ? objectOperands[0] as PdfCosString : null);
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    // Strings and numbers act in order, and other item types are skipped. Example:
                    // the number 120 with font size 10 and scaling 1 moves the next glyph 1.2
                    // units left.
                    PdfCosArray items = objectOperands.Count > 0 ? objectOperands[0] as PdfCosArray : null;
                    for (int i = 0; items != null && i < items.Length; i++)
                    {
                        if (items[i] is PdfCosString)
                        {
                            ShowText(state, items[i] as PdfCosString);
                        }
                        else if (items[i] is PdfCosNumber)
                        {
                            // A number moves the next glyph left by thousandths of the font size.
                            Advance(state, -(items[i] as PdfCosNumber).Value / 1000 * state.FontSize * state.HorizontalScaling);
                        }
                    }
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    // ' moves to the next line first, then shows the string as Tj does.
                    MoveText(state, 0, -state.TextLeading);
                    ShowText(state, objectOperands.Count > 0 ? objectOperands[0] as PdfCosString : null);
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    if (count >= 2)
                    {
                        // " sets word and character spacing from its two numbers and then acts as
                        // '; with fewer numbers the spacings stay as they were.
                        state.WordSpacing = n[0];
                        state.CharacterSpacing = n[1];
                    }
                    MoveText(state, 0, -state.TextLeading);
                    ShowText(state, objectOperands.Count > 0 ? objectOperands[0] as PdfCosString : null);
                    break;
            }
        }

        /// <summary>
        /// The last object operand if it is a name, otherwise null: the resource name for gs, cs,
        /// sh, Do and Tf, and the pattern name that follows any colour components of scn.
        /// </summary>
        private static PdfCosName Name(List<PdfCosObject> objectOperands)
        {
            return objectOperands.Count > 0 ? objectOperands[objectOperands.Count - 1] as PdfCosName : null;
        }

        /// <summary>
        /// Paints the current path, then applies a pending clip, then starts a new path.
        /// </summary>
        private void Paint(bool fill, bool stroke, PdfFillMode fillMode)
        {
            PdfRenderingGraphicsState state = State;
            path.RemoveMove();
            if (fill)
            {
                // Fill comes before stroke, so for B and b the stroke is drawn over the fill.
                PathFilled?.Invoke(path, state, fillMode, false);
            }

            if (stroke)
            {
                PathStroked?.Invoke(path, state);
            }

            // The clip uses the path that was just painted and is reset afterwards, so it applies
            // once.
            if (hasClip)
            {
                PathClipped?.Invoke(path, state, clipMode, false);
                hasClip = false;
            }

            // A new object, so the path just handed to the handlers is never changed by later path
            // operators.
            path = new GraphicPath();
        }

        private PdfColorSpace ColorSpace(PdfCosName name)
        {
            // A missing name falls back to gray.
            if (name == null)
            {
                return new PdfGrayColorSpace();
            }

            // When the resources have no entry for the name, the name itself is passed to
            // CreateFromCosColorSpace.
            PdfCosObject resource = Container != null ? Container.GetColorSpaceResource(name) : null;
            // Init builds an indexed space's colour table, which ConvertToRgb reads.
            PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(resource != null ? resource : name);
            colorSpace.Init();
            return colorSpace;
        }

        /// <summary>
        /// The colour a colour space starts with: black, or the first index of an indexed space.
        /// </summary>
        private static double[] InitialColor(PdfColorSpace colorSpace)
        {
            // Pattern spaces have no components, so their colour is an empty array.
            if (colorSpace == null || colorSpace.Type == PdfColorSpaceType.Pattern)
            {
                return new double[0];
            }

            // Other spaces start at all zeros; CMYK gets K = 1, so it starts as (0, 0, 0, 1),
            // black rather than white.
            double[] color = new double[colorSpace.ColorComponentCount];
            if (colorSpace.Type == PdfColorSpaceType.Cmyk)
            {
                color[3] = 1;
            }

            return color;
        }

        private void SetColor(PdfRenderingGraphicsState state, bool isStroke, double[] values, List<PdfCosObject> objectOperands)
        {
            // Chooses the pattern branch only for a Pattern space with a name operand; in every
            // other case the numbers become the colour.
            PdfColorSpace colorSpace = isStroke ? state.StrokeColorSpace : state.FillColorSpace;
            PdfCosName patternName = Name(objectOperands);
            if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Pattern && patternName != null)
            {
                PdfCosDictionary pattern = Container != null ? Container.GetPatternResource(patternName) : null;
                if (pattern == null)
                {
                    return;
                }

                // A missing PatternType counts as 1, a tiling pattern, which is left to the
                // handler; any other type is taken as a shading pattern.
                if ((int)pattern.GetKeyValueAsNumber(PdfNames.GetMatchingName("/PatternType"), 1) == 1)
                {
                    TilingPatternSelected?.Invoke(pattern, state, isStroke);
                }
                else
                {
                    // A shading pattern paints its shading through the pattern's matrix.
                    GraphicPattern shadingPattern = new GraphicPattern();
                    PdfCosDictionary shading = pattern[PdfNames.Shading] as PdfCosDictionary;
                    shadingPattern.Shading = shading != null ? GraphicShading.FromDictionary(shading) : null;
                    PdfCosArray matrix = pattern[PdfNames.Matrix] as PdfCosArray;
                    // A Matrix that is not a six-element array gives the identity.
                    shadingPattern.Matrix = matrix != null && matrix.Length == 6 ? new PdfMatrix(matrix.ToDoubleArray()) : new PdfMatrix();
                    if (shadingPattern.Shading != null)
                    {
                        // The shading gets the pattern's matrix, so it is painted in pattern
                        // space.
                        shadingPattern.Shading.Matrix = shadingPattern.Matrix;
                    }
                    if (isStroke)
                    {
                        // Only the pattern is set; the stored colour values stay as they were.
                        state.StrokePattern = shadingPattern;
                    }
                    else
                    {
                        state.FillPattern = shadingPattern;
                    }
                }

                return;
            }

            // Non-pattern colours are stored as given, one number per component.
            if (isStroke)
            {
                state.StrokeColor = values;
            }
            else
            {
                state.FillColor = values;
            }
        }

        private void SetGraphicsState(PdfCosName name, PdfRenderingGraphicsState state)
        {
            PdfCosDictionary parameters = Container != null && name != null ? Container.GetGraphicsStateResource(name) : null;
            if (parameters == null)
            {
                return;
            }

            // Each entry is read with the current value as its default, so keys missing from the
            // dictionary leave the state unchanged.
            state.LineWidth = parameters.GetKeyValueAsNumber(PdfNames.GetMatchingName("/LW"), state.LineWidth);
            // LC and LJ are truncated to int before the cast.
            state.LineCap = (PdfLineCap)(int)parameters.GetKeyValueAsNumber(PdfNames.GetMatchingName("/LC"), (int)state.LineCap);
            state.LineJoin = (PdfLineJoin)(int)parameters.GetKeyValueAsNumber(PdfNames.GetMatchingName("/LJ"), (int)state.LineJoin);
            state.MiterLimit = parameters.GetKeyValueAsNumber(PdfNames.GetMatchingName("/ML"), state.MiterLimit);
            // CA sets the stroking alpha and ca the non-stroking alpha.
            state.StrokeAlpha = parameters.GetKeyValueAsNumber(PdfNames.CA, state.StrokeAlpha);
            state.FillAlpha = parameters.GetKeyValueAsNumber(PdfNames.ca, state.FillAlpha);
            PdfCosArray dash = parameters[PdfNames.D] as PdfCosArray;
            // D is taken only in the form [dashArray phase]; any other shape is ignored.
            if (dash != null && dash.Length == 2 && dash[0] is PdfCosArray)
            {
                PdfCosArray pattern = dash[0] as PdfCosArray;
                state.DashPattern = pattern.Length > 0 ? pattern.ToDoubleArray() : null;
                state.DashPhase = dash.GetElementAsNumber(1);
            }

            PdfCosObject softMask = parameters[PdfNames.SMask];
            // A soft mask dictionary is stored and reported at once; a name such as /None clears
            // the mask without an event; any other value leaves it unchanged.
            if (softMask is PdfCosDictionary)
            {
                state.SoftMask = GraphicSoftMask.FromDictionary(softMask as PdfCosDictionary);
                SoftMaskSet?.Invoke(state);
            }
            else if (softMask is PdfCosName)
            {
                state.SoftMask = null;
            }
        }

        private void DisplayXObject(PdfCosName name, PdfRenderingGraphicsState state)
        {
            // An unknown name or a missing container draws nothing.
            PdfCosStream xobject = Container != null && name != null ? Container.GetXObjectResource(name) : null;
            if (xobject == null)
            {
                return;
            }

            // Only /Form and /Image are handled; any other subtype is skipped.
            string subtype = xobject.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype == "/Form")
            {
                FormDrawn?.Invoke(xobject, state);
            }
            else if (subtype == "/Image")
            {
                // When the decode returns null the image is skipped.
                PdfVisualImage image = PdfImageDecoder.Decode(xobject, true, true, imageDecoderContext);
                if (image == null)
                {
                    return;
                }

                // Exactly one event is raised: image masks come first, then images with a Mask,
                // then plain images; true is passed to the surface only for an image mask.
                if (image.IsImageMask)
                {
                    ImageMaskDrawn?.Invoke(new GraphicImage(new ImageRenderingSurface(image, true)), state);
                }
                else if (image.Mask != null)
                {
                    MaskedImageDrawn?.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), state);
                }
                else
                {
                    ImageDrawn?.Invoke(new GraphicImage(new ImageRenderingSurface(image, false)), state);
                }
            }
        }

        private void SetFont(PdfCosName name, double size, PdfRenderingGraphicsState state)
        {
            // The size is set before the lookup, so it applies even when the name does not
            // resolve, in which case the previous font stays current.
            state.FontSize = size;
            PdfCosDictionary fontDictionary = Container != null && name != null ? Container.GetFontResource(name) : null;
            if (fontDictionary == null)
            {
                return;
            }

            state.FontDictionary = fontDictionary;
            RenderFont font;
            // A font is built only the first time its dictionary is selected; repeated Tf
            // operators reuse the same RenderFont.
            if (!fonts.TryGetValue(fontDictionary, out font))
            {
                string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
                // Type0 and Type3 fonts have their own builders; any other subtype is built as a
                // simple font.
                font = subtype == "/Type0" ? RenderFontBuilder.LoadType0Font(fontDictionary, fontSubstitution)
                    : subtype == "/Type3" ? RenderFontBuilder.LoadType3Font(fontDictionary)
                    : RenderFontBuilder.LoadSimpleFont(fontDictionary, fontSubstitution);
                fonts[fontDictionary] = font;
            }

            state.RenderFont = font;
        }

        private static void MoveText(PdfRenderingGraphicsState state, double tx, double ty)
        {
            // Example: a line matrix at (72, 700) with no scaling and 0 -14 Td moves to (72, 686).
            state.Tlm = PdfMatrix.Product(new PdfMatrix(1, 0, 0, 1, tx, ty), state.Tlm);
            // Tm is reset to the new line start, which drops any advance made on the previous
            // line.
            state.Tm = new PdfMatrix(state.Tlm);
        }

        private static void Advance(PdfRenderingGraphicsState state, double tx)
        {
            // tx is in text space: it is put in front of Tm, so Tm's scale and rotation apply to
            // it.
            state.Tm = PdfMatrix.Product(new PdfMatrix(1, 0, 0, 1, tx, 0), state.Tm);
        }

        /// <summary>
        /// Places the glyphs of the string: each gets its origin in user space, the glyph matrix
        /// of the run is font size and scaling times the text matrix, and the text matrix moves on
        /// by the glyph's width and the spacings.
        /// </summary>
        private void ShowText(PdfRenderingGraphicsState state, PdfCosString text)
        {
            RenderFont font = state.RenderFont;
            // Without a string, a font or a font program, nothing is shown and the text matrix
            // does not move.
            if (text == null || font == null || font.FontFile == null || font.FontFile.Program == null)
            {
                return;
            }

            FontProgram loader = font.FontFile.Program;
            bool isType3 = loader.Kind == FontProgramKind.Type3;
            // Type0 fonts are read as two-byte codes, and all others as one byte per code.
            bool twoBytes = state.FontDictionary != null && state.FontDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == "/Type0";
            double scaling = state.HorizontalScaling;
            byte[] bytes = text.BinaryValue;
            double[] width = new double[3];
            // The list is cleared before and after the run, so TextShown handlers must read it
            // during the event.
            state.GlyphDisplayContextList.Clear();
            // Example: size 12, scaling 0.5 and rise 3 give [6 0 0 12 0 3] times Tm.
            state.TextMatrix = PdfMatrix.Product(new PdfMatrix(state.FontSize * scaling, 0, 0, state.FontSize, 0, state.TextRise), state.Tm);
            for (int i = 0; i < bytes.Length; i += twoBytes ? 2 : 1)
            {
                // Example: bytes 0x01 0x02 give code 258; an odd last byte is padded with 0, so
                // 0x05 alone gives 1280.
                int code = twoBytes ? (bytes[i] << 8) | (i + 1 < bytes.Length ? bytes[i + 1] : 0) : bytes[i];
                // The origin includes the rise, applied in text space before Tm.
                PdfMatrix origin = PdfMatrix.Product(new PdfMatrix(1, 0, 0, 1, 0, state.TextRise), state.Tm);
                GlyphDisplayContext glyph = new GlyphDisplayContext();
                glyph.X = origin.TX;
                glyph.Y = origin.TY;
                // Type 3 glyphs keep their code and get no outline here; other fonts map the code
                // through the font and take the outline from the program's cache.
                glyph.GlyphIndex = isType3 ? code : font.GlyphIndex(code);
                if (!isType3)
                {
                    glyph.VectorGlyph = loader.GetGlyph(glyph.GlyphIndex);
                }

                state.GlyphDisplayContextList.Add(glyph);

                // GetWidth fills the three-element array; only its third value, in thousandths of
                // text space, is used.
                font.GetWidth(code, width);
                // Example: width 500, size 12 and character spacing 0.5 give 6.5; a single-byte
                // space with word spacing 2 gives 8.5, and scaling 0.5 then moves Tm by 4.25.
                double advance = width[2] / 1000 * state.FontSize + state.CharacterSpacing;
                // Word spacing applies only to the single-byte code 32, never to two-byte codes.
                if (!twoBytes && code == 32)
                {
                    advance += state.WordSpacing;
                }

                // Advances are made even for invisible text, so later strings still start in the
                // right place.
                Advance(state, advance * scaling);
            }

            // Invisible text (mode 3) raises no event.
            if (state.TextRenderingMode != PdfTextRenderingMode.NoFillNoStrokeText)
            {
                TextShown?.Invoke(state);
            }

            state.GlyphDisplayContextList.Clear();
        }
    }
}
