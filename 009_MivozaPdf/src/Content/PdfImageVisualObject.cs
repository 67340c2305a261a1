namespace Mivoza.Pdf.Content
{
    /// <summary>
    ///     PDF image visual object. Allows to examine image visual object properties.
    /// </summary>
    public class PdfImageVisualObject : PdfVisualObject
    {
        /// <summary>
        /// The image is supplied once, when the object is created, and cannot be replaced
        /// afterwards.
        /// </summary>
        PdfVisualImage _pdfImage;

        internal PdfImageVisualObject(PdfVisualImage image)
        {
            _pdfImage = image;
            type = PdfVisualObjectType.Image;
        }

        /// <summary>
        ///     Gets the image.
        /// </summary>
        /// <value>
        ///     The image.
        /// </value>
        public PdfVisualImage Image
        {
            get { return _pdfImage; }
        }
    }
}
