using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.Fonts.TrueType
{
    /// <summary>
    /// OS/2 metrics and classification. The Selection and Type bits are kept raw, as stored in the
    /// font.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OS2Table
    {
        /// <summary>
        /// The Average Character Width (xAvgCharWidth) parameter specifies the arithmetic average of 
        /// the escapement (width) of all of the glyphs in the font.
        /// </summary>
        public short AvgCharWidth;

        /// <summary>
        /// The Weight Class parameter (usWeightClass) indicates the visual weight (degree of blackness 
        /// or thickness of strokes) of the characters in the font. Values from 1 to 1000 are valid. 
        /// 100 Thin Thin
        /// 200 Extra-light (UltraLight)    Extra-light
        /// 300 Light   Light
        /// 400 Normal (Regular)    Normal
        /// 500 Medium  Medium (Demi-bold)
        /// 600 Semi-bold (Demi-bold)   Semi-bold
        /// 700 Bold    Bold
        /// 800 Extra-bold (UltraBold)  Extra-bold
        /// 900 Black (Heavy)   Black
        /// </summary>
        public int WeightClass;

        /// <summary>
        /// The Width Class parameter (usWidthClass) indicates a relative change from the normal aspect ratio (width to height ratio) 
        /// as specified by a font designer for the glyphs in a font.
        /// 1 Ultra-condensed only, if absolutely necessary.
        /// 2 Extra-condensed only, if absolutely necessary.
        /// 3 Condensed only, if absolutely necessary.
        /// 4 Semi-condensed preferred.
        /// 5 Medium (normal).
        /// 6 Semi-expanded preferred.
        /// 7 Expanded only, if absolutely necessary.
        /// 8 Extra-expanded only, if absolutely necessary.
        /// 9 Ultra-expanded only, if absolutely necessary.
        /// </summary>
        public int WidthClass;

        /// <summary>
        /// The embedding licensing rights for this font. Embedding licensing rights are granted by a licensing entity to a person or company.
        /// 
        /// Version 0: 
        /// Type bit    Summary description
        /// 0   Reserved for future definition.
        /// 1   Restricted.
        /// 2   Preview &amp; print.
        /// 3   Editable.
        /// All undefined bits must be 0.
        /// </summary>
        public short Type;

        /// <summary>
        /// The horizontal size in design units for subscripts (fsSubscriptXSize). The OpenType font driver uses this value to provide
        /// a consistent appearance for fake subscripts that are obtained by distorting regular glyphs.
        /// Unlike the following four fields, this value must not be negative.
        /// </summary>
        public short SubscriptXSize;

        /// <summary>
        /// The vertical size in design units for subscripts (fsSubscriptYSize).
        /// </summary>
        public short SubscriptYSize;

        /// <summary>
        /// The horizontal offset in design units for subscripts (fsSubscriptXOffset). This offset is the distance measured from the font's origin
        /// to the left edge of the subscript characters. The offset for a non-italic font would normally be zero, but the offset for an
        /// obliqued font could be substantial.  If the direction is to the left, the offset is a negative value. If the offset to the
        /// right, it should be in positive.
        /// </summary>
        public short SubscriptXOffset;

        /// <summary>
        /// The vertical offset in design units for subscripts (fsSubscriptXOffset). This offset is the distance measured from the font's
        /// origin line to top of the subscript characters.
        /// </summary>
        public short SubscriptYOffset;

        /// <summary>
        /// The horizontal size in design units for superscripts (fsSuperscriptXSize).
        /// </summary>
        public short SuperscriptXSize;

        /// <summary>
        /// The vertical size in design units for superscripts (fsSuperscriptYSize).
        /// </summary>
        public short SuperscriptYSize;

        /// <summary>
        /// The horizontal offset in design units for superscripts  (fsSuperscriptXOffset). This offset is the distance measured from the
        /// font's origin to the left edge of the superscript characters. The offset for a non-italic font would normally be zero, but
        /// the offset for an obliqued font could be substantial. 
        /// </summary>
        public short SuperscriptXOffset;

        /// <summary>
        /// The vertical offset in design units for superscripts (fsSuperscriptYOffset). This offset is the distance measured from the
        /// font's origin line to top of the superscript characters. 
        /// </summary>
        public short SuperscriptYOffset;

        /// <summary>
        /// The stroke's thickness in design units for the strikeout of the text in a font (fsStrikeoutSize).
        /// </summary>
        public short StrikeoutSize;

        /// <summary>
        /// The distance in design units from the font's baseline to the top of the strikeout of the text in a font (fsStrikeoutPosition).
        /// </summary>
        public short StrikeoutPosition;

        /// <summary>
        /// This parameter is a classification of font-family design (sFamilyClass). This parameter is intended for use in selecting an
        /// alternative font based on a description of the font, should a suitable single alternative font not be available.
        /// 
        /// Class ID Description
        /// 0   No classification selected
        /// 1   Old-style Serifs
        /// 2   Transitional Serifs
        /// 3   Modern Serifs
        /// 4   Clarendon Serifs
        /// 7   Freeform Serifs
        /// 8   Sans Serif
        /// 9   Ornamental
        /// 10  Scripts
        /// 12  Symbolic
        /// In most font-selection this parameter is used to provide one of the lowest priorities, only having importance if all of the
        /// earlier information failed to provide a match. An exception to this is when the font selection algorithm (dInformation.cally
        /// the glyphs in the font itself) has no access to font family name information as required for aiding in the selection of an
        /// all-glyph font by matching font-family serif or sans serif.
        /// When a sub-class of font family is chosen, it is expected that font selection will use the recorded values in other tables,
        /// such as panose, when deeper sub-class information is necessary.
        /// </summary>
        public short FamilyClass;

        /// <summary>
        /// Panose classification number is a series of digits used to describe the look of a font in a standardized way.
        /// </summary>
        public byte[] Panose;

        /// <summary>
        /// The four-character identifier for the vendor of the given type face.
        /// </summary>
        public byte[] VendorID;

        /// <summary>
        /// Parameter specifies characteristics of the font including italic or oblique, and bold or regular.
        /// Bit Meaning when set
        /// 0   Italic.
        /// 1   Underscore.
        /// 2   Negative.
        /// 3   Outlined.
        /// 4   Strikeout.
        /// 5   Bold.
        /// 6   Reserved. Set to 0.
        /// 7   Reserved. Set to 0.
        /// 8   Reserved. Set to 0.
        /// 9   ISO 10646.
        /// 10  Reserved 0.
        /// 11  Reserved 0.
        /// 12  Reserved 0.
        /// 13  Reserved 0.
        /// 14  Reserved 0.
        /// 15  Reserved 0.
        /// All reserved bits must be set to 0.
        /// </summary>
        public int Selection;

        /// <summary>
        /// The minimum Unicode index in this font. A value from 0-0xFFFF.
        /// </summary>
        public int FirstCharIndex;

        /// <summary>
        /// The maximum Unicode index in this font. A value from 0-0xFFFF.
        /// </summary>
        public int LastCharIndex;

        /// <summary>
        /// The typographic ascender for this font. Record signed, no rounding required.
        /// </summary>
        public short TypoAscender;

        /// <summary>
        /// The typographic descender for this font. Record signed, no rounding required.
        /// </summary>
        public short TypoDescender;

        /// <summary>
        /// The typographic line gap for this font. Negative values are acceptable.
        /// </summary>
        public short TypoLineGap;

        /// <summary>
        /// Parameter is either unused (version 0 only) or has been deprecated buti s still present.
        /// Some functions may return values calculated from this value for applicationsthat need these values.
        /// </summary>
        public short TypoLeading;

        /// <summary>
        /// The Ascender metric for Windows.
        /// </summary>
        public int WinAscent;

        /// <summary>
        /// The Descender metric for Windows.
        /// </summary>
        public int WinDescent;

        /// <summary>
        /// Code Page Character Set Bit Field; Bit is set to 1 if the font supports that code page,
        /// 0 if it doesn't. There are currently 5 code pages defined as per below. All other bits
        /// are reserved; they should be 0 until they are used.
        /// </summary>
        public int CodePageRange1;

        /// <summary>
        /// Code Page Character Set Bit Field; Bit is set to 1 if the font supports that code page,
        /// 0 if it doesn't. There are currently 5 code pages defined as per below. All other bits
        /// are reserved; they should be 0 until they are used.
        /// </summary>
        public int CodePageRange2;

        /// <summary>
        /// This metric specifies the distance between the baseline and the approximate height of
        /// non-ascending lowercase letters measured in FUnits.
        /// </summary>
        public int XHeight;

        /// <summary>
        /// This metric specifies the distance between the baseline and the approximate height of
        /// uppercase letters measured in FUnits.
        /// </summary>
        public int CapHeight;

        /// <summary>
        /// All fields stay at their default values until the reader fills them.
        /// </summary>
        public OS2Table()
        {
        }
    }
}
