using System;

namespace Mivoza.Pdf.Transforms
{
    /// <summary>
    /// Applies a transform to one page; the page becomes the root context of the run.
    /// </summary>
    public class PdfPageTransformer
    {
        private PdfPage page;

        public PdfPageTransformer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            this.page = page;
        }

        public void ApplyTransform(PdfPageTransform pageTransform)
        {
            // The context must be set before the run, since TransformContent reads resources and
            // contents from it.
            pageTransform.Context = page;
            pageTransform.TransformContent();
        }
    }
}
