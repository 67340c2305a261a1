/*
 * Reads a page's content streams from the Contents array of the page's container dictionary and
 * runs them through different parsers to get visual objects, images, one optional content group,
 * text fragments, plain text, words, search hits or operators. Visual and text extraction join all
 * streams into one buffer and parse it in a single pass. Image, optional-content and plain parsing
 * feed each stream to one parser instance and then finish with HandleEndParsing. Parsed
 * coordinates are converted in place from standard PDF space to visual page space using the page's
 * boxes and rotation. Plain text, words and search all build on the shared ExtractTextFragments
 * path: fragments are joined into one string, with gaps judged against the font size, and search
 * maps each match offset back to glyph ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Transforms;
using System.Text.RegularExpressions;
using System.Text;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Provides PDF content extraction services.
    /// </summary>
    public class PdfContentExtractor
    {
        #region Members

        /// <summary>
        /// Owner page.
        /// </summary>
        private PdfPage m_page;

        /// <summary>
        /// Encodings.
        /// </summary>
        private PdfEncodingCollection m_encodings;

        /// <summary>
        /// Factor used in new line intervaled detection.
        /// </summary>
        private double m_newLineIntervalFactor = 0.300;

        /// <summary>
        /// Factor used in space intervaled detection.
        /// </summary>
        private double m_spaceIntervalFactor = 0.128;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfContentExtractor class.
        /// </summary>
        public PdfContentExtractor(PdfPage page)
        {
            // The page supplies the container dictionary that every method reads for its Contents
            // array, resource lookups, boxes and rotation.
            m_page = page;
            // Each extractor creates its own encoding collection, and the visual and text paths
            // assign this same object to their contexts on every call.
            m_encodings = new PdfEncodingCollection();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the encodings.
        /// </summary>
        public PdfEncodingCollection Encodings
        {
            // Returns the same instance that ExtractVisualObjects and the text paths put into
            // their contexts, not a copy.
            get { return m_encodings; }
        }

        /// <summary>
        /// Parses every stream with one plain parser and produces no result; unlike the other
        /// paths, it does not save or restore the stream positions.
        /// </summary>
        internal void ParsePageContent()
        {
            // The as-cast yields null when Contents is missing or is not an array, and then
            // nothing is parsed.
            PdfCosArray contentsArray = m_page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if(contentsArray != null)
            {
                // A single parser instance receives every stream in array order.
                PdfContentParser parser = new PdfContentParser();

                for(int index = 0; index < contentsArray.Length; ++index)
                {
                    PdfCosStream contentsStream = contentsArray[index] as PdfCosStream;

                    if(contentsStream != null)
                    {
                        // Entries in the array that are not streams are skipped without error.
                        parser.ParseContent(contentsStream.DecodedStream, false, false);
                    }
                }

                // Called once, after the last stream, so end-of-content handling is done for the
                // page as a whole rather than per stream.
                parser.HandleEndParsing();
            }
        }

        /// <summary>
        /// Extracts visual objects from page.
        /// </summary>
        /// <param name="includeImageData">Include images data in extracted visual objects.</param>
        /// <returns>Visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData)
        {
            // Delegates with keepGraphicContainers set to false.
            return ExtractVisualObjects(includeImageData, false);
        }

        /// <summary>
        /// Extracts visual objects from page.
        /// </summary>
        /// <param name="includeImageData">Include images data in extracted visual objects.</param>
        /// <returns>Visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers)
        {
            // A new extraction context is built for each call, so no settings carry over from
            // earlier calls.
            return ExtractVisualObjects(includeImageData, keepGraphicContainers, new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts visual objects from page.
        /// </summary>
        /// <param name="includeImageData">Include images data in extracted visual objects.</param>
        /// <returns>Visual objects.</returns>
        public PdfVisualObjectCollection ExtractVisualObjects(bool includeImageData, bool keepGraphicContainers, PdfContentExtractionContext context)
        {
            // The null check comes before any page access, so a null context throws even for a
            // page without contents.
            if(context == null)
            {
                throw new ArgumentNullException("context");
            }

            // This empty collection is what the caller gets when Contents is not an array.
            PdfVisualObjectCollection visualObjects = new PdfVisualObjectCollection(new List<PdfVisualObject>());

            PdfCosArray contentsArray = m_page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if(contentsArray != null)
            {
                VisualContentParser visualContentParser = new VisualContentParser();

                // The whole container dictionary is assigned as Resources, and these four
                // assignments overwrite any values a reused context held before.
                context.GraphicsExtractionContext.Resources = m_page.ContentStreamContainer;
                context.GraphicsExtractionContext.Encodings = m_encodings;
                context.GraphicsExtractionContext.IncludeImageData = includeImageData;
                context.GraphicsExtractionContext.KeepGraphicContainers = keepGraphicContainers;

                // The parser reads resources, encodings and both flags only through this context.
                visualContentParser.Context = context.GraphicsExtractionContext;

                // Content arrays are defined as one concatenated stream, so joining them lets an
                // operator sequence that spans two streams parse as a single sequence.
                PdfBlockStream memoryStream = new PdfBlockStream();

                for(int index = 0; index < contentsArray.Length; ++index)
                {
                    PdfCosStream contentsStream = contentsArray[index] as PdfCosStream;

                    if(contentsStream != null)
                    {
                        // Reading DecodedStream may move the underlying stream, so the position is
                        // saved and restored and later readers of the same COS stream see it
                        // unchanged.
                        long savedPosition = contentsStream.InternalStream.Position;

                        contentsStream.DecodedStream.WriteTo(memoryStream);
                        contentsStream.InternalStream.Position = savedPosition;

                        // The newline keeps the last token of one stream from running into the
                        // first token of the next.
                        memoryStream.WriteByte((byte) '\n');
                    }
                }

                // Rewinds the buffer after writing; otherwise the parser would start at the end
                // and read nothing.
                memoryStream.Position = 0;

                visualContentParser.ParseContent(memoryStream, true, true);

                // Converts the coordinates inside the parser's own list before it is wrapped, so
                // the returned collection holds page-space points.
                this.TransformToPageSpace(visualContentParser.VisualObjects);

                visualObjects = new PdfVisualObjectCollection(visualContentParser.VisualObjects);
            }

            return visualObjects;
        }

        /// <summary>
        /// Walks a list of visual objects and replaces each corner or point with its page-space
        /// equivalent, recursing into form XObjects; objects of any other type are left untouched.
        /// </summary>
        private void TransformToPageSpace(IList<PdfVisualObject> objects)
        {
            for (int index = 0; index < objects.Count; index++)
            {
                if (objects[index].Type == PdfVisualObjectType.Image)
                {
                    PdfImageVisualObject imageObject = objects[index] as PdfImageVisualObject;

                    for (int cornerIndex = 0; cornerIndex < imageObject.Image.ImageCorners.Length; ++cornerIndex)
                    {
                        imageObject.Image.ImageCorners[cornerIndex] = PdfPageHelper.ConvertStandardPointToVisual(imageObject.Image.ImageCorners[cornerIndex], m_page);
                    }
                }
                else if (objects[index].Type == PdfVisualObjectType.FormXObject)
                {
                    PdfFormXObjectVisualObject formXObject = objects[index] as PdfFormXObjectVisualObject;

                    for (int cornerIndex = 0; cornerIndex < formXObject.FormXObjectCorners.Length; ++cornerIndex)
                    {
                        formXObject.FormXObjectCorners[cornerIndex] = PdfPageHelper.ConvertStandardPointToVisual(formXObject.FormXObjectCorners[cornerIndex], m_page);
                    }

                    // Nested objects of a form are converted too, so the recursion depth follows
                    // the depth of form nesting.
                    this.TransformToPageSpace(formXObject.VisualObjects);
                }
                else if (objects[index].Type == PdfVisualObjectType.Text)
                {
                    var fragment = (objects[index] as PdfTextVisualObject).TextFragment;

                    for(int glyphsIndex = 0; glyphsIndex < fragment.Glyphs.Count; ++glyphsIndex)
                    {
                        var glyph = fragment.Glyphs[glyphsIndex];

                        for(int cornerIndex = 0; cornerIndex < glyph.GlyphCorners.Length; ++cornerIndex)
                        {
                            glyph.GlyphCorners[cornerIndex] = PdfPageHelper.ConvertStandardPointToVisual(glyph.GlyphCorners[cornerIndex], m_page);
                        }
                    }

                    // Fragment corners are rebuilt from converted glyph corners: corners 0 and 3
                    // come from the first glyph and corners 1 and 2 from the last, so for glyphs
                    // A, B, C the box spans from A's left edge to C's right edge. A fragment with
                    // no glyphs keeps its old corners.
                    if (fragment.Glyphs.Count > 0)
                    { 
                        fragment.FragmentCorners[0] = fragment.Glyphs[0].GlyphCorners[0];
                        fragment.FragmentCorners[1] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[1];
                        fragment.FragmentCorners[2] = fragment.Glyphs[fragment.Glyphs.Count - 1].GlyphCorners[2];
                        fragment.FragmentCorners[3] = fragment.Glyphs[0].GlyphCorners[3];
                    }
                }
                else if (objects[index].Type == PdfVisualObjectType.Path)
                {
                    var pathVisualObject = objects[index] as PdfPathVisualObject;

                    for (int pathIndex = 0; pathIndex < pathVisualObject.PathItems.Count; ++pathIndex)
                    {
                        // Path items with no point array are skipped.
                        if (pathVisualObject.PathItems[pathIndex].Points != null)
                        {
                            for (int pointIndex = 0; pointIndex < pathVisualObject.PathItems[pathIndex].Points.Length; ++pointIndex)
                            {
                                pathVisualObject.PathItems[pathIndex].Points[pointIndex] = PdfPageHelper.ConvertStandardPointToVisual(pathVisualObject.PathItems[pathIndex].Points[pointIndex], m_page);
                            }
                        }

                        // Rotation can swap which corner is the lower left, so a rectangle's two
                        // points are re-sorted into minimum and maximum: for example, (100,700)
                        // and (50,650) become (50,650) and (100,700). The code assumes a rectangle
                        // item has at least two points.
                        if (pathVisualObject.PathItems[pathIndex].Type == PdfPathItemType.Rectangle)
                        {
                            double llx = Math.Min(pathVisualObject.PathItems[pathIndex].Points[0].X, pathVisualObject.PathItems[pathIndex].Points[1].X);
                            double lly = Math.Min(pathVisualObject.PathItems[pathIndex].Points[0].Y, pathVisualObject.PathItems[pathIndex].Points[1].Y);
                            double urx = Math.Max(pathVisualObject.PathItems[pathIndex].Points[0].X, pathVisualObject.PathItems[pathIndex].Points[1].X);
                            double ury = Math.Max(pathVisualObject.PathItems[pathIndex].Points[0].Y, pathVisualObject.PathItems[pathIndex].Points[1].Y);

                            pathVisualObject.PathItems[pathIndex].Points[0] = new PdfPoint(llx, lly);
                            pathVisualObject.PathItems[pathIndex].Points[1] = new PdfPoint(urx, ury);
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Extracts images from page.
        /// </summary>
        /// <param name="includeImageData">Include images data in extracted images.</param>
        /// <returns>Images</returns>
        public PdfVisualImageCollection ExtractImages(bool includeImageData)
        {
            // This empty collection is returned when Contents is not an array.
            PdfVisualImageCollection images = new PdfVisualImageCollection(new List<PdfVisualImage>());

            PdfCosArray contentsArray = m_page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if(contentsArray != null)
            {
                // The collector gets the page container as its Context, plus the flag that
                // controls whether pixel data is kept.
                VisualImageCollector imageParser = new VisualImageCollector();
                imageParser.ExtractImageData = includeImageData;
                imageParser.Context = m_page.ContentStreamContainer;

                int index = 0;
                PdfCosStream contentsStream;
                long savedPosition;

                // Streams are parsed one by one with the same collector, and the position of each
                // is restored afterwards.
                for(; index < contentsArray.Length; ++index)
                {
                    contentsStream = contentsArray[index] as PdfCosStream;

                    if(contentsStream != null)
                    {
                        savedPosition = contentsStream.InternalStream.Position;

                        imageParser.ParseContent(contentsStream.DecodedStream, false, false);
                        contentsStream.InternalStream.Position = savedPosition;
                    }
                }

                // Finalizes collection once, after all streams have been read.
                imageParser.HandleEndParsing();

                // Image corners are converted to page space in place before the list is wrapped.
                for (index = 0; index < imageParser.Images.Count; ++index)
                { 
                    for (int cornerIndex = 0; cornerIndex < imageParser.Images[index].ImageCorners.Length; ++cornerIndex)
                    {
                        imageParser.Images[index].ImageCorners[cornerIndex] = PdfPageHelper.ConvertStandardPointToVisual(imageParser.Images[index].ImageCorners[cornerIndex], m_page);
                    }
                }

                images = new PdfVisualImageCollection(imageParser.Images);
            }

            return images;
        }

        /// <summary>
        /// Collects the content tagged with the named optional content group and packs it into a
        /// new page-like dictionary. Null is returned when Contents is not an array or when nothing
        /// matched.
        /// </summary>
        public PdfPageOptionalContent ExtractOptionalContentGroup(string ocgName)
        {
            PdfPageOptionalContent pageOptionalContent = null;

            PdfCosArray contentsArray = m_page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contentsArray != null)
            {
                OptionalContentExtractor parser = new OptionalContentExtractor();

                // The group name is given to the parser as the tag it looks for in the content.
                parser.OptionalContentTag = ocgName;
                parser.Context = m_page.ContentStreamContainer;

                int index = 0;

                for (; index < contentsArray.Length; ++index)
                {
                    PdfCosStream contentsStream = contentsArray[index] as PdfCosStream;

                    if (contentsStream != null)
                    {
                        long oldPosition = contentsStream.InternalStream.Position;

                        // All streams go through one parser, so the content it gathers accumulates
                        // in ContentBuf across streams.
                        parser.ParseContent(contentsStream.DecodedStream, false, false);

                        contentsStream.InternalStream.Position = oldPosition;
                    }
                }

                parser.HandleEndParsing();

                // An empty buffer means nothing was found, and the method returns null rather than
                // an empty page.
                if (parser.ContentBuf.Length > 0)
                {
                    // Rewinds the buffer so the encoder reads it from the start.
                    parser.ContentBuf.Position = 0;

                    PdfCosStream pageContents = new PdfCosStream();

                    pageContents.InternalStream = StreamFilters.FlateEncode(parser.ContentBuf);
                    // The Filter entry names the same method used to compress the buffer, so
                    // readers can decode the contents.
                    pageContents[PdfNames.Filter] = PdfNames.FlateDecode;

                    // Resources come from the ones the parser gathered, while MediaBox, CropBox
                    // and Rotate are taken from the source page so the result keeps the page's
                    // geometry.
                    PdfCosDictionary optionalContentDict = new PdfCosDictionary()
                    {
                        [PdfNames.Contents] = pageContents,
                        [PdfNames.Resources] = parser.PageResources,
                        [PdfNames.MediaBox] = m_page.ContentStreamContainer[PdfNames.MediaBox],
                        [PdfNames.CropBox] = m_page.ContentStreamContainer[PdfNames.CropBox],
                        [PdfNames.Rotate] = m_page.ContentStreamContainer[PdfNames.Rotate]
                    };

                    pageOptionalContent = new PdfPageOptionalContent(optionalContentDict);
                }
            }

            return pageOptionalContent;
        }

        /// <summary>
        /// Extracts text fragments.
        /// </summary>
        /// <returns>Collection of text fragments.</returns>
        public PdfTextFragmentCollection ExtractTextFragments()
        {
            // A new context is used for each call.
            return ExtractTextFragments(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts text fragments.
        /// </summary>
        /// <param name="context">Content extraction context.</param>
        /// <returns>Collection of text fragments.</returns>
        public PdfTextFragmentCollection ExtractTextFragments(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The public path uses StyledTextCollector, whereas ExtractText uses the base
            // TextFragmentParser.
            return this.ExtractTextFragments<StyledTextCollector>(context);
        }

        /// <summary>
        /// Shared body for both text paths: it converts the optional visual bounds to standard
        /// space, joins the streams, parses them once, drops empty fragments when bounds are set,
        /// and converts every glyph corner to page space.
        /// </summary>
        private PdfTextFragmentCollection ExtractTextFragments<TParser>(PdfContentExtractionContext context) where TParser : TextFragmentParser, new()
        {
            PdfTextFragmentCollection textFragments = new PdfTextFragmentCollection(new List<PdfTextFragment>());

            PdfCosArray contentsArray = m_page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

            if (contentsArray != null)
            {
                if (context.TextExtractionContext.Options != null)
                {
                    if (context.TextExtractionContext.Options.VisualExtractionBounds != null)
                    {
                        // The converted rectangle is written back into the caller's options
                        // object, so it stays there after the call.
                        context.TextExtractionContext.Options.StandardExtractionBounds = PdfPageHelper.ConvertVisualRectangleToStandard(context.TextExtractionContext.Options.VisualExtractionBounds, m_page);
                    }
                }

                TParser visualContentParser = new TParser();

                // As on the visual path, the container dictionary serves as Resources and the
                // extractor's shared encodings are attached.
                context.TextExtractionContext.Resources = m_page.ContentStreamContainer;
                context.TextExtractionContext.Encodings = m_encodings;

                visualContentParser.Context = context.TextExtractionContext;

                // Streams are joined with newline separators for the same reasons as on the visual
                // path.
                PdfBlockStream memoryStream = new PdfBlockStream();

                for (int index = 0; index < contentsArray.Length; ++index)
                {
                    PdfCosStream contentsStream = contentsArray[index] as PdfCosStream;

                    if (contentsStream != null)
                    {
                        long savedPosition = contentsStream.InternalStream.Position;

                        contentsStream.DecodedStream.WriteTo(memoryStream);
                        contentsStream.InternalStream.Position = savedPosition;

                        memoryStream.WriteByte((byte)'\n');
                    }
                }

                memoryStream.Position = 0;

                visualContentParser.ParseContent(memoryStream, true, true);

                if (context.TextExtractionContext.Options != null)
                {
                    if (context.TextExtractionContext.Options.VisualExtractionBounds != null)
                    {
                        // Iterates backwards so that RemoveAt does not shift entries that have not
                        // been checked yet. Only fragments with zero glyphs are dropped, and only
                        // when bounds were given.
                        for (int index = visualContentParser.Fragments.Count - 1; index >= 0; index--)
                        {
                            if (visualContentParser.Fragments[index].Glyphs.Count == 0)
                            {
                                visualContentParser.Fragments.RemoveAt(index);
                            }
                        }
                    }
                }


                // The collection wraps the parser's own list, so the corner conversion below
                // changes the same fragment objects.
                textFragments = new PdfTextFragmentCollection(visualContentParser.Fragments);

                // CropBox is preferred, and MediaBox is used only when CropBox is null.
                PdfStandardRectangle bounds = m_page.CropBox;

                if (bounds == null)
                {
                    bounds = m_page.MediaBox;
                }

                // Box edges and rotation are read once and passed to the per-point overload, which
                // avoids looking up the page for every corner.
                int pageRotation = m_page.Rotation;

                double llx = bounds.LLX;
                double lly = bounds.LLY;
                double urx = bounds.URX;
                double ury = bounds.URY;

                for (int fragmentIndex = 0; fragmentIndex < textFragments.Count; fragmentIndex++)
                {
                    var fragment = textFragments[fragmentIndex];

                    for (int glyphIndex = 0; glyphIndex < fragment.Glyphs.Count; glyphIndex++)
                    {
                        var glyph = fragment.Glyphs[glyphIndex];

                        for (int cornerIndex = 0; cornerIndex < glyph.GlyphCorners.Length; cornerIndex++)
                        {
                            // This overload converts the point in place; it returns nothing.
                            PdfPageHelper.ConvertStandardPointToVisual(glyph.GlyphCorners[cornerIndex], llx, lly, urx, ury, pageRotation);
                        }
                    }

                    // Called only after all of the fragment's glyph corners have been converted.
                    fragment.CalculateCornerPoints();
                }
            }

            return textFragments;
        }

        /// <summary>
        /// Extracts text.
        /// </summary>
        /// <returns>Text.</returns>
        public string ExtractText()
        {
            // A new context is used for each call.
            return ExtractText(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts text.
        /// </summary>
        /// <param name="context">Content extraction context.</param>
        /// <returns>Text.</returns>
        public string ExtractText(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            StringBuilder sb = new StringBuilder();

            // The base TextFragmentParser is used here instead of the styled collector from the
            // public fragment path.
            PdfTextFragmentCollection textFragments = this.ExtractTextFragments<TextFragmentParser>(context);

            for (int index = 0; index < textFragments.Count; ++index)
            {
                if (index > 0)
                {
                    // A line break is added when the corner-0 Y values of neighbouring fragments
                    // differ by more than 0.300 times the current font size. For size 10 the limit
                    // is 3, so Y values of 700 and 688 (a difference of 12) produce a break.
                    // Otherwise a space is added when the current start X is more than 0.128 ×
                    // size (1.28) from the previous fragment's corner-2 X, for example 153 against
                    // 150.
                    if (Math.Abs(textFragments[index - 1].FragmentCorners[0].Y - textFragments[index].FragmentCorners[0].Y) > (textFragments[index].TransformedFontSize * m_newLineIntervalFactor))
                    {
                        // A line break is written as CRLF, and no space is added with it.
                        sb.Append("\r\n");
                    }
                    else if (Math.Abs(textFragments[index].FragmentCorners[0].X - textFragments[index - 1].FragmentCorners[2].X) > (textFragments[index].TransformedFontSize * m_spaceIntervalFactor))
                    {
                        // add space unless the fragment begins with a space
                        if (textFragments[index].Text.Length == 0 || textFragments[index].Text[0] != ' ')
                        {
                            sb.Append(" ");
                        }
                    }
                }

                // The fragment's text is always appended, whether or not a separator came before
                // it.
                sb.Append(textFragments[index].Text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extracts words.
        /// </summary>
        /// <returns>Words.</returns>
        public PdfTextWordCollection ExtractWords()
        {
            // A new context is used for each call.
            return ExtractWords(new PdfContentExtractionContext());
        }

        /// <summary>
        /// Extracts words.
        /// </summary>
        /// <returns>Words.</returns>
        public PdfTextWordCollection ExtractWords(PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The caller's options are set aside during the word search and restored afterwards;
            // they are then used below only as a bounds filter on whole words.
            PdfTextExtractionOptions textExtractionOptions = context.TextExtractionOptions;
            context.TextExtractionOptions = null;

            // The pattern matches runs of non-whitespace that begin and end at word boundaries, so
            // "Hello, world!" gives "Hello" and "world", while "a-b" stays one word.
            PdfTextSearchResultCollection words = SearchText(@"(\b[^\s]+\b)", PdfTextSearchOptions.RegExSearch, context);

            context.TextExtractionOptions = textExtractionOptions;

            var result = new List<PdfTextWord>();

            for (int index = 0; index < words.Count; index++)
            {
                var word = new PdfTextWord(words[index].Text);
                // Each word takes over the fragment pieces from its search hit.
                word.TextFragments = words[index].TextFragments;

                result.Add(word);
            }

            if (context.TextExtractionOptions != null)
            {
                if (context.TextExtractionOptions.VisualExtractionBounds != null)
                {
                    PdfVisualRectangle bounds = context.TextExtractionOptions.VisualExtractionBounds;

                    int wordIntersectionIndex = 0;
                    int cornerIndex = 0;

                    // Iterates backwards because words are removed in place.
                    for (int wordIndex = result.Count - 1; wordIndex >= 0; wordIndex--)
                    {
                        wordIntersectionIndex = 0;

                        // Counts the word corners that lie inside the bounds. In partial mode the
                        // first corner found inside is enough, so the loop stops early.
                        for (cornerIndex = 0; cornerIndex < result[wordIndex].WordCorners.Length; cornerIndex++)
                        {
                            if (bounds.IsPointInRectangle(result[wordIndex].WordCorners[cornerIndex]))
                            {
                                wordIntersectionIndex++;

                                if (context.TextExtractionOptions.IncludePartialMatches)
                                {
                                    break;
                                }
                            }    
                        }

                        // In partial mode, a word with any corner inside is kept.
                        if (wordIntersectionIndex > 0 && context.TextExtractionOptions.IncludePartialMatches)
                        {
                            continue;
                        }

                        // In strict mode a word is kept only if exactly four corners are inside,
                        // so a word with two corners inside is removed.
                        if (wordIntersectionIndex != 4)
                        {
                            result.RemoveAt(wordIndex);
                        }
                    }
                }
            }

            return new PdfTextWordCollection(result);
        }

        /// <summary>
        /// Extracts content stream operators.
        /// </summary>
        public PdfContentStreamOperatorCollection ExtractContentStreamOperators()
        {
            // Runs a page transform that collects operators and returns the collection it built in
            // InsertStream.
            OperatorCollectingTransform operatorExtrationContext = new OperatorCollectingTransform();

            PdfPageTransformer pageTransformer = new PdfPageTransformer(m_page);
            pageTransformer.ApplyTransform(operatorExtrationContext);

            return operatorExtrationContext.InsertStream;
        } 

        /// <summary>
        /// Search for text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns></returns>
        public PdfTextSearchResultCollection SearchText(string text)
        {
            // Defaults to a case-insensitive search.
            return SearchText(text, PdfTextSearchOptions.CaseInsensitiveSearch);
        }

        /// <summary>
        /// Search for text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="searchOptions">Search options.</param>
        /// <returns></returns>
        public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions)
        {
            // A new context is used for each call.
            return this.SearchText(text, searchOptions, new PdfContentExtractionContext());
        }

        /// <summary>
        /// Search for text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="searchOptions">Search options.</param>
        /// <param name="context">Context.</param>
        /// <returns></returns>
        public PdfTextSearchResultCollection SearchText(string text, PdfTextSearchOptions searchOptions, PdfContentExtractionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            var result = new List<PdfTextSearchResult>();
            StringBuilder sb = new StringBuilder();

            // Fragments come from the styled public path, so their separators and offsets follow
            // the same rules as that path.
            PdfTextFragmentCollection textFragments = ExtractTextFragments(context);

            // Has one more slot than there are fragments, for the end sentinel.
            int[] textPositions = new int[textFragments.Count + 1];

            int index = 0;

            for (; index < textFragments.Count; ++index)
            {
                if (index > 0)
                {
                    // Uses the same thresholds as ExtractText, but a line break becomes a single
                    // space, or nothing when IgnoreNewLineSpace is set; offsets here therefore
                    // differ from those in ExtractText's output.
                    if (Math.Abs(textFragments[index - 1].FragmentCorners[0].Y - textFragments[index].FragmentCorners[0].Y) > (textFragments[index].TransformedFontSize * m_newLineIntervalFactor))
                    {
                        if ((searchOptions & PdfTextSearchOptions.IgnoreNewLineSpace) == 0)
                        {
                            sb.Append(" ");
                        }
                    }
                    else if (Math.Abs(textFragments[index].FragmentCorners[0].X - textFragments[index - 1].FragmentCorners[2].X) > (textFragments[index].TransformedFontSize * m_spaceIntervalFactor))
                    {
                        // add space unless the fragment begins with a space
                        if (textFragments[index].Text.Length == 0 || textFragments[index].Text[0] != ' ')
                        {
                            sb.Append(" ");
                        }
                    }
                }

                // Records each fragment's start after any separator, so separator spaces belong to
                // no fragment.
                textPositions[index] = sb.Length;

                sb.Append(textFragments[index].Text);
            }

            // The large sentinel stops the scan below for any offset within the text, for example
            // positions [0, 6, 12, 999999999].
            textPositions[index] = 999999999;

            string extractedText = sb.ToString();

            List<string> searchResultStrings = new List<string>();
            List<int> searchResultStartIndexes = new List<int>();

            // Fills two parallel lists: the matched strings and their start offsets in the joined
            // text.
            this.FindMatches(extractedText, text, searchOptions, searchResultStrings, searchResultStartIndexes);

            int searchFragmentStartIndex = 0;
            string searchText = "";
            int fragmentindex = 0;

            for (int resultIndex = 0; resultIndex < searchResultStrings.Count; ++resultIndex)
            {
                searchFragmentStartIndex = searchResultStartIndexes[resultIndex];
                // The text parameter is reused to hold the matched string, and a lowercased copy
                // is used for glyph lookup.
                text = searchResultStrings[resultIndex];
                searchText = text.ToLower();

                // Advances to the first fragment that starts after the match, then steps back one.
                // With positions [0, 6, 12, sentinel] and a match at 8, the loop stops at 2 and
                // the code moves back to fragment 1 with offset 2.
                for (fragmentindex = 0; searchFragmentStartIndex >= textPositions[fragmentindex]; ++fragmentindex) ;

                --fragmentindex;

                int searchStartOffset = searchFragmentStartIndex - textPositions[fragmentindex];

                int glyphOffset = 0;

                // When glyph count and text length differ, a glyph can carry several characters.
                // The code then adds up glyph texts until their length equals the character
                // offset: for glyphs "ab", "c", "d" and offset 2, it stops at glyph 1.
                if (textFragments[fragmentindex].Glyphs.Count != textFragments[fragmentindex].Text.Length && searchStartOffset > 0)
                {
                    StringBuilder glyphTextBuilder = new StringBuilder();

                    PdfTextGlyphCollection glyphs = textFragments[fragmentindex].Glyphs;

                    for(glyphOffset = 0; glyphOffset < glyphs.Count; glyphOffset++)
                    {
                        if (searchStartOffset == glyphTextBuilder.Length)
                        {
                            break;
                        }

                        glyphTextBuilder.Append(glyphs[glyphOffset].Text);
                    }
                }
                else
                {
                    // With one glyph per character, the character offset is already the glyph
                    // index.
                    glyphOffset = searchStartOffset;
                }

                int glyphStartOffset = glyphOffset;

                int charIndex = 0;
                var searchResultFragments = new List<PdfTextFragment>();

                while (charIndex < text.Length)
                {
                    // Finds each lowercased glyph text in the match, searching forward from
                    // charIndex. A separator space in the match has no glyph, so the forward
                    // search simply skips over it to the next glyph's text.
                    string glyphText = textFragments[fragmentindex].Glyphs[glyphOffset].Text.ToLower();
                    charIndex = searchText.IndexOf(glyphText, charIndex) + glyphText.Length;
                    glyphOffset++;

                    // When the fragment's glyphs run out, the piece from the start glyph up to
                    // here is stored and matching continues at glyph 0 of the next fragment.
                    if (glyphOffset >= textFragments[fragmentindex].Glyphs.Count)
                    {
                        PdfTextFragment partialFragment = textFragments[fragmentindex].Substring(glyphStartOffset, glyphOffset - glyphStartOffset);
                        searchResultFragments.Add(partialFragment);

                        fragmentindex++;
                        glyphStartOffset = 0;
                        glyphOffset = 0;
                    }
                }

                // Adds the remaining piece when the match ends inside a fragment; if it ended
                // exactly at a fragment's end, the two offsets are equal and nothing more is
                // added.
                if (glyphStartOffset != glyphOffset)
                {
                    PdfTextFragment partialFragment = textFragments[fragmentindex].Substring(glyphStartOffset, glyphOffset - glyphStartOffset);
                    searchResultFragments.Add(partialFragment);
                }

                // The result carries the matched string, which in case-insensitive mode is the
                // lowercased pattern from FindMatches.
                PdfTextSearchResult searchResult = new PdfTextSearchResult(text);
                searchResult.TextFragments = new PdfTextFragmentCollection(searchResultFragments);

                result.Add(searchResult);
            }

            return new PdfTextSearchResultCollection(result);
        }

        #endregion

        /// <summary>
        /// Fills two parallel lists with matched strings and their start offsets. Regex mode uses
        /// the pattern as given; plain mode does an IndexOf scan, with optional lowercasing and
        /// whole-word checks.
        /// </summary>
        private void FindMatches(string sourceText, string searchText, PdfTextSearchOptions searchOptions, List<string> matchedStrings, List<int> matchedIndexes)
        {
            MatchCollection matches;
            int matchIndex;
            if ((searchOptions & PdfTextSearchOptions.RegExSearch) == PdfTextSearchOptions.RegExSearch)
            {
                // The pattern is compiled with no options, so the case and whole-word flags do not
                // apply in regex mode; an invalid pattern throws from the Regex constructor.
                Regex expression = new Regex(searchText, RegexOptions.None);

                matches = expression.Matches(sourceText);

                for (matchIndex = 0; matchIndex < matches.Count; matchIndex++)
                {
                    // Stores the text the regex actually matched, along with its index in the
                    // joined text.
                    matchedStrings.Add(matches[matchIndex].Value);
                    matchedIndexes.Add(matches[matchIndex].Index);
                }

                return;
            }

            // Without the case-sensitive flag, both strings are lowercased, so the reported match
            // is the lowercased pattern rather than a slice of the source.
            if ((searchOptions & PdfTextSearchOptions.CaseSensitiveSearch) == 0)
            {
                sourceText = sourceText.ToLower();
                searchText = searchText.ToLower();
            }

            int position = sourceText.IndexOf(searchText);
            bool isMatch = true;

            while (position != -1)
            {
                isMatch = true;

                // For a whole-word match, the characters on both sides must not be letters or
                // digits, and the string edges count as boundaries. In "concat dog", "cat" at
                // offset 3 is rejected because 'n' comes before it.
                if ((searchOptions & PdfTextSearchOptions.WholeWordSearch) == PdfTextSearchOptions.WholeWordSearch)
                {
                    if (position > 0)
                    {
                        isMatch = isMatch && !Char.IsLetterOrDigit(sourceText[position - 1]);
                    }

                    if ((position + searchText.Length) < sourceText.Length)
                    {
                        isMatch = isMatch && !Char.IsLetterOrDigit(sourceText[position + searchText.Length]);
                    }
                }

                if (isMatch)
                {
                    // Records the search string itself, not a slice of the source text.
                    matchedStrings.Add(searchText);
                    matchedIndexes.Add(position);
                }

                // The next search starts after the end of the current candidate, so matches never
                // overlap: "aa" in "aaaa" is found at 0 and 2, not at 1. Rejected whole-word
                // candidates are skipped in the same way.
                position = sourceText.IndexOf(searchText, position + searchText.Length);
            }
        }
    }
}
