/*
 * Rewrites a string in three passes over one StringBuilder that is edited in place: it expands
 * each character into its table decomposition (Hangul syllables by arithmetic), sorts runs of
 * combining marks by combining class, then recombines pairs into composites. Composition relies on
 * the ordering pass having run first. Decompositions are found by binary search, while combining
 * classes and composition slots use two-level high-byte/low-byte tables.
 */
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    internal class NfkcNormalizer
    {
        // from http://www.unicode.org/unicode/reports/tr15/#Hangul

        private const int SBase = 0xAC00;
        private const int LBase = 0x1100;
        private const int VBase = 0x1161;

        private const int TBase = 0x11A7;
        /// <summary>
        /// NCount is VCount * TCount (21 * 28 = 588) syllables per leading jamo, and SCount is 19 *
        /// 588 = 11172, so syllables run from 0xAC00 to 0xD7A3.
        /// </summary>
        private static readonly int NCount = 588;
        private static readonly int SCount = 19 * NCount;

        private const int LCount = 19;

        private const int VCount = 21;

        private const int TCount = 28;

        internal static string Normalize(string text)
        {
            StringBuilder input = new StringBuilder();

            foreach (char ch in text)
            {
                // The check runs to 0xD7AF, but DecomposeHangul returns code points past 0xD7A3
                // unchanged.
                if (ch >= SBase && ch <= 0xD7AF)
                {
                    input.Append(DecomposeHangul(ch));
                }
                else
                {
                    // The replacement string is appended as is and not decomposed again.
                    int tableIndex = GetDecompositionIndex(ch);
                    if (tableIndex == -1) input.Append(ch);
                    else input.Append(DecompositionTable.Texts[tableIndex]);
                }
            }
            // Remove dup
            ReorderCombiningMarks(input);
            // last is the class of the previous character and mid the position of the latest
            // class-0 starter. Each later character is tried against that starter unless the
            // previous one has the same nonzero class.
            int last = 0, mid = 0;
            for (int i = 0; i < input.Length; i++)
            {
                int bitMask = GetCombiningClass(input[i]);
                if (i > 0)
                {
                    if (last == 0 || last != bitMask)
                    {
                        char ch1 = input[mid], ch2 = input[i];
                        int newSyllable = ComposePair(ch1, ch2);
                        if (newSyllable != -1)
                        {
                            // The starter is replaced and the consumed character removed. Stepping
                            // i back makes the loop revisit this index, which now holds the next
                            // character. Example: jamo 0x1100, 0x1161, 0x11A8 become 0xAC00 and
                            // then 0xAC01.
                            input[mid] = (char)newSyllable;
                            input.Remove(i, 1);
                            i--; // step back
                            // When the removed character directly followed the starter, the
                            // starter is the previous character again, so last resets to 0.
                            if (i == mid)
                            {
                                last = 0;
                                continue;
                            }
                            last = GetCombiningClass(input[i - 1]);
                            continue;
                        }

                    }
                }
                if (bitMask == 0)
                {
                    mid = i;
                }
                last = bitMask;
            }
            return input.ToString();
        }

        /// <summary>
        /// Binary search over Pairs, a flat array of (character, table index) pairs sorted by
        /// character. index and max count pairs, not array slots. Example with keys 10, 20, 30, 40
        /// and ch 25: middle 2 sets max 2, middle 1 sets index 1, and then middle equals index, so
        /// the result is -1.
        /// </summary>
        private static int GetDecompositionIndex(char ch)
        {
            int index = 0;
            int max = DecompositionIndex.Pairs.Length / 2; // divide by 2 to make it the valid index for DecompositionIndex.Pairs
            while (true)
            {
                int middle = (index + max) / 2;
                int mid_data = DecompositionIndex.Pairs[middle * 2];
                if (ch == mid_data) return DecompositionIndex.Pairs[middle * 2 + 1];
                if (middle == index) return -1;
                if (ch > mid_data) index = middle;
                else max = middle;
            }
        }

        /// <summary>
        /// The high byte picks a row through BlockRows and the low byte a column in Classes. A row
        /// of -1 gives class 0 to the whole 256-character block.
        /// </summary>
        private static int GetCombiningClass(char ch)
        {
            int firstDecomChar = ch >> 8;
            int lowChar = ch & 0xff;
            int tableIndex = CanonicalCombiningClasses.BlockRows[firstDecomChar];
            if (tableIndex > -1) return CanonicalCombiningClasses.Classes[tableIndex, lowChar];
            return 0;
        }

        /// <summary>
        /// Passes repeat until none swaps. Each out-of-order mark sinks left until it meets a class
        /// no greater than its own, so equal classes keep their order and nothing crosses a class-0
        /// character. Example: classes 0, 230, 220 become 0, 220, 230.
        /// </summary>
        private static void ReorderCombiningMarks(StringBuilder buffer)
        {
            bool found = false;
            while (!found)
            {
                found = true;
                int prevCombiningClass = 0;
                if (buffer.Length > 0)
                {
                    prevCombiningClass = GetCombiningClass(buffer[0]);
                }
                for (int i = 0; i < buffer.Length - 1; i++)
                {
                    int combiningClass = GetCombiningClass(buffer[i + 1]);
                    if (combiningClass != 0 && prevCombiningClass > combiningClass)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            int prevJCombiningClass = GetCombiningClass(buffer[j - 1]);
                            if (prevJCombiningClass <= combiningClass)
                            {
                                break;
                            }
                            char tmp = buffer[j];
                            buffer[j] = buffer[j - 1];
                            buffer[j - 1] = tmp;
                            found = false;
                        }
                        // Position i+1 now holds the former character at i, so its class is
                        // carried forward.
                        combiningClass = prevCombiningClass;
                    }
                    prevCombiningClass = combiningClass;
                }
            }
        }

        /// <summary>
        /// Returns -1 when the high byte is out of range or its block has no row.
        /// </summary>
        private static int GetCompositionIndex(char ch)
        {
            int firstDecomChar = ch >> 8;
            if (firstDecomChar >= CompositionTable.HighByteRows.Length) return -1;
            int firstArrayIndex = CompositionTable.HighByteRows[firstDecomChar];
            if (firstArrayIndex == -1) return -1;
            int result = CompositionTable.Indexes[firstArrayIndex, ch & 0xff];
            return result;
        }

        /// <summary>
        /// Slot ranges in order: firsts with a row in Composites, seconds as column offsets into
        /// those rows, single firsts whose one partner and result sit in SingleFirsts, then single
        /// seconds using SingleSeconds.
        /// </summary>
        private static int ComposePair(char firstChar, char secondChar)
        {
            int result = ComposeHangul(firstChar, secondChar);
            if (result != -1) return result;

            int firstArrayIndex = GetCompositionIndex(firstChar);
            if (firstArrayIndex >= CompositionTable.SecondsEnd)
            {
                if (firstArrayIndex < CompositionTable.SingleFirstsEnd)
                {
                    if (secondChar == CompositionTable.SingleFirsts[firstArrayIndex - CompositionTable.SecondsEnd, 0])
                    {
                        return CompositionTable.SingleFirsts[firstArrayIndex - CompositionTable.SecondsEnd, 1];
                    }
                    return -1;
                }
            }
            int secondArrayIndex = GetCompositionIndex(secondChar);
            if (secondArrayIndex >= CompositionTable.SingleFirstsEnd)
            {
                if (firstChar == CompositionTable.SingleSeconds[secondArrayIndex - CompositionTable.SingleFirstsEnd, 0])
                {
                    return CompositionTable.SingleSeconds[secondArrayIndex - CompositionTable.SingleFirstsEnd, 1];
                }
                return -1;
            }
            if (firstArrayIndex >= 0 && firstArrayIndex < CompositionTable.FirstsEnd && secondArrayIndex >= CompositionTable.FirstsEnd && secondArrayIndex < CompositionTable.SecondsEnd)
            {
                char[] a;
                a = CompositionTable.Composites[firstArrayIndex];
                // Rows may be shorter than the number of seconds, and a stored 0 means the pair
                // has no composite.
                if (secondArrayIndex - CompositionTable.FirstsEnd < a.Length)
                {
                    char combinedChar = a[secondArrayIndex - CompositionTable.FirstsEnd];
                    if (combinedChar == 0)
                    {
                        return -1;
                    }
                    return combinedChar;
                }
            }
            return -1;
        }

        // This is an algorithm from the above link
        private static string DecomposeHangul(char ch)
        {
            // Example: 0xAC01 gives SIndex 1, L 0x1100, V 0x1161 and T 0x11A8. For 0xAC00, T
            // equals TBase, so only two jamo are emitted.
            int SIndex = ch - SBase;
            if (SIndex < 0 || SIndex >= SCount) return ch.ToString();

            StringBuilder result = new StringBuilder();
            int L = LBase + SIndex / NCount;
            int V = VBase + (SIndex % NCount) / TCount;
            int T = TBase + (SIndex % TCount);

            result.Append((char)L);
            result.Append((char)V);
            if (T != TBase)
            {
                result.Append((char)T);
            }
            return result.ToString();
        }

        /// <summary>
        /// Inverse of DecomposeHangul, tried before the tables. Example: 0x1100 and 0x1161 give
        /// 0xAC00 + (0 * 21 + 0) * 28 = 0xAC00. An LV syllable has an index that is a multiple of
        /// 28, and TBase itself is excluded as a trailing jamo, so 0xAC00 and 0x11A8 give 0xAC01.
        /// </summary>
        private static int ComposeHangul(char firstChar, char secondChar)
        {
            // 1. check to see if two current characters are L and V
            int firstComposedChar = firstChar - LBase;
            if (0 <= firstComposedChar && firstComposedChar < LCount)
            {
                int secondComposedChar = secondChar - VBase;
                if (0 <= secondComposedChar && secondComposedChar < VCount)
                {
                    // make syllable of form LV
                    return SBase + (firstComposedChar * VCount + secondComposedChar) * TCount; // add a base-28 part of s_index to the base of s_index
                }
            }
            // 2. check to see if two current characters are LV and T
            int firstDecomposedChar = firstChar - SBase;
            if (0 <= firstDecomposedChar && firstDecomposedChar < SCount && firstDecomposedChar % TCount == 0)
            {
                int secondDecomposedChar = secondChar - TBase;
                if (0 < secondDecomposedChar && secondDecomposedChar < TCount)
                {
                    // make syllable of form LV + T
                    return firstChar + secondDecomposedChar; // add to LV 
                }
            }
            return -1;
        }
    }
}
