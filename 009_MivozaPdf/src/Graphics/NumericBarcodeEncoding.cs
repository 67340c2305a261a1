namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Data Matrix encodation for digits: the ASCII encodation, which packs each pair of digits
    /// into one codeword.
    /// </summary>
    internal class NumericBarcodeEncoding : AsciiBarcodeEncoding
    {
    }
}
