/*
 * Tests drawing with the PDF library by building a document in memory, saving it through
 * PdfTestFiles.SaveToText and searching the text of the file for the operators and dictionary
 * entries the drawing should produce. They cover flowed formatted text, SVG turned into a form
 * XObject, nested SVG viewports and their clipping, and the gray and CMYK page transforms applied
 * to images, an inline image and an indexed separation colour space. Each transform test saves its
 * document and loads the saved bytes first, so the transformer works on a parsed page rather than
 * on the objects built in the test.
 */
using System.IO;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;
using Mivoza.Pdf.Graphics.Svg;
using Mivoza.Pdf.PdfFunctions;
using Mivoza.Pdf.Transforms;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfFormattedTextAndSvgTests
    {
        /// <summary>
        /// Each element here feeds an assertion below: the viewBox sets the form's BBox, the path's
        /// elliptical arc is written as curves, and the text element is written as a shown string.
        /// </summary>
        private const string Svg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"200\" height=\"100\" viewBox=\"0 0 200 100\">" +
            "<rect x=\"10\" y=\"10\" width=\"80\" height=\"40\" style=\"fill:#ff0000;stroke:blue;stroke-width:2\"/>" +
            "<circle cx=\"150\" cy=\"30\" r=\"20\" fill=\"green\"/>" +
            "<g transform=\"translate(0,50)\"><path d=\"M10 10 L60 10 A20 20 0 0 1 100 10 Z\" fill=\"none\" stroke=\"black\"/></g>" +
            "<text x=\"110\" y=\"90\" font-size=\"12\">SVG Text</text>" +
            "</svg>";

        [Fact]
        public void DrawsFormattedTextAndSvg()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);

            // The first paragraph mixes two blocks with different fonts and a colour of their own;
            // the second paragraph is built straight from a string.
            PdfFormattedContent content = new PdfFormattedContent();
            PdfFormattedParagraph paragraph = new PdfFormattedParagraph();
            paragraph.Blocks.Add(new PdfFormattedTextBlock("Normal text, ", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12)));
            PdfFormattedTextBlock bold = new PdfFormattedTextBlock("bold red text", new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 12));
            bold.TextColor = new PdfBrush(new PdfRgbColor(255, 0, 0));
            paragraph.Blocks.Add(bold);
            content.Paragraphs.Add(paragraph);
            content.Paragraphs.Add(new PdfFormattedParagraph("Second paragraph"));
            // Wrap lays the paragraphs out at a width of 300, so DrawFormattedContent has laid-out
            // lines to place with their origin at 50, 50.
            content.Wrap(300);
            page.Graphics.DrawFormattedContent(content, 50, 50);

            // The SVG is read from a UTF-8 byte stream of the constant, and RenderSvgDrawing is
            // called before the drawing is placed as a form XObject at its own Width and Height.
            PdfSvgDrawing svg = new PdfSvgDrawing(new MemoryStream(Encoding.UTF8.GetBytes(Svg)));
            svg.RenderSvgDrawing();
            page.Graphics.DrawFormXObject(svg, 50, 200, svg.Width, svg.Height);

            // SaveToText turns the file into text with one char per byte, so operators and literal
            // strings can be matched with Contains.
            string file = PdfTestFiles.SaveToText(document);

            // Literal strings appear in parentheses, so each text block is checked as its own
            // shown string.
            Assert.Contains("(Normal text, )", file);
            Assert.Contains("(bold red text)", file);
            // The bold block's HelveticaBold face is written under its standard base font name.
            Assert.Contains("/BaseFont /Helvetica-Bold", file);
            Assert.Contains("(Second paragraph)", file);
            // /Subtype /Form and the BBox come from the SVG drawing; the BBox repeats its viewBox
            // of 0 0 200 100, with the spacing the writer uses.
            Assert.Contains("/Subtype /Form", file);
            Assert.Contains("/BBox [0  0  200  100  ]", file);
            // 1 0 0 rg sets a full red fill colour, which both the bold text's brush and the
            // rect's fill ask for.
            Assert.Contains("1 0 0 rg", file);
            Assert.Contains("(SVG Text)", file);
            // The arc is drawn as Bezier curves.
            Assert.Contains(" c\n", file);
        }

        [Fact]
        public void NestedSvgIsPlacedAtItsXAndYAndClippedToItsShareOfTheParentViewport()
        {
            // The outer svg is 400 by 200 over a 200 by 100 viewBox. The first inner svg has no x,
            // y, width or height, so it fills the parent's 200 by 100, which is the first clip
            // rectangle. The second sits at 30, 20 with width 50% of 200 = 100 and height 40; its
            // 10 by 10 viewBox is scaled by min(100 / 10, 40 / 10) = 4 to 40 by 40 and centred
            // across by (100 - 40) / 2 = 30.
            PdfSvgDrawing svg = new PdfSvgDrawing(new MemoryStream(Encoding.UTF8.GetBytes(
                "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"400\" height=\"200\" viewBox=\"0 0 200 100\">" +
                "<svg><rect width=\"10\" height=\"10\" fill=\"blue\"/></svg>" +
                "<g><svg x=\"30\" y=\"20\" width=\"50%\" height=\"40\" viewBox=\"0 0 10 10\"><rect width=\"10\" height=\"10\" fill=\"red\"/></svg></g></svg>")));
            svg.RenderSvgDrawing();
            PdfFixedDocument document = new PdfFixedDocument();
            // Pages.Add() with no argument returns the new page, and the form is drawn at the
            // origin at the drawing's own size.
            document.Pages.Add().Graphics.DrawFormXObject(svg, 0, 0, svg.Width, svg.Height);

            string file = PdfTestFiles.SaveToText(document);

            // Missing sizes are 100% and percentages are taken of the parent's viewBox.
            Assert.Contains("0 0 m\n200 0 l\n200 100 l\n0 100 l\nh\nW\n", file);
            // The second is placed at its x and y, and its viewBox is fitted whole and centred.
            Assert.Contains("1 0 0 1 30 20 cm\n0 0 m\n100 0 l\n100 40 l\n0 40 l\nh\nW\nn\n1 0 0 1 30 0 cm\n4 0 0 4 0 0 cm\n", file);
        }

        [Fact]
        public void ColourTransformsKeepTheSoftMaskAndTurnAColourKeyIntoAStencilMask()
        {
            // Two images of a red and a green pixel: one with a soft mask whose Matte is red, one
            // with a colour key that masks red.
            System.Func<byte[], PdfColorSpace, PdfRawImage> raw = (samples, space) =>
                new PdfRawImage(new MemoryStream(samples)) { Width = 2, Height = 1, BitsPerComponent = 8, ColorSpace = space };
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = document.Pages.Add();
            // The soft mask's samples 0 and 255 are gray, but Matte is written as the raw COS
            // numbers 1 0 0 because it is given in the parent image's RGB space.
            PdfRawImage soft = raw(new byte[] { 0, 255 }, new PdfGrayColorSpace());
            PdfCosArray matte = new PdfCosArray();
            foreach (double component in new double[] { 1, 0, 0 })
                matte.Add(new PdfCosNumber(component));
            soft.CosDictionary["/Matte"] = matte;
            // Both images hold two RGB pixels, red 255 0 0 and then green 0 255 0.
            PdfRawImage image = raw(new byte[] { 255, 0, 0, 0, 255, 0 }, new PdfRgbColorSpace());
            image.Mask = new PdfSoftMask(soft);
            page.Graphics.DrawImage(image, 0, 0, 20, 10);
            image = raw(new byte[] { 255, 0, 0, 0, 255, 0 }, new PdfRgbColorSpace());
            // The colour key's minimum and maximum are both red, so only pixels exactly equal to
            // red are masked.
            image.Mask = new PdfColorMask(new PdfRgbColor(255, 0, 0), new PdfRgbColor(255, 0, 0));
            page.Graphics.DrawImage(image, 0, 20, 20, 10);
            // The document is saved and loaded again so the transform sees parsed image streams;
            // the saved bytes are kept to load a fresh copy for the CMYK pass.
            MemoryStream saved = new MemoryStream();
            document.Save(saved);
            document = new PdfFixedDocument(new MemoryStream(saved.ToArray()));
            new PdfPageTransformer(document.Pages[0]).ApplyTransform(new PdfConvertToGrayTransform());

            string file = PdfTestFiles.SaveToText(document);

            // The red Matte becomes its gray value; the red pixel, first in its row, is masked.
            Assert.Contains("/Matte [0.21 ", file);
            // ImageMask true marks the colour key written out as a stencil image.
            Assert.Contains("/ImageMask true", file);
            // The test relies on the XObject keys listing the images in the order they were drawn:
            // Keys[0] is the soft-masked image and Keys[1] the colour-keyed one.
            PdfCosDictionary images = (PdfCosDictionary)((PdfCosDictionary)document.Pages[0].CosDictionary["/Resources"])["/XObject"];
            Assert.NotNull(((PdfCosStream)images[images.Keys[0]])["/SMask"]);
            // The stencil's first byte is 0x80: the first bit, for the red pixel, is 1 and so
            // masked, the green pixel's bit is 0, and the remaining six bits pad the two-pixel row
            // to a whole byte.
            Assert.Equal(0x80, ((PdfCosStream)((PdfCosStream)images[images.Keys[1]])["/Mask"]).DecodedStream.ReadByte());

            // The CMYK transform makes the same stencil mask.
            document = new PdfFixedDocument(new MemoryStream(saved.ToArray()));
            // A fresh load of the same bytes is used, since the first document has already been
            // turned to gray.
            new PdfPageTransformer(document.Pages[0]).ApplyTransform(new PdfConvertToCmykTransform());
            images = (PdfCosDictionary)((PdfCosDictionary)document.Pages[0].CosDictionary["/Resources"])["/XObject"];
            Assert.Equal(0x80, ((PdfCosStream)((PdfCosStream)images[images.Keys[1]])["/Mask"]).DecodedStream.ReadByte());
        }

        [Fact]
        public void ConvertedInlineImageDropsItsFilterAndDecodeArray()
        {
            // An ASCIIHex inline RGB image whose Decode array inverts it: the converted samples
            // are written back decoded and already have the Decode array applied.
            PdfFixedDocument document = new PdfFixedDocument();
            // The page content is set by hand as one stream in a COS array, so the inline image
            // reaches the loader exactly as written: BI, its dictionary, ID, hex data ending in
            // '>', then EI.
            PdfCosStream content = new PdfCosStream();
            // The hex samples are red and then green; the Decode array inverts every component,
            // which gives the cyan and magenta named below.
            content.Stream = Encoding.GetEncoding("iso-8859-1").GetBytes(
                "BI /Width 2 /Height 1 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Decode [1 0 1 0 1 0] /Filter /ASCIIHexDecode ID ff000000ff00>\nEI");
            PdfCosArray contents = new PdfCosArray();
            contents.Add(content);
            document.Pages.Add().CosDictionary["/Contents"] = contents;
            MemoryStream saved = new MemoryStream();
            document.Save(saved);

            // Each transform gets its own load of the saved bytes, so the CMYK pass never sees the
            // gray pass's output.
            foreach (PdfPageTransform transform in new PdfPageTransform[] { new PdfConvertToGrayTransform(), new PdfConvertToCmykTransform() })
            {
                PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(saved.ToArray()));
                new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(transform);
                StringBuilder text = new StringBuilder();
                // The decoded text of every content stream is joined, so the inline image is found
                // in whichever stream the transform wrote it to.
                foreach (PdfCosStream stream in (PdfCosArray)loaded.Pages[0].CosDictionary["/Contents"])
                    text.Append(new StreamReader(stream.DecodedStream, Encoding.GetEncoding("iso-8859-1")).ReadToEnd());
                // Cyan and magenta: gray 201 and 71, or CMYK 255 0 0 0 and 0 255 0 0.
                Assert.Contains(transform is PdfConvertToGrayTransform ? "/DeviceGray" : "/DeviceCMYK", text.ToString());
                // The expected samples are the raw bytes after ID, one char per byte: two gray
                // bytes or eight CMYK bytes, then a newline.
                Assert.Contains(transform is PdfConvertToGrayTransform ? "ID\n\u00c9G\n" : "ID\n\u00ff\0\0\0\0\u00ff\0\0\n", text.ToString());
                // With the Decode array gone the stored samples must already be inverted, and with
                // the Filter gone they must be plain bytes, which is why they match directly.
                Assert.DoesNotContain("/Decode", text.ToString());
                Assert.DoesNotContain("/Filter", text.ToString());
            }
        }

        [Fact]
        public void CmykTransformTakesWholeColoursOfAnIndexedSeparation()
        {
            // The separation's tint t is RGB (t, 0, 1 - t). Entry 1 is tint 1, red; entry 2 tint
            // 0.2, RGB 0.2 0 0.8, which is CMYK 0.75 1 0 0.2.
            PdfSeparationColorSpace spot = new PdfSeparationColorSpace { Colorant = "Spot", AlternateColorSpace = new PdfRgbColorSpace() };
            // The function turns tint t into t, 0, 1 - t: dup gives t t, 0 exch gives t 0 t, and 1
            // exch sub gives t 0 (1 - t); Range has one pair for each of the three outputs.
            PdfPostScriptFunction tint = new PdfPostScriptFunction { Domain = new double[] { 0, 1 }, Range = new double[] { 0, 1, 0, 1, 0, 1 } };
            tint.PostScript = Encoding.ASCII.GetBytes("{dup 0 exch 1 exch sub}");
            spot.TintTransform = tint;
            // The separation has one component, so ColorTable holds one byte per entry: 0, 255 and
            // 51, which are tints 0, 1 and 51 / 255 = 0.2.
            PdfIndexedColorSpace indexed = new PdfIndexedColorSpace { BaseColorSpace = spot, ColorCount = 3, ColorTable = new byte[] { 0, 255, 51 } };
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = document.Pages.Add();
            // Only indices 1 and 2 are drawn, as 40 by 40 rectangles at x 50 and 100.
            for (int i = 1; i < 3; i++)
                page.Graphics.DrawRectangle(new PdfBrush(new PdfIndexedColor(indexed) { ColorIndex = i }), 50 * i, 10, 40, 40);
            MemoryStream saved = new MemoryStream();
            document.Save(saved);
            // Position goes back to 0 because the load reads the same stream that Save just wrote.
            saved.Position = 0;
            PdfFixedDocument loaded = new PdfFixedDocument(saved);
            new PdfPageTransformer(loaded.Pages[0]).ApplyTransform(new PdfConvertToCmykTransform());

            StringBuilder content = new StringBuilder();
            foreach (PdfCosStream stream in (PdfCosArray)loaded.Pages[0].CosDictionary["/Contents"])
                content.Append(new StreamReader(stream.DecodedStream).ReadToEnd()).Append('\n');
            // Red, RGB 1 0 0, becomes CMYK 0 1 1 0; the newlines on both sides make the match a
            // whole sc operator.
            Assert.Contains("\n0 1 1 0 sc\n", content.ToString());
            // This fits K = 1 - max(R, G, B) = 0.2 and C = (1 - R - K) / (1 - K) = 0.6 / 0.8 =
            // 0.75, which for red gives K = 0 and the 0 1 1 0 above.
            Assert.Contains("\n0.75 1 0 0.2 sc\n", content.ToString());
        }
    }
}
