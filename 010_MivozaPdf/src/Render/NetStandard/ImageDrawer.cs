using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Draws an image on a surface. The image matrix maps the unit square to surface pixels; the
    /// image's first row lies at the top of the square (y = 1).
    /// </summary>
    internal static class ImageDrawer
    {
        /// <summary>
        /// Each surface pixel inside the clip box takes the image pixel under its centre. With a
        /// colour the image is a mask whose single channel is the coverage of that colour; a
        /// single-channel target gets the coverage itself. Otherwise the image's own colour is
        /// blended, its alpha times the given alpha (0 to 255).
        /// </summary>
        internal static void DrawImage(GraphicImage image, PdfRenderingSurface surface, BoundingBox clip, PdfMatrix imageMatrix, byte[] color, int colorOffset, int alpha)
        {
            if (image == null || image.Image == null || image.Image.Width == 0 || image.Image.Height == 0)
            {
                return;
            }

            PdfRenderingSurface source = image.Image;
            int width = source.Width, height = source.Height;
            PdfMatrix inverse = imageMatrix.Invert();
            double[] box = imageMatrix.TransformRectangle(0, 0, 1, 1);
            BoundingBox area = BoundingBox.Intersect(new BoundingBox(Math.Floor(box[0]), Math.Floor(box[1]), Math.Ceiling(box[2]), Math.Ceiling(box[3])), clip);
            area = BoundingBox.Intersect(area, surface.Bounds);

            int sourceChannels = source.ChannelCount;
            int targetChannels = surface.ChannelCount;
            byte[] pixel = new byte[Math.Max(sourceChannels, 5)];
            byte[] target = new byte[Math.Max(targetChannels, 5)];
            byte[] paint = new byte[5];
            for (int y = area.Y1; y < area.Y2; y++)
            {
                for (int x = area.X1; x < area.X2; x++)
                {
                    double u = inverse.M11 * (x + 0.5) + inverse.M21 * (y + 0.5) + inverse.TX;
                    double v = inverse.M12 * (x + 0.5) + inverse.M22 * (y + 0.5) + inverse.TY;
                    if (u < 0 || u >= 1 || v <= 0 || v > 1)
                    {
                        continue;
                    }

                    int column = Math.Min(width - 1, (int)(u * width));
                    int row = Math.Min(height - 1, (int)((1 - v) * height));
                    source.GetPixel(column, row, pixel, 0);
                    int localX = x - surface.Bounds.X1, localY = y - surface.Bounds.Y1;

                    int coverage;
                    if (color != null)
                    {
                        Array.Copy(color, colorOffset, paint, 0, Math.Min(4, color.Length - colorOffset));
                        coverage = pixel[0] * alpha / 255;
                    }
                    else if (targetChannels == 1)
                    {
                        target[0] = sourceChannels == 1 ? pixel[0] : pixel[sourceChannels - 1];
                        surface.SetPixel(localX, localY, target, 0);
                        continue;
                    }
                    else
                    {
                        ToTarget(pixel, sourceChannels, paint, targetChannels);
                        coverage = (sourceChannels > 1 ? pixel[sourceChannels - 1] : 255) * alpha / 255;
                    }

                    if (coverage == 0)
                    {
                        continue;
                    }

                    surface.GetPixel(localX, localY, target, 0);
                    int colorChannels = targetChannels == 2 ? 1 : Math.Min(3, targetChannels);
                    for (int c = 0; c < colorChannels; c++)
                    {
                        target[c] = (byte)((paint[c] * coverage + target[c] * (255 - coverage)) / 255);
                    }

                    if (targetChannels == 2 || targetChannels == 4)
                    {
                        int alphaIndex = targetChannels - 1;
                        target[alphaIndex] = (byte)(coverage + target[alphaIndex] * (255 - coverage) / 255);
                    }

                    surface.SetPixel(localX, localY, target, 0);
                }
            }
        }

        /// <summary>
        /// Turns a gray or RGB image pixel into the target's layout (gray and alpha, or R, G, B
        /// and alpha).
        /// </summary>
        private static void ToTarget(byte[] pixel, int sourceChannels, byte[] paint, int targetChannels)
        {
            bool sourceGray = sourceChannels <= 2;
            if (targetChannels == 2)
            {
                paint[0] = sourceGray ? pixel[0] : ColorConversion.RgbToGray(pixel, 0);
            }
            else
            {
                paint[0] = pixel[0];
                paint[1] = sourceGray ? pixel[0] : pixel[1];
                paint[2] = sourceGray ? pixel[0] : pixel[2];
            }
        }
    }
}
