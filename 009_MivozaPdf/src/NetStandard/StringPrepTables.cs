using System.Collections.Generic;
using System.Globalization;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The stringprep tables (RFC 3454) that a password is prepared with (SASLprep, RFC 4013),
    /// for the Basic Multilingual Plane. A range is a two-character array, a single character a
    /// one-character array. The unassigned code points and the two direction classes are taken
    /// from the platform's Unicode data: the bidirectional classes are not exposed there, so
    /// RandALCat is taken as the Hebrew, Arabic, Syriac, Thaana and related blocks and their
    /// presentation forms less marks, digits and format characters, and LCat as the letters and
    /// spacing marks outside them.
    /// </summary>
    internal static class StringPrepTables
    {
        /// <summary>A.1: unassigned code points.</summary>
        internal static readonly char[][] Unassigned;

        /// <summary>B.1: commonly mapped to nothing.</summary>
        internal static readonly char[] MappedToNothing =
        {
            '\u00AD', '\u034F', '\u1806', '\u180B', '\u180C', '\u180D', '\u200B', '\u200C', '\u200D', '\u2060',
            '\uFE00', '\uFE01', '\uFE02', '\uFE03', '\uFE04', '\uFE05', '\uFE06', '\uFE07', '\uFE08', '\uFE09',
            '\uFE0A', '\uFE0B', '\uFE0C', '\uFE0D', '\uFE0E', '\uFE0F', '\uFEFF'
        };

        /// <summary>C.1.2: non-ASCII space characters.</summary>
        internal static readonly char[] NonAsciiSpaces =
        {
            '\u00A0', '\u1680', '\u2000', '\u2001', '\u2002', '\u2003', '\u2004', '\u2005', '\u2006', '\u2007',
            '\u2008', '\u2009', '\u200A', '\u200B', '\u202F', '\u205F', '\u3000'
        };

        /// <summary>C.2.1: ASCII control characters.</summary>
        internal static readonly char[][] AsciiControls = { new[] { '\u0000', '\u001F' }, new[] { '\u007F' } };

        /// <summary>C.2.2: non-ASCII control characters.</summary>
        internal static readonly char[][] NonAsciiControls =
        {
            new[] { '\u0080', '\u009F' }, new[] { '\u06DD' }, new[] { '\u070F' }, new[] { '\u180E' }, new[] { '\u200C' },
            new[] { '\u200D' }, new[] { '\u2028' }, new[] { '\u2029' }, new[] { '\u2060', '\u2063' },
            new[] { '\u206A', '\u206F' }, new[] { '\uFEFF' }, new[] { '\uFFF9', '\uFFFC' }
        };

        /// <summary>C.3: private use.</summary>
        internal static readonly char[][] PrivateUse = { new[] { '\uE000', '\uF8FF' } };

        /// <summary>C.4: non-character code points.</summary>
        internal static readonly char[][] NonCharacters = { new[] { '\uFDD0', '\uFDEF' }, new[] { '\uFFFE', '\uFFFF' } };

        /// <summary>C.5: surrogate codes.</summary>
        internal static readonly char[][] Surrogates = { new[] { '\uD800', '\uDFFF' } };

        /// <summary>C.6: inappropriate for plain text.</summary>
        internal static readonly char[][] InappropriateForPlainText = { new[] { '\uFFF9', '\uFFFD' } };

        /// <summary>C.7: inappropriate for canonical representation.</summary>
        internal static readonly char[][] InappropriateForCanonical = { new[] { '\u2FF0', '\u2FFB' } };

        /// <summary>C.8: change display properties or deprecated.</summary>
        internal static readonly char[][] ChangeDisplayOrDeprecated =
        {
            new[] { '\u0340' }, new[] { '\u0341' }, new[] { '\u200E' }, new[] { '\u200F' }, new[] { '\u202A', '\u202E' },
            new[] { '\u206A', '\u206F' }
        };

        /// <summary>D.1: characters with bidirectional property R or AL.</summary>
        internal static readonly char[][] RandALCat;

        /// <summary>D.2: characters with bidirectional property L.</summary>
        internal static readonly char[][] LCat;

        static StringPrepTables()
        {
            List<char[]> unassigned = new List<char[]>();
            List<char[]> rightToLeft = new List<char[]>();
            List<char[]> leftToRight = new List<char[]>();
            for (int c = 0; c <= 0xFFFF; c++)
            {
                UnicodeCategory category = CharUnicodeInfo.GetUnicodeCategory((char)c);
                if (category == UnicodeCategory.OtherNotAssigned)
                {
                    Add(unassigned, (char)c);
                }
                else if (c == 0x200F || (IsRightToLeftBlock(c) && IsRightToLeftCategory(category)))
                {
                    Add(rightToLeft, (char)c);
                }
                else if (!IsRightToLeftBlock(c) && IsLeftToRightCategory(category))
                {
                    Add(leftToRight, (char)c);
                }
            }
            Unassigned = unassigned.ToArray();
            RandALCat = rightToLeft.ToArray();
            LCat = leftToRight.ToArray();
        }

        private static bool IsRightToLeftBlock(int c)
        {
            return (c >= 0x0590 && c <= 0x08FF) || (c >= 0xFB1D && c <= 0xFDFF) || (c >= 0xFE70 && c <= 0xFEFE);
        }

        private static bool IsRightToLeftCategory(UnicodeCategory category)
        {
            switch (category)
            {
                case UnicodeCategory.NonSpacingMark:
                case UnicodeCategory.EnclosingMark:
                case UnicodeCategory.DecimalDigitNumber:
                case UnicodeCategory.Format:
                case UnicodeCategory.SpaceSeparator:
                    return false;
            }
            return true;
        }

        private static bool IsLeftToRightCategory(UnicodeCategory category)
        {
            switch (category)
            {
                case UnicodeCategory.UppercaseLetter:
                case UnicodeCategory.LowercaseLetter:
                case UnicodeCategory.TitlecaseLetter:
                case UnicodeCategory.ModifierLetter:
                case UnicodeCategory.OtherLetter:
                case UnicodeCategory.SpacingCombiningMark:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the character to the ranges, extending the last range when it follows it.
        /// </summary>
        private static void Add(List<char[]> ranges, char c)
        {
            if (ranges.Count > 0)
            {
                char[] last = ranges[ranges.Count - 1];
                if (last[last.Length - 1] == c - 1)
                {
                    ranges[ranges.Count - 1] = new[] { last[0], c };
                    return;
                }
            }
            ranges.Add(new[] { c });
        }
    }
}
