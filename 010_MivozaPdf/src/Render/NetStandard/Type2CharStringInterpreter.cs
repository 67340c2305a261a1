/*
 * Converts the charstring bytecode of a CFF font program into a vector outline for one glyph.
 * BuildGlyph resolves the glyph index and fetches its charstring. Execute decodes numeric operands
 * onto an OperandStack and dispatches each operator byte to a helper. Path helpers consume
 * operands from the bottom of the stack and append relative segments. Hint helpers only count
 * stems, so Execute knows how many mask bytes to skip. Subroutine calls and the accented-character
 * form of endchar re-enter Execute with the same stack, stem count and path, and the shared
 * nestingDepth limits how deep that recursion goes.
 */
using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class Type2CharStringInterpreter
    {
        byte[] workBuffer;

        /// <summary>
        /// Source of charstrings, subroutines, charset, font dicts and matrices; every lookup in
        /// this class goes through it.
        /// </summary>
        CffFontProgram fontProgram;

        /// <summary>
        /// Storage for the put and get operators, with 64 slots. It is an instance field that is
        /// never cleared, so values written while one glyph is built stay visible to later glyphs
        /// built by the same interpreter.
        /// </summary>
        double[] transientArray;

        /// <summary>
        /// Upper bound on nestingDepth. A local, global or accent call made at this depth is
        /// skipped, which stops self-calling subroutines from recursing without limit.
        /// </summary>
        const int MaxSubrNesting = 10;

        /// <summary>
        /// Current recursion depth across CallSubr, CallGSubr and EndChar. It is incremented before
        /// and decremented in a finally block after each nested Execute, so it returns to zero even
        /// if a nested run throws.
        /// </summary>
        int nestingDepth;

        internal Type2CharStringInterpreter(CffFontProgram fontProgram)
        {
            this.fontProgram = fontProgram;
            this.workBuffer = new byte[32];
            transientArray = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index cannot be resolved or has no charstring;
        /// otherwise returns one containing a single transformed path.
        /// </summary>
        internal GlyphDefinition BuildGlyph(int glyphIndex)
        {
            var glyph = new GlyphDefinition();
            // When cidCount is not 65535 and the charset has ids, a nonzero incoming index is
            // treated as a charset id and mapped through GlyphOf. A mapping result of 0 yields an
            // empty glyph. Index 0 passes through unmapped.
            if (this.fontProgram.TopDict.cidCount != 65535 && this.fontProgram.GlyphCharset.ids != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.fontProgram.GlyphCharset.GlyphOf((ushort)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return glyph;
                    }
                }
            }
            else if (glyphIndex >= this.fontProgram.glyphCount)
            {
                return glyph;
            }

            var charString = this.fontProgram.CharString(glyphIndex);
            if (charString != null)
            {
                // The font dict index is resolved once here and passed down through every nested
                // Execute, so local subroutine lookups for this glyph all use the same dict.
                var fontDictIndex = this.fontProgram.FontDictOf(glyphIndex);
                var stemCount = 0;
                // The path is seeded with an item carrying command 1 and a two-element zero point
                // array, so the relative moves and lines that follow are measured from the origin.
                var startItem = new GraphicPathItem();
                startItem.ItemCommand = 1;
                startItem.Points = new double[2];
                var path = new GraphicPath(startItem);
                // A fresh operand stack and stem count per glyph; nested subroutine and accent
                // runs share both of them.
                var stack = new OperandStack();
                Execute(charString, fontDictIndex, stack, ref stemCount, path);
                // The top dict matrix is the default. It is replaced by the first font dict's
                // matrix only when that matrix is non-null and its M11 or M22 differs from 1. The
                // glyph's own fontDictIndex is not consulted here.
                PdfMatrix matrix = this.fontProgram.TopDict.fontMatrix;
                if (this.fontProgram.FontDicts != null)
                {
                    if (this.fontProgram.FontDicts.Count > 0)
                    {
                        CffFontDict fontDict = this.fontProgram.FontDicts[0];
                        if (fontDict != null)
                        {
                            if ((Object)(fontDict.fontMatrix) != null)
                            {
                                if (fontDict.fontMatrix.M11 != 1 || fontDict.fontMatrix.M22 != 1)
                                {
                                    matrix = fontDict.fontMatrix;
                                }
                            }
                        }
                    }
                }

                // The matrix is applied after interpretation, so all path coordinates stay in
                // charstring units until this point.
                PdfMatrix glyphMatrix = new PdfMatrix(matrix);
                path.TransformPath(glyphMatrix);
                glyph.Paths.Add(path);
            }

            return glyph;
        }

        /// <summary>
        /// Runs one charstring or subroutine body, byte by byte. Operand bytes push values;
        /// operator bytes call helpers that consume the stack. A truncated multi-byte operand ends
        /// this run early. widthPending is local, so each nested run starts with it set.
        /// </summary>
        void Execute(byte[] code, int fontDictIndex, OperandStack stack, ref int stemCount, GraphicPath path)
        {
            var widthPending = true;
            var op = 0;
            double value = 0;
            for (int i = 0; i < code.Length; i++)
            {
                op = code[i];
                // Single-byte operand: the value is the byte minus 139, giving -107 to 107. For
                // example, byte 139 pushes 0 and byte 32 pushes -107.
                if (op >= 32 && op <= 246)
                {
                    value = op - 139;
                    stack.Push(value);
                    continue;
                }

                // Two-byte positive operand covering 108 to 1131. For example, op 248 with next
                // byte 10 gives 1*256 + 10 + 108 = 374.
                if (op >= 247 && op <= 250)
                {
                    if (i + 1 >= code.Length)
                    {
                        return;
                    }

                    var next = code[i + 1];
                    value = (op - 247) * 256 + next + 108;
                    stack.Push(value);
                    i++;
                    continue;
                }

                // Two-byte negative operand covering -108 to -1131. For example, op 251 with next
                // byte 0 gives -108.
                if (op >= 251 && op <= 254)
                {
                    if (i + 1 >= code.Length)
                    {
                        return;
                    }

                    var next = code[i + 1];
                    value = -(op - 251) * 256 - next - 108;
                    stack.Push(value);
                    i++;
                    continue;
                }

                switch (op)
                {
                    // These operator bytes are consumed without touching the stack or the path.
                    // Byte 11 falls in this group, so a subroutine body simply runs until its
                    // bytes run out.
                    case 2:
                    case 9:
                    case 11:
                    case 13:
                    case 15:
                    case 16:
                    case 17:
                        continue;

                    // Five-byte operand holding a signed 16-bit integer part and a 16-bit fraction
                    // over 65536. For example, bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
                    case 255:
                        if (i + 4 >= code.Length)
                        {
                            return;
                        }

                        var integerPart = (short)((code[i + 1] << 8) + code[i + 2]);
                        var decimalPart = (code[i + 3] << 8) + code[i + 4];
                        value = integerPart + decimalPart / 65536f;
                        stack.Push(value);
                        i += 4;
                        continue;

                    // Three-byte operand holding a signed 16-bit big-endian integer. For example,
                    // FF FE gives -2.
                    case 28:
                        if (i + 2 >= code.Length)
                        {
                            return;
                        }

                        value = (short)((code[i + 1] << 8) + code[i + 2]);
                        stack.Push(value);
                        i += 2;
                        continue;

                    case 1:
                        HorizontalStems(stack, ref stemCount, ref widthPending);
                        continue;

                    case 3:
                        VerticalStems(stack, ref stemCount, ref widthPending);
                        continue;

                    case 4:
                        VMoveTo(stack, path, ref widthPending);
                        continue;

                    case 5:
                        RLineTo(stack, path);
                        continue;

                    case 6:
                        HLineTo(stack, path);
                        continue;

                    case 7:
                        VLineTo(stack, path);
                        continue;

                    case 8:
                        RRCurveTo(stack, path);
                        continue;

                    case 10:
                        CallSubr(fontDictIndex, stack, ref stemCount, path);
                        continue;

                    // Two-byte escape: the following byte selects the operator. Unknown selectors
                    // do nothing, and the shared i++ below skips the selector byte in every case.
                    case 12:
                        if (i + 1 >= code.Length)
                        {
                            return;
                        }

                        switch (code[i + 1])
                        {
                            case 3:
                                And(stack);
                                break;

                            case 4:
                                Or(stack);
                                break;

                            case 5:
                                Not(stack);
                                break;

                            case 9:
                                Abs(stack);
                                break;

                            case 10:
                                Add(stack);
                                break;

                            case 11:
                                Sub(stack);
                                break;

                            case 12:
                                Div(stack);
                                break;

                            case 14:
                                Neg(stack);
                                break;

                            case 15:
                                Eq(stack);
                                break;

                            case 18:
                                Drop(stack);
                                break;

                            case 20:
                                Put(stack);
                                break;

                            case 21:
                                Get(stack);
                                break;

                            case 22:
                                IfElse(stack);
                                break;

                            case 23:
                                PushRandom(stack);
                                break;

                            case 24:
                                Mul(stack);
                                break;

                            case 26:
                                Sqrt(stack);
                                break;

                            case 27:
                                Dup(stack);
                                break;

                            case 28:
                                Exch(stack);
                                break;

                            case 29:
                                Index(stack);
                                break;

                            case 30:
                                Roll(stack);
                                break;

                            case 34:
                                HFlex(stack, path);
                                break;

                            case 35:
                                Flex(stack, path);
                                break;

                            case 36:
                                HFlex1(stack, path);
                                break;

                            case 37:
                                Flex1(stack, path);
                                break;
                        }

                        i++;
                        continue;

                    // Draws the base and accent glyphs when the accented form of the operands is
                    // present. Execution continues with any bytes that follow.
                    case 14:
                        EndChar(fontDictIndex, stack, ref stemCount, path);
                        continue;

                    case 18:
                        HorizontalStems(stack, ref stemCount, ref widthPending);
                        continue;

                    // The helper returns how many mask bytes follow the operator, and they are
                    // skipped unread.
                    case 19:
                        i += HintMask(stack, ref stemCount, ref widthPending);
                        continue;

                    case 20:
                        i += CounterMask(stack, ref stemCount, ref widthPending);
                        continue;

                    case 21:
                        RMoveTo(stack, path, ref widthPending);
                        continue;

                    case 22:
                        HMoveTo(stack, path, ref widthPending);
                        continue;

                    case 23:
                        VerticalStems(stack, ref stemCount, ref widthPending);
                        continue;

                    case 24:
                        RCurveLine(stack, path);
                        continue;

                    case 25:
                        RLineCurve(stack, path);
                        continue;

                    case 26:
                        VVCurveTo(stack, path);
                        continue;

                    case 27:
                        HHCurveTo(stack, path);
                        continue;

                    case 30:
                        VHCurveTo(stack, path);
                        continue;

                    case 29:
                        CallGSubr(fontDictIndex, stack, ref stemCount, path);
                        continue;

                    case 31:
                        HVCurveTo(stack, path);
                        continue;
                }
            }
        }

        /// <summary>
        /// Consumes stem hint operands and only counts them. With widthPending set and an odd
        /// operand count, the bottom value is taken as the advance width and dropped. For example,
        /// 5 operands give one width and 2 stems.
        /// </summary>
        void HorizontalStems(OperandStack stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && stack.Count % 2 == 1)
            {
                double x = stack.PopBottom();
                widthPending = false;
            }

            // Each iteration removes one pair of operands and adds one stem.
            while (stack.Count > 0)
            {
                stemCount = stemCount + 1;
                double y = stack.Pop();
                double x = stack.Pop();
            }
        }

        void VerticalStems(OperandStack stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && stack.Count % 2 == 1)
            {
                double x = stack.PopBottom();
                widthPending = false;
            }

            while (stack.Count > 0)
            {
                stemCount = stemCount + 1;
                double y = stack.Pop();

                double x = stack.Pop();
            }
        }

        /// <summary>
        /// Counts any operands still on the stack as implicit vertical stems, then returns the mask
        /// length as ceil(stemCount / 8). For example, 9 stems give (9 - 1) / 8 + 1 = 2 bytes. With
        /// no stems the result is 0 and nothing is skipped.
        /// </summary>
        int HintMask(OperandStack stack, ref int stemCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.Count > 0)
            {
                VerticalStems(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                maskBytes = (stemCount - 1) / 8 + 1;
            }

            // The stack is cleared so leftover operands cannot reach the next operator.
            stack.Clear();

            return maskBytes;
        }

        /// <summary>
        /// Same counting and mask-length rule as HintMask; the mask bytes are skipped, not applied.
        /// </summary>
        int CounterMask(OperandStack stack, ref int stemCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.Count > 0)
            {
                VerticalStems(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                maskBytes = (stemCount - 1) / 8 + 1;
            }

            stack.Clear();

            return maskBytes;
        }

        /// <summary>
        /// Relative move by dx, dy. A third operand at the bottom, present only while widthPending
        /// is set and the count is odd, is the width and is discarded first.
        /// </summary>
        void RMoveTo(OperandStack stack, GraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.Count % 2 == 1)
                {
                    double y = stack.PopBottom();
                    widthPending = false;
                }
            }

            double x = stack.PopBottom();
            double x2 = stack.PopBottom();
            path.GenRel(x, x2);
            stack.Clear();
        }

        /// <summary>
        /// Horizontal move. Here the width shows up as an even count, two operands instead of one,
        /// so the bottom value is dropped before the dx is read.
        /// </summary>
        void HMoveTo(OperandStack stack, GraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.Count % 2 == 0)
                {
                    double x = stack.PopBottom();
                    widthPending = false;
                }
            }

            double x2 = stack.PopBottom();
            path.GenRel(x2, 0);
            stack.Clear();
        }

        /// <summary>
        /// Vertical move, with the same even-count width rule as HMoveTo.
        /// </summary>
        void VMoveTo(OperandStack stack, GraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.Count % 2 == 0)
                {
                    stack.PopBottom();
                    widthPending = false;
                }
            }

            double y = stack.PopBottom();
            path.GenRel(0, y);
            stack.Clear();
        }

        /// <summary>
        /// Each pair taken from the bottom adds one relative line. A trailing odd operand is
        /// discarded by the clear.
        /// </summary>
        void RLineTo(OperandStack stack, GraphicPath path)
        {
            while (stack.Count >= 2)
            {
                double x = stack.PopBottom();
                double y = stack.PopBottom();
                path.GenRelLine(x, y);
            }

            stack.Clear();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. An odd count starts with a horizontal
        /// line and then alternates in pairs; an even count alternates from the first pair onward.
        /// For example, 3 operands a b c give lines (a,0), (0,b), (c,0).
        /// </summary>
        void HLineTo(OperandStack stack, GraphicPath path)
        {
            if (stack.Count % 2 == 1)
            {
                double x = stack.PopBottom();
                path.GenRelLine(x, 0);
                while (stack.Count > 0)
                {
                    double y = stack.PopBottom();
                    path.GenRelLine(0, y);
                    x = stack.PopBottom();
                    path.GenRelLine(x, 0);
                }
            }
            else
            {
                while (stack.Count > 0)
                {
                    double x = stack.PopBottom();
                    path.GenRelLine(x, 0);
                    double y = stack.PopBottom();
                    path.GenRelLine(0, y);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo that begins with a vertical line. In the even branch the first value
        /// of each pair is a dy and the second a dx.
        /// </summary>
        void VLineTo(OperandStack stack, GraphicPath path)
        {
            if (stack.Count % 2 == 1)
            {
                double y = stack.PopBottom();
                path.GenRelLine(0, y);
                while (stack.Count > 0)
                {
                    double x = stack.PopBottom();
                    path.GenRelLine(x, 0);
                    y = stack.PopBottom();
                    path.GenRelLine(0, y);
                }
            }
            else
            {
                while (stack.Count > 0)
                {
                    double x = stack.PopBottom();
                    path.GenRelLine(0, x);
                    double y = stack.PopBottom();
                    path.GenRelLine(y, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six bottom operands is one relative curve: two control deltas and an end
        /// delta. Fewer than six leftovers are dropped.
        /// </summary>
        void RRCurveTo(OperandStack stack, GraphicPath path)
        {
            while (stack.Count >= 6)
            {
                double x = stack.PopBottom();
                double v = stack.PopBottom();
                double u = stack.PopBottom();
                double t = stack.PopBottom();
                double x2 = stack.PopBottom();
                double y = stack.PopBottom();
                path.GenRelC(x, v, u, t, x2, y);
            }

            stack.Clear();
        }

        /// <summary>
        /// Curves are drawn while at least 8 operands remain, so that the last two form the closing
        /// line. For example, 8 operands give one curve and then the line.
        /// </summary>
        void RCurveLine(OperandStack stack, GraphicPath path)
        {
            while (stack.Count >= 8)
            {
                double s = stack.PopBottom();
                double r = stack.PopBottom();
                double s2 = stack.PopBottom();
                double r1 = stack.PopBottom();
                double x = stack.PopBottom();
                double y = stack.PopBottom();
                path.GenRelC(s, r, s2, r1, x, y);
            }

            double q = stack.PopBottom();
            double q1 = stack.PopBottom();
            path.GenRelLine(q, q1);
            stack.Clear();
        }

        /// <summary>
        /// Lines are drawn while at least 8 operands remain, leaving the last six for the closing
        /// curve. For example, 10 operands give two lines at most until 6 or 7 remain, and then the
        /// curve.
        /// </summary>
        void RLineCurve(OperandStack stack, GraphicPath path)
        {
            while (stack.Count >= 8)
            {
                double x = stack.PopBottom();
                double y = stack.PopBottom();
                path.GenRelLine(x, y);
            }

            double p = stack.PopBottom();
            double p1 = stack.PopBottom();
            double p2 = stack.PopBottom();
            double p3 = stack.PopBottom();
            double o = stack.PopBottom();
            double o1 = stack.PopBottom();
            path.GenRelC(p, p1, p2, p3, o, o1);
            stack.Clear();
        }

        /// <summary>
        /// An odd count puts an extra dx at the bottom that applies only to the first curve's first
        /// control point. Each following group of four supplies dy1, dx2, dy2, dy3, with the end dx
        /// fixed at 0.
        /// </summary>
        void VVCurveTo(OperandStack stack, GraphicPath path)
        {
            double x = 0;
            if (stack.Count % 2 == 1)
            {
                x = stack.PopBottom();
            }

            while (stack.Count >= 4)
            {
                double y = stack.PopBottom();
                double a = stack.PopBottom();
                double b = stack.PopBottom();
                double c = stack.PopBottom();
                path.GenRelC(x, y, a, b, 0, c);
                // Reset so that only the first curve receives the optional leading dx.
                x = 0;
            }

            stack.Clear();
        }

        /// <summary>
        /// Horizontal counterpart of VVCurveTo. The optional leading value is a dy for the first
        /// control point, and each curve ends with dy 0.
        /// </summary>
        void HHCurveTo(OperandStack stack, GraphicPath path)
        {
            double x = 0;
            if (stack.Count % 2 == 1)
            {
                x = stack.PopBottom();
            }

            while (stack.Count >= 4)
            {
                double y = stack.PopBottom();
                double a = stack.PopBottom();
                double b = stack.PopBottom();
                double c = stack.PopBottom();
                path.GenRelC(y, x, a, b, c, 0);
                x = 0;
            }

            stack.Clear();
        }

        /// <summary>
        /// Curves alternate between vertical-start and horizontal-start tangents. A count that is 4
        /// or 5 mod 8 begins with one vertical-start curve; a count that is 0 or 1 mod 8 begins
        /// with a vertical-start and horizontal-start pair. In either case, an extra fifth value
        /// left for the last curve is popped from the top and becomes that curve's final cross-axis
        /// delta.
        /// </summary>
        void VHCurveTo(OperandStack stack, GraphicPath path)
        {
            var count = stack.Count;
            // For example, 13 operands give (13 - 4) % 8 = 1, so this branch runs. J stays 0 for
            // the first curve, which leaves 9 operands. The loop then draws a horizontal-start
            // curve, pops the top value as J with 5 left, and draws the last vertical-start curve
            // ending with dx = J.
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double J = 0;
                if (count == 5)
                {
                    J = stack.Pop();
                }

                path.GenRelC(0, stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), J);
                while (stack.Count >= 8)
                {
                    path.GenRelC(stack.PopBottom(), 0, stack.PopBottom(), stack.PopBottom(), 0, stack.PopBottom());
                    J = stack.Count == 5 ? stack.Pop() : 0;
                    path.GenRelC(0, stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), J);
                }
            }
            else
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (stack.Count >= 8)
                    {
                        path.GenRelC(0, stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), 0);
                        double J = stack.Count == 5 ? stack.Pop() : 0;
                        path.GenRelC(stack.PopBottom(), 0, stack.PopBottom(), stack.PopBottom(), J, stack.PopBottom());
                    }
                }
            }

            stack.Clear();
        }

        /// <summary>
        /// Mirror of VHCurveTo that starts with a horizontal tangent; it uses the same count rules
        /// and the same handling of the extra top value.
        /// </summary>
        void HVCurveTo(OperandStack stack, GraphicPath path)
        {
            var count = stack.Count;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double J = 0;
                if (count == 5)
                {
                    J = stack.Pop();
                }

                path.GenRelC(stack.PopBottom(), 0, stack.PopBottom(), stack.PopBottom(), J, stack.PopBottom());
                while (stack.Count >= 8)
                {
                    path.GenRelC(0, stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), 0);
                    J = stack.Count == 5 ? stack.Pop() : 0;
                    path.GenRelC(stack.PopBottom(), 0, stack.PopBottom(), stack.PopBottom(), J, stack.PopBottom());
                }
            }
            else
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (stack.Count >= 8)
                    {
                        path.GenRelC(stack.PopBottom(), 0, stack.PopBottom(), stack.PopBottom(), 0, stack.PopBottom());
                        double J = stack.Count == 5 ? stack.Pop() : 0;
                        path.GenRelC(0, stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), stack.PopBottom(), J);
                    }
                }
            }

            stack.Clear();
        }

        /// <summary>
        /// Draws two relative curves from the first 12 operands. A thirteenth value, if present, is
        /// removed by the clear without being used.
        /// </summary>
        void Flex(OperandStack stack, GraphicPath path)
        {
            double p = stack.PopBottom();
            double p1 = stack.PopBottom();
            double p2 = stack.PopBottom();
            double p3 = stack.PopBottom();
            double o = stack.PopBottom();
            double o1 = stack.PopBottom();
            path.GenRelC(p, p1, p2, p3, o, o1);
            p = stack.PopBottom();
            p1 = stack.PopBottom();
            p2 = stack.PopBottom();
            p3 = stack.PopBottom();
            o = stack.PopBottom();
            o1 = stack.PopBottom();
            path.GenRelC(p, p1, p2, p3, o, o1);
            stack.Clear();
        }

        /// <summary>
        /// The seven operands are dx1, dx2, dy2, dx3, dx4, dx5, dx6. The second curve's control dy
        /// is -dy2, which brings the end back to the starting height, so both curves end with dy 0.
        /// </summary>
        void HFlex(OperandStack stack, GraphicPath path)
        {
            double v = stack.PopBottom();
            double u = stack.PopBottom();
            double t = stack.PopBottom();
            double s = stack.PopBottom();
            double r = stack.PopBottom();
            double v2 = stack.PopBottom();
            double u2 = stack.PopBottom();
            path.GenRelC(v, 0, u, t, s, 0);
            path.GenRelC(r, 0, v2, -t, u2, 0);
            stack.Clear();
        }

        /// <summary>
        /// Eleven operands: five dx/dy pairs and a final value. The summed deltas decide whether
        /// the final value is the last dx or the last dy. The other coordinate is set to cancel the
        /// accumulated offset on that axis.
        /// </summary>
        void Flex1(OperandStack stack, GraphicPath path)
        {
            var t1 = stack.PopBottom();
            var x = stack.PopBottom();
            var t2 = stack.PopBottom();
            var y = stack.PopBottom();
            var t3 = stack.PopBottom();
            var x2 = stack.PopBottom();
            var t4 = stack.PopBottom();
            var y2 = stack.PopBottom();
            var t5 = stack.PopBottom();
            var t = stack.PopBottom();
            var tx = t1 + t2 + t3 + t4 + t5;
            var ty = x + y + x2 + y2 + t;
            var s = stack.PopBottom();
            var x1 = 0d;
            var y1 = 0d;
            // Example: if the dx values sum to 100 and the dy values sum to 10, the horizontal
            // case applies. The final dx is the last operand, and the final dy is -10, which
            // returns the curve to its starting height.
            if (Math.Abs(tx) > Math.Abs(ty))
            {
                x1 = s;
                y1 = -ty;
            }
            else
            {
                x1 = -tx;
                y1 = s;
            }

            // Both curves are emitted as relative curves. The last two arguments of the second
            // curve are the end point chosen above.
            path.GenRelC(t1, x, t2, y, t3, x2);
            path.GenRelC(t4, y2, t5, t, x1, y1);
            stack.Clear();
        }

        /// <summary>
        /// Nine operands: the first curve ends with dy 0, and the second curve's end dy is the
        /// negated sum of the second, fourth and eighth operands. This puts the finish back at the
        /// starting height.
        /// </summary>
        void HFlex1(OperandStack stack, GraphicPath path)
        {
            double s = stack.PopBottom();
            double r = stack.PopBottom();
            double s2 = stack.PopBottom();
            double r1 = stack.PopBottom();
            double x = stack.PopBottom();
            double y = stack.PopBottom();
            double y2 = stack.PopBottom();
            double x2 = stack.PopBottom();
            double t = stack.PopBottom();
            path.GenRelC(s, r, s2, r1, x, 0);
            path.GenRelC(y, 0, y2, x2, t, -(r + r1 + x2));
            stack.Clear();
        }

        /// <summary>
        /// Handles endchar with accent operands. The base glyph's charstring runs first; the path
        /// then moves by the offset, the stem count is reset, and the accent's charstring runs.
        /// Both runs share the stack and path and count toward nestingDepth.
        /// </summary>
        void EndChar(int fontDictIndex, OperandStack stack, ref int stemCount, GraphicPath path)
        {
            byte[] accentCode, baseCode;
            double offsetX, offsetY;
            ReadAccentedChar(stack, out accentCode, out baseCode, out offsetX, out offsetY);
            if (accentCode != null && baseCode != null && nestingDepth < MaxSubrNesting)
            {
                nestingDepth++;
                try
                {
                    Execute(baseCode, fontDictIndex, stack, ref stemCount, path);
                    path.GenMove(offsetX, offsetY);
                    stemCount = 0;
                    Execute(accentCode, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Reads the accent operands only when at least 4 values are present. Any values below the
        /// last four, such as a width, are dropped from the bottom. The remaining values are then
        /// read as offset x, offset y, base code and accent code. Both codes are mapped through
        /// standard encoding to glyph indices before their charstrings are fetched.
        /// </summary>
        void ReadAccentedChar(OperandStack stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
        {
            var accentChar = 0;
            var baseChar = 0;
            accentCode = null;
            baseCode = null;
            offsetX = offsetY = 0;
            if (stack.Count >= 4)
            {
                while (stack.Count >= 5)
                {
                    var q = stack.PopBottom();
                }

                offsetX = stack.PopBottom();
                offsetY = stack.PopBottom();
                baseChar = (int)stack.PopBottom();
                accentChar = (int)stack.PopBottom();
                accentChar = this.fontProgram.StandardEncodingGlyph(accentChar);
                accentCode = this.fontProgram.CharString(accentChar);
                baseChar = this.fontProgram.StandardEncodingGlyph(baseChar);
                baseCode = this.fontProgram.CharString(baseChar);
            }
        }

        /// <summary>
        /// The subroutine number is popped from the top before the depth check, so a skipped call
        /// still consumes it. The nested body works directly on the caller's stack and path.
        /// </summary>
        void CallSubr(int fontDictIndex, OperandStack stack, ref int stemCount, GraphicPath path)
        {
            var subrIndex = (int)stack.Pop();
            var subrCode = this.fontProgram.LocalSubr(fontDictIndex, subrIndex, true);
            if (subrCode != null && nestingDepth < MaxSubrNesting)
            {
                nestingDepth++;
                try
                {
                    Execute(subrCode, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Same as CallSubr, but the code is looked up in the global subroutine table, without the
        /// font dict index.
        /// </summary>
        void CallGSubr(int fontDictIndex, OperandStack stack, ref int stemCount, GraphicPath path)
        {
            var subrIndex = (int)stack.Pop();
            var subrCode = this.fontProgram.GlobalSubr(subrIndex, true);
            if (subrCode != null && nestingDepth < MaxSubrNesting)
            {
                nestingDepth++;
                try
                {
                    Execute(subrCode, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Logical operators treat any nonzero value as true and push 1 or 0.
        /// </summary>
        void And(OperandStack stack)
        {
            var x = stack.Pop();
            if (stack.Pop() != 0 && x != 0)
            {
                stack.Push(1);
            }
            else
            {
                stack.Push(0);
            }
        }

        void Or(OperandStack stack)
        {
            var x = stack.Pop();
            if ((stack.Pop() != 0) || (x != 0))
            {
                stack.Push(1);
            }
            else
            {
                stack.Push(0);
            }
        }

        void Not(OperandStack stack)
        {
            if (stack.Pop() != 0)
            {
                stack.Push(0);
            }
            else
            {
                stack.Push(1);
            }
        }

        void Eq(OperandStack stack)
        {
            var x = stack.Pop();
            if (stack.Pop() == x)
            {
                stack.Push(1);
            }
            else
            {
                stack.Push(0);
            }
        }

        /// <summary>
        /// Operand order is s1 s2 v1 v2, with v2 on top. The result is s1 when v1 &lt;= v2 and s2
        /// otherwise. For example, 10 20 3 5 leaves 10.
        /// </summary>
        void IfElse(OperandStack stack)
        {
            var s1 = stack.Pop();
            var s2 = stack.Pop();
            var s3 = stack.Pop();
            var s4 = stack.Pop();
            if (s2 <= s1)
            {
                stack.Push(s4);
            }
            else
            {
                stack.Push(s3);
            }
        }

        /// <summary>
        /// The top value is the slot index and the value below it is stored there. An out-of-range
        /// index consumes both operands and stores nothing.
        /// </summary>
        void Put(OperandStack stack)
        {
            int memory = (int)stack.Pop();
            double x = stack.Pop();
            if (memory >= 0 && memory < transientArray.Length)
            {
                transientArray[memory] = x;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends up one value shorter.
        /// </summary>
        void Get(OperandStack stack)
        {
            int memory = (int)stack.Pop();
            if (memory >= 0 && memory < transientArray.Length)
            {
                stack.Push(transientArray[memory]);
            }
        }

        void Abs(OperandStack stack)
        {
            double x = stack.Pop();
            stack.Push(Math.Abs(x));
        }

        void Add(OperandStack stack)
        {
            double x = stack.Pop();
            double x2 = stack.Pop();
            stack.Push(x2 + x);
        }

        void Sub(OperandStack stack)
        {
            double x = stack.Pop();
            double x2 = stack.Pop();
            stack.Push(x2 - x);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of an infinity or NaN.
        /// </summary>
        void Div(OperandStack stack)
        {
            double x = stack.Pop();
            double x2 = stack.Pop();
            if (x == 0)
            {
                stack.Push(0);
            }
            else
            {
                stack.Push(x2 / x);
            }
        }

        void Neg(OperandStack stack)
        {
            double x = stack.Pop();
            stack.Push(-x);
        }

        /// <summary>
        /// Pushes a value in (0, 1], narrowed to float precision. An exact 0 is replaced with 1, so
        /// the result is never zero. A new Random is created on every call.
        /// </summary>
        void PushRandom(OperandStack stack)
        {
            Random randomValue = new Random();
            double randomResult = (float)randomValue.NextDouble();
            if (randomResult == 0)
            {
                randomResult = 1;
            }

            stack.Push(randomResult);
        }

        void Mul(OperandStack stack)
        {
            double x = stack.Pop();
            double x2 = stack.Pop();
            stack.Push(x2 * x);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root is taken, so NaN is never pushed.
        /// </summary>
        void Sqrt(OperandStack stack)
        {
            double x = stack.Pop();
            if (x < 0)
            {
                x = 0;
            }

            stack.Push((float)Math.Sqrt(x));
        }

        void Drop(OperandStack stack)
        {
            stack.Pop();
        }

        void Exch(OperandStack stack)
        {
            double x = stack.Pop();
            double x2 = stack.Pop();
            stack.Push(x);
            stack.Push(x2);
        }

        /// <summary>
        /// An index below 0 or not below the current count falls back to 0, the top element, so the
        /// read stays inside the stack.
        /// </summary>
        void Index(OperandStack stack)
        {
            var memoryIndex = (int)stack.Pop();
            if (memoryIndex < 0 || memoryIndex >= stack.Count)
            {
                memoryIndex = 0;
            }

            stack.Push(stack[stack.Count - memoryIndex - 1]);
        }

        /// <summary>
        /// The top value is the shift amount and the value below it is the element count. Both are
        /// consumed, and a count of 0 or less leaves the rest of the stack untouched.
        /// </summary>
        void Roll(OperandStack stack)
        {
            var memory = (int)stack.Pop();
            var n = (int)stack.Pop();
            if (n > 0)
            {
                stack.Roll(n, memory);
            }
        }

        void Dup(OperandStack stack)
        {
            stack.Push(stack.Peek());
        }
    }
}
