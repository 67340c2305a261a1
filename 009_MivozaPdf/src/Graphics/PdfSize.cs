namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A width and a height in points.
    /// </summary>
    public class PdfSize
    {
        public PdfSize()
        {
        }

        public PdfSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
