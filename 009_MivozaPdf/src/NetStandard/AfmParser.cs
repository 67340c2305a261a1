/*
 * Parses Adobe Font Metrics text into an AfmFontMetrics object in three passes over one
 * StreamReader. The first pass reads header lines up to StartCharMetrics, the second reads
 * per-glyph lines up to EndCharMetrics, and the third reads the remaining lines up to
 * EndFontMetrics. The header pass fills font-wide values such as name, bounding box, cap height
 * and stems. The glyph pass fills the Widths map keyed by character code and derives the space
 * width, first and last code, and maximum width. A missing first tag, or a stream that ends before
 * any of the three markers, raises an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    internal class AfmParser
    {
        // 注释：实现AFM字库载入机制

        internal static AfmFontMetrics Parse(Stream metricsStream)
        {
            var reader = new StreamReader(metricsStream, Encoding.UTF8);
            String line = reader.ReadLine();
            if (line == null)
            {
                throw new Exception("The AFM stream is empty.");
            }

            // StartsWith is a prefix test, so the first line must begin with the StartFontMetrics
            // key; the version token after it is not checked.
            if (!line.StartsWith("StartFontMetrics"))
            {
                throw new Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");
            }

            AfmFontMetrics afm = new AfmFontMetrics();
            bool startCharMetricsAvailable = false;
            string[] strs;
            string tag;

            do
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    break;
                }
                // Lines are split on spaces, and only lines with a key and at least one value are
                // examined. A bare StartCharMetrics without its count token therefore does not end
                // the header pass. For text values only strs[1], the first token after the key, is
                // stored.
                strs = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (strs.Length > 1)
                {
                    tag = strs[0];
                    switch (tag)
                    {
                        case "FontName":
                            afm.FontName = strs[1];
                            break;
                        case "FullName":
                            afm.FullName = strs[1];
                            break;
                        case "FamilyName":
                            afm.FamilyName = strs[1];
                            break;
                        case "Weight":
                            afm.Weight = strs[1];
                            break;
                        case "FontBBox":
                            // FontBBox needs four numbers after the key. Parsing uses the
                            // invariant culture, so a value like 0.5 reads the same under any
                            // current culture.
                            afm.FontBBox = new[] { double.Parse(strs[1], CultureInfo.InvariantCulture), double.Parse(strs[2], CultureInfo.InvariantCulture), double.Parse(strs[3], CultureInfo.InvariantCulture), double.Parse(strs[4], CultureInfo.InvariantCulture) };
                            break;
                        case "EncodingScheme":
                            afm.EncodingScheme = strs[1];
                            break;
                        case "CharacterSet":
                            afm.CharacterSet = strs[1];
                            break;
                        case "CapHeight":
                            afm.CapHeight = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "Ascender":
                            afm.Ascender = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "Descender":
                            afm.Descender = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "StdVW":
                            afm.StdVW = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "UnderlinePosition":
                            afm.UnderlinePosition = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "UnderlineThickness":
                            afm.UnderlineThickness = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "ItalicAngle":
                            afm.ItalicAngle = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "XHeight":
                            afm.XHeight = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        case "IsFixedPitch":
                            // Only the exact lowercase token true sets IsFixedPitch.
                            afm.IsFixedPitch = strs[1] == "true";
                            break;
                        case "StartCharMetrics":
                            startCharMetricsAvailable = true;
                            break;
                        case "StdHW":
                            afm.StdHW = double.Parse(strs[1], CultureInfo.InvariantCulture);
                            break;
                        default:
                            break;
                    }
                }
            } while (!startCharMetricsAvailable);

            // Reached only when the stream ended before StartCharMetrics was seen.
            if (!startCharMetricsAvailable)
            {
                throw new Exception("The StartCharMetrics section is missing in AFM stream.");
            }

            bool endCharMetricsAvailable = false;
            double spaceGlyphWidth = 0;
            double maxWidth = 0;
            // minCharCode starts at 999 and maxCharCode at 0, so the first encoded glyph replaces
            // both.
            int minCharCode = 999;
            int maxCharCode = 0;
            while (true)
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    break;
                }

                if (line.StartsWith("EndCharMetrics"))
                {
                    endCharMetricsAvailable = true;
                    break;
                }
                // A glyph line such as C 32 ; WX 250 ; N space splits on spaces and semicolons
                // into C, 32, WX, 250, N, space. C sets the code and WX stores its width, after
                // which the rest of the line is skipped.
                string[] parts = line.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                // charCode resets to 0 on each line, so a line without a C entry stores its WX
                // width under code 0.
                int charCode = 0;
                for (int i = 0; i < parts.Length; i++)
                {
                    var exitFor = false;
                    tag = parts[i];
                    switch (tag)
                    {
                        case "C":
                            charCode = int.Parse(parts[i + 1]);
                            break;
                        case "WX":
                            afm.Widths[charCode] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture);
                            exitFor = true;
                            break;
                    }
                    if (exitFor)
                    {
                        break;
                    }
                }
                // Code -1 still has its width stored, but it is left out of the space width, the
                // code range and the maximum width.
                if (charCode != -1)
                {
                    if (charCode == 32)
                    {
                        spaceGlyphWidth = afm.Widths[charCode];
                    }

                    if (charCode < minCharCode)
                    {
                        minCharCode = charCode;
                    }

                    if (charCode > maxCharCode)
                    {
                        maxCharCode = charCode;
                    }

                    if (afm.Widths[charCode] > maxWidth)
                    {
                        maxWidth = afm.Widths[charCode];
                    }
                }
            }

            // These values are assigned before the EndCharMetrics check, but if that check fails
            // the exception means the caller never receives them.
            afm.SpaceWidth = spaceGlyphWidth;
            afm.FirstChar = minCharCode;
            afm.LastChar = maxCharCode;
            afm.MaxWidth = maxWidth;

            if (!endCharMetricsAvailable)
            {
                throw new Exception("The EndCharMetrics section is missing in AFM stream.");
            }

            bool endFontMetricsAvailable = false;
            // Lines after EndCharMetrics are read and ignored until one begins with
            // EndFontMetrics.
            do
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    break;
                }

                endFontMetricsAvailable = line.StartsWith("EndFontMetrics");
            } while (!endFontMetricsAvailable);

            if (endFontMetricsAvailable == false)
            {
                throw new Exception("The EndFontMetrics section is missing in AFM stream.");
            }

            return afm;
        }
    }
}
