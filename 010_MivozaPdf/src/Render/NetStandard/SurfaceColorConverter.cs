/*
 * Converts a rendering surface into another colour space, one row at a time, into a newly
 * allocated surface of the given width and height. ConvertSurface looks at the source and target
 * types and calls a direct byte converter for the Gray, Rgb and Cmyk pairs. Every other pair goes
 * through ConvertThroughRgb. That method expands the source with its colour space's ConvertToRgb
 * into an ARGB surface, then narrows the result to gray or CMYK when that is the target. Each
 * pixel in a span holds its colour bytes followed by one alpha byte: gray uses 2 bytes, RGB 4 and
 * CMYK 5. Alpha is copied unchanged. ConvertColor and ComputeLuminance handle single colour
 * values.
 */
using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class SurfaceColorConverter
    {
        /// <summary>
        /// Same-type pairs such as Rgb to Rgb fall to the else branches, as do sources other than
        /// Gray, Rgb or Cmyk. They go through ConvertThroughRgb, so every path returns a new
        /// surface rather than the input one. Width and height are used as given, not read from the
        /// surface.
        /// </summary>
        internal static PdfRenderingSurface ConvertSurface(PdfRenderingSurface surface, int width, int height, PdfColorSpace targetColorSpace)
        {
            PdfRenderingSurface result = null;
            if (surface.ColorSpace.Type == PdfColorSpaceType.Gray)
            {
                if (targetColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    result = ConvertGrayToRgb(surface, width, height);
                }
                else if (targetColorSpace.Type == PdfColorSpaceType.Cmyk)
                {
                    result = ConvertGrayToCmyk(surface, width, height);
                }
                else
                {
                    result = ConvertThroughRgb(surface, width, height, targetColorSpace);
                }
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.Rgb)
            {
                if (targetColorSpace.Type == PdfColorSpaceType.Gray)
                {
                    result = ConvertRgbToGray(surface, width, height);
                }
                else if (targetColorSpace.Type == PdfColorSpaceType.Cmyk)
                {
                    result = ConvertRgbToCmyk(surface, width, height);
                }
                else
                {
                    result = ConvertThroughRgb(surface, width, height, targetColorSpace);
                }
            }
            else if (surface.ColorSpace.Type == PdfColorSpaceType.Cmyk)
            {
                if (targetColorSpace.Type == PdfColorSpaceType.Gray)
                {
                    result = ConvertCmykToGray(surface, width, height);
                }
                else if (targetColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    result = ConvertCmykToRgb(surface, width, height);
                }
                else
                {
                    result = ConvertThroughRgb(surface, width, height, targetColorSpace);
                }
            }
            else
            {
                result = ConvertThroughRgb(surface, width, height, targetColorSpace);
            }
            return result;
        }

        /// <summary>
        /// Targets other than Gray or Cmyk get the ARGB intermediate back as it is. An Rgb target,
        /// and any other target type, therefore yields an RGB surface.
        /// </summary>
        private static PdfRenderingSurface ConvertThroughRgb(PdfRenderingSurface surface, int width, int height, PdfColorSpace targetColorSpace)
        {
            var rgbSurface = new PdfArgbIntRenderingSurface(width, height);
            PdfRenderingSurface result = rgbSurface;

            // The row buffers are allocated once and reused for every row; each pixel overwrites
            // its own slots.
            var rgbRow = new byte[width * 4];
            var components = new double[surface.ColorSpace.ColorComponentCount];

            // The stride is the colour component count plus one alpha byte. For example, a
            // three-component space gives 4 bytes per pixel, with alpha at byte 3.
            var stride = surface.ColorSpace.ColorComponentCount + 1;
            var sourceRow = new byte[stride * width];

            // Init runs once, before the first ConvertToRgb call on this colour space.
            surface.ColorSpace.Init();

            for (var y = 0; y < height; y++)
            {
                surface.GetSpan(0, y, width, sourceRow, 0);

                for (var x = 0; x < width; x++)
                {
                    ReadColorComponents(surface.ColorSpace, sourceRow, stride * x, surface.ColorSpace.ColorComponentCount, components, 0);
                    surface.ColorSpace.ConvertToRgb(components, 0, rgbRow, 4 * x);
                    // Alpha is the last byte of each source pixel, at stride*x + stride - 1. For
                    // example, with stride 2 and x = 3 it is byte 7.
                    rgbRow[4 * x + 3] = sourceRow[stride * x + stride - 1];
                }

                rgbSurface.SetSpan(0, y, width, rgbRow, 0);
            }

            if (targetColorSpace.Type == PdfColorSpaceType.Gray)
            {
                result = ConvertRgbToGray(rgbSurface, width, height);
            }
            else if (targetColorSpace.Type == PdfColorSpaceType.Cmyk)
            {
                result = ConvertRgbToCmyk(rgbSurface, width, height);
            }

            return result;
        }

        /// <summary>
        /// Indexed components keep their raw byte value, so 200 stays 200.0. Other spaces scale to
        /// 0..1, so 255 becomes 1.0 and 51 becomes 0.2. An IccBased space throws
        /// NotSupportedException, so ConvertThroughRgb fails for such sources.
        /// </summary>
        private static void ReadColorComponents(PdfColorSpace colorSpace, byte[] source, int sourceOffset, int componentCount, double[] destination, int destinationOffset)
        {
            if (colorSpace.Type == PdfColorSpaceType.IccBased)
            {
                throw new NotSupportedException();

            }
            else if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                for (var i = 0; i < componentCount; i++)
                {
                    destination[destinationOffset + i] = source[sourceOffset + i];
                }
            }
            else
            {
                for (var i = 0; i < componentCount; i++)
                {
                    destination[destinationOffset + i] = source[sourceOffset + i] / 255d;
                }
            }
        }

        /// <summary>
        /// Reads (gray, alpha) byte pairs and writes RGBA quadruples.
        /// </summary>
        internal static PdfRenderingSurface ConvertGrayToRgb(PdfRenderingSurface surface, int width, int height)
        {
            var result = new PdfArgbIntRenderingSurface(width, height);

            var sourceRow = new byte[width * 2];
            var targetRow = new byte[width * 4];

            for (var y = 0; y < height; y++)
            {
                surface.GetSpan(0, y, width, sourceRow, 0);

                for (var x = 0; x < width; x++)
                {
                    // The single gray byte is copied to red, green and blue, so 90 becomes (90,
                    // 90, 90).
                    targetRow[4 * x] = targetRow[4 * x + 1] = targetRow[4 * x + 2] = sourceRow[2 * x];
                    targetRow[4 * x + 3] = sourceRow[2 * x + 1];
                }

                result.SetSpan(0, y, width, targetRow, 0);
            }

            return result;
        }

        internal static PdfRenderingSurface ConvertGrayToCmyk(PdfRenderingSurface surface, int width, int height)
        {
            // The output has five channels: cyan, magenta, yellow, black and alpha.
            var result = new NChannelRenderingSurface(width, height, 5);

            var sourceRow = new byte[width * 2];
            var targetRow = new byte[width * 5];

            for (var y = 0; y < height; y++)
            {
                surface.GetSpan(0, y, width, sourceRow, 0);

                for (var x = 0; x < width; x++)
                {
                    // Grey maps to CMYK using black alone with zero cyan, magenta and yellow, and
                    // K is the inverse of the grey byte.
                    targetRow[5 * x] = targetRow[5 * x + 1] = targetRow[5 * x + 2] = 0;
                    // For example, gray 255 gives K 0 and gray 40 gives K 215.
                    targetRow[5 * x + 3] = (byte)(255 - sourceRow[2 * x]);
                    targetRow[5 * x + 4] = sourceRow[2 * x + 1];
                }

                result.SetSpan(0, y, width, targetRow, 0);
            }

            return result;
        }

        /// <summary>
        /// Reads RGBA quadruples and writes (gray, alpha) pairs, computing the gray value with
        /// ComputeLuminance.
        /// </summary>
        internal static PdfRenderingSurface ConvertRgbToGray(PdfRenderingSurface surface, int width, int height)
        {
            var result = new PdfGrayscaleByteRenderingSurface(width, height);

            var sourceRow = new byte[width * 4];
            var targetRow = new byte[width * 2];

            for (var y = 0; y < height; y++)
            {
                surface.GetSpan(0, y, width, sourceRow, 0);

                for (var x = 0; x < width; x++)
                {
                    targetRow[2 * x] = ComputeLuminance(sourceRow, 4 * x);
                    targetRow[2 * x + 1] = sourceRow[4 * x + 3];
                }

                result.SetSpan(0, y, width, targetRow, 0);
            }

            return result;
        }

        /// <summary>
        /// The colour bytes are inverted to CMY, and the part common to all three is moved into
        /// black. For example, RGB (100, 100, 50) gives CMY (155, 155, 205), so K is 155 and the
        /// output is (0, 0, 50, 155).
        /// </summary>
        internal static PdfRenderingSurface ConvertRgbToCmyk(PdfRenderingSurface surface, int width, int height)
        {
            var result = new NChannelRenderingSurface(width, height, 5);

            var sourceRow = new byte[width * 4];
            var targetRow = new byte[width * 5];
            {
                int cyan, magenta, yellow, black;

                for (var y = 0; y < height; y++)
                {
                    surface.GetSpan(0, y, width, sourceRow, 0);

                    for (var x = 0; x < width; x++)
                    {
                        cyan = 255 - sourceRow[4 * x];
                        magenta = 255 - sourceRow[4 * x + 1];
                        yellow = 255 - sourceRow[4 * x + 2];
                        // Black is the smallest of the three, so each difference below is in
                        // 0..255 and the byte casts never wrap.
                        black = Math.Min(cyan, Math.Min(magenta, yellow));

                        targetRow[5 * x] = (byte)(cyan - black);
                        targetRow[5 * x + 1] = (byte)(magenta - black);
                        targetRow[5 * x + 2] = (byte)(yellow - black);
                        targetRow[5 * x + 3] = (byte)black;
                        targetRow[5 * x + 4] = sourceRow[4 * x + 3];
                    }

                    result.SetSpan(0, y, width, targetRow, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// The ink weights 77, 150 and 28 add up to 255. Each ink is scaled through
        /// TransparencyMath.Multiply, added to K, clamped and then inverted to give lightness.
        /// </summary>
        internal static PdfRenderingSurface ConvertCmykToGray(PdfRenderingSurface surface, int width, int height)
        {
            var result = new PdfGrayscaleByteRenderingSurface(width, height);

            var sourceRow = new byte[width * 5];
            var targetRow = new byte[width * 2];
            {
                int cyanPart, magentaPart, yellowPart;

                for (var y = 0; y < height; y++)
                {
                    surface.GetSpan(0, y, width, sourceRow, 0);

                    for (var x = 0; x < width; x++)
                    {
                        cyanPart = TransparencyMath.Multiply(sourceRow[5 * x], 77);
                        magentaPart = TransparencyMath.Multiply(sourceRow[5 * x + 1], 150);
                        yellowPart = TransparencyMath.Multiply(sourceRow[5 * x + 2], 28);
                        // Math.Min caps the ink total at 255, so 255 minus it stays in 0..255. For
                        // example, a total of 300 clamps to 255 and gives gray 0.
                        targetRow[2 * x] = (byte)(255 - Math.Min(cyanPart + magentaPart + yellowPart + sourceRow[5 * x + 3], 255));
                        targetRow[2 * x + 1] = sourceRow[5 * x + 4];
                    }

                    result.SetSpan(0, y, width, targetRow, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Each row is scaled to 0..1 in a double buffer before PdfColorUtility.ConvertCmykToRgb
        /// reads five values per pixel from offset 5*x. The red, green and blue locals are reused
        /// by reference for every pixel.
        /// </summary>
        internal static PdfRenderingSurface ConvertCmykToRgb(PdfRenderingSurface surface, int width, int height)
        {
            var result = new PdfArgbIntRenderingSurface(width, height);

            var sourceRow = new byte[width * 5];
            var normalizedRow = new double[width * 5];

            var targetRow = new byte[width * 4];

            var red = 0d;
            var green = 0d;
            var blue = 0d;

            for (var y = 0; y < height; y++)
            {
                surface.GetSpan(0, y, width, sourceRow, 0);

                // The alpha bytes are scaled too, because the loop covers the whole row. Alpha is
                // later taken from the raw sourceRow, not from this buffer.
                for (var i = 0; i < normalizedRow.Length; i++)
                {
                    normalizedRow[i] = sourceRow[i] / 255d;
                }
                for (int x = 0; x < width; x++)
                {
                    PdfColorUtility.ConvertCmykToRgb(normalizedRow, 5 * x, ref red, ref green, ref blue);
                    // Adding 0.5 before the cast rounds to the nearest byte. For example, 0.5
                    // gives 127.5, then 128.
                    targetRow[4 * x] = (byte)(red * 255d + 0.5);
                    targetRow[4 * x + 1] = (byte)(green * 255d + 0.5);
                    targetRow[4 * x + 2] = (byte)(blue * 255d + 0.5);
                    targetRow[4 * x + 3] = sourceRow[5 * x + 4];
                }

                result.SetSpan(0, y, width, targetRow, 0);
            }

            return result;
        }

        /// <summary>
        /// Converts one colour given as doubles. An Rgb source with an Rgb target copies its three
        /// values unchanged. Every other source goes through ConvertToRgb into bytes, is rescaled
        /// to 0..1, and for a Gray target is reduced with ComputeLuminance. Targets other than Rgb
        /// or Gray throw NotSupportedException.
        /// </summary>
        internal static void ConvertColor(PdfColorSpace sourceColorSpace, double[] source, int sourceOffset, PdfColorSpace targetColorSpace, double[] destination, int destinationOffset)
        {
            if (targetColorSpace.Type == PdfColorSpaceType.Rgb)
            {
                if (sourceColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    Array.Copy(source, sourceOffset, destination, destinationOffset, 3);
                }
                else
                {
                    var rgb = new byte[3];
                    sourceColorSpace.ConvertToRgb(source, sourceOffset, rgb, 0);
                    destination[destinationOffset] = rgb[0] / 255d;
                    destination[destinationOffset + 1] = rgb[1] / 255d;
                    destination[destinationOffset + 2] = rgb[2] / 255d;
                }
            }
            else if (targetColorSpace.Type == PdfColorSpaceType.Gray)
            {
                byte[] rgb = new byte[3];
                sourceColorSpace.ConvertToRgb(source, sourceOffset, rgb, 0);
                var gray = ComputeLuminance(rgb, 0);
                destination[destinationOffset] = gray / 255d;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The weights 77, 150 and 28 are out of 256, and the shift applies to the whole sum.
        /// Adding 1 to each channel maps white to (256 * 255) &gt;&gt; 8 = 255 and black to 255
        /// &gt;&gt; 8 = 0. Mid gray 128 gives 129 * 255 = 32895, and 32895 &gt;&gt; 8 = 128. The
        /// result always fits in a byte.
        /// </summary>
        internal static byte ComputeLuminance(byte[] rgb, int offset)
        {
            return (byte)((rgb[offset] + 1) * 77 + (rgb[offset + 1] + 1) * 150 + (rgb[offset + 2] + 1) * 28 >> 8);
        }
    }
}
