namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// A surface whose pixels are held in a byte array.
    /// </summary>
    internal interface IByteBitmapSurface
    {
        byte[] Bitmap { get; }
    }
}
