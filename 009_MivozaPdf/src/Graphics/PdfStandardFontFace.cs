/*
 * Font faces in two numbered ranges. Helvetica, TimesRoman and Courier fill 0 to 11 in groups of
 * four, regular, bold, italic, bold italic, and the faces from 100 on keep that pattern. For
 * those, (value - 100) % 4 gives the style and (value - 100) / 4 the family:
 * MonotypeHeiMediumItalic = 122 gives 22 % 4 = 2, italic, and 22 / 4 = 5, the sixth family.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfStandardFontFace
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Helvetica,
        HelveticaBold,
        HelveticaItalic,
        HelveticaBoldItalic,
        TimesRoman,
        TimesRomanBold,
        TimesRomanItalic,
        TimesRomanBoldItalic,
        Courier,
        CourierBold,
        CourierItalic,
        CourierBoldItalic,
        /// <summary>
        /// Symbol and ZapfDingbats have no style variants, so the four-per-family pattern of 0 to
        /// 11 stops here.
        /// </summary>
        Symbol,
        ZapfDingbats,
        /// <summary>
        /// Numbering jumps to 100 here; values 14 to 99 name no face.
        /// </summary>
        HeiseiKakuGothicW5 = 100,
        HeiseiKakuGothicW5Bold = 101,
        HeiseiKakuGothicW5Italic = 102,
        HeiseiKakuGothicW5BoldItalic = 103,
        HeiseiMinchoW3 = 104,
        HeiseiMinchoW3Bold = 105,
        HeiseiMinchoW3Italic = 106,
        HeiseiMinchoW3BoldItalic = 107,
        KozMinProVIRegular = 108,
        KozMinProVIRegularBold = 109,
        KozMinProVIRegularItalic = 110,
        KozMinProVIRegularBoldItalic = 111,
        HanyangSystemsGothicMedium = 112,
        HanyangSystemsGothicMediumBold = 113,
        HanyangSystemsGothicMediumItalic = 114,
        HanyangSystemsGothicMediumBoldItalic = 115,
        HanyangSystemsShinMyeongJoMedium = 116,
        HanyangSystemsShinMyeongJoMediumBold = 117,
        HanyangSystemsShinMyeongJoMediumItalic = 118,
        HanyangSystemsShinMyeongJoMediumBoldItalic = 119,
        MonotypeHeiMedium = 120,
        MonotypeHeiMediumBold = 121,
        MonotypeHeiMediumItalic = 122,
        MonotypeHeiMediumBoldItalic = 123,
        MonotypeSungLight = 124,
        MonotypeSungLightBold = 125,
        MonotypeSungLightItalic = 126,
        MonotypeSungLightBoldItalic = 127,
        SinoTypeSongLight = 128,
        SinoTypeSongLightBold = 129,
        SinoTypeSongLightItalic = 130,
        SinoTypeSongLightBoldItalic = 131
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
