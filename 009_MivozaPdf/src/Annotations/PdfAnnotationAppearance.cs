/*
 * Wraps an annotation appearance stream as a form XObject, created either blank at a given size or
 * over an existing stream, and lets PdfAnnotation push its rotation into the stream's /Matrix.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Provides means to manage annotation appearance streams.
    /// </summary>
    public class PdfAnnotationAppearance : PdfFormXObject
    {
        /// <summary>
        /// Creates instance of the PdfAnnotationAppearance.
        /// </summary>
        /// <param name="width">Width of the annotation appearance object.</param>
        /// <param name="height">Height of the annotation appearance object.</param>
        public PdfAnnotationAppearance(double width, double height)
            : base(width, height)
        {
        }

        internal PdfAnnotationAppearance(PdfCosStream appearanceStream)
            : base(appearanceStream)
        {

        }

        internal virtual int Rotation
        {
            get
            {
                return 0;
            }
            // Builds a /Matrix that moves the /BBox to start at the origin, turned by the given
            // angle. For BBox 0 0 40 10 and 90, the matrix is 0 1 -1 0 10 0, which sends (0,0) to
            // (10,0) and (40,10) to (0,40), so the turned box fills x 0..10 and y 0..40.
            set
            {
                // Needs a /BBox array on the stream; its four numbers are used as lower-left x,
                // lower-left y, upper-right x and upper-right y.
                double[] bbox = (ContentStreamContainer[PdfNames.BBox] as PdfCosArray).CheckImage();
                double[] matrix = null;
                switch (value)
                {
                    case 0:
                        {
                            matrix = new double[] { 1, 0, 0, 1, -bbox[0], -bbox[1] };
                            break;
                        }
                    case 90:
                    case -270:
                        {
                            matrix = new double[] { 0, 1, -1, 0, bbox[3], -bbox[0] };
                            break;
                        }
                    case 180:
                    case -180:
                        {
                            matrix = new double[] { -1, 0, 0, -1, bbox[2], bbox[3] };
                            break;
                        }
                    case 270:
                    case -90:
                        {
                            matrix = new double[] { 0, -1, 1, 0, -bbox[1], bbox[2] };
                            break;
                        }
                }
                ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(matrix);
            }
        }
    }
}
