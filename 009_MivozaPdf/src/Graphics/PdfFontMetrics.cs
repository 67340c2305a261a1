/*
 * Holds read-only font measurements and builds them from a parsed font dictionary, with
 * CloneDevice choosing one of four paths: Type3 fonts, simple fonts with no descriptor whose name
 * maps to a standard face, simple fonts with a descriptor, and composite fonts with descendant
 * fonts. The simple paths fill a 256-entry integer width table in SimpleFontMetrics. The composite
 * path fills a sparse CID-to-width dictionary with a default width in CidFontMetrics. Callers read
 * widths through the virtual GetCharWidth, which the base answers with 0 and each subclass answers
 * from its own table. The base fields are assigned only in the constructors; the width tables stay
 * replaceable through internal setters.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Exposes font-wide measurements as read-only properties, while per-character widths come from
    /// GetCharWidth, which subclasses override.
    /// </summary>
    public class PdfFontMetrics
    {
        private string name;
        private double ascent;
        private double descent;
        private double leading;
        private double capHeight;
        private double xHeight;
        private double stemV;
        private double stemH;
        private double averageWidth;
        private double maxWidth;
        private PdfStandardRectangle boundingBox;

        /// <summary>
        /// Upper bound on CID codes filled from the range form of a /W array, so a large end code
        /// cannot drive the fill loop past 65535.
        /// </summary>
        private const int MaxCid = 0xFFFF;

        /// <summary>
        /// The bounding box array must hold at least four entries, read in order as the rectangle's
        /// four coordinates; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        internal PdfFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
        {
            this.name = name;
            this.ascent = ascent;
            this.descent = descent;
            this.leading = leading;
            this.capHeight = capHeight;
            this.xHeight = xHeight;
            this.stemV = stemV;
            this.stemH = stemH;
            this.averageWidth = averageWidth;
            this.maxWidth = maxWidth;
            this.boundingBox = new PdfStandardRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
        }

        /// <summary>
        /// Copies every field of the base class from another instance; width tables held by
        /// subclasses are not part of this copy.
        /// </summary>
        internal PdfFontMetrics(PdfFontMetrics metrics)
        {
            name = metrics.name;
            ascent = metrics.ascent;
            descent = metrics.descent;
            leading = metrics.leading;
            capHeight = metrics.capHeight;
            xHeight = metrics.xHeight;
            stemV = metrics.stemV;
            stemH = metrics.stemH;
            averageWidth = metrics.averageWidth;
            maxWidth = metrics.maxWidth;
            boundingBox = metrics.boundingBox;
        }

        public string Name
        {
            get { return name; }
        }

        public double Ascent
        {
            get { return ascent; }
        }

        public double Descent
        {
            get { return descent; }
        }

        public double Leading
        {
            get { return leading; }
        }

        public double CapHeight
        {
            get { return capHeight; }
        }

        public double XHeight
        {
            get { return xHeight; }
        }

        public double StemV
        {
            get { return stemV; }
        }

        public double StemH
        {
            get { return stemH; }
        }

        public double AverageWidth
        {
            get { return averageWidth; }
        }

        public double MaxWidth
        {
            get { return maxWidth; }
        }

        public PdfStandardRectangle BoundingBox
        {
            get { return boundingBox; }
        }

        /// <summary>
        /// The base answer for any code is 0; SimpleFontMetrics and CidFontMetrics override it with
        /// their own lookups.
        /// </summary>
        internal virtual int GetCharWidth(int charCode)
        {
            return 0;
        }

        /// <summary>
        /// Checks the Type3 subtype first, then DescendantFonts to separate composite from simple
        /// fonts, then FontDescriptor to separate described simple fonts from bare standard names.
        /// Returns null when a simple font has neither a descriptor nor a base font name that maps
        /// to a standard face index.
        /// </summary>
        internal static PdfFontMetrics CloneDevice(PdfCosDictionary fontDictionary, PdfEncoding encoding)
        {
            PdfFontMetrics metrics = null;
            // CleanPath is called with the /BaseFont key and an empty string; the result becomes
            // the metrics name and, in the no-descriptor path, the key looked up in the standard
            // name table.
            string baseFont = fontDictionary.CleanPath("/BaseFont", "");

            if (fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == "/Type3")
            {
                // These vertical metrics stay in effect when FontBBox is missing or does not have
                // exactly four entries.
                double ascent = 750d;
                double descent = 0d;
                double capHeight = 750d;
                PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
                if (fontBBox != null && fontBBox.Length == 4)
                {
                    double[] bbox = fontBBox.CheckImage();
                    // Ascent is the box height whatever the sign order, e.g. a box of [0 -200 1000
                    // 800] gives |800 - (-200)| = 1000; cap height copies it and descent stays 0.
                    ascent = Math.Abs(bbox[3] - bbox[1]);
                    capHeight = ascent;
                }

                SimpleFontMetrics type3Metrics = new SimpleFontMetrics(baseFont, ascent, descent, 0d, capHeight, 0d, 0d, 0d, 0d, 0d, new double[4]);
                type3Metrics.Widths = new int[256];
                // Widths from standard table entry 8 are used when the dictionary has no /Widths
                // array.
                int[] widths = StandardFontMetrics.Widths[8];
                PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;
                if (widthsArray != null)
                {
                    widths = widthsArray.ChangeImage();
                }
                // EditMenu is called for /FirstChar and /LastChar with 0 and 255; the two results
                // bound which codes take values from the widths array.
                int firstChar = fontDictionary.EditMenu("/FirstChar", 0);
                int lastChar = fontDictionary.EditMenu("/LastChar", 255);
                // Codes outside FirstChar..LastChar get 500, and codes inside index the widths by
                // their offset from FirstChar, reusing the last entry once the offset passes the
                // end. With FirstChar 32, LastChar 34 and Widths [250 333], code 31 gets 500, 32
                // gets 250, 33 and 34 get 333, and 35 gets 500. An empty widths array leaves
                // in-range codes at 0.
                for (int code = 0; code < type3Metrics.Widths.Length; code++)
                {
                    if (code < firstChar || code > lastChar)
                    {
                        type3Metrics.Widths[code] = 500;
                    }
                    else if (widths.Length != 0)
                    {
                        type3Metrics.Widths[code] = code - firstChar < widths.Length ? widths[code - firstChar] : widths[widths.Length - 1];
                    }
                }
                metrics = type3Metrics;
            }
            else
            {
                PdfCosDictionary fontDescriptor = null;
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts == null)
                {
                    fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                    if (fontDescriptor == null)
                    {
                        // Tries an exact match against the standard base font names first, then
                        // maps a few alternate names by hand onto fixed indexes.
                        int faceIndex = Array.IndexOf<string>(StandardFontMetrics.BaseFontNames, baseFont);
                        if (faceIndex == -1)
                        {
                            if (baseFont == "/Arial")
                            {
                                faceIndex = 0;
                            }
                            else if (baseFont == "/TimesNewRoman")
                            {
                                faceIndex = 4;
                            }
                            else if (baseFont == "/CourierNew")
                            {
                                faceIndex = 8;
                            }
                            else if (baseFont == "/CourierNew,Bold")
                            {
                                faceIndex = 9;
                            }
                        }

                        if (faceIndex != -1)
                        {
                            SimpleFontMetrics standardMetrics = new SimpleFontMetrics(baseFont, StandardFontMetrics.Ascent[faceIndex], StandardFontMetrics.Descent[faceIndex], 0d, StandardFontMetrics.CapHeight[faceIndex], StandardFontMetrics.XHeight[faceIndex], 0d, 0d, StandardFontMetrics.AverageWidth[faceIndex], 0d, StandardFontMetrics.BoundingBox[faceIndex]);
                            // Cloned so that the per-encoding overwrites below change only this
                            // font's table and not the shared static one.
                            standardMetrics.Widths = (int[])StandardFontMetrics.Widths[faceIndex].Clone();
                            // Only indexes 0 through 7 are remapped through the encoding; other
                            // faces keep the cloned table exactly as stored.
                            if (faceIndex >= 0 && faceIndex < 8)
                            {
                                Dictionary<char, int> charWidths = StandardFontMetrics.GetWidths(faceIndex);
                                // For each byte code, the first character the encoding yields
                                // picks the width from the face's character-width map; codes that
                                // decode to nothing, or whose character is absent from the map,
                                // keep the cloned width.
                                for (int code = 0; code < 256; code++)
                                {
                                    char[] chars = encoding.GetChars(code);
                                    if (chars != null && chars.Length != 0 && charWidths.ContainsKey(chars[0]))
                                    {
                                        standardMetrics.Widths[code] = charWidths[chars[0]];
                                    }
                                }
                            }
                            metrics = standardMetrics;
                        }
                    }
                    else
                    {
                        // AttachTemplate is called with 750, -250 and 750 alongside the three
                        // descriptor keys.
                        double ascent = fontDescriptor.AttachTemplate("/Ascent", 750d);
                        double descent = fontDescriptor.AttachTemplate("/Descent", -250d);
                        double capHeight = fontDescriptor.AttachTemplate("/CapHeight", 750d);
                        SimpleFontMetrics simpleMetrics = new SimpleFontMetrics(baseFont, ascent, descent, 0d, capHeight, 0d, 0d, 0d, 0d, 0d, new double[4]);
                        simpleMetrics.Widths = new int[256];
                        // Unlike the Type3 path, the widths used when /Widths is absent come from
                        // standard table entry 0; the fill loop below follows the same FirstChar
                        // and LastChar rules.
                        int[] widths = StandardFontMetrics.Widths[0];
                        PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;
                        if (widthsArray != null)
                        {
                            widths = widthsArray.ChangeImage();
                        }
                        int firstChar = fontDictionary.EditMenu("/FirstChar", 0);
                        int lastChar = fontDictionary.EditMenu("/LastChar", 255);
                        for (int code = 0; code < simpleMetrics.Widths.Length; code++)
                        {
                            if (code < firstChar || code > lastChar)
                            {
                                simpleMetrics.Widths[code] = 500;
                            }
                            else if (widths.Length != 0)
                            {
                                simpleMetrics.Widths[code] = code - firstChar < widths.Length ? widths[code - firstChar] : widths[widths.Length - 1];
                            }
                        }
                        metrics = simpleMetrics;
                    }
                }
                else
                {
                    // Only the first descendant font is read: its descriptor supplies ascent,
                    // descent and cap height, and the descendant itself supplies /DW and /W.
                    PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                    fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    double ascent = fontDescriptor.AttachTemplate("/Ascent", 750d);
                    double descent = fontDescriptor.AttachTemplate("/Descent", -250d);
                    double capHeight = fontDescriptor.AttachTemplate("/CapHeight", 750d);
                    CidFontMetrics cidMetrics = new CidFontMetrics(baseFont, ascent, descent, 0d, capHeight, 0d, 0d, 0d, 0d, 0d, new double[4]);
                    // GetCharWidth returns this value for any CID that /W gives no entry; 1000 is
                    // passed along with the /DW key.
                    cidMetrics.DefaultWidth = descendantFont.AttachTemplate("/DW", 1000d);
                    PdfCosArray widthsArray = descendantFont[PdfNames.W] as PdfCosArray;
                    if (widthsArray != null)
                    {
                        // Walks the /W array in its two forms: a number followed by an array sets
                        // consecutive CIDs from that start, and three numbers set one width over
                        // an inclusive CID range. With [1 [500 600] 10 20 700], CIDs 1 and 2 get
                        // 500 and 600, and CIDs 10 through 20 get 700.
                        for (int i = 0; i < widthsArray.Length; i++)
                        {
                            PdfCosNumber firstNumber = widthsArray[i] as PdfCosNumber;
                            if (firstNumber != null && i + 1 < widthsArray.Length)
                            {
                                // The start code is the number's value truncated to int.
                                int firstCode = (int)firstNumber.Value;
                                PdfCosArray widthList = widthsArray[i + 1] as PdfCosArray;
                                if (widthList != null)
                                {
                                    double[] values = widthList.CheckImage();
                                    for (int j = 0; j < values.Length; j++)
                                    {
                                        cidMetrics.Widths[firstCode + j] = values[j];
                                    }
                                    // Skips the consumed width array; the loop's own increment
                                    // then moves past it.
                                    i++;
                                }
                                else
                                {
                                    PdfCosNumber lastNumber = widthsArray[i + 1] as PdfCosNumber;
                                    if (lastNumber != null && i + 2 < widthsArray.Length)
                                    {
                                        PdfCosNumber widthNumber = widthsArray[i + 2] as PdfCosNumber;
                                        if (widthNumber != null)
                                        {
                                            // The range end is capped at MaxCid, and the loop
                                            // start is floored at 0 before filling.
                                            int lastCode = (int)Math.Min(lastNumber.Value, MaxCid);
                                            double width = widthNumber.Value;
                                            for (int code = Math.Max(firstCode, 0); code <= lastCode; code++)
                                            {
                                                cidMetrics.Widths[code] = width;
                                            }
                                            // Skips the end and width numbers; entries matching
                                            // neither form are passed over one at a time by the
                                            // loop increment.
                                            i += 2;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    metrics = cidMetrics;
                }
            }

            return metrics;
        }
    }
}

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Metrics for composite fonts, storing widths sparsely by CID with one default for every other
    /// code.
    /// </summary>
    internal class CidFontMetrics : Mivoza.Pdf.Graphics.PdfFontMetrics
    {
        /// <summary>
        /// Starts empty, is filled by CloneDevice from /W, and can be replaced through Widths.
        /// </summary>
        private Dictionary<int, double> widths;
        private double defaultWidth;

        internal CidFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            widths = new Dictionary<int, double>();
        }

        internal Dictionary<int, double> Widths
        {
            get { return widths; }
            set { widths = value; }
        }

        internal double DefaultWidth
        {
            get { return defaultWidth; }
            set { defaultWidth = value; }
        }

        /// <summary>
        /// Looks the code up in the width map and falls back to DefaultWidth when it is absent; the
        /// result is truncated to int, so 499.7 becomes 499.
        /// </summary>
        internal override int GetCharWidth(int charCode)
        {
            double width = 0d;
            if (!widths.TryGetValue(charCode, out width))
            {
                width = defaultWidth;
            }
            return (int)width;
        }
    }

    /// <summary>
    /// Metrics for single-byte fonts, with one width per code in a table indexed by that code.
    /// </summary>
    internal class SimpleFontMetrics : Mivoza.Pdf.Graphics.PdfFontMetrics
    {
        private int[] widths;

        internal SimpleFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
            : base(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox)
        {
            // 256 entries, one per byte code, all 0 until filled or replaced.
            widths = new int[256];
        }

        internal int[] Widths
        {
            get { return widths; }
            set { widths = value; }
        }

        /// <summary>
        /// Negative codes and codes past the table's length give 0 instead of throwing.
        /// </summary>
        internal override int GetCharWidth(int charCode)
        {
            int width = 0;
            if (charCode >= 0 && charCode < widths.Length)
            {
                width = widths[charCode];
            }
            return width;
        }
    }
}
