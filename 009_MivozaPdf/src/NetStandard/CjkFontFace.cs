namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The CJK fonts of the standard font faces, numbered as PdfStandardFontFace minus 100 (four
    /// styles per family); the members name the regular style of the families looked up by name.
    /// </summary>
    internal enum CjkFontFace
    {
        KozMinPr6NRegular = 8,
        HYGoThicMedium = 12,
        STSongLight = 28,
    }
}
