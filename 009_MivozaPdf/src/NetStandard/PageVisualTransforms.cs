using System.IO;
using System.Runtime.CompilerServices;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Keeps, for each page content stream, the transform from PDF space to the visual space of
    /// the page box, so that drawing can switch to PDF coordinates (RemoveData writes the inverse
    /// transform) and back (SetPageData writes it again).
    /// </summary>
    internal static class PageVisualTransforms
    {
        private static ConditionalWeakTable<Stream, PdfMatrix> transforms = new ConditionalWeakTable<Stream, PdfMatrix>();
        private static PdfMatrix lastTransform;

        /// <summary>
        /// Gives the stream the transform set last, unless it has one.
        /// </summary>
        internal static void AddData(Stream stream)
        {
            PdfMatrix transform;
            if (lastTransform != null && !transforms.TryGetValue(stream, out transform))
            {
                transforms.Add(stream, lastTransform);
            }
        }

        /// <summary>
        /// Writes the transform to the visual space of the box (origin at its top left corner,
        /// y down, turned by the page rotation) and keeps it for the stream.
        /// </summary>
        internal static void SetPageData(Stream stream, double llx, double lly, double urx, double ury, int rotation)
        {
            ContentStreamWriter.PageRotationTransform(stream, llx, lly, urx, ury, rotation);
            PdfMatrix transform = VisualTransform(llx, lly, urx, ury, rotation);
            transforms.Remove(stream);
            transforms.Add(stream, transform);
            lastTransform = transform;
        }

        /// <summary>
        /// Writes the inverse of the stream's transform, back to PDF space, and forgets it.
        /// </summary>
        internal static void RemoveData(Stream stream)
        {
            PdfMatrix transform;
            if (transforms.TryGetValue(stream, out transform))
            {
                PdfMatrix inverse = transform.Invert();
                ContentStreamWriter.ConcatMatrix(stream, inverse.M11, inverse.M12, inverse.M21, inverse.M22, inverse.TX, inverse.TY);
                transforms.Remove(stream);
            }
        }

        /// <summary>
        /// The product of the cm operators ContentStreamWriter.PageRotationTransform writes.
        /// </summary>
        private static PdfMatrix VisualTransform(double llx, double lly, double urx, double ury, int rotation)
        {
            PdfMatrix[] steps;
            switch (rotation)
            {
                case 90:
                    steps = new PdfMatrix[] { new PdfMatrix(1, 0, 0, 1, llx, lly), new PdfMatrix(0, 1, -1, 0, 0, 0), new PdfMatrix(1, 0, 0, -1, 0, 0) };
                    break;
                case 180:
                    steps = new PdfMatrix[] { new PdfMatrix(1, 0, 0, 1, urx, lly), new PdfMatrix(-1, 0, 0, 1, 0, 0) };
                    break;
                case 270:
                case -90:
                    steps = new PdfMatrix[] { new PdfMatrix(1, 0, 0, 1, urx, ury), new PdfMatrix(0, -1, 1, 0, 0, 0), new PdfMatrix(1, 0, 0, -1, 0, 0) };
                    break;
                default:
                    steps = new PdfMatrix[] { new PdfMatrix(1, 0, 0, 1, llx, ury), new PdfMatrix(1, 0, 0, -1, 0, 0) };
                    break;
            }
            // Each cm applies before the ones written earlier: the later matrix is the left factor.
            PdfMatrix result = new PdfMatrix();
            foreach (PdfMatrix step in steps)
            {
                result = PdfMatrix.Product(step, result);
            }
            return result;
        }
    }
}
