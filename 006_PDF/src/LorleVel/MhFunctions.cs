using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace LorleVel
{
    /// <summary>
    /// General helper functions: comparing values, SQL parameter names, version numbers.
    /// </summary>
    public static class MhFunctions
    {
        /// <summary>
        /// Null equals only null. Byte arrays compare by content, everything else by Equals.
        /// </summary>
        public static bool IsEqual<T>(this T value, T other)
        {
            if (value == null || other == null)
                return value == null && other == null;
            if (value is byte[] a && other is byte[] b)
                return a.SequenceEqual(b);
            return value.Equals(other);
        }

        public static bool IsEqual(object value, object other)
        {
            return IsEqual<object>(value, other);
        }

        /// <summary>
        /// Compares value with compareTo by the operator (=, &lt;&gt;, !=, &lt;, &lt;=, &gt;, &gt;=).
        /// Numbers compare as numbers, everything else as text. An unknown operator gives false.
        /// </summary>
        public static bool Compare(object value, string compOp, object compareTo)
        {
            int cmp;
            var d1 = value.ConvertObjectToDouble();
            var d2 = compareTo.ConvertObjectToDouble();
            if (value == null || compareTo == null)
                cmp = value == null ? (compareTo == null ? 0 : -1) : 1;
            else if (d1.HasValue && d2.HasValue && !(value is string && compareTo is string))
                cmp = d1.Value.CompareTo(d2.Value);
            else if (value is DateTime dt1 && compareTo is DateTime dt2)
                cmp = dt1.CompareTo(dt2);
            else
                cmp = string.Compare(value.ToString(), compareTo.ToString(), StringComparison.CurrentCultureIgnoreCase);
            switch (compOp?.Trim())
            {
                case "=":
                case "==":
                    return cmp == 0;
                case "<>":
                case "!=":
                    return cmp != 0;
                case "<":
                    return cmp < 0;
                case "<=":
                    return cmp <= 0;
                case ">":
                    return cmp > 0;
                case ">=":
                    return cmp >= 0;
                default:
                    return false;
            }
        }

        public static bool Contains(this string str, string value, StringComparison comparisonType)
        {
            return str.IndexOf(value, comparisonType) >= 0;
        }

        public static bool NearlyEquals(float value, float other, float epsilon)
        {
            return Math.Abs(value - other) < epsilon;
        }

        /// <summary>
        /// True for true, "J", "T", "Y", "1" and "true" in any case.
        /// </summary>
        public static bool IsTrue(object value)
        {
            if (value is bool b)
                return b;
            var str = value?.ToString().Trim().ToUpper();
            return str == "J" || str == "T" || str == "Y" || str == "1" || str == "TRUE";
        }

        public static string EnsureDelimiter(string s, string delimiter)
        {
            return s.EnsureDelimiter(delimiter);
        }

        public static List<string> ReadToList(FileInfo fileInfo)
        {
            return fileInfo.Exists ? File.ReadAllLines(fileInfo.FullName, Encoding.Default).ToList() : new List<string>();
        }

        /// <summary>
        /// Parameter names of an SQL text with their prefix, each once, e.g. "@Id". Text in
        /// quotes is skipped.
        /// </summary>
        public static IEnumerable<string> GetSqlParams(this string sql, char prefix)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(sql))
                return result;
            var inQuote = false;
            for (var i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '\'')
                    inQuote = !inQuote;
                if (inQuote || sql[i] != prefix)
                    continue;
                var j = i + 1;
                while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '$'))
                    j++;
                var name = sql.Substring(i, j - i);
                if (name.Length > 1 && !result.Any(p => p.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                    result.Add(name);
                i = j - 1;
            }
            return result;
        }

        /// <summary>
        /// Splits a house number into its leading number and the rest, e.g. "12a" gives 12 and "a".
        /// Without a leading number, nr is null and unit is the whole text.
        /// </summary>
        public static void Str2NrUnit(string value, out int? nr, out string unit)
        {
            var str = (value ?? "").Trim();
            var i = 0;
            while (i < str.Length && char.IsDigit(str[i]))
                i++;
            nr = i > 0 && int.TryParse(str.Substring(0, i), out var n) ? n : (int?)null;
            unit = str.Substring(i).Trim();
        }

        /// <summary>
        /// Entry number index (from 1) of a text of entries separated by ';', e.g. a Kehrtag per
        /// month. A missing entry gives "".
        /// </summary>
        public static string GetIndexString(this string str, int index)
        {
            var parts = (str ?? "").Split(';');
            return index >= 1 && index <= parts.Length ? parts[index - 1] : "";
        }

        /// <summary>
        /// Sets entry number index (from 1), adding empty entries up to it.
        /// </summary>
        public static string SetIndexString(this string str, string value, int index)
        {
            var parts = string.IsNullOrEmpty(str) ? new List<string>() : str.Split(';').ToList();
            while (parts.Count < index)
                parts.Add("");
            if (index >= 1)
                parts[index - 1] = value ?? "";
            return string.Join(";", parts);
        }

        /// <summary>
        /// The digits of a version text as one number, e.g. "2.23.05" gives 22305. No digits give 0.
        /// </summary>
        public static int GetVersionNumber(string version)
        {
            var digits = new string((version ?? "").Where(char.IsDigit).ToArray());
            return int.TryParse(digits, out var result) ? result : 0;
        }
    }
}
