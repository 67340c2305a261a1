/*
 * Builds 256-entry glyph-name tables for three predefined simple-font encodings, all derived from
 * the Macintosh standard order. The shared ASCII range is copied from that order by offset, and
 * the remaining codes are filled from space-separated lists. The static fields initialize in
 * textual order, so MacGlyphOrder must stay above FallbackNames, whose initializer calls WinAnsi
 * and reads it. Each call builds a new array, so a caller can change its copy without affecting
 * any other.
 */
using System;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Glyph names of the predefined simple-font encodings, and the Macintosh standard glyph
    /// order of TrueType fonts.
    /// </summary>
    internal static class SimpleEncodings
    {
        /// <summary>
        /// The 258 glyph names of the Macintosh standard order, by glyph index.
        /// </summary>
        internal static readonly string[] MacGlyphOrder = (
            ".notdef .null nonmarkingreturn space exclam quotedbl numbersign dollar percent ampersand quotesingle " +
            "parenleft parenright asterisk plus comma hyphen period slash zero one two three four five six seven eight " +
            "nine colon semicolon less equal greater question at A B C D E F G H I J K L M N O P Q R S T U V W X Y Z " +
            "bracketleft backslash bracketright asciicircum underscore grave a b c d e f g h i j k l m n o p q r s t u v " +
            "w x y z braceleft bar braceright asciitilde Adieresis Aring Ccedilla Eacute Ntilde Odieresis Udieresis " +
            "aacute agrave acircumflex adieresis atilde aring ccedilla eacute egrave ecircumflex edieresis iacute " +
            "igrave icircumflex idieresis ntilde oacute ograve ocircumflex odieresis otilde uacute ugrave ucircumflex " +
            "udieresis dagger degree cent sterling section bullet paragraph germandbls registered copyright trademark " +
            "acute dieresis notequal AE Oslash infinity plusminus lessequal greaterequal yen mu partialdiff summation " +
            "product pi integral ordfeminine ordmasculine Omega ae oslash questiondown exclamdown logicalnot radical " +
            "florin approxequal Delta guillemotleft guillemotright ellipsis nonbreakingspace Agrave Atilde Otilde OE oe " +
            "endash emdash quotedblleft quotedblright quoteleft quoteright divide lozenge ydieresis Ydieresis fraction " +
            "currency guilsinglleft guilsinglright fi fl daggerdbl periodcentered quotesinglbase quotedblbase " +
            "perthousand Acircumflex Ecircumflex Aacute Edieresis Egrave Iacute Icircumflex Idieresis Igrave Oacute " +
            "Ocircumflex apple Ograve Uacute Ucircumflex Ugrave dotlessi circumflex tilde macron breve dotaccent ring " +
            "cedilla hungarumlaut ogonek caron Lslash lslash Scaron scaron Zcaron zcaron brokenbar Eth eth Yacute " +
            "yacute Thorn thorn minus multiply onesuperior twosuperior threesuperior onehalf onequarter threequarters " +
            "franc Gbreve gbreve Idotaccent Scedilla scedilla Cacute cacute Ccaron ccaron dcroat").Split(' ');

        /// <summary>
        /// Names a code falls back to when its encoding gives none: the WinAnsi names.
        /// </summary>
        internal static readonly string[] FallbackNames = WinAnsi();

        /// <summary>
        /// The 256 glyph names of the encoding; an encoding that is not predefined here gives no
        /// names.
        /// </summary>
        internal static string[] GlyphNames(string encodingName)
        {
            // The match is exact and case-sensitive and includes the leading slash, so
            // "WinAnsiEncoding" without the slash falls to the default.
            switch (encodingName)
            {
                case "/WinAnsiEncoding":
                    return WinAnsi();
                case "/MacRomanEncoding":
                    return MacRoman();
                case "/StandardEncoding":
                    return Standard();
                default:
                    // An unknown or null name yields 256 nulls, so every code counts as unnamed,
                    // for example one that then falls back to FallbackNames.
                    return new string[256];
            }
        }

        /// <summary>
        /// Windows' Latin 1: ASCII in the Macintosh order's names, its own characters from 128 to
        /// 159, and Latin-1 from 160.
        /// </summary>
        private static string[] WinAnsi()
        {
            // Codes 0 to 31 and 127 are never assigned and stay null.
            string[] result = new string[256];
            // The upper bound excludes 127, so the loop covers the printable ASCII codes 32 to
            // 126.
            for (int code = 32; code < 127; code++)
            {
                // The Macintosh order puts space at index 3, after .notdef, .null and
                // nonmarkingreturn, so subtracting 29 aligns the codes: 32 reads index 3 (space)
                // and 65 reads index 36 (A).
                result[code] = MacGlyphOrder[code - 29];
            }

            // The list alternates a decimal code and a name, so it must keep an even length; codes
            // it omits, such as 129, 141, 143, 144 and 157, stay null.
            string[] windows = (
                "128 Euro 130 quotesinglbase 131 florin 132 quotedblbase 133 ellipsis 134 dagger 135 daggerdbl " +
                "136 circumflex 137 perthousand 138 Scaron 139 guilsinglleft 140 OE 142 Zcaron 145 quoteleft " +
                "146 quoteright 147 quotedblleft 148 quotedblright 149 bullet 150 endash 151 emdash 152 tilde " +
                "153 trademark 154 scaron 155 guilsinglright 156 oe 158 zcaron 159 Ydieresis").Split(' ');
            // Stepping by two reads each code at an even position and its name at the following
            // odd position.
            for (int i = 0; i < windows.Length; i += 2)
            {
                result[int.Parse(windows[i])] = windows[i + 1];
            }

            // Names are listed in code order from 160 upward with no gaps, so each entry's
            // position in the list gives its code.
            string[] latin = (
                "space exclamdown cent sterling currency yen brokenbar section dieresis copyright ordfeminine " +
                "guillemotleft logicalnot hyphen registered macron degree plusminus twosuperior threesuperior acute mu " +
                "paragraph periodcentered cedilla onesuperior ordmasculine guillemotright onequarter onehalf " +
                "threequarters questiondown Agrave Aacute Acircumflex Atilde Adieresis Aring AE Ccedilla Egrave Eacute " +
                "Ecircumflex Edieresis Igrave Iacute Icircumflex Idieresis Eth Ntilde Ograve Oacute Ocircumflex Otilde " +
                "Odieresis multiply Oslash Ugrave Uacute Ucircumflex Udieresis Yacute Thorn germandbls agrave aacute " +
                "acircumflex atilde adieresis aring ae ccedilla egrave eacute ecircumflex edieresis igrave iacute " +
                "icircumflex idieresis eth ntilde ograve oacute ocircumflex otilde odieresis divide oslash ugrave uacute " +
                "ucircumflex udieresis yacute thorn ydieresis").Split(' ');
            // The copy places list element k at code 160 + k, so "space" lands at 160 and
            // "exclamdown" at 161.
            Array.Copy(latin, 0, result, 160, latin.Length);
            return result;
        }

        /// <summary>
        /// Mac OS Roman, whose printable codes follow the Macintosh standard glyph order.
        /// </summary>
        private static string[] MacRoman()
        {
            string[] result = new string[256];
            // Codes 0 to 31 and 127 get no name.
            for (int code = 32; code < 256; code++)
            {
                // ASCII codes use the same offset of 29 as WinAnsi.
                if (code < 127)
                {
                    result[code] = MacGlyphOrder[code - 29];
                }
                else if (code >= 128)
                {
                    // Skipping 127 shifts the offset by one, so code 128 reads index 98, the first
                    // name after the ASCII run (which ends with asciitilde at index 97), and 255
                    // reads index 225; the order's last names are never used here.
                    result[code] = MacGlyphOrder[code - 30];
                }
            }

            return result;
        }

        /// <summary>
        /// Adobe's standard encoding: ASCII with curly single quotes, and its own upper half.
        /// </summary>
        private static string[] Standard()
        {
            string[] result = new string[256];
            for (int code = 32; code < 127; code++)
            {
                result[code] = MacGlyphOrder[code - 29];
            }

            // These two overrides replace the straight apostrophe and grave accent with the curly
            // quotes at 0x27 and 0x60.
            result[0x27] = "quoteright";
            result[0x60] = "quoteleft";
            // The list uses the same alternating code-and-name pairs as the WinAnsi list;
            // upper-half codes it leaves out, such as 160, 176 and 181, stay null.
            string[] upper = (
                "161 exclamdown 162 cent 163 sterling 164 fraction 165 yen 166 florin 167 section 168 currency " +
                "169 quotesingle 170 quotedblleft 171 guillemotleft 172 guilsinglleft 173 guilsinglright 174 fi 175 fl " +
                "177 endash 178 dagger 179 daggerdbl 180 periodcentered 182 paragraph 183 bullet 184 quotesinglbase " +
                "185 quotedblbase 186 quotedblright 187 guillemotright 188 ellipsis 189 perthousand 191 questiondown " +
                "193 grave 194 acute 195 circumflex 196 tilde 197 macron 198 breve 199 dotaccent 200 dieresis 202 ring " +
                "203 cedilla 205 hungarumlaut 206 ogonek 207 caron 208 emdash 225 AE 227 ordfeminine 232 Lslash " +
                "233 Oslash 234 OE 235 ordmasculine 241 ae 245 dotlessi 248 lslash 249 oslash 250 oe 251 germandbls").Split(' ');
            for (int i = 0; i < upper.Length; i += 2)
            {
                result[int.Parse(upper[i])] = upper[i + 1];
            }

            return result;
        }
    }
}
