/*
 * Builds a glyph outline for one character code from a Type 1 font program by interpreting its
 * charstring bytes. BuildGlyph resets the per-glyph state, then Interpret decodes numbers onto an
 * operand stack and sends each operator byte to a small method that pops its operands and appends
 * moves, lines or curves to one GraphicPath. Subroutine calls and the accent operator re-enter
 * Interpret with the same stacks, path and visited set, so nested charstrings extend a single
 * outline. A second stack carries values from other-subroutine calls back to the pop operator.
 * Flex state in fields collects seven points across several calls before two curves are emitted.
 */
using System;
using System.Collections.Generic;

using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Several fields are changed while a glyph is built, so calls to BuildGlyph on one instance
    /// must not overlap; each call resets that state before interpreting.
    /// </summary>
    internal class Type1CharStringInterpreter
    {
        /// <summary>
        /// Subroutine indices on the current call chain; key and value are the same index.
        /// CallSubroutine adds an index before running it and removes it afterwards. A subroutine
        /// that reaches itself again is skipped, while calling the same subroutine twice in
        /// sequence is still allowed.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> visitedSubrs;
        /// <summary>
        /// Counts nested accent operators; AccentedCharacter stops drawing once this reaches 8.
        /// </summary>
        private int recursionDepth;
        private byte[] buffer;
        private Type1FontProgram font;
        /// <summary>
        /// Sixty-four slots written by Put and read by Get; indices outside 0 to 63 are ignored by
        /// both.
        /// </summary>
        private double[] storage;
        /// <summary>
        /// Set by other-subroutine 1 and cleared by other-subroutine 0. While set, the three move
        /// operators store their deltas in flexPoints instead of moving the path.
        /// </summary>
        private bool inFlex;
        /// <summary>
        /// Seven relative points from a flex sequence. Slot 0 is a reference offset that is added
        /// to slot 1, and slots 1 to 6 are the control and end points of two curves.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Slot that the next recorded move fills. Other-subroutine 2 advances it, and
        /// other-subroutine 0 emits curves only when it has reached exactly 7.
        /// </summary>
        private int flexIndex;

        /// <summary>
        /// The arrays are allocated once here and reused for every glyph built by this instance.
        /// </summary>
        internal Type1CharStringInterpreter(Type1FontProgram font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.storage = new double[64];
            this.flexPoints = new PdfPoint[7];

            this.visitedSubrs = new System.Collections.Generic.Dictionary<int, int>();
        }

        /// <summary>
        /// Returns a GlyphDefinition with no paths when the code is 256 or above or the font has no
        /// charstring for it. Otherwise it holds exactly one path in units of the em square.
        /// </summary>
        internal GlyphDefinition BuildGlyph(int charCode)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes that need more than one byte return the empty glyph without calling
            // CharString.
            if (charCode >= 256)
            {
                return glyph;
            }

            byte[] charString = this.font.CharString(charCode);

            if (charString != null)
            {
                // Clears state that a previous glyph could have left behind, such as an unfinished
                // flex sequence, so it cannot leak into this outline.
                this.visitedSubrs.Clear();
                this.recursionDepth = 0;
                this.inFlex = false;
                this.flexIndex = 0;

                // The path is seeded with one item that has command 1 and a two-element point
                // array, which is zero-filled on creation.
                GraphicPathItem item = new GraphicPathItem();

                item.ItemCommand = 1;
                item.Points = new double[2];

                GraphicPath path = new GraphicPath(item);

                // These stacks are kept separate: operands for drawing operators go on
                // operandStack, and psStack only holds values that other subroutines leave for the
                // pop operator.
                OperandStack operandStack = new OperandStack();
                OperandStack psStack = new OperandStack();
                this.Interpret(charString, 0, operandStack, psStack, path, this.visitedSubrs);

                // Coordinates come out of the charstring in the font's own units and are divided
                // by UnitsPerEm. For example, with UnitsPerEm at 1000, a point at x = 500 ends
                // up at 0.5.
                PdfMatrix scale = new PdfMatrix(1.0 / this.font.UnitsPerEm, 0, 0, 1.0 / this.font.UnitsPerEm, 0, 0);

                path.TransformPath(scale);

                // The path is scaled before it is added, so the glyph never holds raw font units.
                glyph.Paths.Add(path);
            }

            return glyph;
        }

        /// <summary>
        /// Every decoded number is pushed and every operator consumes its operands. When the bytes
        /// end partway through a number, the stack is reset with Clear and that number
        /// is dropped, so a damaged charstring yields a partial path rather than an index error.
        /// </summary>
        private void Interpret(byte[] charString, int depth, OperandStack stack, OperandStack psStack, GraphicPath path, Dictionary<int, int> visited)
        {
            bool isOpen = true;

            int c = 0;
            double result = 0;

            for (int i = 0; i < charString.Length; i++)
            {
                c = charString[i];

                // Single-byte numbers are offset by 139. For example, 32 gives -107, 139 gives 0
                // and 246 gives 107.
                if (c >= 32 && c <= 246)
                {
                    result = c - 139;

                    stack.Push(result);
                }
                else if (c >= 247 && c <= 250)
                {
                    // Two-byte positive numbers run from 108 to 1131. For example, 247 followed by
                    // 0 gives 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
                    if (i + 1 < charString.Length)
                    {
                        int b1 = charString[i + 1];

                        result = (c - 247) * 256 + b1 + 108;
                        stack.Push(result);
                        i++;
                    }
                    else
                    {
                        // This return ends only the current Interpret level. A caller such as
                        // CallSubroutine or AccentedCharacter carries on with its own remaining
                        // bytes.
                        stack.Clear();
                        return;
                    }
                }
                else if (c >= 251 && c <= 254)
                {
                    if (i + 1 < charString.Length)
                    {
                        int b1 = charString[i + 1];

                        // Two-byte negative numbers mirror the positive range. For example, 251
                        // followed by 0 gives -108, and 254 followed by 255 gives -1131.
                        result = -(c - 251) * 256 - b1 - 108;
                        stack.Push(result);
                        i++;
                    }
                    else
                    {
                        stack.Clear();
                        return;
                    }
                }
                else
                {
                    switch (c)
                    {
                        case 1:
                            this.HorizontalStem(stack);
                            break;
                        // These operator codes pop nothing here, so any operands pushed before
                        // them stay on the stack for the next operator.
                        case 2:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                        case 20:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 29:
                            //IGNORE
                            break;
                        case 3:
                            this.VerticalStem(stack);
                            break;
                        case 4:
                            this.VerticalMoveTo(stack, path, ref isOpen);
                            break;
                        case 5:
                            this.RelativeLineTo(stack, path);
                            break;
                        case 6:
                            this.HorizontalLineTo(stack, path);
                            break;
                        case 7:
                            this.VerticalLineTo(stack, path);
                            break;
                        case 8:
                            this.RelativeCurveTo(stack, path);
                            break;
                        case 9:
                            this.ClosePath(stack, path);
                            break;
                        case 10:
                            // The subroutine index is taken from the top of the same operand stack
                            // that the subroutine's own operators will use.
                            this.CallSubroutine(depth, stack, psStack, path, visited);
                            break;
                        // A subroutine ends when its bytes run out and its Interpret call returns,
                        // so the return operator itself has nothing to do.
                        case 11:
                            this.Return();
                            break;
                        case 12:
                            {
                                // An escape byte with no second byte clears the stack and stops
                                // this level.
                                if (i + 1 >= charString.Length)
                                {
                                    stack.Clear();
                                    return;
                                }

                                int subCommand = charString[i + 1];

                                // Second bytes not listed here are passed over without touching
                                // the stack, so their operands stay for the next operator.
                                switch (subCommand)
                                {
                                    case 1:
                                        this.VerticalStem3(stack);
                                        break;
                                    case 2:
                                        this.HorizontalStem3(stack);
                                        break;
                                    case 6:
                                        this.AccentedCharacter(stack, psStack, path, visited);
                                        break;
                                    case 7:
                                        this.SideBearingWidth(stack, path);
                                        break;
                                    case 12:
                                        this.Divide(stack);
                                        break;
                                    case 16:
                                        this.CallOtherSubroutine(stack, psStack, path);
                                        break;
                                    case 17:
                                        this.Pop(stack, psStack);
                                        break;
                                    case 33:
                                        this.SetCurrentPoint(stack, path);
                                        break;
                                }

                                // Steps past the second byte of the escape pair, whether or not it
                                // was recognised.
                                i++;
                            }
                            break;
                        case 13:
                            this.HorizontalSideBearingWidth(stack, path);
                            break;
                        case 14:
                            this.EndChar(stack, path);
                            break;
                        case 18:
                            this.HorizontalStem(stack);
                            break;
                        case 21:
                            this.RelativeMoveTo(stack, path, ref isOpen);
                            break;
                        case 22:
                            this.HorizontalMoveTo(stack, path, ref isOpen);
                            break;
                        case 28:
                            {
                                // This reads a signed 16-bit big-endian value. For example, bytes
                                // 0xFF 0x38 give (255<<8)+56 = 65336, which the short cast turns
                                // into -200. On truncation the stack is cleared but the loop goes
                                // on with the next byte instead of returning.
                                if (i + 2 < charString.Length)
                                {
                                    int b1 = charString[i + 1];
                                    int b2 = charString[i + 2];
                                    result = (short)((b1 << 8) + b2);
                                    stack.Push(result);

                                    i += 2;
                                }
                                else
                                {
                                    stack.Clear();
                                }
                            }
                            break;
                        case 30:
                            this.VerticalHorizontalCurveTo(stack, path);
                            break;
                        case 31:
                            this.HorizontalVerticalCurveTo(stack, path);
                            break;
                        case 255:
                            {
                                // This reads a 32-bit big-endian value. The int shifts and
                                // additions wrap, so the result is signed: 0,1,0,0 gives 65536,
                                // and 0xFF,0xFF,0xFF,0xFE gives -2.
                                if (i + 4 < charString.Length)
                                {
                                    int b1 = charString[i + 1];
                                    int b2 = charString[i + 2];
                                    int b3 = charString[i + 3];
                                    int b4 = charString[i + 4];

                                    result = ((b1 << 24) + (b2 << 16) + (b3 << 8) + b4);
                                }
                                else
                                {
                                    // Skips the push and the four-byte advance, so the bytes that
                                    // follow are read as new tokens.
                                    stack.Clear();
                                    continue;
                                }

                                stack.Push(result);

                                i += 4;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hints do not affect the outline. The operands are popped and the stack is cleared so
        /// they cannot reach the next operator.
        /// </summary>
        private void HorizontalStem(OperandStack stack)
        {
            double width = stack.Pop();
            double height = stack.Pop();

            stack.Clear();
        }

        /// <summary>
        /// Pops six hint values, keeps none of them, then clears the stack.
        /// </summary>
        private void HorizontalStem3(OperandStack stack)
        {
            double dy = stack.Pop();
            double dx = stack.Pop();
            double height = stack.Pop();

            stack.Pop();

            double width = stack.Pop();
            double bias = stack.Pop();

            stack.Clear();
        }

        private void VerticalStem(OperandStack stack)
        {
            double bias = stack.Pop();
            double width = stack.Pop();

            stack.Clear();
        }

        /// <summary>
        /// Like HorizontalStem3, this pops six hint values, keeps none and clears the stack.
        /// </summary>
        private void VerticalStem3(OperandStack stack)
        {
            double y3 = stack.Pop();
            double x3 = stack.Pop();
            double y2 = stack.Pop();
            double x2 = stack.Pop();

            stack.Pop();

            double y1 = stack.Pop();

            stack.Clear();
        }

        /// <summary>
        /// Returns the number of mask bytes for hintCount bits, one bit per hint rounded up to
        /// whole bytes. For example, 8 hints give 1 byte, 9 give 2 and 0 give 0. hintCount is only
        /// read here.
        /// </summary>
        private int CountHintMask(OperandStack stack, ref int hintCount, ref bool hasWidth)
        {
            int result = 0;

            if (stack.Count > 0)
            {
                this.VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                result = (hintCount - 1) / 8 + 1;
            }

            stack.Clear();

            return result;
        }

        /// <summary>
        /// Uses the same byte count as CountHintMask, so counter masks and hint masks are sized
        /// alike.
        /// </summary>
        private int CountCounterMask(OperandStack stack, ref int hintCount, ref bool hasWidth)
        {
            int result = 0;

            if (stack.Count > 0)
            {
                this.VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                result = (hintCount - 1) / 8 + 1;
            }

            stack.Clear();

            return result;
        }

        /// <summary>
        /// Pops the two coordinates and clears the stack without changing the path. After a flex
        /// sequence these are the values that the pop operators restored from psStack.
        /// </summary>
        private void SetCurrentPoint(OperandStack stack, GraphicPath path)
        {
            double endangle = stack.Pop();

            stack.Pop();

            stack.Clear();
        }

        /// <summary>
        /// Pops the advance width and drops it. The side bearing is passed to SetLastMove as (sbx,
        /// 0) before any drawing operator runs.
        /// </summary>
        private void HorizontalSideBearingWidth(OperandStack stack, GraphicPath path)
        {
            double width = stack.Pop();
            double sideBearing = stack.Pop();

            path.SetLastMove(sideBearing, 0);

            stack.Clear();
        }

        /// <summary>
        /// Four operands in push order: side bearing x and y, then the width vector. Only the side
        /// bearing reaches the path.
        /// </summary>
        private void SideBearingWidth(OperandStack stack, GraphicPath path)
        {
            double y = stack.Pop();
            double x = stack.Pop();
            double sideBearingY = stack.Pop();
            double sideBearingX = stack.Pop();

            path.SetLastMove(sideBearingX, sideBearingY);

            stack.Clear();
        }

        /// <summary>
        /// Pops dy and then dx. Inside a flex sequence with a slot in 0 to 6, the delta is stored
        /// in flexPoints and the path does not move. The slot is advanced only by other-subroutine
        /// 2, so a second move before that call overwrites the same slot.
        /// </summary>
        private void RelativeMoveTo(OperandStack stack, GraphicPath path, ref bool isOpen)
        {
            double y = stack.Pop();
            double x = stack.Pop();

            if (this.inFlex)
            {
                // The range check keeps writes inside the seven-slot array. A move made after all
                // slots are used goes straight to the path.
                if (this.flexIndex >= 0 && this.flexIndex < 7)
                {
                    this.flexPoints[this.flexIndex] = new PdfPoint();

                    this.flexPoints[this.flexIndex].X = x;
                    this.flexPoints[this.flexIndex].Y = y;
                }
                else
                {
                    path.GenRel(x, y);
                }
            }
            else
            {
                path.GenRel(x, y);
            }

            stack.Clear();
        }

        /// <summary>
        /// Takes a single operand, which is the horizontal delta despite the variable name, and
        /// records or moves by (d, 0).
        /// </summary>
        private void HorizontalMoveTo(OperandStack stack, GraphicPath path, ref bool isOpen)
        {
            double y = stack.Pop();

            if (this.inFlex)
            {
                if (this.flexIndex >= 0 && this.flexIndex < 7)
                {
                    this.flexPoints[this.flexIndex] = new PdfPoint();

                    this.flexPoints[this.flexIndex].X = (float)y;
                    this.flexPoints[this.flexIndex].Y = 0;
                }
                else
                {
                    path.GenRel(y, 0);
                }
            }
            else
            {
                path.GenRel(y, 0);
            }

            stack.Clear();
        }

        /// <summary>
        /// Takes a single vertical delta and records or moves by (0, d).
        /// </summary>
        private void VerticalMoveTo(OperandStack stack, GraphicPath path, ref bool isOpen)
        {
            double y = stack.Pop();

            if (this.inFlex)
            {
                if (this.flexIndex >= 0 && this.flexIndex < 7)
                {
                    this.flexPoints[this.flexIndex] = new PdfPoint();

                    this.flexPoints[this.flexIndex].X = 0;
                    this.flexPoints[this.flexIndex].Y = y;
                }
                else
                {
                    path.GenRel(0, y);
                }
            }
            else
            {
                path.GenRel(0, y);
            }

            stack.Clear();
        }

        /// <summary>
        /// Pops dy and then dx, so the line is drawn with the deltas in push order.
        /// </summary>
        private void RelativeLineTo(OperandStack stack, GraphicPath path)
        {
            double y = stack.Pop();
            double x = stack.Pop();

            path.GenRelLine(x, y);

            stack.Clear();
        }

        /// <summary>
        /// A single operand gives a horizontal line by (d, 0).
        /// </summary>
        private void HorizontalLineTo(OperandStack stack, GraphicPath path)
        {
            double y = stack.Pop();

            path.GenRelLine(y, 0);

            stack.Clear();
        }

        private void VerticalLineTo(OperandStack stack, GraphicPath path)
        {
            double y = stack.Pop();

            path.GenRelLine(0, y);
        }

        /// <summary>
        /// Pops six values from the top and passes them in push order, so a stack of dx1 dy1 dx2
        /// dy2 dx3 dy3 draws one curve with those deltas.
        /// </summary>
        private void RelativeCurveTo(OperandStack stack, GraphicPath path)
        {
            double y3 = stack.Pop();
            double x3 = stack.Pop();
            double y2 = stack.Pop();
            double x2 = stack.Pop();
            double y = stack.Pop();
            double x = stack.Pop();

            path.GenRelC(x, y, x2, y2, x3, y3);

            stack.Clear();
        }

        /// <summary>
        /// Reads operands from the bottom in push order. While eight or more remain it draws a
        /// six-value curve, and the last pair becomes a line. For example, 14 operands give two
        /// curves and then one line.
        /// </summary>
        private void CurveLine(OperandStack stack, GraphicPath path)
        {
            while (stack.Count >= 8)
            {
                double x1 = stack.PopBottom();
                double y1 = stack.PopBottom();
                double x2 = stack.PopBottom();
                double y2 = stack.PopBottom();
                double x3 = stack.PopBottom();
                double y3 = stack.PopBottom();

                path.GenRelC(x1, y1, x2, y2, x3, y3);
            }

            double sweep = stack.PopBottom();
            double win = stack.PopBottom();

            path.GenRelLine(sweep, win);

            stack.Clear();
        }

        /// <summary>
        /// Reads operands from the bottom. While eight or more remain, each pair becomes a line,
        /// and the last six form a curve. For example, 10 operands give two lines and then one
        /// curve.
        /// </summary>
        private void LineCurve(OperandStack stack, GraphicPath path)
        {
            while (stack.Count >= 8)
            {
                double x = stack.PopBottom();
                double y = stack.PopBottom();

                path.GenRelLine(x, y);
            }

            double x3 = stack.PopBottom();
            double y3 = stack.PopBottom();
            double x2 = stack.PopBottom();
            double y2 = stack.PopBottom();
            double x1 = stack.PopBottom();
            double y1 = stack.PopBottom();

            path.GenRelC(x1, y1, x2, y2, x3, y3);

            stack.Clear();
        }

        /// <summary>
        /// An odd operand count means the first bottom value is an extra leading value. It is used
        /// only in the first curve and then reset to zero. The rest is consumed in groups of four.
        /// </summary>
        private void HorizontalHorizontalCurveTo(OperandStack stack, GraphicPath path)
        {
            double prevY = 0;

            if (stack.Count % 2 == 1)
            {
                prevY = stack.PopBottom();
            }

            while (stack.Count >= 4)
            {
                double x3 = stack.PopBottom();
                double y3 = stack.PopBottom();
                double x2 = stack.PopBottom();
                double y2 = stack.PopBottom();

                path.GenRelC(prevY, x3, y3, x2, 0, y2);

                prevY = 0;
            }

            stack.Clear();
        }

        /// <summary>
        /// Uses the same odd-count handling as HorizontalHorizontalCurveTo, with the leading value
        /// placed in a different argument position.
        /// </summary>
        private void VerticalVerticalCurveTo(OperandStack stack, GraphicPath path)
        {
            double prevY = 0;

            if (stack.Count % 2 == 1)
            {
                prevY = stack.PopBottom();
            }

            while (stack.Count >= 4)
            {
                double x3 = stack.PopBottom();
                double y3 = stack.PopBottom();
                double x2 = stack.PopBottom();
                double y2 = stack.PopBottom();

                path.GenRelC(x3, prevY, y3, x2, y2, 0);

                prevY = 0;
            }

            stack.Clear();
        }

        /// <summary>
        /// Pops four operands and emits one curve whose first and last coordinates are fixed at
        /// zero.
        /// </summary>
        private void VerticalHorizontalCurveTo(OperandStack stack, GraphicPath path)
        {
            double y3 = stack.Pop();
            double x3 = stack.Pop();
            double y2 = stack.Pop();
            double x2 = stack.Pop();

            path.GenRelC(0, x2, y2, x3, y3, 0);

            stack.Clear();
        }

        /// <summary>
        /// Pops four operands and emits one curve whose second and fifth coordinates are fixed at
        /// zero.
        /// </summary>
        private void HorizontalVerticalCurveTo(OperandStack stack, GraphicPath path)
        {
            double y = stack.Pop();
            double x = stack.Pop();
            double y2 = stack.Pop();
            double x2 = stack.Pop();

            path.GenRelC(x2, 0, y2, x, 0, y);

            stack.Clear();
        }

        /// <summary>
        /// Reads twelve values from the bottom and draws two curves of six values each.
        /// </summary>
        private void Flex(OperandStack stack, GraphicPath path)
        {
            double y1 = stack.PopBottom();
            double x1 = stack.PopBottom();
            double y2 = stack.PopBottom();
            double x2 = stack.PopBottom();
            double y = stack.PopBottom();
            double x = stack.PopBottom();

            path.GenRelC(y1, x1, y2, x2, y, x);

            y1 = stack.PopBottom();
            x1 = stack.PopBottom();
            y2 = stack.PopBottom();
            x2 = stack.PopBottom();
            y = stack.PopBottom();
            x = stack.PopBottom();

            path.GenRelC(y1, x1, y2, x2, y, x);

            stack.Clear();
        }

        /// <summary>
        /// Reads seven values from the bottom and draws two curves. The zero arguments keep some of
        /// their coordinates fixed.
        /// </summary>
        private void HorizontalFlex(OperandStack stack, GraphicPath path)
        {
            double y1 = stack.PopBottom();
            double x1 = stack.PopBottom();
            double y2 = stack.PopBottom();
            double x2 = stack.PopBottom();
            double y3 = stack.PopBottom();
            double x3 = stack.PopBottom();
            double slot = stack.PopBottom();

            path.GenRelC(y1, 0, x1, y2, x2, 0);
            path.GenRelC(y3, 0, x3, 0, slot, 0);

            stack.Clear();
        }

        /// <summary>
        /// Reads eleven values. The last one goes on the axis with the larger total displacement
        /// over the first five points, and the other axis gets zero. For example, an x sum of 50
        /// and a y sum of 10 put it in the x position.
        /// </summary>
        private void Flex1(OperandStack stack, GraphicPath path)
        {
            double x1 = stack.PopBottom();
            double y1 = stack.PopBottom();
            double x2 = stack.PopBottom();
            double y2 = stack.PopBottom();
            double x3 = stack.PopBottom();
            double y3 = stack.PopBottom();
            double x4 = stack.PopBottom();
            double y4 = stack.PopBottom();
            double x5 = stack.PopBottom();
            double y5 = stack.PopBottom();
            double sumX = x1 + x2 + x3 + x4 + x5;
            double sumY = y1 + y2 + y3 + y4 + y5;

            double slot = stack.PopBottom();

            double lrow = 0;
            double lcol = 0;

            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                lrow = slot;
            }
            else
            {
                lcol = slot;
            }

            path.GenRelC(x1, y1, x2, y2, x3, y3);
            path.GenRelC(x4, y4, x5, y5, lrow, lcol);

            stack.Clear();
        }
        /// <summary>
        /// Reads nine values from the bottom and draws two curves, with zeros fixing some of their
        /// coordinates.
        /// </summary>
        private void HorizontalFlex1(OperandStack stack, GraphicPath path)
        {
            double y1 = stack.PopBottom();
            double x1 = stack.PopBottom();
            double y2 = stack.PopBottom();
            double x2 = stack.PopBottom();
            double y3 = stack.PopBottom();
            double x3 = stack.PopBottom();
            double y4 = stack.PopBottom();
            double x4 = stack.PopBottom();
            double y5 = stack.PopBottom();

            path.GenRelC(y1, x1, y2, x2, y3, 0);
            path.GenRelC(x3, 0, y4, x4, y5, 0);

            stack.Clear();
        }

        /// <summary>
        /// Closes the current contour through AddPoly and leaves the stack as it is.
        /// </summary>
        private void ClosePath(OperandStack stack, GraphicPath path)
        {
            path.AddPoly();
        }

        /// <summary>
        /// Closes the contour the same way ClosePath does. The stack is not touched.
        /// </summary>
        private void EndChar(OperandStack stack, GraphicPath path)
        {
            path.AddPoly();
        }

        /// <summary>
        /// Draws the base charstring, moves by the accent offset, then draws the accent into the
        /// same path. Both passes share the stacks and the visited set. The call at which the depth
        /// reaches 8 returns without drawing.
        /// </summary>
        private void AccentedCharacter(OperandStack stack, OperandStack psStack, GraphicPath path, Dictionary<int, int> visited)
        {
            this.recursionDepth++;

            if (this.recursionDepth >= 8)
            {
                return;
            }

            byte[] accent = null;
            byte[] baseChar = null;

            double offsetX = 0;
            double offsetY = 0;

            this.ReadAccentArguments(stack, out accent, out baseChar, out offsetX, out offsetY);

            // When fewer than four operands were available, or either code has no charstring,
            // nothing is drawn.
            if (accent != null && baseChar != null)
            {
                this.Interpret(baseChar, 0, stack, psStack, path, visited);

                // The move between the two passes places the accent relative to the base by the
                // offset from the operands.
                path.GenMove(offsetX, offsetY);

                this.Interpret(accent, 0, stack, psStack, path, visited);
            }

            this.recursionDepth--;
        }

        /// <summary>
        /// Needs at least four operands. Extra values are taken from the bottom and dropped until
        /// four remain, so a stack of asb adx ady bchar achar loses asb. The remaining values are
        /// read in push order as offset x, offset y, base code and accent code.
        /// </summary>
        private void ReadAccentArguments(OperandStack stack, out byte[] accent, out byte[] baseChar, out double offsetX, out double offsetY)
        {
            int x2 = 0;
            int x1 = 0;

            offsetX = offsetY = 0;

            accent = baseChar = null;

            if (stack.Count >= 4)
            {
                while (stack.Count >= 5)
                {
                    double skipped = stack.PopBottom();
                }

                offsetX = stack.PopBottom();
                offsetY = stack.PopBottom();

                x1 = (int)stack.PopBottom();
                x2 = (int)stack.PopBottom();

                // Both codes are looked up directly with CharString, the same lookup BuildGlyph
                // uses.
                accent = this.font.CharString(x2);
                baseChar = this.font.CharString(x1);
            }
        }

        private void Return()
        {
        }

        /// <summary>
        /// Pops the index even when the call is skipped. A subroutine that is already on the
        /// current chain is not entered again, and a missing subroutine is skipped.
        /// </summary>
        private void CallSubroutine(int depth, OperandStack stack, OperandStack psStack, GraphicPath path, System.Collections.Generic.Dictionary<int, int> visited)
        {
            int subrIndex = (int)stack.Pop();

            if (visited.ContainsKey(subrIndex))
            {
                return;
            }

            visited[subrIndex] = subrIndex;

            byte[] subr = this.font.Subr(subrIndex);

            if (subr != null)
            {
                this.Interpret(subr, depth, stack, psStack, path, visited);
            }

            // Removing the index after the nested run lets a later call to the same subroutine run
            // again.
            bool removed = visited.Remove(subrIndex);
        }

        /// <summary>
        /// Pops the subroutine number and then the argument count. Each case pops its own fixed
        /// number of values, and numbers not listed consume only these two.
        /// </summary>
        private void CallOtherSubroutine(OperandStack stack, OperandStack psStack, GraphicPath path)
        {
            int otherSubr = (int)stack.Pop();
            double argumentCount = stack.Pop();

            switch (otherSubr)
            {
                case 0:
                    {
                        // For a flex end written as 50 x y 3 0, this case pops y, then x, then 50.
                        int offset = (int)stack.Pop();
                        int subr = (int)stack.Pop();

                        double dx = stack.Pop();

                        // The flex points are used only when all seven slots were filled.
                        // Otherwise the sequence is dropped without drawing.
                        if (this.flexIndex == 7)
                        {
                            double dx1 = this.flexPoints[0].X;
                            double dy1 = this.flexPoints[0].Y;
                            // The first control point is the reference offset plus the first
                            // recorded delta. For example, (10, 0) and (5, 2) give (15, 2).
                            double x0 = dx1 + this.flexPoints[1].X;
                            double y0 = dy1 + this.flexPoints[1].Y;
                            double x1 = this.flexPoints[2].X;
                            double y1 = this.flexPoints[2].Y;
                            double x2 = this.flexPoints[3].X;
                            double y2 = this.flexPoints[3].Y;

                            path.GenRelC(x0, y0, x1, y1, x2, y2);

                            x0 = this.flexPoints[4].X;
                            y0 = this.flexPoints[4].Y;
                            x1 = this.flexPoints[5].X;
                            y1 = this.flexPoints[5].Y;
                            x2 = this.flexPoints[6].X;
                            y2 = this.flexPoints[6].Y;

                            path.GenRelC(x0, y0, x1, y1, x2, y2);
                        }

                        this.inFlex = false;
                        this.flexIndex = 0;

                        // The two values go onto psStack in reverse, so the two pop operators that
                        // follow restore them to the operand stack in their original order.
                        psStack.Push(offset);
                        psStack.Push(subr);
                    }
                    break;
                case 1:
                    // Starts recording; the move operators that follow fill flexPoints from slot
                    // 0.
                    this.inFlex = true;
                    this.flexIndex = 0;
                    break;
                case 2:
                    // In a full flex sequence this runs after each of the seven recorded moves,
                    // which brings the index to 7.
                    this.flexIndex++;
                    break;
                case 3:
                    {
                        // A following pop operator then puts 3 on the operand stack.
                        psStack.Push(3);
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the top value from psStack to the operand stack. When psStack is empty, 0 is
        /// pushed instead.
        /// </summary>
        private void Pop(OperandStack stack, OperandStack psStack)
        {
            if (psStack.Count > 0)
            {
                double width = psStack.Pop();

                stack.Push(width);
            }
            else
            {
                stack.Push(0);
            }
        }

        /// <summary>
        /// Pushes 1 when both popped values are nonzero, and 0 otherwise.
        /// </summary>
        private void And(OperandStack stack)
        {
            double x1 = stack.Pop();
            double x2 = stack.Pop();

            if (x1 != 0 && x2 != 0)
            {
                stack.Push(1);
            }
            else
            {
                stack.Push(0);
            }
        }

        /// <summary>
        /// Pushes 1 when either popped value is nonzero.
        /// </summary>
        private void Or(OperandStack stack)
        {
            double dx = stack.Pop();
            double dy = stack.Pop();

            if (dx != 0 || dy != 0)
            {
                stack.Push(1);
            }
            else
            {
                stack.Push(0);
            }
        }

        private void Not(OperandStack stack)
        {
            double x1 = stack.Pop();

            if (x1 != 0)
            {
                stack.Push(0);
            }
            else
            {
                stack.Push(1);
            }
        }

        /// <summary>
        /// Pushes 1 only when the two popped values are exactly equal as doubles.
        /// </summary>
        private void Equal(OperandStack stack)
        {
            double dx = stack.Pop();
            double flex = stack.Pop();

            if (flex == dx)
            {
                stack.Push(1);
            }
            else
            {
                stack.Push(0);
            }
        }

        /// <summary>
        /// The two values under the top two are the choices. For example, 10 20 3 5 pops 5 and 3,
        /// and since 3 &lt;= 5 it pushes 10; with 6 5 on top instead it would push 20.
        /// </summary>
        private void IfElse(OperandStack stack)
        {
            double cond1 = stack.Pop();
            double flex = stack.Pop();
            double v1 = stack.Pop();
            double v2 = stack.Pop();

            if (flex <= cond1)
            {
                stack.Push(v2);
            }
            else
            {
                stack.Push(v1);
            }
        }

        /// <summary>
        /// Pops the index and then the value. Both are consumed even when the index is outside the
        /// storage array and nothing is written.
        /// </summary>
        private void Put(OperandStack stack)
        {
            int index = (int)stack.Pop();

            double val = stack.Pop();

            if (index >= 0)
            {
                if (index < this.storage.Length)
                {
                    this.storage[index] = val;
                }
            }
        }

        /// <summary>
        /// When the index is out of range nothing is pushed, so the stack ends one value shorter.
        /// </summary>
        private void Get(OperandStack stack)
        {
            int index = (int)stack.Pop();

            if (index >= 0)
            {
                if (index < this.storage.Length)
                {
                    stack.Push(this.storage[index]);
                }
            }
        }

        private void Abs(OperandStack stack)
        {
            double value = stack.Pop();

            stack.Push(Math.Abs(value));
        }

        private void Add(OperandStack stack)
        {
            double first = stack.Pop();
            double second = stack.Pop();

            stack.Push(second + first);
        }

        /// <summary>
        /// Subtracts the top from the value beneath it: 7 2 gives 5.
        /// </summary>
        private void Subtract(OperandStack stack)
        {
            double first = stack.Pop();
            double second = stack.Pop();

            stack.Push(second - first);
        }

        /// <summary>
        /// Divides the lower value by the top: 10 4 gives 2.5. A zero divisor pushes 0 instead of
        /// an infinity or NaN.
        /// </summary>
        private void Divide(OperandStack stack)
        {
            double x1 = stack.Pop();
            double x2 = stack.Pop();

            if (x1 == 0)
            {
                stack.Push(0);
            }
            else
            {
                stack.Push(x2 / x1);
            }
        }

        private void Negate(OperandStack stack)
        {
            double width = stack.Pop();

            stack.Push(-width);
        }

        /// <summary>
        /// Creates a new Random for each call. A result of 0 is replaced by 1, so the pushed value
        /// lies in (0, 1].
        /// </summary>
        private void PushRandom(OperandStack stack)
        {
            double value = (float)new Random().NextDouble();

            if (value == 0)
            {
                value = 1;
            }

            stack.Push(value);
        }

        private void Multiply(OperandStack stack)
        {
            double a1 = stack.Pop();
            double a2 = stack.Pop();

            stack.Push(a2 * a1);
        }

        /// <summary>
        /// Negative inputs are treated as 0, so this never pushes NaN.
        /// </summary>
        private void SquareRoot(OperandStack stack)
        {
            double value = stack.Pop();

            if (value < 0)
            {
                value = 0;
            }

            stack.Push((float)Math.Sqrt(value));
        }

        private void Drop(OperandStack stack)
        {
            double dropped = stack.Pop();
        }

        private void Exchange(OperandStack stack)
        {
            double a1 = stack.Pop();
            double a2 = stack.Pop();

            stack.Push(a1);
            stack.Push(a2);
        }

        /// <summary>
        /// An index that is negative or not smaller than Count is treated as 0, which copies the
        /// element at Count - 1 of the indexer.
        /// </summary>
        private void Index(OperandStack stack)
        {
            int index = (int)stack.Pop();

            if (index < 0 || index >= stack.Count)
            {
                index = 0;
            }

            stack.Push(stack[(stack.Count - index) - 1]);
        }

        /// <summary>
        /// Pops the shift amount and then the element count. Both are consumed even when the count
        /// is zero or negative and nothing is rolled.
        /// </summary>
        private void Roll(OperandStack stack)
        {
            int index = (int)stack.Pop();
            int n = (int)stack.Pop();

            if (n > 0)
            {
                stack.Roll(n, index);
            }
        }

        /// <summary>
        /// Pushes a second copy of the top value, leaving the original in place.
        /// </summary>
        private void Duplicate(OperandStack stack)
        {
            stack.Push(stack.Peek());
        }
    }
}
