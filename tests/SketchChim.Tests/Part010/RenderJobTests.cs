using System.IO;
using System.Runtime.CompilerServices;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using SkiaSharp;
using Xunit;

namespace SketchChim.Tests.Part010
{
    /// <summary>
    /// Rendering jobs of 010 on one page drawn with 009: a red bar, a blue stroked frame, a green
    /// fill clipped to a small box and a yellow JPEG, all symmetric about the page's middle row,
    /// so the checks hold whichever way y runs, and text above and below that middle. Data/paints.pdf
    /// (made by make_paints.py) holds shadings, patterns and an indexed image.
    /// </summary>
    public class RenderJobTests
    {
        private static PdfFixedDocument Document(int pages)
        {
            var document = new PdfFixedDocument();
            for (int i = 0; i < pages; i++)
            {
                var page = document.Pages.Add();
                page.Width = 200;
                page.Height = 200;
                var g = page.Graphics;
                g.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 0, 0, 40, 200);
                g.DrawRectangle(new PdfPen(new PdfRgbColor(0, 0, 255), 4), 50, 20, 40, 160);
                g.SaveGraphicsState();
                var clip = new PdfPath();
                clip.AddRectangle(100, 80, 40, 40);
                g.SetClip(clip);
                g.DrawRectangle(new PdfBrush(new PdfRgbColor(0, 255, 0)), 95, 0, 50, 200);
                g.RestoreGraphicsState();
                var font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 24);
                g.DrawString("HHHH", font, new PdfBrush(new PdfRgbColor(0, 0, 0)), 100, 10);
                g.DrawString("HHHH", font, new PdfBrush(new PdfRgbColor(0, 0, 0)), 100, 160);
                g.DrawImage(new PdfJpegImage(new MemoryStream(YellowJpeg())), 150, 70, 40, 60);
            }

            var saved = new MemoryStream();
            document.Save(saved);
            saved.Position = 0;
            return new PdfFixedDocument(saved);
        }

        private static PdfFixedDocument Data(string name, [CallerFilePath] string file = "")
        {
            return new PdfFixedDocument(new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(file), "Data", name))));
        }

        private static byte[] YellowJpeg()
        {
            using (var bitmap = new SKBitmap(16, 16))
            {
                bitmap.Erase(new SKColor(255, 255, 0));
                using (var image = SKImage.FromBitmap(bitmap))
                {
                    return image.Encode(SKEncodedImageFormat.Jpeg, 95).ToArray();
                }
            }
        }

        private static byte[] Pixel(PdfRenderingSurface surface, int x, int y)
        {
            var color = new byte[4];
            surface.GetPixel(x, y, color, 0);
            return color;
        }

        [Fact]
        public void RgbPageHasItsShapesClipImagesTextShadingsAndPatternsAndSavesAsPng()
        {
            var renderer = new PdfPageRenderer(Document(1).Pages[0]);
            var surface = renderer.ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });

            Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(surface, 20, 100));
            Assert.Equal(0, Pixel(surface, 50, 100)[0]);
            Assert.Equal(255, Pixel(surface, 70, 100)[2]);
            Assert.Equal(new byte[] { 0, 255, 0, 255 }, Pixel(surface, 120, 100));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(surface, 97, 100));
            var yellow = Pixel(surface, 170, 100);
            Assert.True(yellow[0] > 230 && yellow[1] > 230 && yellow[2] < 40);
            // Text lies above and below the middle band; it leaves dark pixels there.
            int dark = 0;
            for (int y = 0; y < 200; y++)
            {
                for (int x = 100; x < 150; x++)
                {
                    var c = Pixel(surface, x, y);
                    if ((y < 70 || y >= 130) && c[0] < 100 && c[1] < 100 && c[2] < 100) dark++;
                }
            }

            Assert.True(dark > 50);
            var png = new MemoryStream();
            renderer.ConvertPageToImage(png, new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            Assert.Equal("\u0089PNG", new string(System.Array.ConvertAll(png.ToArray(), b => (char)b), 0, 4));

            // In the top half the shading's red rises from 0 to 255 over 100 points, both where sh
            // paints it and where the shading pattern's matrix moves it 100 to the right.
            var paints = new PdfPageRenderer(Data("paints.pdf").Pages[0]).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            foreach (int x in new[] { 10, 110 })
            {
                Assert.InRange(Pixel(paints, x, 50)[0], 15, 35);
                Assert.InRange(Pixel(paints, x + 80, 50)[0], 220, 240);
            }

            Assert.Equal(new byte[] { 0, 0, 255, 255 }, Pixel(paints, 5, 195));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(paints, 15, 195));
            Assert.Equal(new byte[] { 255, 0, 255, 255 }, Pixel(paints, 125, 150));
            Assert.Equal(new byte[] { 0, 255, 255, 255 }, Pixel(paints, 175, 150));

            // An exponential function without C1 ends at the default C1 of 1: the gray shading of
            // Data/exponential.pdf rises from black to white across the page.
            var exponential = new PdfPageRenderer(Data("exponential.pdf").Pages[0]).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            Assert.InRange(Pixel(exponential, 20, 100)[0], 15, 35);
            Assert.InRange(Pixel(exponential, 180, 100)[0], 220, 240);
        }

        [Fact]
        public void HalfAlphaShadingAndScaledAppearanceAreDrawnWhereAndHowTheyShould()
        {
            // Data/alpha.pdf (made by make_alpha.py): a red shading painted with sh at fill alpha
            // 0.5 over white, and an appearance whose BBox [10 10 60 30] is mapped, scaled by 2,
            // onto the annotation's Rect [100 20 200 60].
            var surface = new PdfPageRenderer(Data("alpha.pdf").Pages[0]).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });

            var shading = Pixel(surface, 50, 50);
            Assert.Equal(255, shading[0]);
            Assert.InRange(shading[1], 120, 135);
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, Pixel(surface, 105, 160));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, Pixel(surface, 195, 160));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(surface, 150, 185));
        }

        [Fact]
        public void MeshShadingsArePaintedWithTheirColours()
        {
            // Data/meshes.pdf (made by make_meshes.py): page 1 a type 5 lattice over the square
            // 50..150, red on the left and blue on the right.
            var document = Data("meshes.pdf");
            var lattice = new PdfPageRenderer(document.Pages[0]).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(lattice, 20, 100));
            Assert.InRange(Pixel(lattice, 60, 100)[0], 220, 240);
            Assert.InRange(Pixel(lattice, 140, 100)[2], 220, 240);

            // Page 2: two Coons patches, red to blue over x 20..100, then blue to green up to 180.
            var patches = new PdfPageRenderer(document.Pages[1]).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            Assert.InRange(Pixel(patches, 30, 100)[0], 210, 235);
            Assert.InRange(Pixel(patches, 90, 100)[2], 210, 235);
            Assert.InRange(Pixel(patches, 110, 100)[2], 210, 235);
            Assert.InRange(Pixel(patches, 170, 100)[1], 210, 235);
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(patches, 10, 100));
        }

        [Fact]
        public void CffFlexHumpsReturnToTheirStartingHeight()
        {
            // Data/flex.pdf (made by make_flex.py): each glyph is a hump drawn by one flex operator
            // over a box from x 100 to 700 and y 0 to 100 (font units, 0.1 pixel each); the box is
            // filled only when the hump ends at the height it started from.
            var surface = new PdfPageRenderer(Data("flex.pdf").Pages[0]).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            Assert.InRange(Pixel(surface, 65, 185)[0], 0, 60);
            Assert.InRange(Pixel(surface, 65, 115)[0], 0, 60);
            Assert.InRange(Pixel(surface, 65, 45)[0], 0, 60);
        }

        [Fact]
        public void QuarterTurnedPageIsDrawnTurned()
        {
            var document = new PdfFixedDocument();
            var page = document.Pages.Add();
            page.Width = 200;
            page.Height = 100;
            page.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 0, 0, 40, 100);
            page.Rotation = 90;
            var surface = new PdfPageRenderer(page).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });

            // 009 draws in the turned page's own upright space, so the image shows the bar where
            // it was drawn: the left 40 columns of the upper half of a 100 x 200 image.
            Assert.Equal(100, surface.Width);
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(surface, 20, 50));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(surface, 70, 50));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(surface, 20, 150));
        }

        [Fact]
        public void HalfTurnedPageKeepsWhatLiesUnderAClip()
        {
            var document = new PdfFixedDocument();
            var page = document.Pages.Add();
            page.Width = 200;
            page.Height = 100;
            page.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 0, 0, 40, 100);
            page.Graphics.SaveGraphicsState();
            // A triangle, so the clip is not a plain box; the fill covers only its right tip.
            var clip = new PdfPath();
            clip.StartSubpath(20, 10);
            clip.AddLineTo(80, 10);
            clip.AddLineTo(20, 70);
            clip.CloseSubpath();
            page.Graphics.SetClip(clip);
            page.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(0, 255, 0)), 50, 0, 100, 100);
            page.Graphics.RestoreGraphicsState();
            page.Rotation = 180;
            var surface = new PdfPageRenderer(page).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            // The clip's copy of what lies below starts left of and above the page origin, as the
            // turned surface does.
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(surface, 30, 20));
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, Pixel(surface, 45, 20));
            Assert.Equal(new byte[] { 0, 255, 0, 255 }, Pixel(surface, 60, 15));
        }

        [Fact]
        public void ByteSurfacesAreClearedWithTheBackgroundColor()
        {
            var page = Document(1).Pages[0];
            foreach (var target in new PdfRenderingSurface[] { new PdfBgrByteRenderingSurface(200, 200), new PdfBgraByteRenderingSurface(200, 200), new PdfRgbaByteRenderingSurface(200, 200) })
            {
                // BackgroundColor is ARGB: opaque azure.
                var surface = new PdfPageRenderer(page).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72, BackgroundColor = unchecked((int)0xFF0080FF), RenderingSurface = target });
                Assert.Equal(new byte[] { 0, 128, 255, 255 }, Pixel(surface, 97, 100));
                Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(surface, 20, 100));
            }
        }

        [Fact]
        public void GrayscaleAndDitheredBlackWhiteSurfacesAndTiff()
        {
            var page = Document(1).Pages[0];
            var gray = new PdfPageRenderer(page).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72, RenderingSurface = new PdfGrayscaleByteRenderingSurface(200, 200) });
            Assert.InRange(Pixel(gray, 20, 100)[0], 74, 78);
            var blackWhite = (PdfBlackWhiteByteRenderingSurface)new PdfPageRenderer(page).ConvertPageToImage(new PdfRendererSettings { DpiX = 72, DpiY = 72, RenderingSurface = new PdfBlackWhiteByteRenderingSurface(200, 200) });
            // The dithered red bar (gray 76, about 30 % white) is mostly black; the margin after it
            // (x 40 to 47) stays white.
            int white = 0;
            for (int i = 0; i < 5; i++)
            {
                for (int bit = 0; bit < 8; bit++) white += (blackWhite.Bitmap[100 * 25 + i] >> bit) & 1;
            }

            Assert.InRange(white, 6, 18);
            Assert.Equal(0xFF, blackWhite.Bitmap[100 * 25 + 5]);
            var tiff = new MemoryStream();
            new PdfDocumentRenderer(Document(1)).ConvertToMultipageImage(new PdfRendererSettings { DpiX = 72, DpiY = 72, RenderingSurface = new PdfGrayscaleByteRenderingSurface() }, tiff);
            Assert.Equal((byte)'I', tiff.ToArray()[0]);
            Assert.True(tiff.Length > 200 * 200);
        }

        [Fact]
        public void DocumentRendererWritesEveryPageAndTileRendererDrawsATile()
        {
            var tiff = new MemoryStream();
            new PdfDocumentRenderer(Document(2)).ConvertToMultipageImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 }, tiff);
            Assert.True(tiff.Length > 2 * 200 * 200 * 3);

            var page = Document(1).Pages[0];
            var renderList = new PdfPageRenderer(page).CreateRenderList(new PdfRendererSettings { DpiX = 72, DpiY = 72 });
            var tile = new int[50 * 50];
            var box = new PdfStandardRectangle(0, 0, 200, 200);
            new PdfTileRenderer().RenderTile(1, tile, new Mivoza.Pdf.Rendering.Core.BoundingBox(0, 0, 200, 200), box, box, 100, 75, 50, 50, 1, renderList);
            // Tile pixel (20, 25) is page pixel (120, 100), inside the clipped green box.
            Assert.Equal(unchecked((int)0xFF00FF00), tile[25 * 50 + 20]);
        }

        [Fact]
        public void DocumentRendererGivesEachFrameItsPageSize()
        {
            // The second page needs fewer bytes than the first page's surface holds.
            var document = new PdfFixedDocument();
            document.Pages.Add().Width = 200;
            document.Pages[0].Height = 200;
            document.Pages.Add().Width = 100;
            document.Pages[1].Height = 300;
            var tiff = new MemoryStream();
            new PdfDocumentRenderer(document).ConvertToMultipageImage(new PdfRendererSettings { DpiX = 72, DpiY = 72 }, tiff);

            // Width and height (tags 256 and 257) of each IFD in turn.
            var sizes = new System.Collections.Generic.List<string>();
            var reader = new BinaryReader(new MemoryStream(tiff.ToArray()));
            reader.BaseStream.Position = 4;
            for (int next = reader.ReadInt32(); next != 0; next = reader.ReadInt32())
            {
                reader.BaseStream.Position = next;
                int entries = reader.ReadInt16(), width = 0, height = 0;
                for (int i = 0; i < entries; i++)
                {
                    int tag = reader.ReadUInt16(), type = reader.ReadInt16();
                    reader.ReadInt32();
                    int value = type == 3 ? reader.ReadInt32() & 0xFFFF : reader.ReadInt32();
                    if (tag == 0x100) width = value;
                    if (tag == 0x101) height = value;
                }

                sizes.Add(width + "x" + height);
            }

            Assert.Equal(new[] { "200x200", "100x300" }, sizes);
        }

        [Fact]
        public void ParserDocumentToBitmapRendersEveryPage()
        {
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "SketchChim.Part010." + System.Guid.NewGuid().ToString("N") + ".pdf"));
            var saved = new MemoryStream();
            Document(2).Save(saved);
            File.WriteAllBytes(file.FullName, saved.ToArray());
            try
            {
                var images = new PDF.Parser.Parser.PdfParser(null, Path.GetTempPath()).DocumentToBitmap(file, 72, null);

                Assert.Equal(2, images.Count);
                Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel((PdfRenderingSurface)images[1], 20, 100));
            }
            finally
            {
                file.Delete();
            }
        }
    }
}
