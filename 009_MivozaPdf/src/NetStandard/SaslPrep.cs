/*
 * Prepares a password on one StringBuilder in a fixed order: reject unassigned code points, delete
 * the characters mapped to nothing, turn non-ASCII spaces into U+0020, normalize through
 * NfkcNormalizer, reject prohibited characters, then check the mix of text directions. Every table
 * lookup goes through the private ContainsAny and RemoveAll overloads. These read a char[][] table
 * as single characters (one-element entries) and inclusive ranges (two-element entries). The order
 * matters: the unassigned test sees the raw input, while the prohibited and direction tests see
 * only the normalized text. Any failed check throws, so a returned string has passed all of them.
 */
using System;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Prepares a password string by checking it against the character tables in StringPrepTables. Each
    /// check throws ArgumentException on failure; otherwise the prepared text is returned.
    /// </summary>
    internal class SaslPrep
    {
        public SaslPrep() { }

        /// <summary>
        /// The result can be shorter than the input, because characters are deleted, and can differ
        /// from it after normalization. Callers get back the text the checks were run on, not the
        /// original password.
        /// </summary>
        internal static string Prepare(string password)
        {
            // A null password throws here, before any table is consulted.
            if (password == null)
            {
                throw new NullReferenceException();
            }

            StringBuilder text = new StringBuilder(password);

            // This runs on the raw input, before any deletion, mapping or normalization, so it
            // sees every character the caller passed in.
            if (ContainsAny(text, StringPrepTables.Unassigned))
            {
                throw new ArgumentException("Password contains unassigned codepoints.");
            }

            // Every character listed in StringPrepTables.MappedToNothing is deleted outright. This can
            // shrink the text, even down to an empty string.
            RemoveAll(text, StringPrepTables.MappedToNothing);

            bool hasLeftToRight;

            // Each C.1.2 space is replaced in place, so the length does not change. U+200B is in
            // both MappedToNothing and NonAsciiSpaces, but RemoveAll above has already deleted it,
            // so it never reaches this loop.
            for (int i = 0; i < text.Length; i++)
            {
                if (Array.IndexOf(StringPrepTables.NonAsciiSpaces, text[i]) != -1)
                {
                    text[i] = ' ';
                }
            }

            // The text is passed through NfkcNormalizer.Normalize after the mapping steps
            // and before the prohibited and direction checks. Those checks therefore see its
            // output, not the mapped text.
            text = new StringBuilder(NfkcNormalizer.Normalize(text.ToString()));

            // The loop above replaced every listed space before normalization. The NonAsciiSpaces
            // test here therefore only catches such spaces that appear in the normalizer's output.
            if (ContainsAny(text, StringPrepTables.NonAsciiSpaces)
                || ContainsAny(text, StringPrepTables.AsciiControls)
                || ContainsAny(text, StringPrepTables.NonAsciiControls)
                || ContainsAny(text, StringPrepTables.PrivateUse)
                || ContainsAny(text, StringPrepTables.NonCharacters)
                || ContainsAny(text, StringPrepTables.Surrogates)
                || ContainsAny(text, StringPrepTables.InappropriateForPlainText)
                || ContainsAny(text, StringPrepTables.InappropriateForCanonical)
                || ContainsAny(text, StringPrepTables.ChangeDisplayOrDeprecated))
            {
                throw new ArgumentException("Password contains prohibited characters.");
            }

            // Both flags come from a scan of the whole text. If both are true the directions are
            // mixed, for example a Hebrew letter next to a Latin letter, since Latin letters fall
            // in LCat as letters outside the right-to-left blocks.
            bool hasRightToLeft = ContainsAny(text, StringPrepTables.RandALCat);

            hasLeftToRight = ContainsAny(text, StringPrepTables.LCat);

            if (hasRightToLeft && hasLeftToRight)
            {
                throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
            }

            // This is reached only when some RandALCat character exists, so the text is non-empty
            // and both text[0] and text[text.Length - 1] are in range. A right-to-left password
            // must start and end with such a character; a one-character password meets both ends
            // with the same character.
            if (hasRightToLeft)
            {
                if (!ContainsAny(text[0], StringPrepTables.RandALCat)
                    || !ContainsAny(text[text.Length - 1], StringPrepTables.RandALCat))
                {
                    throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// The scan is nested with the table outside and the text inside, so its cost is table
        /// length times text length. It returns on the first hit.
        /// </summary>
        private static bool ContainsAny(StringBuilder text, char[] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char listed = table[i];

                for (int j = 0; j < text.Length; j++)
                {
                    if (listed == text[j])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// An entry of one character matches exactly, and an entry of two is an inclusive range
        /// from low to high; entries of any other length are ignored. For AsciiControls, the entry
        /// U+0000..U+001F matches a tab (U+0009).
        /// </summary>
        private static bool ContainsAny(StringBuilder text, char[][] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char[] entry = table[i];

                if (entry.Length == 1)
                {
                    char single = entry[0];

                    for (int j = 0; j < text.Length; j++)
                    {
                        if (single == text[j])
                        {
                            return true;
                        }
                    }
                }
                else if (entry.Length == 2)
                {
                    char low = entry[0];
                    char high = entry[1];

                    for (int j = 0; j < text.Length; j++)
                    {
                        if (low <= text[j])
                        {
                            if (high >= text[j])
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This applies the same entry rule to a single character and is used to test the first and
        /// last characters in the direction check.
        /// </summary>
        private static bool ContainsAny(char ch, char[][] table)
        {
            for (int i = 0; i < table.Length; ++i)
            {
                char[] entry = table[i];

                if (entry.Length == 1)
                {
                    if (ch == entry[0])
                    {
                        return true;
                    }
                }
                else if (entry.Length == 2)
                {
                    char low = entry[0];
                    char high = entry[1];

                    if (low <= ch && high >= ch)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static void RemoveAll(StringBuilder text, char[] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char listed = table[i];

                // j advances only when nothing was removed, because Remove shifts the next
                // character into position j. With the soft hyphen listed, "a", two soft hyphens,
                // "b" becomes "ab"; incrementing after each removal would leave the second hyphen
                // in place.
                for (int j = 0; j < text.Length;)
                {
                    if (listed == text[j])
                    {
                        text.Remove(j, 1);
                        continue;
                    }

                    ++j;
                }
            }
        }

        /// <summary>
        /// Range-aware deletion that follows the same one-or-two-element entry rule as ContainsAny.
        /// The index stays put after each Remove so that neighbouring matches are not skipped.
        /// </summary>
        private static void RemoveAll(StringBuilder text, char[][] table)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char[] entry = table[i];

                if (entry.Length == 1)
                {
                    char single = entry[0];

                    for (int j = 0; j < text.Length;)
                    {
                        if (single == text[j])
                        {
                            text.Remove(j, 1);
                            continue;
                        }

                        ++j;
                    }
                }
                else if (entry.Length == 2)
                {
                    char low = entry[0];
                    char high = entry[1];

                    for (int j = 0; j < text.Length;)
                    {
                        if (low <= text[j] && high >= text[j])
                        {
                            text.Remove(j, 1);
                            continue;
                        }

                        ++j;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each occurrence of table[i] with the string at replacements[i]. The two
        /// arrays are parallel, so replacements must be at least as long as table. A null
        /// entry means the character is deleted.
        /// </summary>
        private static void MapAll(StringBuilder text, char[] table, string[] replacements)
        {
            for (int i = 0; i < table.Length; i++)
            {
                char listed = table[i];

                for (int j = 0; j < text.Length;)
                {
                    if (listed == text[j])
                    {
                        text.Remove(j, 1);

                        if (replacements[i] != null)
                        {
                            text.Insert(j, replacements[i]);
                            j += replacements[i].Length - 1;
                        }

                        continue;
                    }

                    ++j;
                }
            }
        }
    }
}
