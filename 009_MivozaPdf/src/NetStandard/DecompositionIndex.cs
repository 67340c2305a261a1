using System.Collections.Generic;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The compatibility decompositions of the Basic Multilingual Plane, taken from the
    /// platform's Unicode data when first used. Pairs holds pairs sorted by character: the
    /// character, then the index of its full decomposition in DecompositionTable.Texts. Hangul
    /// syllables are left out; they are decomposed by rule.
    /// </summary>
    internal static class DecompositionIndex
    {
        internal static readonly int[] Pairs;

        internal static readonly string[] decompositions;

        static DecompositionIndex()
        {
            List<int> pairs = new List<int>();
            List<string> texts = new List<string>();
            for (int c = 0; c <= 0xFFFF; c++)
            {
                if ((c >= 0xD800 && c <= 0xDFFF) || (c >= 0xAC00 && c <= 0xD7AF))
                {
                    continue;
                }
                string text = ((char)c).ToString();
                string decomposed = text.Normalize(NormalizationForm.FormKD);
                if (decomposed != text)
                {
                    pairs.Add(c);
                    pairs.Add(texts.Count);
                    texts.Add(decomposed);
                }
            }
            Pairs = pairs.ToArray();
            decompositions = texts.ToArray();
        }
    }
}
