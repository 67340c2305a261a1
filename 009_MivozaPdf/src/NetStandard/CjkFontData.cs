/*
 * Holds the built-in data for the CJK Type0 fonts that PdfType0Font turns into Type0 font
 * dictionaries. FontNames lists four style variants per base face, while every other table has one
 * row per base face. CreateFontDictionary reads a face number f, takes FontNames[f] for the names
 * and row f / 4 of every other table, so the tables must stay in step. For example, face 13 gives
 * "/HYGoThic-Medium,Bold" and row 3. PdfFont.CreateFromDictionary also looks up FontNames to pick
 * PdfType0Font for a /Type0 font.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class CjkFontData
    {
        /// <summary>
        /// The 32 names run in groups of four in the order plain, Bold, Italic, BoldItalic, so
        /// entry 4k starts base face k.
        /// </summary>
        internal static string[] FontNames = new string[]
        {
            "/HeiseiKakuGo-W5",
            "/HeiseiKakuGo-W5,Bold",
            "/HeiseiKakuGo-W5,Italic",
            "/HeiseiKakuGo-W5,BoldItalic",
            "/HeiseiMin-W3",
            "/HeiseiMin-W3,Bold",
            "/HeiseiMin-W3,Italic",
            "/HeiseiMin-W3,BoldItalic",
            "/KozMinPr6N-Regular",
            "/KozMinPr6N-Regular,Bold",
            "/KozMinPr6N-Regular,Italic",
            "/KozMinPr6N-Regular,BoldItalic",
            "/HYGoThic-Medium",
            "/HYGoThic-Medium,Bold",
            "/HYGoThic-Medium,Italic",
            "/HYGoThic-Medium,BoldItalic",
            "/HYSMyeongJo-Medium",
            "/HYSMyeongJo-Medium,Bold",
            "/HYSMyeongJo-Medium,Italic",
            "/HYSMyeongJo-Medium,BoldItalic",
            "/MHei-Medium",
            "/MHei-Medium,Bold",
            "/MHei-Medium,Italic",
            "/MHei-Medium,BoldItalic",
            "/MSung-Light",
            "/MSung-Light,Bold",
            "/MSung-Light,Italic",
            "/MSung-Light,BoldItalic",
            "/STSong-Light",
            "/STSong-Light,Bold",
            "/STSong-Light,Italic",
            "/STSong-Light,BoldItalic"
        };

        /// <summary>
        /// Items 0 to 2 of each row become Registry, Ordering and Supplement, with Supplement
        /// written raw. Item 3 becomes the Panose string of the Style dictionary.
        /// </summary>
        internal static string[][] CidSystemInfos = new string[][]
        {
            new string[] { "Adobe", "Japan1", "2", "" },
            new string[] { "Adobe", "Japan1", "2", "" },
            new string[] { "Adobe", "Japan1", "5", "" },
            new string[] { "Adobe", "Korea1", "1", "" },
            new string[] { "Adobe", "Korea1", "1", "" },
            new string[] { "Adobe", "CNS1", "0", "" },
            new string[] { "Adobe", "CNS1", "0", "" },
            new string[] { "Adobe", "GB1", "2", "" }
        };

        /// <summary>
        /// Written as the /Encoding name of the Type0 font dictionary.
        /// </summary>
        internal static string[] CMapNames = new string[]
        {
            "/UniJIS-UCS2-H",
            "/UniJIS-UCS2-H",
            "/UniJIS-UTF16-H",
            "/UniKS-UCS2-H",
            "/UniKS-UCS2-H",
            "/UniCNS-UCS2-H",
            "/UniCNS-UCS2-H",
            "/UniGB-UCS2-H"
        };

        /// <summary>
        /// Each entry is written unparsed as the /W array of the descendant font, so it must
        /// already be valid PDF array syntax.
        /// </summary>
        internal static string[] Widths = new string[]
        {
            "[ 1 95 500 231 632 500 ]",
            "[ 1 95 500 231 632 500 ]",
            "[ 1 95 500 231 632 500 ]",
            "[ 1 95 500 8094 8190 500 ]",
            "[ 1 95 500 8094 8190 500 ]",
            "[ 1 95 500 13648 13742 500 ]",
            "[ 1 95 500 13648 13742 500 ]",
            "[ 1 95 500 814 939 500 7712 [ 500 ] 7716 [ 500 ] ]"
        };

        internal static int[] Flags = new int[]
        {
            4,
            6,
            34,
            4,
            6,
            4,
            6,
            6
        };

        /// <summary>
        /// Written raw as /FontBBox. LoadFontMetrics splits on spaces and brackets and keeps the
        /// box only if exactly four numbers come out.
        /// </summary>
        internal static string[] FontBBoxes = new string[]
        {
            "[-92 -250 1010 922]",
            "[-123 -257 1001 910]",
            "[-437 -340 1144 1317]",
            "[-6 -145 1003 880]",
            "[0 -148 1001 880]",
            "[-45 -250 1015 887]",
            "[-160 -249 1015 888]",
            "[-25 -254 1000 880]"
        };



        /// <summary>
        /// The 11 values are written in order as ItalicAngle, Ascent, Descent, Leading, CapHeight,
        /// XHeight, StemV, StemH, AvgWidth, MaxWidth and MissingWidth.
        /// </summary>
        internal static double[][] Metrics = new double[][]
        {
            new double[]{0, 875, -125, 250, 718, 500, 93, 93, 689, 1000, 500},
            new double[]{0, 857, -143, 250, 718, 500, 93, 93, 702, 1000, 500},
            new double[]{0, 1317, -340, 250, 742, 501, 80, 0, 500, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500},
            new double[]{0, 880, -120, 250, 880, 616, 93, 93, 1000, 1000, 500}
        };


    }
}
