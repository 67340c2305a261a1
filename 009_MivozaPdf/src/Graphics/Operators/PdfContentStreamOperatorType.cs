/*
 * Content stream operators, each value being the operator's ASCII characters packed into an int
 * with the first character in the highest byte. A token read from a stream and packed the same way
 * converts to its member by a plain cast. Because << binds tighter than |, 'B' << 8 | 'T' is 66 *
 * 256 + 84 = 16980 for BT.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public enum PdfContentStreamOperatorType
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        /// <summary>
        /// Single-character operators keep their character code, so they stay below 128 and cannot
        /// collide with multi-character values, which are at least 256; case matters, so b (98) and
        /// B (66) are different members.
        /// </summary>
        CloseFillNonZeroStroke = 'b',
        FillNonZeroStroke = 'B',
        CloseFillEvenOddStroke = 'b' << 8 | '*',
        FillEvenOddStroke = 'B' << 8 | '*',
        /// <summary>
        /// Three-character operators fill three bytes: BDC is 66 * 65536 + 68 * 256 + 67 = 4342851.
        /// </summary>
        BeginMarkedContentPropertyList = 'B' << 16 | 'D' << 8 | 'C',
        BeginImage = 'B' << 8 | 'I',
        BeginMarkedContent = 'B' << 16 | 'M' << 8 | 'C',
        BeginText = 'B' << 8 | 'T',
        BeginCompatibilitySection = 'B' << 8 | 'X',
        CCurveTo = 'c',
        ConcatenateMatrix = 'c' << 8 | 'm',
        SetFillColorSpace = 'c' << 8 | 's',
        SetStrokeColorSpace = 'C' << 8 | 'S',
        SetLineDashPattern = 'd',
        SetType3GlyphWidth = 'd' << 8 | '0',
        SetType3GlyphWidthAndBoundingBox = 'd' << 8 | '1',
        DisplayXObject = 'D' << 8 | 'o',
        DefineMarkedContentPropertyList = 'D' << 8 | 'P',
        EndImage = 'E' << 8 | 'I',
        EndMarkedContent = 'E' << 16 | 'M' << 8 | 'C',
        EndText = 'E' << 8 | 'T',
        EndCompatibilitySection = 'E' << 8 | 'X',
        FillNonZero = 'f',
        /// <summary>
        /// F and f are separate members, 70 and 102, so a check for FillNonZero alone does not
        /// match F.
        /// </summary>
        FillNonZero2 = 'F',
        FillOddEven = 'f' << 8 | '*',
        SetGrayFill = 'g',
        SetGrayStroke = 'G',
        SetGraphicsState = 'g' << 8 | 's',
        CloseSubpath = 'h',
        SetFlatnessTolerance = 'i',
        BeginImageData = 'I' << 8 | 'D',
        SetLineJoin = 'j',
        SetLineCap = 'J',
        SetCmykFill = 'k',
        SetCmykStroke = 'K',
        LineTo = 'l',
        MoveTo = 'm',
        SetMiterLimit = 'M',
        DefineMarkedContent = 'M' << 8 | 'P',
        EndPath = 'n',
        SaveGraphicsState = 'q',
        RestoreGraphicsState = 'Q',
        Rectangle = 'r' << 8 | 'e',
        SetRgbFill = 'r' << 8 | 'g',
        SetRgbStroke = 'R' << 8 | 'G',
        SetRenderingIntent = 'r' << 8 | 'i',
        CloseStroke = 's',
        Stroke = 'S',
        SetFillColor = 's' << 8 | 'c',
        SetStrokeColor = 'S' << 8 | 'C',
        SetFillColorN = 's' << 16 | 'c' << 8 | 'n',
        SetStrokeColorN = 'S' << 16 | 'C' << 8 | 'N',
        SetShading = 's' << 8 | 'h',
        MoveStartNextTextLine = 'T' << 8 | '*',
        SetCharacterSpacing = 'T' << 8 | 'c',
        MoveTextPosition = 'T' << 8 | 'd',
        MoveTextPositionSetLeading = 'T' << 8 | 'D',
        SetTextFontAndSize = 'T' << 8 | 'f',
        ShowText = 'T' << 8 | 'j',
        ShowText2 = 'T' << 8 | 'J',
        SetTextLeading = 'T' << 8 | 'L',
        SetTextMatrix = 'T' << 8 | 'm',
        SetTextRendering = 'T' << 8 | 'r',
        SetTextRise = 'T' << 8 | 's',
        SetWordSpacing = 'T' << 8 | 'w',
        SetTextHorizontalScaling = 'T' << 8 | 'z',
        VCurveTo = 'v',
        SetLineWidth = 'w',
        SetClipNonZero = 'W',
        SetClipEvenOdd = 'W' << 8 | '*',
        YCurveTo = 'y',
        /// <summary>
        /// The two quote operators use their character codes, 39 for ' and 34 for ".
        /// </summary>
        ShowText3 = '\'',
        ShowText4 = '\"'
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
