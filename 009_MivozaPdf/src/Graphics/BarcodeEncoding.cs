namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Turns data bytes into Data Matrix data codewords (before padding).
    /// </summary>
    internal abstract class BarcodeEncoding
    {
        internal abstract byte[] EncodeData(byte[] data);
    }
}
