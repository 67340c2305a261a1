/*
 * Renders chosen pages of a PdfFixedDocument into one multipage TIFF written to a stream, and
 * declares a font-substitution holder with two keyed dictionaries. ConvertToMultipageImage turns a
 * page-range string into zero-based indices and reads the caller's rendering surface only to pick
 * the pixel format. It then renders each page into a surface of that format, reusing it when sizes
 * match, and binarizes and CCITT-encodes the result for black-white output. Each frame goes to one
 * shared TiffEncoder with first/last flags. settings.RenderingSurface is swapped during the loop
 * and set back once the loop finishes.
 */
namespace Mivoza.Pdf.Rendering
{

    /// <summary>
    /// Represents a class for rendering an entire PDF document into an image.
    /// </summary>
    public class PdfDocumentRenderer
    {
        private PdfFixedDocument document;

        /// <summary>
        /// The document is checked once here, so the conversion methods can use it without a null
        /// check.
        /// </summary>
        public PdfDocumentRenderer(PdfFixedDocument document)
        {
            if (document == null)
            {
                throw new System.ArgumentNullException("document");
            }

            this.document = document;
        }

        public void ConvertToMultipageImage(PdfRendererSettings settings, System.IO.Stream output)
        {
            // Builds a range covering every page, for example "0-4" for five pages. With no pages
            // it becomes "0--1", whose end is below its start, so no frame is encoded.
            var prefix = "0-";
            string pageRange;
            var lastPageIndex = (this.document.Pages.Count - 1);
            pageRange = prefix + lastPageIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.ConvertToMultipageImage(pageRange, settings, output);
        }

        public void ConvertToMultipageImage(string pageRange, PdfRendererSettings settings, System.IO.Stream output)
        {
            // An empty range is rejected the same way as a null one.
            if (string.IsNullOrEmpty(pageRange))
            {
                throw new System.ArgumentNullException("pageRange");
            }

            if (settings == null)
            {
                throw new System.ArgumentNullException("settings");
            }

            if (output == null)
            {
                throw new System.ArgumentNullException("output");
            }

            var pageIndices = ParsePageRange(pageRange);
            // These defaults give 8-bit RGB with 3 bytes per pixel (surfaceKind 0), used when the
            // caller supplies no surface.
            System.Int16 photometricInterpretation = 2;
            System.Int32 bitsPerComponent = 8;
            var binarize = false;
            var surfaceKind = 0;
            var bytesPerPixel = 3;
            Imaging.PdfBinarizationFilter binarizationFilter = null;
            // The checks run in order and later matches win. Alpha gives RGBA (kind 1, 4 bytes).
            // Grayscale forces kind 2 with 1 byte. Black-white also uses a grayscale surface, but
            // with 1 bit per component and binarization turned on.
            if (settings.RenderingSurface != null)
            {
                if (settings.RenderingSurface.HasAlphaChannel)
                {
                    surfaceKind = 1;
                    bytesPerPixel = 4;
                }

                if (settings.RenderingSurface.Type == Rendering.RenderingSurfaces.PdfRenderingSurfaceType.GrayscaleByte)
                {
                    photometricInterpretation = 1;
                    surfaceKind = 2;
                    bytesPerPixel = 1;
                }

                if (settings.RenderingSurface != null)
                {
                    if (settings.RenderingSurface.Type == Rendering.RenderingSurfaces.PdfRenderingSurfaceType.BlackWhiteByte)
                    {
                        photometricInterpretation = 1;
                        bitsPerComponent = 1;
                        binarize = true;
                        surfaceKind = 2;
                        bytesPerPixel = 1;
                        // The binarization filter comes from the caller's black-white surface, so
                        // its settings control the threshold step for every page.
                        binarizationFilter = (settings.RenderingSurface as Rendering.RenderingSurfaces.PdfBlackWhiteByteRenderingSurface).BinarizationFilter;
                    }
                }
            }

            // The caller's surface is only used to choose the output format. Setting this to null
            // makes the first page create a fresh surface of the chosen kind, and that surface is
            // then reused for later pages. The caller's surface is put back after the last frame.
            var callerSurface = settings.RenderingSurface;
            settings.RenderingSurface = null;
            // One encoder is shared by all frames. Input, size, resolution and format are set
            // again before each frame.
            var encoder = new Mivoza.Pdf.Imaging.Tiff.TiffEncoder(0, 0, null);
            Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurface = null;
            Pdf.Core.PdfStream input = null;
            int frameFlags = 0;
            for (int i = 0; i < pageIndices.Length; i++)
            {
                // Bit 2 marks the first frame and bit 1 the last, so a single-page range sends 3.
                frameFlags = 0;
                if (i == 0)
                {
                    frameFlags |= 2;
                }

                if (i == (pageIndices.Length - 1))
                {
                    frameFlags |= 1;
                }

                Rendering.PdfPageRenderer pdfPageRenderer = new Rendering.PdfPageRenderer(this.document.Pages[pageIndices[i]]);
                // On the first page this is always null because the surface was cleared above, so
                // a new surface is created.
                if (settings.RenderingSurface == null)
                {
                    switch (surfaceKind)
                    {
                        case 0:
                            renderingSurface = pdfPageRenderer.CreateRenderingSurface<Rendering.RenderingSurfaces.PdfRgbByteRenderingSurface>(settings.DpiX, settings.DpiY);
                            break;
                        case 1:
                            renderingSurface = pdfPageRenderer.CreateRenderingSurface<Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface>(settings.DpiX, settings.DpiY);
                            break;
                        case 2:
                            renderingSurface = pdfPageRenderer.CreateRenderingSurface<Rendering.RenderingSurfaces.PdfGrayscaleByteRenderingSurface>(settings.DpiX, settings.DpiY);
                            break;
                    }

                    settings.RenderingSurface = renderingSurface;
                }
                else
                {
                    renderingSurface = settings.RenderingSurface;
                    var pageImageSize = pdfPageRenderer.GetPageImageSize(settings.DpiX, settings.DpiY);
                    var requiredBytes = (int)((pageImageSize.Width * pageImageSize.Height) * bytesPerPixel);
                    // The existing surface is reused unless the next page needs more bytes than it
                    // holds or has a different width or height. For example, a 100x200 surface in
                    // RGB holds 60000 bytes, so a 120x200 page (72000 bytes) forces a new surface.
                    var availableBytes = (settings.RenderingSurface.pixelWidth * settings.RenderingSurface.pixelHeight) * bytesPerPixel;
                    if ((requiredBytes > availableBytes) || ((int)pageImageSize.Width != settings.RenderingSurface.pixelWidth) || ((int)pageImageSize.Height != settings.RenderingSurface.pixelHeight))
                    {
                        switch (surfaceKind)
                        {
                            case 0:
                                renderingSurface = pdfPageRenderer.CreateRenderingSurface<Rendering.RenderingSurfaces.PdfRgbByteRenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                            case 1:
                                renderingSurface = pdfPageRenderer.CreateRenderingSurface<Rendering.RenderingSurfaces.PdfRgbaByteRenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                            case 2:
                                renderingSurface = pdfPageRenderer.CreateRenderingSurface<Rendering.RenderingSurfaces.PdfGrayscaleByteRenderingSurface>(settings.DpiX, settings.DpiY);
                                break;
                        }

                        settings.RenderingSurface = renderingSurface;
                    }
                }

                // The return value is ignored. The frame is read from the surface held in
                // settings, which the local renderingSurface points at.
                var _ = pdfPageRenderer.ConvertPageToImage(settings);
                if (binarize)
                {
                    // A new black-white surface is made for every page. settings.RenderingSurface
                    // still holds the grayscale surface, so later pages keep rendering into
                    // grayscale before binarizing.
                    var blackWhiteSurface = new Rendering.RenderingSurfaces.PdfBlackWhiteByteRenderingSurface(renderingSurface.pixelWidth, renderingSurface.pixelHeight);
                    binarizationFilter.Binarize(renderingSurface as Rendering.RenderingSurfaces.PdfGrayscaleByteRenderingSurface, blackWhiteSurface);
                    renderingSurface = blackWhiteSurface;
                    // The CCITT-encoded stream replaces the raw pixels as encoder input, which
                    // matches the 1-bit component size set for this mode.
                    input = new Pdf.Core.Filters.CcittEncoder(blackWhiteSurface.pixelWidth, blackWhiteSurface.pixelHeight, blackWhiteSurface.GetEncoderStream()).Encode();
                }
                else
                {
                    input = renderingSurface.GetEncoderStream();
                }

                encoder.Input = input;
                // Width and height come from the surface and not from the page. A surface is
                // reused only when its size matches the page.
                encoder.Width = renderingSurface.pixelWidth;
                encoder.Height = renderingSurface.pixelHeight;
                encoder.DpiX = (int)settings.DpiX;
                encoder.DpiY = (int)settings.DpiY;
                encoder.PhotometricInterpretation = photometricInterpretation;
                // The alpha flag follows the surface actually encoded, not the caller's original
                // surface.
                encoder.IncludeAlphaChannel = renderingSurface.HasAlphaChannel;
                encoder.BitsPerComponent = bitsPerComponent;
                encoder.EncodeFrame(output, frameFlags);
            }

            // Puts back the caller's own surface object, so the surfaces created here are not left
            // in settings.
            settings.RenderingSurface = callerSurface;
        }

        /// <summary>
        /// Splits on commas. Each token is either one non-negative index or an inclusive
        /// "first-last" range with first &lt;= last. Tokens that fail these rules are dropped
        /// silently. Order and duplicates are kept, so "3,0-2,3" gives [3,0,1,2,3].
        /// NumberStyles.Integer allows whitespace around each number, so " 1 - 2 " also parses.
        /// </summary>
        private System.Int32[] ParsePageRange(string pageRange)
        {
            var pages = new System.Collections.Generic.List<int>();
            var page = 0;
            var separators = new[]{','};
            var parts = pageRange.Split(separators);
            for (int i = 0; i < parts.Length; i++)
            {
                var index = parts[i].IndexOf('-');
                // Requiring index > 0 sends a token such as "-3" to the single-number branch,
                // where page >= 0 rejects it. "5-" and "1-2-3" fail to parse their end part and
                // are dropped.
                if (index > 0)
                {
                    System.Int32 first, last;
                    if (int.TryParse(parts[i].Substring(0, index), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out first) && (int.TryParse(parts[i].Substring(index + 1), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out last) && (first >= 0) && (first <= last)))
                    {
                        for (int j = first; j <= last; j++)
                        {
                            pages.Add(j);
                        }
                    }
                }
                else
                {
                    if (int.TryParse(parts[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out page) && (page >= 0))
                    {
                        pages.Add(page);
                    }
                }
            }

            return pages.ToArray();
        }
    }

    /// <summary>
    /// Keeps string-keyed font streams in Mappings and resolved fonts in FontCache, both created
    /// empty. The properties return the live dictionaries, so callers change them in place.
    /// </summary>
    public class PdfFontSubstitution
    {
        // Fields
        private System.Collections.Generic.Dictionary<string, Render.NetStandard.RenderFont> fontCache;
        private System.Collections.Generic.Dictionary<string, System.IO.Stream> mappings;

        // Methods
        public PdfFontSubstitution()
        {
            this.mappings = new System.Collections.Generic.Dictionary<string, System.IO.Stream>();
            this.fontCache = new System.Collections.Generic.Dictionary<string, Render.NetStandard.RenderFont>();
        }

        internal System.Collections.Generic.Dictionary<string, Render.NetStandard.RenderFont> FontCache
        {
            get
            {
                return this.fontCache;
            }
        }

        public System.Collections.Generic.Dictionary<string, System.IO.Stream> Mappings
        {
            get
            {
                return this.mappings;
            }
        }
    }
}
