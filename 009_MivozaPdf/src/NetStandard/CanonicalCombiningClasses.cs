using System.Collections.Generic;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Canonical combining classes of the Basic Multilingual Plane, by high byte (BlockRows: the
    /// row of Classes, or -1 where every character of the block is a starter) and low byte.
    /// The platform's Unicode data gives the order of the marks, not their numbers, so each class
    /// is stored as its rank: starters 0, the others from 1 upwards in the order canonical
    /// ordering puts them. Normalization compares classes only, so ranks serve alike.
    /// </summary>
    internal static class CanonicalCombiningClasses
    {
        internal static readonly int[] BlockRows = new int[256];

        internal static readonly int[,] Classes;

        static CanonicalCombiningClasses()
        {
            List<char> marks = new List<char>();
            for (int c = 0; c <= 0xFFFF; c++)
            {
                if (c >= 0xD800 && c <= 0xDFFF)
                {
                    continue;
                }
                string text = ((char)c).ToString();
                if (text.Normalize(NormalizationForm.FormD) != text)
                {
                    continue;
                }
                // U+0345 has the highest class; a mark of any lower nonzero class moves before it.
                if (c == 0x0345 || Follows('\u0345', (char)c))
                {
                    marks.Add((char)c);
                }
            }
            marks.Sort(Compare);

            for (int i = 0; i < BlockRows.Length; i++)
            {
                BlockRows[i] = -1;
            }
            List<int> rows = new List<int>();
            foreach (char mark in marks)
            {
                if (BlockRows[mark >> 8] == -1)
                {
                    BlockRows[mark >> 8] = rows.Count;
                    rows.Add(mark >> 8);
                }
            }
            Classes = new int[rows.Count, 256];
            int rank = 0;
            for (int i = 0; i < marks.Count; i++)
            {
                if (i == 0 || Compare(marks[i - 1], marks[i]) != 0)
                {
                    rank++;
                }
                Classes[BlockRows[marks[i] >> 8], marks[i] & 0xFF] = rank;
            }
        }

        /// <summary>
        /// Whether canonical ordering moves second before first, that is whether second has a
        /// lower nonzero class than first.
        /// </summary>
        private static bool Follows(char first, char second)
        {
            string text = "a" + first + second;
            return text.Normalize(NormalizationForm.FormD) != text;
        }

        private static int Compare(char first, char second)
        {
            if (Follows(first, second))
            {
                return 1;
            }
            return Follows(second, first) ? -1 : 0;
        }
    }
}
