namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The TIFF photometric interpretations the TIFF reader turns into PDF colour spaces, by their
    /// values.
    /// </summary>
    internal enum ClientToken
    {
        firstWindow = TiffPhotometricInterpretation.WhiteIsZero,
        variableMap = TiffPhotometricInterpretation.BlackIsZero,
        idInitialized = TiffPhotometricInterpretation.Rgb,
        propStoreSet = TiffPhotometricInterpretation.Palette,
        sessionHeader = TiffPhotometricInterpretation.Separated,
    }
}
