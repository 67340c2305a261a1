using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Colour conversions between the spaces of a page and of a surface.
    /// </summary>
    internal static class ColorConversion
    {
        /// <summary>
        /// Gray value of the R, G, B bytes at the offset.
        /// </summary>
        internal static byte RgbToGray(byte[] rgb, int offset)
        {
            return (byte)((rgb[offset] * 77 + rgb[offset + 1] * 150 + rgb[offset + 2] * 29) >> 8);
        }

        /// <summary>
        /// Converts a colour (components 0 to 1) from one space into another, through RGB.
        /// </summary>
        internal static void Convert(PdfColorSpace source, double[] color, int colorOffset, PdfColorSpace target, double[] result, int resultOffset)
        {
            byte[] rgb = new byte[4];
            source.ConvertToRgb(color, colorOffset, rgb, 0);
            double r = rgb[0] / 255.0, g = rgb[1] / 255.0, b = rgb[2] / 255.0;
            switch (target.Type)
            {
                case PdfColorSpaceType.Gray:
                    result[resultOffset] = RgbToGray(rgb, 0) / 255.0;
                    break;
                case PdfColorSpaceType.Cmyk:
                    double k = 1 - System.Math.Max(r, System.Math.Max(g, b));
                    double rest = k < 1 ? 1 - k : 1;
                    result[resultOffset] = (1 - r - k) / rest;
                    result[resultOffset + 1] = (1 - g - k) / rest;
                    result[resultOffset + 2] = (1 - b - k) / rest;
                    result[resultOffset + 3] = k;
                    break;
                default:
                    result[resultOffset] = r;
                    result[resultOffset + 1] = g;
                    result[resultOffset + 2] = b;
                    break;
            }
        }
    }
}
