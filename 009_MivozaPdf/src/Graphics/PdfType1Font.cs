/*
 * Builds and reads PDF Type 1 simple font dictionaries. One path parses AFM or PFM metrics and
 * writes a /Font dictionary with a 256-entry /Widths array and a /FontDescriptor, plus a
 * Flate-compressed font file from the PFB segments when embedding. The other path wraps a
 * dictionary from an existing document and rebuilds widths from its /FirstChar and /Widths
 * entries. Both paths set the encoding, and glyphWidths where widths exist, then call
 * LoadFontMetrics. LoadFontMetrics reads FontDictionary, so the dictionary must be assigned first.
 * GetGlyphWidth and EncodePdfString rely on that encoding to map characters to single-byte codes.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfType1Font : PdfFont
    {
        /// <summary>
        /// AfmParser reads the metrics only when afmStream is true; otherwise PFM is read. The font
        /// stream reaches CreateFontDictionary only when embed is true, so a non-embedded font
        /// ignores fontStream.
        /// </summary>
        internal PdfType1Font(Stream metricsStream, bool afmStream, Stream fontStream, double size, bool embed)
        {
            this.Size = size;

            AfmFontMetrics afm;
            if (afmStream)
            {
                afm = AfmParser.Parse(metricsStream);
            }
            else
            {
                PfmReader pfmReader = new PfmReader("");
                afm = pfmReader.Read(metricsStream);
            }
            this.FontDictionary = this.CreateFontDictionary(afm, embed ? fontStream : null);

            // WinAnsiEncoding matches the /Encoding entry that CreateFontDictionary writes, so the
            // byte codes used for widths and text agree with what the dictionary declares.
            encoding = WinAnsiEncoding.Instance;

            LoadFontMetrics();
        }

        internal PdfType1Font(PdfCosDictionary fontDictionary)
        {
            this.FontDictionary = fontDictionary;
            PdfCosArray ws = fontDictionary[PdfNames.Widths] as PdfCosArray;
            if (ws != null)
            {
                var llwidths = ws.CheckImage();
                int firstCharr = (int)fontDictionary.EditMenu("/FirstChar", 0);
                int lastCharr = (int)fontDictionary.EditMenu("/LastChar", 255);

                this.glyphWidths = new double[256];
                // Codes are clamped to 0..255, and each code i reads entry i - FirstChar. With
                // FirstChar 32, LastChar 126 and 95 widths, glyphWidths[32] gets entry 0 and
                // glyphWidths[126] gets entry 94, while other codes stay 0. The index is computed
                // as long and is never negative, because i starts at or above FirstChar.
                int startChar = Math.Max(firstCharr, 0);
                int endChar = Math.Min(lastCharr, this.glyphWidths.Length - 1);
                for (var i = startChar; i <= endChar; i++)
                {
                    long widthIndex = (long)i - firstCharr;
                    // A /Widths array shorter than the declared range ends the copy early, and the
                    // remaining codes keep width 0.
                    if (widthIndex >= llwidths.Length)
                    {
                        break;
                    }
                    this.glyphWidths[i] = llwidths[widthIndex];
                }
            }

            this.encoding = PdfEncoding.CreateFromCosObject(fontDictionary[PdfNames.Encoding]);

            LoadFontMetrics();
        }

        public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            return new PdfType1Font(metricsStream, true, fontStream, size, embed);
        }

        public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            return new PdfType1Font(metricsStream, false, fontStream, size, embed);
        }

        /// <summary>
        /// Also fills the glyphWidths field as a side effect. Codes without an AFM width get the
        /// space width, so with a space WX of 250 an unlisted code 10 is measured as 250.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary(AfmFontMetrics afm, Stream fontStream)
        {
            glyphWidths = new double[256];
            for (int i = 0; i < 256; i++)
            {
                if (afm.Widths.ContainsKey(i))
                {
                    glyphWidths[i] = afm.Widths[i];
                }
                else
                {
                    glyphWidths[i] = afm.SpaceWidth;
                }
            }

            var fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName("/" + PdfSyntax.EscapeName(afm.FontName));
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(afm.CapHeight);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(afm.Ascender);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(afm.Descender);
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(afm.ItalicAngle);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(afm.StdVW);
            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(afm.FontBBox);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(afm.Flags);

            // The three PFB segment lengths become /Length1, /Length2 and /Length3. The PDF format
            // uses these for the cleartext, encrypted and trailing portions of an embedded Type 1
            // program.
            if (fontStream != null)
            {
                int[] chunks = new int[3];
                var pdfStream = PfbReader.ReadSegments(fontStream, out chunks);
                PdfCosStream cs = new PdfCosStream();
                cs.InternalStream = StreamFilters.FlateEncode(pdfStream);
                pdfStream.Dispose();
                pdfStream = null;
                cs[PdfNames.Filter] = PdfNames.FlateDecode;
                cs[PdfNames.Length1] = new PdfCosNumber(chunks[0]);
                cs[PdfNames.Length2] = new PdfCosNumber(chunks[1]);
                cs[PdfNames.Length3] = new PdfCosNumber(chunks[2]);
                fontDescriptor[PdfNames.FontFile] = cs;
            }

            var fontDictionary = new PdfCosDictionaryContainer
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type1
            };
            fontDictionary[PdfNames.BaseFont] = new PdfCosName("/" + PdfSyntax.EscapeName(afm.FontName));
            fontDictionary[PdfNames.Name] = new PdfCosName("/" + PdfSyntax.EscapeName(afm.FontName));
            fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            // FirstChar 0 and LastChar 255 make each /Widths index equal to its character code.
            fontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
            fontDictionary[PdfNames.LastChar] = new PdfCosNumber(255);
            var widths = new PdfCosArray(glyphWidths);
            fontDictionary[PdfNames.Widths] = widths;
            fontDictionary[PdfNames.FontDescriptor] = fontDescriptor;           

            return fontDictionary;
        }

        private void LoadFontMetrics()
        {
            var fontDescriptor = this.FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                // Substring(1) drops the first character, which for names built by
                // CreateFontDictionary is the '/' prefix added there.
                string fontName = PdfSyntax.UnescapeName(fontDescriptor.CleanPath("/FontName", "/").Substring(1));
                var fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
                // A missing /FontBBox is replaced by four zeros, so the metrics object always
                // receives a box.
                if (fontBBox == null)
                {
                    fontBBox = new PdfCosArray(new[] { 0.0, 0, 0, 0 });
                }

                var ascent = fontDescriptor.AttachTemplate("/Ascent", 0);
                var descent = fontDescriptor.AttachTemplate("/Descent", 0);
                var leading = fontDescriptor.AttachTemplate("/Leading", 0);
                var capHeight = fontDescriptor.AttachTemplate("/CapHeight", 0);
                var xHeight = fontDescriptor.AttachTemplate("/XHeight", 0);
                var stemV = fontDescriptor.AttachTemplate("/StemV", 0);
                var stemH = fontDescriptor.AttachTemplate("/StemH", 0);
                var avgWidth = fontDescriptor.AttachTemplate("/AvgWidth", 0);
                var maxWidth = fontDescriptor.AttachTemplate("/MaxWidth", 0);
                fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.CheckImage());
            }
        }

        internal override double ScaledAscent
        {
            get
            {
                double result = 750;
                var fontDescriptor = this.FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                // A missing descriptor gives 750. Otherwise a negative /CapHeight result falls
                // back to /Ascent, and then to 750. The value is in 1000-unit glyph space, so size
                // 12 with a cap height of 700 gives 12 * 700 / 1000 = 8.4.
                result = fontDescriptor == null ? 750 : fontDescriptor.AttachTemplate("/CapHeight", -1);
                if (result < 0)
                {
                    result = fontDescriptor.AttachTemplate("/Ascent", -1);
                    if (result < 0)
                    {
                        result = 750;
                    }
                }
                return this.Size * result / 1000;
            }
        }

        internal override double LineHeight
        {
            get
            {
                return this.Size;
            }
        }

        internal override bool IsSimpleFont
        {
            get
            {
                return true;
            }
        }

        private double[] glyphWidths;

        internal override byte[] EncodePdfString(string text)
        {
            // Wrapping the escaped text in parentheses makes the encoded bytes a PDF literal
            // string, ready to place in a content stream.
            text = "(" + this.EscapeString(text)+ ")";
            return encoding.GetBytes(text);
        }

        internal override double GetGlyphWidth(char ch)
        {
            // The character's first encoded byte is its code, and that byte indexes glyphWidths.
            // When no /Widths array was loaded the array is null and the result is 0.
            byte[] ba = encoding.GetBytes(ch.ToString());
            double retVal = 0;
            if (glyphWidths != null && ba[0] < glyphWidths.Length)
            {
                retVal = glyphWidths[ba[0]];
            }
            return retVal;
        }
    }
}
