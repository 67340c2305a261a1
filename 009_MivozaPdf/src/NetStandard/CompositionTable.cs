using System.Collections.Generic;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The canonical compositions of the Basic Multilingual Plane, taken from the platform's
    /// Unicode data when first used (Hangul syllables are composed by rule). Each character that
    /// takes part gets one index through HighByteRows (high byte: the row of Indexes, or -1) and
    /// Indexes (low byte; -1 for none). The indexes run in four ranges: below FirstsEnd a first
    /// character and its row of Composites; up to SecondsEnd a second character and its column of
    /// Composites; up to SingleFirstsEnd a first character with one composition only
    /// (SingleFirsts: second, composite); above that a second character with one composition only
    /// (SingleSeconds: first, composite).
    /// </summary>
    internal static class CompositionTable
    {
        internal static readonly int[] HighByteRows = new int[256];

        internal static readonly int[,] Indexes;

        internal static readonly int FirstsEnd;

        internal static readonly int SecondsEnd;

        internal static readonly int SingleFirstsEnd;

        internal static readonly char[][] Composites;

        internal static readonly int[,] SingleFirsts;

        internal static readonly int[,] SingleSeconds;

        static CompositionTable()
        {
            // Every primary composite, as (first, second, composite).
            List<char[]> pairs = new List<char[]>();
            for (int c = 0; c <= 0xFFFF; c++)
            {
                if ((c >= 0xD800 && c <= 0xDFFF) || (c >= 0xAC00 && c <= 0xD7AF))
                {
                    continue;
                }
                string text = ((char)c).ToString();
                string decomposed = text.Normalize(NormalizationForm.FormD);
                if (decomposed.Length < 2 || text.Normalize(NormalizationForm.FormC) != text)
                {
                    continue;
                }
                char second = decomposed[decomposed.Length - 1];
                string first = decomposed.Substring(0, decomposed.Length - 1).Normalize(NormalizationForm.FormC);
                if (first.Length == 1 && (first + second).Normalize(NormalizationForm.FormC) == text)
                {
                    pairs.Add(new char[] { first[0], second, (char)c });
                }
            }

            Dictionary<char, int> firstCounts = Count(pairs, 0);
            List<char[]> singleFirsts = pairs.FindAll(p => firstCounts[p[0]] == 1);
            List<char[]> rest = pairs.FindAll(p => firstCounts[p[0]] > 1);
            Dictionary<char, int> secondCounts = Count(rest, 1);
            List<char[]> singleSeconds = rest.FindAll(p => secondCounts[p[1]] == 1);
            List<char[]> matrix = rest.FindAll(p => secondCounts[p[1]] > 1);

            Dictionary<char, int> indexes = new Dictionary<char, int>();
            List<char> matrixFirsts = new List<char>();
            List<char> matrixSeconds = new List<char>();
            foreach (char[] p in matrix)
            {
                if (!indexes.ContainsKey(p[0]))
                {
                    indexes[p[0]] = matrixFirsts.Count;
                    matrixFirsts.Add(p[0]);
                }
            }
            FirstsEnd = matrixFirsts.Count;
            foreach (char[] p in matrix)
            {
                if (!indexes.ContainsKey(p[1]))
                {
                    indexes[p[1]] = FirstsEnd + matrixSeconds.Count;
                    matrixSeconds.Add(p[1]);
                }
            }
            SecondsEnd = FirstsEnd + matrixSeconds.Count;
            Composites = new char[matrixFirsts.Count][];
            for (int i = 0; i < Composites.Length; i++)
            {
                Composites[i] = new char[matrixSeconds.Count];
            }
            foreach (char[] p in matrix)
            {
                if (indexes[p[1]] >= FirstsEnd && indexes[p[0]] < FirstsEnd)
                {
                    Composites[indexes[p[0]]][indexes[p[1]] - FirstsEnd] = p[2];
                }
            }

            SingleFirsts = Singles(singleFirsts, 0, indexes, SecondsEnd);
            SingleFirstsEnd = SecondsEnd + SingleFirsts.GetLength(0);
            SingleSeconds = Singles(singleSeconds, 1, indexes, SingleFirstsEnd);

            for (int i = 0; i < HighByteRows.Length; i++)
            {
                HighByteRows[i] = -1;
            }
            List<int> rows = new List<int>();
            foreach (char ch in indexes.Keys)
            {
                if (HighByteRows[ch >> 8] == -1)
                {
                    HighByteRows[ch >> 8] = rows.Count;
                    rows.Add(ch >> 8);
                }
            }
            Indexes = new int[rows.Count, 256];
            for (int row = 0; row < rows.Count; row++)
            {
                for (int low = 0; low < 256; low++)
                {
                    Indexes[row, low] = -1;
                }
            }
            foreach (KeyValuePair<char, int> entry in indexes)
            {
                Indexes[HighByteRows[entry.Key >> 8], entry.Key & 0xFF] = entry.Value;
            }
        }

        private static Dictionary<char, int> Count(List<char[]> pairs, int position)
        {
            Dictionary<char, int> counts = new Dictionary<char, int>();
            foreach (char[] p in pairs)
            {
                int count;
                counts.TryGetValue(p[position], out count);
                counts[p[position]] = count + 1;
            }
            return counts;
        }

        /// <summary>
        /// The table of characters with one composition: the other character and the composite,
        /// at the character's index less start. A character that already has an index keeps it.
        /// </summary>
        private static int[,] Singles(List<char[]> pairs, int position, Dictionary<char, int> indexes, int start)
        {
            List<char[]> kept = pairs.FindAll(p => !indexes.ContainsKey(p[position]));
            int[,] table = new int[kept.Count, 2];
            for (int i = 0; i < kept.Count; i++)
            {
                indexes[kept[i][position]] = start + i;
                table[i, 0] = kept[i][1 - position];
                table[i, 1] = kept[i][2];
            }
            return table;
        }
    }
}
