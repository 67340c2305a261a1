/*
 * Evaluates a PDF calculator function (FunctionType 4) whose PostScript code sits in the
 * function's stream. On the first Calculate call, the code from the first opening brace on is
 * parsed into a nested list of numbers, operator names and sub-procedure lists, and this list is
 * kept in program for later calls. Each call clamps the inputs to Domain and pushes them on a
 * fresh operand stack. Run then walks the list, handling stack, boolean and comparison operators
 * itself and passing every other name to Arithmetic. The outputs are read from the top of the
 * stack, one per Range pair, and clamped to Range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.PdfFunctions
{
    /// <summary>
    /// A PostScript calculator function (FunctionType 4): a stream holding the code in braces.
    /// </summary>
    public class PdfPostScriptFunction : PdfFunction
    {
        // The parsed code: numbers (double), operator names (string) and procedures (List<object>).
        private List<object> program;

        /// <summary>
        /// Wraps a function object read from a document; the code is parsed lazily by Calculate,
        /// not here.
        /// </summary>
        internal PdfPostScriptFunction(PdfCosDictionary cosFunction)
            : base(cosFunction)
        {
        }

        public PdfPostScriptFunction()
            : base(new PdfCosStream())
        {
            // Marks the new stream-backed function as type 4 so the stream content is read as
            // calculator code.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(4.0);
        }

        /// <summary>
        /// Gets or sets the PostScript code, for example "{dup dup dup}".
        /// </summary>
        public byte[] PostScript
        {
            get
            {
                // Only a stream-backed function carries code, so a plain dictionary gives null
                // here.
                PdfCosStream stream = CosDictionary as PdfCosStream;
                return stream != null ? (stream.DecodedStream as PdfBlockStream).ResolveDisk() : null;
            }
            set
            {
                PdfCosStream stream = CosDictionary as PdfCosStream;
                stream.Stream = value;
                // Dropping Filter keeps the raw bytes just stored from being treated as encoded
                // data when the stream is decoded.
                stream.RemoveKey("/Filter");
            }
        }

        /// <summary>
        /// Calculates the results of the function: the inputs, clipped to Domain, are pushed on the
        /// operand stack, the code runs, and the stack's top values, clipped to Range, are the
        /// outputs.
        /// </summary>
        /// <param name="input">The function input values.</param>
        /// <returns>The function result values.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            if (program == null)
            {
                byte[] code = PostScript;
                // IndexOf gives -1 when there is no brace, so position becomes 0 and parsing
                // starts at the first byte; otherwise it starts just past the brace and Parse
                // stops at the matching closing one.
                int position = Array.IndexOf(code, (byte)'{') + 1;
                program = Parse(code, ref position);
            }

            double[] d = Domain;
            double[] r = Range;
            List<object> stack = new List<object>();
            // Domain holds min/max pairs, so its half length is the input count; with Domain [0 1]
            // an input of 1.5 is pushed as 1 and -0.2 as 0.
            for (int i = 0; i < d.Length / 2; i++)
            {
                stack.Add(input[i] > d[2 * i + 1] ? d[2 * i + 1] : input[i] < d[2 * i] ? d[2 * i] : input[i]);
            }

            Run(program, stack);
            // The top n entries become the outputs, lowest first: with stack [a b c] and n = 2,
            // output[0] is b and output[1] is c; a boolean left there becomes 1 or 0.
            int n = r.Length / 2;
            double[] output = new double[n];
            for (int i = 0; i < n; i++)
            {
                double y = Number(stack[stack.Count - n + i]);
                output[i] = y > r[2 * i + 1] ? r[2 * i + 1] : y < r[2 * i] ? r[2 * i] : y;
            }

            return output;
        }

        /// <summary>
        /// Reads the tokens up to the closing brace of the procedure that starts at position.
        /// </summary>
        private static List<object> Parse(byte[] code, ref int position)
        {
            // Tokens are split at whitespace and braces; an opening brace recurses, and the shared
            // position lets this loop resume after the inner procedure's closing brace.
            List<object> procedure = new List<object>();
            while (position < code.Length)
            {
                char c = (char)code[position];
                if (c == '}')
                {
                    // The brace is consumed before returning so the caller continues after it.
                    position++;
                    break;
                }
                if (c == '{')
                {
                    position++;
                    procedure.Add(Parse(code, ref position));
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    position++;
                    continue;
                }

                int start = position;
                while (position < code.Length && !char.IsWhiteSpace((char)code[position]) && code[position] != '{' && code[position] != '}')
                {
                    position++;
                }

                string token = System.Text.Encoding.ASCII.GetString(code, start, position - start);
                double value;
                // The invariant culture keeps 0.5 a number on any locale; anything that does not
                // parse, including true and false, is stored as a name for Run.
                if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    procedure.Add(value);
                }
                else
                {
                    procedure.Add(token);
                }
            }

            return procedure;
        }

        private static double Number(object value)
        {
            // Booleans count as 1 or 0 so comparisons and outputs can mix them with numbers; any
            // other value is unboxed as a double.
            return value is bool ? ((bool)value ? 1 : 0) : (double)value;
        }

        /// <summary>
        /// Runs a procedure on the stack with the operators of a PostScript calculator function.
        /// Booleans stay bool; integers and reals are both double.
        /// </summary>
        private static void Run(List<object> procedure, List<object> stack)
        {
            foreach (object item in procedure)
            {
                // Numbers and nested procedures are pushed as they are; only strings act as
                // operators.
                string op = item as string;
                if (op == null)
                {
                    stack.Add(item);
                    continue;
                }

                // b is the top entry and a the one below it, read before the operator changes the
                // stack; either is null when the stack is too short.
                int top = stack.Count - 1;
                object b = top >= 0 ? stack[top] : null;
                object a = top >= 1 ? stack[top - 1] : null;
                switch (op)
                {
                    case "true": stack.Add(true); break;
                    case "false": stack.Add(false); break;
                    case "pop": stack.RemoveAt(top); break;
                    case "dup": stack.Add(b); break;
                    case "exch": stack[top] = a; stack[top - 1] = b; break;
                    case "copy":
                        {
                            // With n on top, copy pushes duplicates of the n entries below it: [x
                            // y 2] becomes [x y x y].
                            int count = (int)Number(b);
                            stack.RemoveAt(top);
                            stack.AddRange(stack.GetRange(stack.Count - count, count));
                        }
                        break;
                    case "index":
                        // The count on top is replaced by the entry that many places below it: [a
                        // b c 1] becomes [a b c b].
                        stack[top] = stack[top - 1 - (int)Number(b)];
                        break;
                    case "roll":
                        {
                            // j is the shift and count the number of entries rotated; entry i of
                            // the top count moves to (i + j) mod count, so [a b c 3 1] gives [c a
                            // b], and the double modulo keeps a negative j in range.
                            int j = (int)Number(b);
                            int count = (int)Number(a);
                            stack.RemoveRange(top - 1, 2);
                            if (count > 0)
                            {
                                List<object> part = stack.GetRange(stack.Count - count, count);
                                for (int i = 0; i < count; i++)
                                {
                                    stack[stack.Count - count + ((i + j) % count + count) % count] = part[i];
                                }
                            }
                        }
                        break;
                    case "if":
                        // The bool and procedure are removed first so the procedure runs on the
                        // stack beneath them.
                        stack.RemoveRange(top - 1, 2);
                        if ((bool)a)
                        {
                            Run((List<object>)b, stack);
                        }
                        break;
                    case "ifelse":
                        {
                            // The stack ends [bool proc1 proc2], so a is the branch for true and b
                            // the branch for false.
                            bool condition = (bool)stack[top - 2];
                            stack.RemoveRange(top - 2, 3);
                            Run((List<object>)(condition ? a : b), stack);
                        }
                        break;
                    case "not":
                        // On a number this is the bitwise complement of its integer part: 5
                        // becomes -6.
                        stack[top] = b is bool ? (object)!(bool)b : (double)~(long)Number(b);
                        break;
                    case "and":
                    case "or":
                    case "xor":
                        // The type of the top operand picks logical or bitwise work; numbers are
                        // truncated to long first, so 6 3 and gives 2.
                        stack.RemoveAt(top);
                        if (b is bool)
                        {
                            stack[top - 1] = op == "and" ? (bool)a & (bool)b : op == "or" ? (bool)a | (bool)b : (bool)a ^ (bool)b;
                        }
                        else
                        {
                            long x = (long)Number(a), y = (long)Number(b);
                            stack[top - 1] = (double)(op == "and" ? x & y : op == "or" ? x | y : x ^ y);
                        }
                        break;
                    // Through Number a boolean compares as 1 or 0, so true 1 eq gives true.
                    case "eq": stack.RemoveAt(top); stack[top - 1] = Number(a) == Number(b); break;
                    case "ne": stack.RemoveAt(top); stack[top - 1] = Number(a) != Number(b); break;
                    case "gt": stack.RemoveAt(top); stack[top - 1] = Number(a) > Number(b); break;
                    case "ge": stack.RemoveAt(top); stack[top - 1] = Number(a) >= Number(b); break;
                    case "lt": stack.RemoveAt(top); stack[top - 1] = Number(a) < Number(b); break;
                    case "le": stack.RemoveAt(top); stack[top - 1] = Number(a) <= Number(b); break;
                    default:
                        // Any other name goes to Arithmetic, which pops its own operands.
                        stack.Add(Arithmetic(op, stack));
                        break;
                }
            }
        }

        /// <summary>
        /// The arithmetic operators: takes one operand, or two for the operators of two, off the
        /// stack and returns the result.
        /// </summary>
        private static double Arithmetic(string op, List<object> stack)
        {
            // The top operand is popped first, so for two-operand operators x is the right operand
            // and a the left: 7 2 sub gives 5.
            double x = Number(stack[stack.Count - 1]);
            stack.RemoveAt(stack.Count - 1);
            switch (op)
            {
                case "abs": return Math.Abs(x);
                case "neg": return -x;
                case "ceiling": return Math.Ceiling(x);
                case "floor": return Math.Floor(x);
                // Halves round up: 2.5 gives 3 and -2.5 gives -2.
                case "round": return Math.Floor(x + 0.5);
                case "truncate": return Math.Truncate(x);
                // Truncation keeps the result a double, like every number on this stack.
                case "cvi": return Math.Truncate(x);
                case "cvr": return x;
                case "sqrt": return Math.Sqrt(x);
                // Angles are in degrees: 90 sin gives 1.
                case "sin": return Math.Sin(x * Math.PI / 180);
                case "cos": return Math.Cos(x * Math.PI / 180);
                case "ln": return Math.Log(x);
                case "log": return Math.Log10(x);
            }

            // Reached only for names not handled above, so a second operand is popped before the
            // two-operand switch.
            double a = Number(stack[stack.Count - 1]);
            stack.RemoveAt(stack.Count - 1);
            switch (op)
            {
                case "add": return a + x;
                case "sub": return a - x;
                case "mul": return a * x;
                case "div": return a / x;
                // The quotient is truncated toward zero: 7 2 idiv gives 3 and -7 2 idiv gives -3.
                case "idiv": return Math.Truncate(a / x);
                // The remainder keeps the dividend's sign: -7 3 mod gives -1.
                case "mod": return a % x;
                case "exp": return Math.Pow(a, x);
                // A positive count shifts left and a negative one right: 1 3 bitshift gives 8, 16
                // -2 bitshift gives 4.
                case "bitshift": return x >= 0 ? (double)((long)a << (int)x) : (double)((long)a >> (int)-x);
                case "atan":
                    {
                        // The angle in degrees from 0 to 360.
                        double angle = Math.Atan2(a, x) * 180 / Math.PI;
                        // Atan2 returns -180 to 180 degrees, so negatives are moved up: -1 0 atan
                        // gives -90, returned as 270.
                        return angle < 0 ? angle + 360 : angle;
                    }
                default:
                    // A name that is no known operator ends the calculation with this exception.
                    throw new NotSupportedException(op);
            }
        }
    }
}
