using System;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Conversions between device RGB and device CMYK, components 0 to 1 (the simple formulas,
    /// without colour management).
    /// </summary>
    internal static class PdfColorUtility
    {
        /// <summary>
        /// CMYK at offset to RGB: each of R, G, B is 1 minus its ink and black, clamped at 0.
        /// </summary>
        internal static void ConvertCmykToRgb(double[] cmyk, int offset, ref double red, ref double green, ref double blue)
        {
            double black = cmyk[offset + 3];
            red = 1 - Math.Min(1, cmyk[offset] + black);
            green = 1 - Math.Min(1, cmyk[offset + 1] + black);
            blue = 1 - Math.Min(1, cmyk[offset + 2] + black);
        }

        /// <summary>
        /// RGB to CMYK: black is 1 minus the largest component, the inks take the rest.
        /// </summary>
        internal static void RgbToCmyk(double red, double green, double blue, out double cyan, out double magenta, out double yellow, out double black)
        {
            black = 1 - Math.Max(red, Math.Max(green, blue));
            if (black >= 1)
            {
                cyan = 0;
                magenta = 0;
                yellow = 0;
                return;
            }
            cyan = (1 - red - black) / (1 - black);
            magenta = (1 - green - black) / (1 - black);
            yellow = (1 - blue - black) / (1 - black);
        }
    }
}
