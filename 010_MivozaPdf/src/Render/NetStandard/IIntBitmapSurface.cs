namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// A surface whose pixels are held in an int array, one packed pixel per element.
    /// </summary>
    internal interface IIntBitmapSurface
    {
        int[] Bitmap { get; }
    }
}
