using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Converts between PDF user space and the visual space of a page: the page as it is shown,
    /// turned by its /Rotate, with the origin at the top left of the crop box (the media box when
    /// there is none) and y growing downwards.
    /// </summary>
    internal static class PageSpaceHelper
    {
        /// <summary>
        /// Converts a user space point of the page to visual space, in place.
        /// </summary>
        internal static PdfPoint RegisterGroup(PdfPoint point, PdfPage page)
        {
            PdfStandardRectangle bounds = page.CropBox != null ? page.CropBox : page.MediaBox;
            return RegisterGroup(point, bounds.LLX, bounds.LLY, bounds.URX, bounds.URY, page.Rotation);
        }

        internal static PdfPoint RegisterGroup(PdfPoint point, double llx, double lly, double urx, double ury, int rotation)
        {
            double x = point.X;
            double y = point.Y;

            switch (NormalizeRotation(rotation))
            {
                case 90:
                    point.X = y - lly;
                    point.Y = x - llx;
                    break;
                case 180:
                    point.X = urx - x;
                    point.Y = y - lly;
                    break;
                case 270:
                    point.X = ury - y;
                    point.Y = urx - x;
                    break;
                default:
                    point.X = x - llx;
                    point.Y = ury - y;
                    break;
            }

            return point;
        }

        /// <summary>
        /// Converts a visual space rectangle of the page to a user space rectangle.
        /// </summary>
        internal static PdfStandardRectangle DeployAspect(PdfVisualRectangle rectangle, PdfPage page)
        {
            PdfStandardRectangle bounds = page.CropBox != null ? page.CropBox : page.MediaBox;
            PdfPoint first = ToUserSpace(rectangle.Left, rectangle.Top, bounds, page.Rotation);
            PdfPoint second = ToUserSpace(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height, bounds, page.Rotation);

            return new PdfStandardRectangle(Math.Min(first.X, second.X), Math.Min(first.Y, second.Y), Math.Max(first.X, second.X), Math.Max(first.Y, second.Y));
        }

        private static PdfPoint ToUserSpace(double x, double y, PdfStandardRectangle bounds, int rotation)
        {
            switch (NormalizeRotation(rotation))
            {
                case 90:
                    return new PdfPoint(y + bounds.LLX, x + bounds.LLY);
                case 180:
                    return new PdfPoint(bounds.URX - x, y + bounds.LLY);
                case 270:
                    return new PdfPoint(bounds.URX - y, bounds.URY - x);
                default:
                    return new PdfPoint(x + bounds.LLX, bounds.URY - y);
            }
        }

        private static int NormalizeRotation(int rotation)
        {
            rotation = rotation % 360;
            return rotation < 0 ? rotation + 360 : rotation;
        }
    }
}
