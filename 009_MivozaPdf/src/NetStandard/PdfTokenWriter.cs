using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Writes the tokens of a PDF file or content stream: raw text, numbers each followed by a
    /// space, and device colours with their operator.
    /// </summary>
    internal static class PdfTokenWriter
    {
        /// <summary>
        /// Writes the text as single bytes (the characters of PDF syntax are all below 256).
        /// </summary>
        internal static void WriteString(Stream stream, string text)
        {
            byte[] buffer = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                buffer[i] = (byte)text[i];
            }
            stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes each number followed by a space; reals get at most 5 decimals and no exponent.
        /// </summary>
        internal static void WriteNumbers(Stream stream, double[] values)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                text.Append(FormatNumber(values[i])).Append(' ');
            }
            WriteString(stream, text.ToString());
        }

        /// <summary>
        /// Writes count numbers of values from offset, each followed by a space.
        /// </summary>
        internal static void WriteNumbers(Stream stream, double[] values, int offset, int count)
        {
            double[] part = new double[count];
            Array.Copy(values, offset, part, 0, count);
            WriteNumbers(stream, part);
        }

        internal static void WriteInteger(Stream stream, long value)
        {
            WriteString(stream, value.ToString(CultureInfo.InvariantCulture) + " ");
        }

        internal static void WriteInteger(Stream stream, long[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                WriteInteger(stream, values[i]);
            }
        }

        /// <summary>
        /// Writes count colour components from buffer and the device colour operator that fits
        /// their number: 1 gray (g/G), 3 RGB (rg/RG), 4 CMYK (k/K); stroke selects the upper case.
        /// </summary>
        internal static void WriteDeviceColor(Stream stream, double[] buffer, int offset, int count, bool stroke)
        {
            double[] values = new double[count];
            Array.Copy(buffer, offset, values, 0, count);
            WriteNumbers(stream, values);
            string op = count == 1 ? "g" : (count == 4 ? "k" : "rg");
            WriteString(stream, (stroke ? op.ToUpperInvariant() : op) + "\n");
        }

        internal static string FormatNumber(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                value = 0;
            }
            double rounded = Math.Round(value, 5);
            if (rounded == Math.Floor(rounded) && Math.Abs(rounded) < long.MaxValue)
            {
                return ((long)rounded).ToString(CultureInfo.InvariantCulture);
            }
            return rounded.ToString("0.#####", CultureInfo.InvariantCulture);
        }
    }
}
