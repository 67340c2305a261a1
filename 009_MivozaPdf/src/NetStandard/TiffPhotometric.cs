namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The TIFF photometric interpretations the TIFF reader turns into PDF colour spaces, by their
    /// values.
    /// </summary>
    internal enum TiffPhotometric
    {
        WhiteIsZero = TiffPhotometricInterpretation.WhiteIsZero,
        BlackIsZero = TiffPhotometricInterpretation.BlackIsZero,
        Rgb = TiffPhotometricInterpretation.Rgb,
        Palette = TiffPhotometricInterpretation.Palette,
        Separated = TiffPhotometricInterpretation.Separated,
    }
}
