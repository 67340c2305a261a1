/*
 * Static extension helpers for reflection lookup, rounding, ISO week dates, phone numbers, string
 * slicing, culture-independent number conversion, bracket- and quote-aware splitting, "name=value"
 * lines, a wildcard match and a letter-code mapping against a user format string. Nearly every
 * method is stateless and works only on its arguments. The numeric converters briefly switch the
 * current thread's culture and restore it in a finally block. A few helpers build on one another:
 * IsMobile normalizes through ToPhoneNumber, SplitParts uses the positions from GetSeparatorPos,
 * GetLeadingInt and GetTrailingStr cut at GetFirstNotNumber, and EqualsAlpha compares GetAlphaPart
 * results.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Transactions;
using Xamarin.Forms;

#pragma warning disable 1591

namespace LorleVel
{
    public static class PelbeTra
    {
        /// <summary>
        /// Looks up a public instance property by name, ignoring case; a null type gives null. The
        /// catch retries with an exact-case lookup, because an ignore-case search throws
        /// AmbiguousMatchException when two properties differ only in case, such as "Name" and
        /// "name".
        /// </summary>
        public static PropertyInfo GetPropertyInfo(this Type type, string paramName)
        {
            try
            {
                return type?.GetProperty(paramName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            }
            catch
            {
                return type?.GetProperty(paramName, BindingFlags.Public | BindingFlags.Instance);
            }

        }

        /// <summary>
        /// Math.Round without a MidpointRounding argument rounds halves to even, so 0.125 becomes
        /// 0.12, not 0.13.
        /// </summary>
        public static double ToCurrency(this double betrag)
        {
            return Math.Round(betrag, 2);
        }

        /// <summary>
        /// Returns the Monday that starts ISO week weekOfYear. For 2021, Jan 1 is a Friday, so
        /// daysOffset = 4 - 5 = -1 and firstThursday is Dec 31, 2020 (week 53). Week 1 gives Dec 31
        /// + 7 - 3 = Jan 4, 2021. daysOffset ranges from -2 (Jan 1 on Saturday) to 4 (Jan 1 on
        /// Sunday).
        /// </summary>
        public static DateTime FirstDateOfIsoWeek(int year, int weekOfYear)
        {
            var jan1 = new DateTime(year, 1, 1);
            var daysOffset = DayOfWeek.Thursday - jan1.DayOfWeek;

            var firstThursday = jan1.AddDays(daysOffset);

            var firstWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(firstThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            var weekNum = weekOfYear;
            // When the first Thursday already lies in week 1 of the target year, adding weekOfYear
            // * 7 would overshoot by a week, so one week is dropped. For 2020, firstThursday is
            // Jan 2 and week 1 gives Jan 2 - 3 = Dec 30, 2019.
            if (firstWeek <= 1)
            {
                --weekNum;
            }

            var result = firstThursday.AddDays(weekNum * 7);

            return result.AddDays(-3);
        }

        /// <summary>
        /// The .NET FirstFourDayWeek rule differs from ISO at the end of a year. Moving Monday to
        /// Wednesday forward three days lands on Thursday to Saturday of the same week, which
        /// always falls in the week's ISO year. For example, Monday Dec 31, 2018 would be week 53,
        /// but shifted to Thursday Jan 3, 2019 it gives week 1, its ISO number.
        /// </summary>
        public static int GetIsoWeekOfYear(this DateTime time)
        {
            var day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(time);

            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                time = time.AddDays(3);
            }
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(time, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Null or empty input gives null, while input without digits gives "". A leading '+'
        /// becomes "00" and then only digits are kept, so "+43 664 12" becomes "004366412".
        /// </summary>
        public static string ToPhoneNumber(this string str)
        {
            if (string.IsNullOrEmpty(str)) return null;

            var pn = "";
            var txt = str.Trim();
            // The Replace runs only when the text starts with '+', but it then rewrites every '+'
            // in the string.
            if (txt.StartsWith("+"))
                txt = txt.Replace("+", "00");
            foreach (var c in txt)
                if (char.IsDigit(c))
                    pn += c;
            return pn;
        }

        /// <summary>
        /// Normalizes through ToPhoneNumber and checks the result against twelve fixed four-digit
        /// prefixes. A number that does not start with '0' after normalization is never matched.
        /// </summary>
        public static bool IsMobile(this string str)
        {
            var pn = ToPhoneNumber(str);
            if (string.IsNullOrEmpty(pn))
                return false;
            // An international "00" form drops its first four characters, which are "00" and a
            // two-digit country code, and gets a single '0' in front. For example,
            // "00436641234567" becomes "06641234567", which matches the first prefix.
            if (pn.StartsWith("00"))
                pn = "0" + pn.Substring(4);
            if (pn.StartsWith("0664")) return true;
            if (pn.StartsWith("0676")) return true;
            if (pn.StartsWith("0660")) return true;
            if (pn.StartsWith("0699")) return true;
            if (pn.StartsWith("0681")) return true;
            if (pn.StartsWith("0683")) return true;
            if (pn.StartsWith("0650")) return true;
            if (pn.StartsWith("0670")) return true;
            if (pn.StartsWith("0677")) return true;
            if (pn.StartsWith("0680")) return true;
            if (pn.StartsWith("0688")) return true;
            if (pn.StartsWith("0690")) return true;
            return false;
        }

        /// <summary>
        /// Delegates the format check to the DataAnnotations EmailAddressAttribute rule, so its
        /// acceptance rules apply unchanged.
        /// </summary>
        public static bool IsValidEmail(this string str)
        {
            var f = new EmailAddressAttribute();
            return f.IsValid(str);
        }

        /// <summary>
        /// Truncates to at most length characters, for example "abcdef".Cut(3) gives "abc". A null
        /// string throws.
        /// </summary>
        public static string Cut(this string str, int length)
        {
            if (str.Length <= length) return str;
            return str.Substring(0, length);
        }

        public static string GroupString(this string str, int groupLength)
        {
            // Groups a string into certain length
            if (string.IsNullOrEmpty(str)) return str;
            var result = new StringBuilder(str);
            // Each insert shifts the rest one place right, so the index steps by groupLength + 1
            // to skip the new space. For example, "123456789" with 3 becomes "123 456 789", and
            // the i < Length test keeps a trailing space out. groupLength must be positive.
            for (var i = groupLength; i < result.Length; i += groupLength + 1)
            {
                result.Insert(i, " ");
            }

            return result.ToString();
        }

        /// <summary>
        /// The field index nr is zero-based, for example "a;b;c".GetPart(';', 1) gives "b". An
        /// index past the last field gives null.
        /// </summary>
        public static string GetPart(this string str, char trennzeichen, int nr)
        {
            var teile = str.Split(trennzeichen);
            if (teile.Length > nr) return teile[nr];
            return null;
        }

        /// <summary>
        /// Returns everything after the nr-th separator. With "a;b;c" and ';', nr 1 gives "b;c" and
        /// nr 2 gives "c". If the string has fewer than nr separators, len stays at str.Length,
        /// which signals null.
        /// </summary>
        public static string GetRemainingPart(this string str, char trennzeichen, int nr)
        {
            var count = 0;
            var len = str.Length;
            for (var i = 0; i < len; i++)
            {
                if (str[i].Equals(trennzeichen)) count++;
                if (count == nr)
                {
                    len = i;
                    break;
                }
            }
            if (len == str.Length) return null;
            return str.Substring(len + 1, str.Length - len - 1);
        }

        /// <summary>
        /// Splits on any of the given characters and returns the second field, for example "a[b]c"
        /// with '[' and ']' gives "b". Null means no separator was found.
        /// </summary>
        public static string Between(this string str, char[] separator)
        {
            var teile = str.Split(separator);
            return teile.Length > 1 ? teile[1] : null;
        }

        public static string After(this string str, char separator)
        {
            // Takes the text after the last separator, so "a.b.c" gives "c". The pos > 0 test also
            // gives null when the only separator is the first character, as in ".x".
            var pos = str.LastIndexOf(separator);
            return pos > 0 ? str.Substring(pos + 1) : null;
        }

        /// <summary>
        /// Works like the char overload but matches a whole separator string under the given
        /// comparison and skips its full length.
        /// </summary>
        public static string After(this string str, string separator, StringComparison compStr)
        {
            var pos = str.LastIndexOf(separator, compStr);
            return pos > 0 ? str.Substring(pos + separator.Length) : null;
        }

        /// <summary>
        /// Same result as After with an ordinal comparison, except that a null input gives null
        /// instead of throwing.
        /// </summary>
        public static string LastSubStr(this string str, string separator)
        {
            if (str == null) return null;
            var pos = str.LastIndexOf(separator, StringComparison.Ordinal);
            return pos > 0 ? str.Substring(pos + separator.Length) : null;
        }

        /// <summary>
        /// Parses under the invariant culture, so '.' is the decimal point. On failure it retries
        /// once under the caller's culture. The finally block restores the thread culture on every
        /// path.
        /// </summary>
        public static float? ConvertObjectToFloat(this object value)
        {
            var currCulture = CultureInfo.CurrentCulture;
            float? floatValue;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                if (value is string tmpValue)
                {
                    var strValue = value.ToString();
                    // With at most one ',' or '.', a comma is taken as the decimal mark, so "3,5"
                    // becomes "3.5" and then 3.5. With two or more, the text stays as it is and
                    // invariant parsing treats ',' as a thousands separator, so "1,234.5" gives
                    // 1234.5.
                    if (strValue.Count(f => f == ',' || f == '.') < 2)
                    {
                        strValue = strValue.Replace(',', '.');
                    }
                    floatValue = (float?)Convert.ChangeType(strValue, typeof(float));
                }
                else
                {
                    floatValue = value == null ? null : (float?)Convert.ChangeType(value, typeof(float));
                }

            }
            catch
            {
                Thread.CurrentThread.CurrentCulture = currCulture;
                // The retry sits outside the try, so if it also fails, for example on an empty
                // string, the exception reaches the caller.
                floatValue = value == null ? null : (float?)Convert.ChangeType(value, typeof(float));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currCulture;
            }

            return floatValue;
        }

        /// <summary>
        /// Same steps as ConvertObjectToFloat, producing a double. A null value gives null, and a
        /// value that fails both the invariant and the current-culture attempt throws.
        /// </summary>
        public static double? ConvertObjectToDouble(this object value)
        {
            var currCulture = CultureInfo.CurrentCulture;

            double? doubleValue;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                if (value is string tmpValue)
                {
                    var strValue = value.ToString();
                    if (strValue.Count(f => f == ',' || f == '.') < 2)
                    {
                        strValue = strValue.Replace(',', '.');
                    }
                    doubleValue = (double?)Convert.ChangeType(strValue, typeof(double));
                }
                else
                {
                    doubleValue = value == null ? null : (double?)Convert.ChangeType(value, typeof(double));
                }

            }
            catch
            {
                Thread.CurrentThread.CurrentCulture = currCulture;
                doubleValue = value == null ? null : (double?)Convert.ChangeType(value, typeof(double));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currCulture;
            }

            return doubleValue;
        }

        /// <summary>
        /// Unlike the float and double versions, every failure is swallowed and gives null. This
        /// includes null input, which Convert.ChangeType cannot turn into an int. The finally block
        /// still restores the culture before the return inside the try takes effect.
        /// </summary>
        public static int? ConvertObjectToInt(this object value)
        {
            var currCulture = CultureInfo.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                if (value is string tmpValue)
                {
                    var strValue = value.ToString();
                    if (string.IsNullOrEmpty(strValue))
                        return null;

                    // String input must be a plain integer under the invariant culture, so "3.5"
                    // fails and gives null. A non-string double such as 3.5 is instead rounded by
                    // Convert to 4.
                    return (int?)Convert.ChangeType(strValue, typeof(int));
                }
                return (int?)Convert.ChangeType(value, typeof(int));
            }
            catch { }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currCulture;
            }
            return null;
        }

        /// <summary>
        /// Behaves like ConvertObjectToInt for short. Out-of-range input such as "40000" throws
        /// OverflowException and yields null.
        /// </summary>
        public static short? ConvertObjectToShort(this object value)
        {
            var currCulture = CultureInfo.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                if (value is string strValue)
                {
                    if (string.IsNullOrEmpty(strValue))
                        return null;

                    return (short?)Convert.ChangeType(strValue, typeof(short));
                }
                return (short?)Convert.ChangeType(value, typeof(short));
            }
            catch (Exception)

            {
                return null;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currCulture;
            }
        }

        /// <summary>
        /// Strings are uppercased with the current culture and compared against fixed yes and no
        /// words, so "ja" gives true and "yes" gives defaultVal. Booleans pass through, ints are
        /// true only when positive, and every other type, including null, gives defaultVal.
        /// </summary>
        public static bool ConvertObjectToBoolean(this object value, bool defaultVal = false)
        {
            try
            {
                if (value is string)
                {
                    var s = ((string)value).ToUpper();
                    if (s == "J" || s == "JA" || s.Equals("TRUE") || s.Equals("WAHR")) return true;
                    if (s == "N" || s == "NEIN" || s.Equals("FALSE") || s.Equals("FALSCH")) return false;
                    return defaultVal;
                }
                if (value is bool)
                    return (bool)value;
                if (value is int)
                    return (int)value > 0;
            }
            catch { }
            return defaultVal;
        }

        /// <summary>
        /// Generalizes the two-argument Between: index 0 is the text before the first separator,
        /// and an index past the last field gives null.
        /// </summary>
        public static string Between(this string str, char[] separator, int index)
        {
            var teile = str.Split(separator);
            return teile.Length > index ? teile[index] : null;
        }

        public static string Between(this string str, string separator1, string separator2)
        {
            var pos1 = str.IndexOf(separator1, StringComparison.Ordinal);
            if (pos1 < 0) return null;
            // The closing marker is searched only after the end of the opening one. For example,
            // "x<a>y" with "<" and ">" gives "a", and a missing marker gives null.
            var pos2 = str.IndexOf(separator2, pos1 + separator1.Length, StringComparison.Ordinal);
            if (pos2 < 0) return null;
            return str.Substring(pos1 + separator1.Length, pos2 - pos1 - separator1.Length);
        }

        /// <summary>
        /// The suffix is tested against a copy without trailing whitespace. For example, "abc; "
        /// without ";" gives "abc", but when there is no match the original, untrimmed string is
        /// returned.
        /// </summary>
        public static string RemoveEndingString(this string str, string subStr)
        {
            var trStr = str.TrimEnd();
            if (trStr.EndsWith(subStr)) return trStr.Substring(0, trStr.Length - subStr.Length);
            return str;
        }

        public static string EnsureDelimiter(this string s, string delimiter)
        {
            // A null or empty string is returned as it is, so no lone delimiter is ever produced.
            if (string.IsNullOrEmpty(s)) return s;
            if (s.EndsWith(delimiter)) return s;
            return s + delimiter;
        }

        /// <summary>
        /// Finds the first separator1 at nesting level zero and the separator2 that brings the
        /// level back to zero, skipping text inside stringLiterals regions. It returns (0,0) for
        /// empty input, for input without separator1 or when no match closes, and (-1,-1) when a
        /// literal region is left open.
        /// </summary>
        public static KeyValuePair<int, int> GetSeparatorPos(this string str, char separator1, char separator2, string stringLiterals)
        {
            if (string.IsNullOrEmpty(str)) return new KeyValuePair<int, int>(0, 0);
            if (!str.Contains(separator1)) return new KeyValuePair<int, int>(0, 0);
            var ret1 = -1;
            var ignore = false;
            var stack = new Stack();
            var level = 0;
            for (var i = 0; i < str.Length; i++)
            {
                var c = str[i];
                // Literal characters are tracked on a stack. If the top is '(', '[' or '{', the
                // awaited closer is the matching bracket; otherwise it is the same character, so
                // quotes toggle. A character equal to the awaited closer pops the stack and any
                // other pushes it, and separators are ignored while the stack is non-empty.
                if (!string.IsNullOrEmpty(stringLiterals) && stringLiterals.Contains(c))
                {
                    var peek = stack.Count > 0 ? stack.Peek() : null;
                    if ('('.Equals(peek))
                        peek = ')';
                    else if ('['.Equals(peek))
                        peek = ']';
                    else if ('{'.Equals(peek))
                        peek = '}';
                    if (c.Equals(peek)) stack.Pop(); else stack.Push(c);
                    ignore = stack.Count > 0;
                }
                if (ignore) continue;
                if (c == separator1)
                {
                    // level counts nesting, so only the outermost opener is recorded. For example,
                    // "f(a, \"(x)\") rest" with '(' and ')' and the literal '"' gives (1,10),
                    // because the quoted parentheses are skipped.
                    if (level++ == 0 && ret1 == -1) ret1 = i;
                }
                else if (c == separator2)
                {
                    if (--level == 0 && ret1 >= 0) return new KeyValuePair<int, int>(ret1, i);
                }
            }
            return stack.Count > 0 ? new KeyValuePair<int, int>(-1, -1) : new KeyValuePair<int, int>(0, 0);
        }

        public static string[] SplitParts(this string str, char separator1, char separator2, string stringLiterals)
        {
            // A found pair always has Value > 0, which tells it apart from the (0,0) no-match
            // result.
            var pos = GetSeparatorPos(str, separator1, separator2, stringLiterals);
            if (pos.Key >= 0 && pos.Value > 0)
            {
                var result = new string[3];
                // The result is [before, inside, after], each trimmed, and before stays null when
                // separator1 is the first character. For example, "f(a) x" gives ["f", "a", "x"].
                if (pos.Key > 0)
                    result[0] = str.Substring(0, pos.Key).Trim();
                result[1] = str.Substring(pos.Key + 1, pos.Value - pos.Key - 1).Trim();
                result[2] = str.Substring(pos.Value + 1, str.Length - pos.Value - 1).Trim();
                return result;
            }
            // An unclosed literal gives null. Any other failure returns the whole string as a
            // single element.
            return pos.Key == -1 && pos.Value == -1 ? null : new[] { str };
        }

        public static string[] SplitString(this string str, string separator, string stringLiterals)
        {
            // Without the separator the string comes back unsplit, even if its literals are
            // unbalanced.
            if (!str.Contains(separator)) return new[] { str };
            var prevPos = 0;
            var sepLen = separator.Length;
            var ignore = false;
            var stack = new Stack();
            var result = new List<string>();
            for (var i = 0; i < str.Length; i++)
            {
                var c = str[i];
                // Uses the same literal-stack scheme as GetSeparatorPos, so separators inside
                // quotes or brackets do not split. The literal characters stay in the pieces, so
                // "a,'b,c',d" with "," and "'" gives ["a", "'b,c'", "d"].
                if (!string.IsNullOrEmpty(stringLiterals) && stringLiterals.Contains(c))
                {
                    var peek = stack.Count > 0 ? stack.Peek() : null;
                    if ('('.Equals(peek))
                        peek = ')';
                    else if ('['.Equals(peek))
                        peek = ']';
                    else if ('{'.Equals(peek))
                        peek = '}';
                    if (c.Equals(peek)) stack.Pop(); else stack.Push(c);
                    ignore = stack.Count > 0;
                }
                if (ignore) continue;
                // The bounds test stops Substring from reading past the end when fewer than sepLen
                // characters remain.
                if (i > str.Length - sepLen || !string.Equals(separator, str.Substring(i, sepLen))) continue;
                var substr = str.Substring(prevPos, i - prevPos);
                if (!string.IsNullOrEmpty(substr)) result.Add(substr);
                // Skips the rest of a multi-character separator, so the next piece starts right
                // after it. Empty pieces between adjacent separators are dropped.
                i += sepLen - 1;
                prevPos = i + 1;
            }
            if (stack.Count > 0)
                return null;
            str = str.Substring(prevPos, str.Length - prevPos);
            if (!string.IsNullOrEmpty(str)) result.Add(str);
            return result.ToArray();
        }

        /// <summary>
        /// A char-separator version of the split above. With no stringLiterals it is a plain split
        /// that drops empty pieces, so "a,,b" gives ["a", "b"], and an unclosed literal gives null.
        /// </summary>
        public static string[] SplitString(this string str, char separator, string stringLiterals = null)
        {
            if (!str.Contains(separator)) return new[] { str };
            var prevPos = 0;
            var ignore = false;
            var stack = new Stack();
            var result = new List<string>();
            for (var i = 0; i < str.Length; i++)
            {
                var c = str[i];
                if (!string.IsNullOrEmpty(stringLiterals) && stringLiterals.Contains(c))
                {
                    var peek = stack.Count > 0 ? stack.Peek() : null;
                    if ('('.Equals(peek))
                        peek = ')';
                    else if ('['.Equals(peek))
                        peek = ']';
                    else if ('{'.Equals(peek))
                        peek = '}';
                    if (c.Equals(peek)) stack.Pop(); else stack.Push(c);
                    ignore = stack.Count > 0;
                }
                if (ignore) continue;
                if (c != separator) continue;
                var str2 = str.Substring(prevPos, i - prevPos);
                if (!string.IsNullOrEmpty(str2)) result.Add(str2);
                prevPos = i + 1;
            }
            if (stack.Count > 0)
                return null;
            str = str.Substring(prevPos, str.Length - prevPos);
            if (!string.IsNullOrEmpty(str)) result.Add(str);
            return result.ToArray();
        }

        public static bool HasIniName(this string str, string name)
        {
            if (string.IsNullOrEmpty(str)) return false;
            // Only the given name is trimmed, and the match is case-sensitive. So "Port=80"
            // matches " Port ", but "Port =80" does not.
            return str.StartsWith(name.Trim() + "=");
        }

        public static string GetIniName(this string str)
        {
            if (!string.IsNullOrEmpty(str))
                if (str.Contains("="))
                    return str.Split('=')[0].Trim();

            return null;
        }
        public static string GetIniValue(this string str)
        {
            if (!string.IsNullOrEmpty(str))
                if (str.Contains("="))
                {
                    // Only the text between the first and second '=' is returned, so "k=a=b" gives
                    // "a" and not "a=b".
                    var values = str.Split('=');
                    if (values.Length > 1)
                        return values[1].Trim();
                }
            return null;
        }

        /// <summary>
        /// Den ersten Buchstaben groß, den Rest klein
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Capitalize(this string str)
        {
            if (string.IsNullOrEmpty(str)) return str;
            return str[0].ToString().ToUpper() + str.Substring(1).ToLower();
        }

        /// <summary>
        /// Resolving a relative path against a base without a trailing slash would replace the last
        /// segment. For that case "/" and the path are appended as text, so a base ending in "/api"
        /// and "items" gives ".../api/items", just like a base ending in "/api/".
        /// </summary>
        public static Uri AddPath(this Uri uri, string path)
        {
            return uri.AbsoluteUri.EndsWith("/") ?
                new Uri(uri, path) : new Uri(uri.AbsoluteUri + "/" + path);
        }

        /// <summary>
        /// Needs a stream that reports Length. The buffer is sized to the full length and filled by
        /// a single Read starting at the current position.
        /// </summary>
        public static byte[] ReadToArray(this Stream input)
        {
            var ret = new byte[input.Length];
            input.Read(ret, 0, ret.Length);
            return ret;
        }

        /// <summary>
        /// Stringverlängerung (Extension). Konvertiert einen String in eine Nullable Short-Variable.
        /// </summary>
        /// <returns></returns>
        public static short? ToShortNull(this string s)
        {
            if (string.IsNullOrEmpty(s)) return null;
            try
            {
                // Convert.ToInt16 parses with the current culture, and both format and overflow
                // errors end in null.
                return Convert.ToInt16(s);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Datumsverlängerung (Extension). Konvertiert ein Date-Object in einen String. Nullsafe.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="format">Format-string for conversion.</param>
        /// <returns></returns>
        public static string ToFormatString(this DateTime? dateTime, string format)
        {
            return dateTime == null ? "" : ((DateTime)dateTime).ToString(format);
        }

        /// <summary>
        /// Prüft einen String auf gültiges Datum im Format DD.MM.YYYY HH:MM
        /// </summary>
        /// <returns></returns>
        public static bool IsValidDateTimeString(this string str)
        {
            // Accepts a day and month with optional leading zeros, a year from 1900 to 2099, and
            // an optional " HH:MM" or " HH:MM:SS".
            var regex = @"^(0?[1-9]|[12][0-9]|3[01])\.(0?[1-9]|1[0-2])\.(19|20)\d{2}( (?:[01][0-9]|2[0-3]):[0-5][0-9](?::[0-5][0-9])?)?$";

            var valid = Regex.IsMatch(str, regex);

            if (!valid)
                return false;

            // The pattern does not check day-month combinations, so TryParse rejects dates like
            // 31.02.2020. TryParse uses the current culture, so the dotted day-first form passes
            // only where that culture accepts it.
            return DateTime.TryParse(str, out var time) && time.Year >= 1900 && time.Year < 2100;
        }

        /// <summary>
        /// Prüft ob die Zeichen im String eine Teilmenge sind in den Zeichen des Strings "allowedChars".
        /// </summary>
        /// <param name="str"></param>
        /// <param name="allowedChars"></param>
        /// <returns></returns>
        public static bool IsSubsetOf(this string str, string allowedChars)
        {
            // An empty string counts as a subset of any allowedChars, since All is true on an
            // empty sequence.
            return str.All(c => allowedChars.IndexOf(c) >= 0);
        }

        /// <summary>
        /// A case-sensitive match where '%' matches any run of characters and '_' matches exactly
        /// one. A trailing '%' accepts the rest immediately, and an empty pattern never matches.
        /// </summary>
        public static bool Like(this string str, string pattern)
        {
            if (string.IsNullOrEmpty(pattern)) return false;
            var lastPos = 0;
            for (var i = 0; i < pattern.Length; i++)
            {
                var p = pattern[i];
                if (p == '%')
                {
                    if (i == pattern.Length - 1)
                        return true;
                    // '%' jumps to the first later occurrence of the next pattern character, with
                    // no backtracking. So "Hello".Like("H%o") is true, but "Hallo".Like("H%lo") is
                    // false, because the jump stops at the first 'l' and the 'o' is then compared
                    // with the second 'l'.
                    lastPos = str.IndexOf(pattern[i + 1], lastPos);
                    if (lastPos < 0) return false;
                    continue;
                }
                if (p == '_')
                {
                    lastPos++;
                    continue;
                }
                if (str.Length <= lastPos || str[lastPos++] != p) return false;
            }
            // The match succeeds only if the whole string has been consumed.
            return lastPos == str.Length;
        }

        /// <summary>
        /// Joins the elements with ", " inside parentheses, for example (1, 2, 3), using ToString
        /// with no quoting. An empty list gives "()" because the null builder adds nothing.
        /// </summary>
        public static String ToSqlString(this IList currentList)
        {
            StringBuilder sb = null;
            foreach (var o in currentList)
            {
                if (sb == null)
                    sb = new StringBuilder(o.ToString());
                else
                    sb.Append(", " + o);
            }
            return "(" + sb + ")";
        }

        /// <summary>
        /// First tries full case-insensitive equality, then compares only the parts before the
        /// first digit. So "Raum12" and "raum7" are equal, and so are "12" and "34", whose letter
        /// parts are both empty.
        /// </summary>
        public static bool EqualsAlpha(this string str, string compareStr)
        {
            if (str.Equals(compareStr, StringComparison.InvariantCultureIgnoreCase))
                return true;
            if (string.IsNullOrEmpty(compareStr)) return false;
            return string.Equals(GetAlphaPart(str), GetAlphaPart(compareStr), StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns the text before the first ASCII digit, or the whole string if there is none.
        /// </summary>
        public static string GetAlphaPart(this string str)
        {
            var intPos = str.IndexOfAny(new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
            if (intPos < 0) return str;
            return str.Substring(0, intPos);
        }

        /// <summary>
        /// Returns everything from the first ASCII digit on, including any letters after it, so
        /// "ab12cd" gives "12cd". Null, empty or digit-free input gives "".
        /// </summary>
        public static string GetNumPart(this string str)
        {
            if (string.IsNullOrEmpty(str)) return "";
            var intPos = str.IndexOfAny(new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
            if (intPos < 0) return "";
            return str.Substring(intPos);
        }

        /// <summary>
        /// Gibt den int-Wert am Anfang des Strings zurück.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int? GetLeadingInt(this string str)
        {
            // Parses the leading run of numeric characters, so "12ab" gives 12. With no leading
            // digit the substring is empty and the result is null, as it is for overflow or
            // numeric characters that int.TryParse rejects.
            var intPos = GetFirstNotNumber(str);

            if (intPos < 0) return null;

            return !int.TryParse(str.Substring(0, intPos), out var i) ? (int?)null : i;
        }

        /// <summary>
        /// Gibt das Ende des strings ab dem ersten Zeichen zurück, das keine Ziffer ist.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetTrailingStr(this string str)
        {
            // Returns the text after the leading numeric run, so "12ab" gives "ab" and "123" gives
            // "".
            var intPos = GetFirstNotNumber(str);

            return intPos < 0 ? str : str.Substring(intPos);
        }

        /// <summary>
        /// Konvertiert einen eventuell nicht Windows-kompatiblen String. "ä"->"ae" ...
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ToAnsiCompatibleStr(this string str)
        {
            // Each Replace returns a new string. Only the umlauts and ß are rewritten, and every
            // other character is kept.
            return str.Replace("\u00F6", "oe").Replace("\u00E4", "ae").Replace("\u00FC", "ue").Replace("\u00DF", "ss")
                .Replace("Ä", "AE").Replace("Ö", "OE").Replace("Ü", "UE");
        }

        /// <summary>
        /// Returns str.Length, not -1, when there is no numeric character, so callers can use the
        /// result directly as a Substring bound.
        /// </summary>
        public static int GetFirstNumber(this string str)
        {
            for (var i = 0; i < str.Length; i++)
            {
                if (char.IsNumber(str, i)) return i;
            }
            return str.Length;
        }

        /// <summary>
        /// Also returns str.Length when every character is numeric, which is what GetLeadingInt and
        /// GetTrailingStr rely on.
        /// </summary>
        public static int GetFirstNotNumber(this string str)
        {
            for (var i = 0; i < str.Length; i++)
            {
                if (!char.IsNumber(str, i)) return i;
            }
            return str.Length;
        }

        /// <summary>
        /// Collects digits and '-' signs from the start until some other character appears. So
        /// "-12abc" gives -12, while "12-3" collects "12-3", which fails to parse and gives null.
        /// </summary>
        public static int? ParseLeadingInt(this string str)
        {
            if (string.IsNullOrEmpty(str)) return null;
            var number = "";
            for (var i = 0; i < str.Length; i++)
            {
                if (char.IsNumber(str, i))
                    number += str[i].ToString();
                else if (str[i] != '-')
                    break;
                else
                    number += str[i].ToString();
            }
            return int.TryParse(number, out var result) ? (int?)result : null;
        }

        /// <summary>
        /// Scans from pos on. Unlike GetFirstNumber, this returns -1 when nothing is found, which
        /// ChangeChar treats as "leave unchanged".
        /// </summary>
        public static int FirstNotLetterOrDigit(this string str, int pos)
        {
            var len = str.Length;
            for (var i = pos; i < len; i++)
                if (!char.IsLetterOrDigit(str[i])) return i;
            return -1;
        }

        /// <summary>
        /// Replaces the single character at pos, for example "ab-c" with '_' at 2 gives "ab_c". A
        /// negative pos returns the string unchanged.
        /// </summary>
        public static string ChangeChar(this string str, char newChar, int pos)
        {
            return pos < 0
                ? str
                : str.Substring(0, pos) + newChar + str.Substring(pos + 1, str.Length - pos - 1);
        }

        public static int CountChar(this string str, char ch)
        {
            return str.Count(c => c == ch);
        }

        /// <summary>
        /// Konvertiert ein einstelliges Format z.B. FUVGHBC in Buchstaben von einem "internen" F/T/JA/NEIN für die Darstellung im Winikas-Kalender
        /// Das Format muss entweder 11 oder 12 Zeichen lang sein.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="formatString"></param>
        /// <param name="monatGemacht">wenn bei "T" steht, wird dieser an die 11. Stelle abgebildet</param>
        /// <returns></returns>
        public static string KonvertToUserStr(this string str, string formatString, short monatGemacht)
        {
            // Each internal letter maps to a fixed slot of the format, and a 'T' at index
            // monatGemacht uses slot 11 instead of slot 1. With the default table, "FTS" and
            // monatGemacht 1 give "-!J". The default maps 'O' to 'C' onto themselves, so only 'F',
            // 'T' and 'S' change, and characters outside the switch stay as they are.
            var strRet = formatString == null ? new[] { '-', 'X', 'J', 'O', 'V', 'G', '2', 'H', 'A', 'B', 'C', '!' } : formatString.ToCharArray();
            var ch = str.ToCharArray();
            for (var i = 0; i < ch.Length; i++)
            {
                switch (ch[i])
                {
                    case 'F':
                        ch[i] = strRet[0];
                        break;
                    case 'T':
                        ch[i] = (i == monatGemacht ? strRet[11] : strRet[1]);
                        break;
                    case 'S':
                        ch[i] = strRet[2];
                        break;
                    case 'O':
                        ch[i] = strRet[3];
                        break;
                    case 'V':
                        ch[i] = strRet[4];
                        break;
                    case 'G':
                        ch[i] = strRet[5];
                        break;
                    case '2':
                        ch[i] = strRet[6];
                        break;
                    case 'H':
                        ch[i] = strRet[7];
                        break;
                    case 'A':
                        ch[i] = strRet[8];
                        break;
                    case 'B':
                        ch[i] = strRet[9];
                        break;
                    case 'C':
                        ch[i] = strRet[10];
                        break;
                }
            }
            return new string(ch);
        }

        /// <summary>
        /// Konvertiert ein char aus dem "internen" F/T/JA/NEIN-Format in Buchstaben im Winikas-Format
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public static char KonvertToUserChar(this char ch, string formatString)
        {
            // Unlike KonvertToUserStr, a null format returns the character unchanged, and there is
            // no slot-11 case. The format must have at least 11 characters.
            if (formatString == null)
                return ch;

            var strRet = formatString.ToCharArray();

            switch (ch)
            {
                case 'F':
                    return strRet[0];
                case 'T':
                    return strRet[1];
                case 'S':
                    return strRet[2];
                case 'O':
                    return strRet[3];
                case 'V':
                    return strRet[4];
                case 'G':
                    return strRet[5];
                case '2':
                    return strRet[6];
                case 'H':
                    return strRet[7];
                case 'A':
                    return strRet[8];
                case 'B':
                    return strRet[9];
                case 'C':
                    return strRet[10];
                default:
                    return ch;
            }
        }

        /// <summary>
        /// Konvertiert ein char aus einem 11 Zeichen(erweitert) langen Format (Winikas) in Buchstaben im "internen" F/T/JA/NEIN-Format
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public static char KonvertFromUserChar(this char ch, string formatString)
        {
            if (formatString == null)
                return ch;

            var strRet = formatString.ToCharArray();

            // This is the reverse lookup, checked in slot order, so if the format repeats a
            // character the earliest slot wins. For example, with "-XJOVG2HABC", 'X' gives 'T',
            // and a character found in no slot is returned unchanged.
            if (ch == strRet[0])
                return 'F';
            if (ch == strRet[1])
                return 'T';
            if (ch == strRet[2])
                return 'S';
            if (ch == strRet[3])
                return 'O';
            if (ch == strRet[4])
                return 'V';
            if (ch == strRet[5])
                return 'G';
            if (ch == strRet[6])
                return '2';
            if (ch == strRet[7])
                return 'H';
            if (ch == strRet[8])
                return 'A';
            if (ch == strRet[9])
                return 'B';
            return ch == strRet[10] ? 'C' : ch;
        }

        public static float ToFloat(this string str)
        {
            // Turns '.' into ',' and then parses with the current culture. "3.5" gives 3.5 where
            // ',' is the decimal mark, but 35 where ',' is a group separator.
            return float.Parse(str.Replace('.', ','));
        }

        public static double ToDouble(this string str)
        {
            // Same '.'-to-',' conversion as ToFloat, and so the same dependence on the current
            // culture.
            return double.Parse(str.Replace('.', ','));
        }

        public static int? TryToInt(this string str)
        {
            // Null or non-integer text gives null instead of throwing.
            return int.TryParse(str, out var i) ? (int?)i : null;
        }

        public static string[] CopyFrom(this string[] str, int fromPosition)
        {
            // Copies the elements from fromPosition to the end, so ["a","b","c"] from 1 gives
            // ["b","c"]. fromPosition equal to Length gives an empty array, and a larger value
            // makes the array size negative and throws.
            var copy = new string[str.Length - fromPosition];
            var idx = 0;
            for (var i = fromPosition; i < str.Length; i++)
                copy[idx++] = str[i];
            return copy;
        }

        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            var result = new T[length];
            // Array.Copy throws if index + length runs past the end of data.
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}
