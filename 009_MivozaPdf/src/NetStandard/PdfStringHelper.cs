/*
 * Converts between .NET values and PDF byte and text forms: text strings to and from bytes, byte
 * arrays to hex strings, ASCII digits to numbers, and DateTime values to and from the PDF and XMP
 * date forms. The conversion methods are static and keep no state. Text needing characters outside
 * WinAnsi becomes UTF-16 with a byte-order marker, other text WinAnsi bytes; dates are written
 * with the UTC offset TimeZoneHelper gives and are read back as local time.
 */
using System;
using System.Globalization;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    internal class PdfStringHelper
    {
        public PdfStringHelper()
        {
        }

        internal static byte[] EncodeTextString(string value)
        {
            // Null in gives null out.
            byte[] result = null;

            if (value != null)
            {
                if (Core.Encodings.PdfEncoding.HasNonWinAnsiCharacters(value))
                {
                    // Two bytes per UTF-16 code unit plus two for the marker 254 255 that
                    // DecodeTextString looks for: a 3-character string gives 8 bytes.
                    result = new byte[value.Length*2+2];

                    result[0] = 254;
                    result[1] = 255;

                    Encoding.BigEndianUnicode.GetBytes(value, 0, value.Length, result, 2);
                }
                else
                {
                    result = WinAnsiEncoding.Instance.GetBytes(value);
                }
            }

            return result;

        }

        internal static string DecodeTextString(byte[] value, int startIndex, int count)
        {
            if (value != null)
            {
                // Null input or a count of 0 or less gives an empty string.
                if (count > 0)
                {
                    if (value.Length >= startIndex + count)
                    {
                        // Two bytes are needed to test for a marker; the marker is dropped, so
                        // count - 2 bytes are decoded.
                        if (startIndex + 1 < value.Length)
                        {
                            if (value[startIndex] == 254 && value[startIndex + 1] == 255)
                            {
                                return Encoding.BigEndianUnicode.GetString(value, startIndex + 2, count - 2);
                            }
                            
                            // The reversed marker 255 254 selects little-endian UTF-16.
                            if (value[startIndex] == 255 && value[startIndex + 1] == 254)
                            {
                                return Encoding.Unicode.GetString(value, startIndex + 2, count - 2);
                            }
                        }

                        return WinAnsiEncoding.Instance.GetString(value, startIndex, count);
                    }

                    return WinAnsiEncoding.Instance.GetString(value, startIndex, count);
                }
            }

            return "";
        }

        internal static string ToHexString(byte[] value)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("<");

            if (value != null)
            {
                for (int index = 0; index < value.Length; index++)
                {
                    // Each byte becomes two uppercase hex digits: {0x0A, 0xFF} gives "<0AFF>", and
                    // null or empty gives "<>".
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", value[index]);
                }
            }

            builder.Append(">");

            return builder.ToString();
        }

        internal static double ParseNumber(byte[] buffer, int startIndex, int count)
        {
            double result = 0;

            double factor = 1;

            // Scans right to left, with factor as the place value of the next digit. Trace of
            // "-12.5": 5 gives 5 (factor 10); the point gives 0.5 (factor 1); 2 gives 2.5; 1 gives
            // 12.5; the hyphen gives -12.5.
            for (int index = startIndex + count - 1; index >= startIndex; index--)
            {
                switch (buffer[index])
                {
                    case 0x0A: // new line character
                        break;
                    case 0x0D: // carriage return
                        break;
                    case 0x20: // space
                        break;
                    case 0x2E: // decimal point
                        // The digits seen so far were the fraction: dividing by factor makes them
                        // one and restarts place values at 1.
                        result = result / factor;
                        factor = 1;
                        break;
                    case 0x2D: // hypen
                        // Negates the value built from the bytes to its right.
                        result = -result;
                        break;
                    case 0x30: // 0
                    case 0x31:
                    case 0x32:
                    case 0x33:
                    case 0x34:
                    case 0x35:
                    case 0x36:
                    case 0x37:
                    case 0x38:
                    case 0x39:
                        result += (buffer[index] - 0x30) * factor;
                        factor *= 10;
                        break;
                    default: // invalid
                        // Other bytes are skipped and do not move the place value.
                        break;
                }
            }

            return result;
        }

        internal static string FormatXmpDate(DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                // MinValue stands for no date and is replaced by the current local time.
                value = DateTime.Now;
            }

            string result = value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            TimeSpan span = TimeZoneHelper.GetUtcOffset(value);
            
            // The sign comes from the whole offset, and hours and minutes are made positive, so an
            // offset of minus 5 h 30 min prints as "-05:30".
            string sign = span.Ticks < 0 ? "-" : "+";

            int hours = span.Hours < 0 ? -span.Hours : span.Hours;
            int minutes = span.Minutes < 0 ? -span.Minutes : span.Minutes;
            
            result += sign + hours.ToString("00", CultureInfo.InvariantCulture) + ":" + minutes.ToString("00", CultureInfo.InvariantCulture);

            return result;
        }

        internal static string FormatPdfDate(DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                value = DateTime.Now;
            }

            string result = "D:" + value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

            TimeSpan span = TimeZoneHelper.GetUtcOffset(value);

            string sign = span.Ticks < 0 ? "-" : "+";

            int hours = span.Hours < 0 ? -span.Hours : span.Hours;
            int minutes = span.Minutes < 0 ? -span.Minutes : span.Minutes;

            // Appends the offset as sign, hours, apostrophe, minutes, apostrophe, as in +02'00'.
            result += sign + hours.ToString("00", CultureInfo.InvariantCulture) + "'" + minutes.ToString("00", CultureInfo.InvariantCulture) + "'";

            return result;
        }

        internal static DateTime ParsePdfDate(string value)
        {
            DateTime result = DateTime.MinValue;

            // Null or empty gives MinValue.
            if (value != "" && value != null)
            {
                // read date - D:YYYYMMDDHHmmSS
                if (value.StartsWith("D:"))
                {
                    value = value.Substring(2);
                }

                // The offset starts at the first +, - or Z. The rest must be exactly 14 digits for
                // ParseExact, so a shorter form such as a date without a time fails and gives
                // MinValue.
                int offsetIndex = value.IndexOfAny(new char[] { '+', '-', 'Z' });
                string offset = "";

                if (offsetIndex != -1)
                {
                    offset = value.Substring(offsetIndex);
                    value = value.Substring(0, offsetIndex);
                }

                int offsetSign = 1;

                if (offset.Length > 0)
                {
                    if (offset.StartsWith("Z"))
                    {
                        offset = "0000";
                    }
                    else
                    {
                        if (offset.StartsWith("-"))
                        {
                            offsetSign = -1;
                        }

                        offset = offset.Substring(1);
                        // Strips the apostrophes, so 05'30' becomes 0530; the offset needs two
                        // or four digits or parsing fails.
                        offset = offset.Replace("'", "");
                    }
                }
                else
                {
                    // With no offset the time is read as UTC.
                    offset = "0000";
                }

                try
                {
                    result = DateTime.ParseExact(value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);

                    // An offset of "0530" gives 5 h and 30 min, both signed; a two-digit offset
                    // gives whole hours only.
                    int offsetHours = offsetSign * int.Parse(offset.Substring(0, 2));
                    int offsetMinutes = offset.Length == 2 ? 0 : offsetSign * int.Parse(offset.Substring(2, 2));

                    // Subtracting the offset gives UTC: +05'30' moves the time back 5 h 30 min.
                    // ToLocalTime treats this unspecified-kind value as UTC and converts it to
                    // local time.
                    result = result.AddHours(-offsetHours);
                    result = result.AddMinutes(-offsetMinutes);
                    result = result.ToLocalTime();
                }
                catch
                {
                    // Any format or number error gives MinValue, the same as no date.
                    result = DateTime.MinValue;
                }
            }

            return result;
        }
    }
}
