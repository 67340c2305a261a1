/*
 * Turns an SVG document into the content of a PDF form XObject. The constructor loads the XML and
 * checks that the root element is svg, but nothing is drawn until RenderSvgDrawing, which runs
 * once and sizes the form from the root's width, height and viewBox. DrawNode then visits each
 * element depth first: BeginNode saves graphics state and applies transforms or clip paths,
 * RenderNode draws the shape, the same walk runs for the children, and EndNode restores the state.
 * The clips dictionary records which shape elements saved state, so that their restore stays
 * paired. The four default fonts are shared by all text spans and are resized while each span is
 * drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Xml;
using Mivoza.Pdf.Core.Cos;
using System.Globalization;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Svg
{
    /// <summary>
    /// Represents SVG drawing.
    /// </summary>
    public class PdfSvgDrawing : PdfFormXObject
    {
        /// <summary>
        /// Parsed SVG document; Root is checked in ReadSvgDrawing and read again by
        /// RenderSvgDrawing to start the walk.
        /// </summary>
        private XmlDocument xmlDocument;
        /// <summary>
        /// Supplies the name objects used as keys for every attribute and property lookup below.
        /// </summary>
        private XmlNameCache xmlNameCache;
        /// <summary>
        /// Set by RenderSvgDrawing before the walk starts, so the drawing is written at most once
        /// per instance.
        /// </summary>
        private bool drawn;
        /// <summary>
        /// Holds the shape elements for which ApplyTransformAndClip saved graphics state.
        /// RestoreElementState restores only for nodes found here and then removes them, which
        /// keeps each such save matched by one restore.
        /// </summary>
        private Dictionary<XmlNode, bool> clips;

        /// <summary>
        /// Fonts are picked per text span by weight and style. DrawTextSpan sets their Size for the
        /// span and puts it back afterwards, so the same objects serve every span.
        /// </summary>
        private PdfFont regularFont;
        private PdfFont boldFont;
        private PdfFont italicFont;
        private PdfFont boldItalicFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSvgDrawing"/> class.
        /// </summary>
        /// <param name="stream">Stream containing SVG drawing.</param>
        public PdfSvgDrawing(Stream stream)
            : base(1, 1)
        {
            // The form starts at 1 by 1; DrawSvgNode later replaces the BBox with the size derived
            // from the root element.
            ReadSvgDrawing(stream);
        }

        /// <summary>
        /// Tells whether RenderSvgDrawing has already run for this instance.
        /// </summary>
        internal bool IsDrawn
        {
            get { return this.drawn; }
        }

        /// <summary>
        /// Creates the default fonts and loads the document. It runs from the constructor, so an
        /// unreadable stream, or a document whose root is not svg, fails the construction.
        /// </summary>
        private void ReadSvgDrawing(Stream stream)
        {
            // The defaults are the Helvetica family at size 10; while each span is drawn, the size
            // is replaced by that span's font-size.
            this.regularFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.boldFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
            this.italicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaItalic, 10);
            this.boldItalicFont = new PdfStandardFont(PdfStandardFontFace.HelveticaBoldItalic, 10);
            this.drawn = false;

            this.xmlDocument = new XmlDocument();
            this.xmlDocument.Load(stream);
            this.xmlNameCache = new XmlNameCache();
            this.clips = new Dictionary<XmlNode, bool>();

            // Only the local name is compared. A missing root and any other root name both raise
            // ArgumentException.
            if (this.xmlDocument.Root == null || this.xmlDocument.Root.Name.LocalName != "svg")
            {
                throw new ArgumentException("<svg> root node is missing.");
            }
        }

        /// <summary>
        /// Gets or sets the regular font that should be used to draw SVG text content.
        /// </summary>
        public PdfFont DefaultRegularFont
        {
            get { return this.regularFont; }
            // The assigned object is used as it is: while a span is drawn its Size is changed and
            // then restored, and afterwards its Underline and Strikethrough flags are cleared.
            set { this.regularFont = value; }
        }

        /// <summary>
        /// Gets or sets the bold font that should be used to draw SVG text content.
        /// </summary>
        public PdfFont DefaultBoldFont
        {
            get { return this.boldFont; }
            // Picked for spans whose font-weight is bold, bolder or 600 to 900 and whose style is
            // not italic or oblique.
            set { this.boldFont = value; }
        }

        /// <summary>
        /// Gets or sets the italic font that should be used to draw SVG text content.
        /// </summary>
        public PdfFont DefaultItalicFont
        {
            get { return this.italicFont; }
            // Picked for italic or oblique spans that are not bold.
            set { this.italicFont = value; }
        }

        /// <summary>
        /// Gets or sets the bold italic font that should be used to draw SVG text content
        /// </summary>
        public PdfFont DefaultBoldItalicFont
        {
            get { return this.boldItalicFont; }
            // Picked when a span is both bold and italic or oblique.
            set { this.boldItalicFont = value; }
        }

        /// <summary>
        /// Renders SVG drawing
        /// </summary>
        /// <remarks>SVG drawing content will be rendered only once. The image will not be rendered multiple times.</remarks>
        public void RenderSvgDrawing()
        {
            // Later calls return without drawing; nothing in this class clears the flag.
            if (!this.drawn)
            {
                // The flag is set before DrawSvgNode runs, so a call that throws partway through
                // drawing is not repeated either.
                this.drawn = true;
                DrawSvgNode(xmlDocument.Root);
            }
        }

        /// <summary>
        /// Sizes the form from the root svg and draws the root's children. Width and height come
        /// from the attributes and fall back to the viewBox size, and a percentage is taken of the
        /// viewBox size. When a viewBox exists, its content is drawn into a nested form that is
        /// scaled to fit.
        /// </summary>
        private void DrawSvgNode(XmlNode node)
        {
            double viewBoxMinX = 0;
            double viewBoxMinY = 0;
            double viewBoxMaxX = 0;
            double viewBoxMaxY = 0;

            bool withPercent = false;
            bool withHeightPercent = false;
            // A missing attribute yields 0 here, which selects the viewBox fallback below; the out
            // flags record whether each value was given as a percentage.
            double width = SvgValueReader.GetLength(node, xmlNameCache.GetName("width"), 0, out withPercent);
            double height = SvgValueReader.GetLength(node, xmlNameCache.GetName("height"), 0, out withHeightPercent);

            string viewBoxOriginal = "";
            bool hasViewbox = node.Attributes.TryGetValue(xmlNameCache.GetName("viewBox"), out viewBoxOriginal);

            // viewBox holds "min-x min-y width height", separated by spaces or commas. The last
            // two numbers are added to the origin and stored in the Max variables, so the
            // differences below are sizes.
            if (viewBoxOriginal != null)
            {
                // Example: "10,20 200 100" gives min 10,20, and after the additions below, max
                // 210,120.
                string[] parts = viewBoxOriginal.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                bool parsed = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxMinX);
                parsed = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxMinY);
                double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxMaxX);
                double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out viewBoxMaxY);
                viewBoxMaxX += viewBoxMinX;
                viewBoxMaxY += viewBoxMinY;
            }

            // A missing or nonpositive width takes the viewBox width; without a viewBox that width
            // is 0, and nothing is drawn.
            if (width <= 0)
            {
                width = viewBoxMaxX - viewBoxMinX;
            }
            else if (withPercent)
            {
                // Percent example: width="50%" with a viewBox width of 200 gives 100.
                width = (width * (viewBoxMaxX - viewBoxMinX) / 100.0);
            }

            if (height <= 0)
            {
                height = viewBoxMaxY - viewBoxMinY;
            }
            else if (withHeightPercent)
            {
                height = (height * (viewBoxMaxY - viewBoxMinY) / 100.0);
            }

            // When either size stays at or below zero, the form keeps its 1 by 1 box and receives
            // no content.
            if (width > 0 && height > 0)
            {
                // The BBox becomes 0 0 width height, in form units.
                PdfCosArray bboxCos = new PdfCosArray(new double[] { 0, 0, width, height });

                this.contentStreamContainer[PdfNames.BBox] = bboxCos;
                // A fresh block stream replaces the graphics' internal stream before anything is
                // written, and PageRotationTransform is applied to it for a width by height box
                // with zero rotation.
                this.Graphics.ContentStream.InternalStream = new PdfBlockStream();
                ContentStreamWriter.PageRotationTransform(this.Graphics.ContentStream.InternalStream, 0, 0, width, height, 0);
                // Without a usable viewBox, the children are drawn straight into this form in its
                // own units.
                PdfGraphics graphics = this.Graphics;

                if (viewBoxMaxX - viewBoxMinX > 0 && viewBoxMaxY - viewBoxMinY > 0)
                {
                    // The smaller ratio keeps the whole viewBox visible. Width 100, height 100 and
                    // a 200 by 50 viewBox give min(0.5, 2) = 0.5, so the 200 by 50 content becomes
                    // 100 by 25.
                    double factor = System.Math.Min(width / (viewBoxMaxX - viewBoxMinX), height / (viewBoxMaxY - viewBoxMinY));
                    this.Graphics.ScaleTransform(factor, factor);
                    // A nested form the size of the viewBox is placed at the origin under that
                    // scale. Everything below is drawn through the nested form's graphics instead
                    // of this form's.
                    PdfFormXObject svgView = new PdfFormXObject(viewBoxMaxX - viewBoxMinX, viewBoxMaxY - viewBoxMinY);
                    this.Graphics.DrawFormXObject(svgView, 0, 0, svgView.Width, svgView.Height);
                    graphics = svgView.Graphics;
                    // Moves the viewBox origin to 0,0; with a viewBox starting at 10,20, content
                    // at 10,20 lands in the form's corner.
                    graphics.TranslateTransform(-viewBoxMinX, -viewBoxMinY);
                }

                // The root element itself is not passed to BeginNode or RenderNode; only its
                // children are walked.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    DrawNode(graphics, node.ChildNodes[i]);
                }
            }
        }

        /// <summary>
        /// Depth-first walk of one element: state is set up, the element is drawn, its children are
        /// walked with the same graphics object, and the state is torn down. An ancestor's
        /// transforms and clips therefore stay in force for all of its descendants.
        /// </summary>
        private void DrawNode(PdfGraphics graphics, XmlNode node)
        {
            // Character content is drawn by DrawText from the text element, not here.
            if (node.Type == XmlNodeType.Text)
            {
                return;
            }

            // Content inside defs and clipPath is only reached through references: use elements
            // and clip-path URLs.
            if (node.Name.Value == "defs" || node.Name.Value == "clipPath")
            {
                return;
            }
            else if (node.Name.Value == "use")
            {
                // The referenced element is drawn in place of the use element, along with its own
                // children. A reference that does not resolve leaves node null, and nothing is
                // drawn.
                node = SvgValueReader.GetHrefReference(node, this.xmlNameCache.GetName("xlink:href"));
            }

            if (node != null)
            {
                // BeginNode must come before RenderNode so the element's transform and clip apply
                // to its own shape. EndNode must follow the children so that they inherit that
                // state.
                BeginNode(graphics, node);
                RenderNode(graphics, node);

                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    DrawNode(graphics, node.ChildNodes[i]);
                }
                EndNode(graphics, node);
            }
        }

        /// <summary>
        /// Dispatches the set-up step by element name. g and svg always save graphics state, while
        /// the shape kinds save it only when they carry a transform or clip-path. Other names, such
        /// as tspan, fall through with no effect.
        /// </summary>
        private void BeginNode(PdfGraphics graphics, XmlNode node)
        {
            string name = node.Name.LocalName;

            switch (name)
            {
                case "circle":
                    SetClipCircle(graphics, node);
                    break;
                case "ellipse":
                    SetClipEllipse(graphics, node);
                    break;
                case "line":
                    SetClipLine(graphics, node);
                    break;
                case "polyline":
                    SetClipPolygon(graphics, node);
                    break;
                case "polygon":
                    SetClipPolygon(graphics, node);
                    break;
                case "path":
                    SetClipPath(graphics, node);
                    break;
                case "text":
                    SetClipText(graphics, node);
                    break;
                case "svg":
                    SetClipSvg(graphics, node);
                    break;
                case "g":
                    DrawGroup(graphics, node);
                    break;
                case "rect":
                    SetClipRectangle(graphics, node);
                    break;
            }
        }

        /// <summary>
        /// Draws the element itself. g has no case because a group draws nothing of its own; its
        /// children are reached by DrawNode's recursion.
        /// </summary>
        private void RenderNode(PdfGraphics graphics, XmlNode node)
        {
            string name = node.Name.LocalName;

            switch (name)
            {
                case "circle":
                    DrawCircle(graphics, node);
                    break;
                case "polyline":
                    DrawPolyLine(graphics, node, false);
                    break;
                case "polygon":
                    DrawPolyLine(graphics, node, true);
                    break;
                case "path":
                    DrawPath(graphics, node);
                    break;
                // DrawText draws all of the element's child spans. tspan has no case in any of the
                // three switches and text nodes are skipped, so the recursion in DrawNode passes
                // over the spans without drawing them again.
                case "text":
                    DrawText(graphics, node);
                    break;
                case "svg":
                    DrawSvg(graphics, node);
                    break;
                case "rect":
                    DrawRectangle(graphics, node);
                    break;
                case "ellipse":
                    DrawEllipse(graphics, node);
                    break;
                case "line":
                    DrawLineElement(graphics, node);
                    break;
            }
        }

        /// <summary>
        /// Undoes BeginNode for the same element. g and svg always restore, matching their
        /// unconditional save; the shape kinds restore only when their save was recorded in clips.
        /// </summary>
        private void EndNode(PdfGraphics graphics, XmlNode node)
        {
            string name = node.Name.LocalName;

            switch (name)
            {
                case "circle":
                    ClearCircle(graphics, node);
                    break;
                case "line":
                    ClearLine(graphics, node);
                    break;
                case "polyline":
                    ClearPolygon(graphics, node);
                    break;
                case "polygon":
                    ClearPolygon(graphics, node);
                    break;
                case "path":
                    ClearPath(graphics, node);
                    break;
                case "text":
                    ClearText(graphics, node);
                    break;
                case "svg":
                    ClearSvg(graphics, node);
                    break;
                case "g":
                    ClearGroup(graphics, node);
                    break;
                case "rect":
                    ClearRectangle(graphics, node);
                    break;
                case "ellipse":
                    ClearEllipse(graphics, node);
                    break;
            }
        }

        /// <summary>
        /// Saves state unconditionally, then applies the group's transform and clip; ClearGroup's
        /// restore undoes both after the children are drawn.
        /// </summary>
        private void DrawGroup(PdfGraphics graphics, XmlNode node)
        {
            graphics.SaveGraphicsState();

            PdfMatrix matrix = SvgValueReader.GetTransform(node, this.xmlNameCache.GetName("transform"));

            if (matrix != null)
            {
                // The matrix is appended to the current transform, so a nested group's transform
                // applies within its parent's.
                graphics.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            // clip-path is resolved as a URL reference to a clipPath element; a reference that
            // does not resolve gives null and no clip.
            XmlNode clipPath = SvgValueReader.GetUrlReference(node, this.xmlNameCache.GetName("clip-path"));

            if (clipPath != null)
            {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        /// <summary>
        /// Pairs with the save in DrawGroup.
        /// </summary>
        private void ClearGroup(PdfGraphics graphics, XmlNode node)
        {
            graphics.RestoreGraphicsState();
        }

        /// <summary>
        /// Saves state for a nested svg and applies its clip-path. DrawSvg then adds the move, the
        /// viewport clip and the viewBox scaling inside this saved state, and ClearSvg drops them
        /// all.
        /// </summary>
        private void SetClipSvg(PdfGraphics graphics, XmlNode node)
        {
            graphics.SaveGraphicsState();

            XmlNode clipPath = SvgValueReader.GetUrlReference(node, this.xmlNameCache.GetName("clip-path"));

            if (clipPath != null)
            {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        /// <summary>
        /// Reads a nested svg element's width or height. A missing one means 100%, and a
        /// percentage is taken of the parent viewport: the viewBox size (part 2 or 3) of the
        /// nearest enclosing svg, or that svg's own width or height when it has no viewBox.
        /// </summary>
        private double GetSvgLength(XmlNode node, string name, int viewBoxPart)
        {
            bool percent;
            // -1 marks a missing attribute. An absolute value is returned at once: width="120"
            // gives 120.
            double length = SvgValueReader.GetLength(node, this.xmlNameCache.GetName(name), -1, out percent);
            if (length >= 0 && !percent)
            {
                return length;
            }

            XmlNode parent = node.ParentNode;
            // Climbs to the nearest ancestor svg; the search starts at the parent, so node itself
            // is never chosen.
            while (parent != null && parent.Name.LocalName != "svg")
            {
                parent = parent.ParentNode;
            }

            double parentLength = 0;
            string viewBox;
            if (parent != null && parent.Attributes.TryGetValue(this.xmlNameCache.GetName("viewBox"), out viewBox))
            {
                string[] parts = viewBox.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                // viewBoxPart picks the third number for width and the fourth for height, that is,
                // the viewBox size rather than its origin.
                double.TryParse(parts[viewBoxPart], NumberStyles.Float, CultureInfo.InvariantCulture, out parentLength);
            }
            // When there is no positive viewBox size, the ancestor's own width or height is
            // resolved the same way, recursing upward. If no svg ancestor remains, parentLength
            // stays 0, and so does the result.
            if (parentLength <= 0 && parent != null)
            {
                parentLength = GetSvgLength(parent, name, viewBoxPart);
            }

            // Example: width="50%" under an svg with viewBox "0 0 400 300" gives 50 * 400 / 100 =
            // 200; no width at all counts as 100% and gives 400.
            return (length < 0 ? 100 : length) * parentLength / 100.0;
        }

        /// <summary>
        /// The nested drawing is moved to its x and y and clipped to its width by height box before
        /// any viewBox scaling, so the clip is in the parent's units.
        /// </summary>
        private void DrawSvg(PdfGraphics graphics, XmlNode node)
        {
            // These sizes are in the parent's units and form the viewport that the viewBox is
            // fitted into.
            double width = GetSvgLength(node, "width", 2);
            double height = GetSvgLength(node, "height", 3);
            // x and y default to 0; the translation stays in force for the clip and for all the
            // scaling below.
            graphics.TranslateTransform(SvgValueReader.GetLength(node, this.xmlNameCache.GetName("x"), 0), SvgValueReader.GetLength(node, this.xmlNameCache.GetName("y"), 0));

            PdfPath rect = new PdfPath();
            rect.AddRectangle(0, 0, width, height);
            // Clipping to the viewport here, before any scaling, cuts off content that overflows
            // the nested svg's box.
            graphics.SetClip(rect);

            string viewBoxOriginal = "";
            bool hasViewbox = node.Attributes.TryGetValue(this.xmlNameCache.GetName("viewBox"), out viewBoxOriginal);

            if (viewBoxOriginal != null)
            {
                // Same min-x min-y width height layout as the root; the widths are turned into
                // maxima, so maxX - minX is the viewBox width.
                string[] parts = viewBoxOriginal.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

                double minX = 0;
                double minY = 0;
                double maxX = 0;
                double maxY = 0;

                bool parsed = double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out minX);
                parsed = double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out minY);
                parsed = double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out maxX);
                parsed = double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out maxY);
                maxX += minX;
                maxY += minY;

                // A zero or negative viewBox size leaves the content unscaled: it is only moved to
                // x,y and clipped.
                if ((maxX - minX) > 0 && (maxY - minY) > 0)
                {
                    double minValue = maxX - minX;
                    double mayValue = maxY - minY;

                    bool defaultValue = true;

                    string aspectValue = "";
                    if (!node.Attributes.TryGetValue(this.xmlNameCache.GetName("preserveAspectRatio"), out aspectValue))
                    {
                        // Without the attribute, SVG's default "xMidYMid meet" applies.
                        aspectValue = "xMidYMid meet";
                    }

                    if (aspectValue != null)
                    {
                        // The value is split on single spaces into an optional defer keyword, an
                        // alignment, and meet or slice; the alignment ends up in the variable
                        // named defer.
                        string[] aspectParts = aspectValue.Split(new[] { ' ' });
                        string defer = "none";
                        string meetOrSlice = "meet";

                        // Three parts are read as defer, then the alignment, then meet or slice.
                        if (aspectParts.Length >= 3)
                        {
                            defer = aspectParts[1].Trim();
                            meetOrSlice = aspectParts[2].Trim();
                        }
                        else if (aspectParts.Length == 2)
                        {
                            // With two parts, a leading defer keyword makes the second part the
                            // alignment and leaves meet in place; otherwise the two parts are the
                            // alignment and meet or slice.
                            if (aspectParts[0].Trim() == "defer")
                            {
                                defer = aspectParts[1].Trim();
                            }
                            else
                            {
                                defer = aspectParts[0].Trim();
                                meetOrSlice = aspectParts[1].Trim();
                            }
                        }
                        else if (aspectParts.Length == 1)
                        {
                            defer = aspectParts[0].Trim();
                        }

                        // An alignment of none, or an empty one, keeps defaultValue true, which
                        // later stretches each axis independently.
                        if (defer != "none" && defer != "")
                        {
                            defaultValue = false;

                            // Comparing the viewport and viewBox aspect ratios decides which axis
                            // has room left over, and so which translation applies.
                            double aspectRatio = width / height;
                            double aspectRatio2 = (maxX - minX) / (maxY - minY);

                            double scalex = width / (maxX - minX);
                            double scaley = height / (maxY - minY);

                            // Here the viewBox is relatively wider than the viewport. With meet,
                            // the x ratio is the smaller, fills the width and leaves vertical
                            // space; with slice, the y ratio is the larger, fills the height and
                            // lets the content overflow horizontally.
                            if (aspectRatio2 > aspectRatio)
                            {
                                if (meetOrSlice == "meet")
                                {
                                    // Example: a 100 by 100 viewport and a 200 by 100 viewBox give
                                    // scalex 0.5, scaley 1 and factor 0.5. The content is 50 high,
                                    // so a Mid alignment moves it down (100 - 50) / 2 = 25 and a
                                    // Max alignment moves it down 50.
                                    double factor = System.Math.Min(scalex, scaley);

                                    if (defer == "xMinYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMidYMin" || defer == "xMaxYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMinYMid" || defer == "xMidYMid" || defer == "xMaxYMid")
                                    {
                                        // The translation comes before ScaleTransform, so its
                                        // amount is in viewport units.
                                        graphics.TranslateTransform(0, (height - (factor * (maxY - minY))) / 2.0);
                                    }
                                    else if (defer == "xMinYMax" || defer == "xMidYMax" || defer == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform(0, (height - (factor * (maxY - minY))));
                                    }

                                    graphics.ScaleTransform(factor, factor);
                                }
                                else
                                {
                                    // Example: the same sizes with slice give factor 1. The
                                    // content is 200 wide, so xMid shifts it by (100 - 200) / 2 =
                                    // -50 and xMax by -100, and the viewport clip cuts the
                                    // overflow.
                                    double factor = System.Math.Max(scalex, scaley);

                                    if (defer == "xMinYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMinYMid")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMinYMax")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMidYMin" || defer == "xMidYMid" || defer == "xMidYMax")
                                    {
                                        graphics.TranslateTransform((width - (factor * (maxX - minX))) / 2.0, 0);
                                    }
                                    else if (defer == "xMaxYMin" || defer == "xMaxYMid" || defer == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform((width - (factor * (maxX - minX))), 0);
                                    }

                                    graphics.ScaleTransform(factor, factor);
                                }
                            }
                            else
                            {
                                // Here the viewBox is relatively taller, or the ratios are equal.
                                // meet leaves horizontal space to distribute and slice lets the
                                // height overflow, mirroring the branch above.
                                if (meetOrSlice == "meet")
                                {
                                    double factor = System.Math.Min(scalex, scaley);

                                    if (defer == "xMinYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMinYMid" || defer == "xMinYMax")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMidYMin" || defer == "xMidYMid" || defer == "xMidYMax")
                                    {
                                        // Example: a 100 by 100 viewport and a 100 by 200 viewBox
                                        // give factor 0.5 and content 50 wide, so xMid shifts it
                                        // right by 25.
                                        graphics.TranslateTransform((width - (factor * (maxX - minX))) / 2.0, 0);
                                    }
                                    else if (defer == "xMaxYMin" || defer == "xMaxYMid" || defer == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform((width - (factor * (maxX - minX))), 0);
                                    }

                                    graphics.ScaleTransform(factor, factor);
                                }
                                else
                                {
                                    double factor = System.Math.Max(scalex, scaley);

                                    if (defer == "xMinYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMidYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMaxYMin")
                                    {
                                        //do nothing
                                    }
                                    else if (defer == "xMinYMid" || defer == "xMidYMid" || defer == "xMaxYMid")
                                    {
                                        graphics.TranslateTransform(0, (height - (factor * (maxY - minY))) / 2.0);
                                    }
                                    else if (defer == "xMinYMax" || defer == "xMidYMax" || defer == "xMaxYMax")
                                    {
                                        graphics.TranslateTransform(0, (height - (factor * (maxY - minY))));
                                    }

                                    graphics.ScaleTransform(factor, factor);
                                }
                            }
                        }
                    }

                    // Used for none or an empty alignment. For example, a 100 by 100 viewport and
                    // a 200 by 50 viewBox scale x by 0.5 and y by 2, distorting the content.
                    if (defaultValue)
                    {
                        graphics.ScaleTransform((width / (maxX - minX)), (height / (maxY - minY)));
                    }

                    // Applied last, inside the scale, so the viewBox origin lands at the aligned
                    // corner; a viewBox starting at 10,10 moves its content by -10,-10 in viewBox
                    // units.
                    graphics.TranslateTransform(-minX, -minY);
                }
            }
        }

        /// <summary>
        /// Restores the state saved by SetClipSvg, dropping the move, clip and scaling that DrawSvg
        /// added.
        /// </summary>
        private void ClearSvg(PdfGraphics graphics, XmlNode node)
        {
            graphics.RestoreGraphicsState();
        }

        /// <summary>
        /// Each shape uses ApplyTransformAndClip for set-up and RestoreElementState for tear-down.
        /// </summary>
        private void SetClipRectangle(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Draws a plain or rounded rectangle. Missing attributes read as 0; a zero or negative
        /// width or height draws nothing, though the pen and brush are still resolved.
        /// </summary>
        private void DrawRectangle(PdfGraphics graphics, XmlNode node)
        {
            double x = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("x"), 0);
            double y = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("y"), 0);
            double width = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("width"), 0);
            double height = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("height"), 0);
            double radius1 = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("rx"), 0);
            double radius2 = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("ry"), 0);

            PdfPen pen;
            PdfBrush brush;
            // The pen and brush come from the stroke and fill values together with the shape's
            // box; every shape passes its own bounds here.
            SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(x, y, width, height), out pen, out brush);

            if (width > 0 && height > 0)
            {
                // Example: width 40, height 20 and rx 15 with no ry. ry copies rx and becomes 15;
                // rx stays 15 because it is within 20, and ry is cut to 10, so 30 and 20 are
                // passed as the corner diameters.
                if (radius1 > 0 || radius2 > 0)
                {
                    if (radius1 <= 0)
                    {
                        radius1 = radius2;
                    }

                    if (radius2 <= 0)
                    {
                        radius2 = radius1;
                    }

                    //cant be more than half of height or width, or it "over flows"
                    if (radius1 > (width / 2.0))
                    {
                        radius1 = (width / 2.0);
                    }

                    if (radius2 > (height / 2.0))
                    {
                        radius2 = (height / 2.0);
                    }

                    graphics.DrawRoundRectangle(pen, brush, x, y, width, height, radius1 * 2, radius2 * 2);
                }
                else
                {
                    graphics.DrawRectangle(pen, brush, x, y, width, height);
                }
            }
        }

        private void ClearRectangle(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void SetClipCircle(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Draws a circle as an ellipse inside its bounding square; a radius of 0 or less draws
        /// nothing.
        /// </summary>
        private void DrawCircle(PdfGraphics graphics, XmlNode node)
        {
            double x = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("cx"), 0);
            double y = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("cy"), 0);
            double radius = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("r"), 0);

            PdfPen pen;
            PdfBrush brush;
            // Example: cx 50, cy 40 and r 10 give the box 40, 30, 20, 20, which is used both for
            // the pen and brush and for the drawing.
            SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle((x - radius), (y - radius), (2 * radius), (2 * radius)), out pen, out brush);

            if (radius > 0)
            {
                graphics.DrawEllipse(pen, brush, (x - radius), (y - radius), (2 * radius), (2 * radius));
            }
        }

        private void ClearCircle(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void SetClipEllipse(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Converts the centre and radii into the top-left corner and full size that DrawEllipse
        /// takes: cx 50, cy 40, rx 20 and ry 10 give 30, 30, 40, 20.
        /// </summary>
        private void DrawEllipse(PdfGraphics graphics, XmlNode node)
        {
            double x = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("cx"), 0);
            double y = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("cy"), 0);
            double radiusW = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("rx"), 0);
            double radiusH = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("ry"), 0);

            PdfPen pen;
            PdfBrush brush;
            SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle((x - radiusW), (y - radiusH), (2 * radiusW), (2 * radiusH)), out pen, out brush);

            if (radiusW > 0)
            {
                graphics.DrawEllipse(pen, brush, (x - radiusW), (y - radiusH), (2 * radiusW), (2 * radiusH));
            }
        }

        private void ClearEllipse(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void SetClipLine(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Draws a single segment with the pen only; the brush is resolved, but a line has no fill.
        /// </summary>
        private void DrawLineElement(PdfGraphics graphics, XmlNode node)
        {
            double x1 = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("x1"), 0);
            double y1 = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("y1"), 0);
            double x2 = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("x2"), 0);
            double y2 = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("y2"), 0);

            // The box passed for the pen and brush spans both endpoints in either order: (10,30)
            // to (40,5) gives 10, 5, 30, 25.
            double x = System.Math.Min(x1, x2);
            double x12 = System.Math.Max(x1, x2);
            double y = System.Math.Min(y1, y2);
            double y12 = System.Math.Max(y1, y2);

            PdfPen pen;
            PdfBrush brush;
            SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(x, y, (x12 - x), (y12 - y)), out pen, out brush);

            graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        private void ClearLine(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void SetClipPolygon(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Builds one subpath from the points attribute and draws it. closeShape separates polygon,
        /// which closes back to the first point, from polyline.
        /// </summary>
        private void DrawPolyLine(PdfGraphics graphics, XmlNode node, bool closeShape)
        {
            PdfPath path = new PdfPath();
            string pointsValue = "";

            if (node.Attributes.ContainsKey(this.xmlNameCache.GetName("points")))
            {
                pointsValue = node.Attributes[this.xmlNameCache.GetName("points")];
            }

            // Points are separated by whitespace, and each point is an x,y pair joined by a comma,
            // as in "10,20 30,40". A missing attribute leaves an empty string and an empty path.
            string[] split = pointsValue.Split(new[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

            bool first = true;

            for (int i = 0; i < split.Length; i++)
            {
                string[] coordinates = split[i].Split(new[] { ',' });

                double x = 0, y = 0;
                var _ = double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);

                // A token without a comma keeps y at 0, and a part that fails to parse also stays
                // 0.
                if (coordinates.Length > 1)
                {
                    double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                }
                // The first point starts the subpath, and each later point adds a straight
                // segment.
                if (first)
                {
                    path.StartSubpath(x, y);
                    first = false;
                }
                else
                {
                    path.AddLineTo(x, y);
                }
            }

            if (closeShape)
            {
                path.CloseSubpath();
            }

            PdfPen pen;
            PdfBrush brush;
            // The path's bounds serve as the box for the pen and brush.
            SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), path.Bounds, out pen, out brush);

            graphics.DrawPath(pen, brush, path);
        }

        private void ClearPolygon(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void SetClipPath(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Draws the path data in the d attribute; a missing or empty d returns before anything is
        /// built.
        /// </summary>
        private void DrawPath(PdfGraphics graphics, XmlNode node)
        {
            string dValue = "";

            if (node.Attributes.ContainsKey(this.xmlNameCache.GetName("d")))
            {
                dValue = node.Attributes[this.xmlNameCache.GetName("d")];
            }
            
            if (dValue.Length == 0)
            {
                return;
            }

            PdfPath path = new PdfPath();

            // Parsing and path building happen in one pass; the finished path is then stroked and
            // filled in a single call.
            ParsePathData(path, dValue);
            
            PdfPen pen;
            PdfBrush brush;
            SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), path.Bounds, out pen, out brush);

            graphics.DrawPath(pen, brush, path);
        }

        /// <summary>
        /// Scans path data one character at a time, gathering numbers into a buffer until the next
        /// command letter, then handing the previous command and its numbers to DrawPartial. Each
        /// number is built from integer digits plus a count of decimal places, with a sign and an
        /// optional exponent, and it is flushed by a separator, a sign, a command letter, Z or the
        /// end of the string. The path argument is appended to, which lets ApplyClipPath collect
        /// several clip children into one path.
        /// </summary>
        private void ParsePathData(PdfPath path, string dValue)
        {
            // Holds '\0' until the first command; DrawPartial has no case for it, so numbers that
            // come before any command are dropped.
            char instruction = '\0';
            // Arguments of the current command. The buffer is doubled whenever it fills; the check
            // runs at the top of every character.
            double[] numbers = new double[1024];
            int index = 0;
            bool inNumber = false;
            bool inExponent = false;
            double exponent = 0;
            double value = 0;
            // Sign of the number being built, 1 or -1.
            int negative = 1;
            // Power of ten to divide by: 1 before the decimal point, multiplied by 10 for each
            // digit after it.
            double decimalPlaces = 1;
            bool inDecimal = false;

            for (int i = 0; i < dValue.Length; i++)
            {
                if (index >= numbers.Length)
                {
                    Array.Resize(ref numbers, numbers.Length * 2);
                }

                // A command letter flushes the pending number, emits the previous command with all
                // the numbers gathered since, and then starts collecting for the new command.
                if (dValue[i] == 'M' ||
                    dValue[i] == 'm' ||
                    dValue[i] == 'L' ||
                    dValue[i] == 'l' ||
                    dValue[i] == 'H' ||
                    dValue[i] == 'h' ||
                    dValue[i] == 'V' ||
                    dValue[i] == 'v' ||
                    dValue[i] == 'C' ||
                    dValue[i] == 'c' ||
                    dValue[i] == 'S' ||
                    dValue[i] == 's' ||
                    dValue[i] == 'Q' ||
                    dValue[i] == 'q' ||
                    dValue[i] == 'T' ||
                    dValue[i] == 't' ||
                    dValue[i] == 'A' ||
                    dValue[i] == 'a')
                {
                    if (inNumber)
                    {
                        value = negative * value / decimalPlaces;
                        if (inExponent)
                        {
                            // Once an exponent has been read, exponent holds the mantissa and
                            // value holds the power, so 1.5e2 gives 1.5 * 10^2 = 150.
                            value = exponent * System.Math.Pow(10, value);
                        }

                        numbers[index] = value;
                        index += 1;

                        value = 0;
                        negative = 1;
                        decimalPlaces = 1;
                        inDecimal = false;
                    }

                    inNumber = false;
                    inExponent = false;

                    // The previous command is emitted only now, when its arguments are complete;
                    // the first letter emits '\0' with no numbers, which draws nothing.
                    DrawPartial(path, instruction, numbers, index);

                    instruction = dValue[i];
                    index = 0;
                }

                // Z first emits the pending command, then closes the subpath. The instruction is
                // reset, so numbers after Z with no new letter are dropped.
                if (dValue[i] == 'Z' || dValue[i] == 'z')
                {
                    if (inNumber)
                    {
                        value = negative * value / decimalPlaces;
                        if (inExponent)
                        {
                            value = exponent * System.Math.Pow(10, value);
                        }

                        numbers[index] = value;
                        index += 1;

                        value = 0;
                        negative = 1;
                        decimalPlaces = 1;
                        inDecimal = false;
                    }

                    inNumber = false;
                    inExponent = false;

                    DrawPartial(path, instruction, numbers, index);

                    index = 0;
                    instruction = '\0';
                    path.CloseSubpath();
                }

                // Whitespace and commas only end the current number; several in a row add nothing.
                if (dValue[i] == ' ' || dValue[i] == ',' || dValue[i] == '\t' || dValue[i] == '\n' || dValue[i] == '\r')
                {
                    if (inNumber)
                    {
                        value = negative * value / decimalPlaces;
                        if (inExponent)
                        {
                            value = exponent * System.Math.Pow(10, value);
                        }

                        numbers[index] = value;
                        index += 1;

                        value = 0;
                        negative = 1;
                        decimalPlaces = 1;
                        inDecimal = false;
                    }

                    inNumber = false;
                    inExponent = false;
                }

                // Digits are accumulated as an integer: "12.5" builds 125 with decimalPlaces 10,
                // which gives 12.5 on flush.
                if (dValue[i] >= '0' && dValue[i] <= '9')
                {
                    inNumber = true;
                    value = (value * 10) + (dValue[i] - '0');
                    if (inDecimal)
                    {
                        decimalPlaces *= 10;
                    }
                }

                // A minus sign both ends a number and starts a new negative one, so "10-5" yields
                // 10 and -5 without a separator. Directly after e, it only sets the sign of the
                // power.
                if (dValue[i] == '-')
                {
                    if (inNumber)
                    {
                        if (!inExponent)
                        {
                            numbers[index] = negative * value / decimalPlaces;
                            index += 1;

                            value = 0;
                            negative = 1;
                            decimalPlaces = 1;
                            inDecimal = false;
                        }
                    }

                    inNumber = false;
                    negative = -1;
                }

                // Only a lowercase e starts an exponent. The number read so far moves into
                // exponent as the mantissa, and the digits that follow build the power.
                if (dValue[i] == 'e')
                {
                    if (inNumber)
                    {
                        exponent = negative * value / decimalPlaces;

                        value = 0;
                        negative = 1;
                        decimalPlaces = 1;
                        inDecimal = false;
                    }

                    inNumber = false;
                    inExponent = true;
                }

                // The point only switches on decimal counting; the digits before it are already in
                // value.
                if (dValue[i] == '.')
                {
                    inDecimal = true;
                }
            }

            // The final flush below may need one more slot.
            if (index >= numbers.Length)
            {
                Array.Resize(ref numbers, numbers.Length * 2);
            }

            // A number that runs to the end of the string is flushed here, since no separator
            // follows it.
            if (inNumber)
            {
                value = negative * value / decimalPlaces;
                if (inExponent)
                {
                    value = exponent * System.Math.Pow(10, value);
                }

                numbers[index] = value;
                index += 1;

                value = 0;
                negative = 1;
                decimalPlaces = 1;
                inDecimal = false;
            }

            // The last command is emitted only if it has arguments; a trailing Z has already
            // emitted it and reset index.
            if (index > 0)
            {
                DrawPartial(path, instruction, numbers, index);
            }
        }

        /// <summary>
        /// Adds the segments of one command to the path. Lowercase letters call the relative
        /// methods and uppercase letters the absolute ones. Numbers are consumed in fixed-size
        /// groups, and a short trailing group is ignored.
        /// </summary>
        private void DrawPartial(PdfPath path, char instruction, double[] numbers, int length)
        {
            switch (instruction)
            {
                case 'm':
                    // The step equals the whole count, so this loop runs at most once and only the
                    // first pair moves; later pairs become relative lines, as SVG specifies for
                    // extra moveto pairs.
                    for (int i = 0; i < length - 1; i += length)
                    {
                        path.RelativeMoveTo(numbers[i], numbers[i + 1]);
                    }

                    for (int i = 2; i < length - 1; i += 2)
                    {
                        path.RelativeLineTo(numbers[i], numbers[i + 1]);
                    }
                    break;
                case 'M':
                    // Example: "M10 20 30 40" starts at (10,20) and draws a line to (30,40).
                    for (int i = 0; i < length - 1; i += length)
                    {
                        path.StartSubpath(numbers[i], numbers[i + 1]);
                    }

                    for (int i = 2; i < length - 1; i += 2)
                    {
                        path.AddLineTo(numbers[i], numbers[i + 1]);
                    }
                    break;
                case 'l':
                    for (int i = 0; i < length - 1; i += 2)
                    {
                        path.RelativeLineTo(numbers[i], numbers[i + 1]);
                    }
                    break;
                case 'L':
                    for (int i = 0; i < length - 1; i += 2)
                    {
                        path.AddLineTo(numbers[i], numbers[i + 1]);
                    }
                    break;
                // h and H take single numbers; each relative step moves along x only.
                case 'h':
                    for (int i = 0; i < length; i++)
                    {
                        path.RelativeLineTo(numbers[i], 0);
                    }
                    break;
                case 'H':
                    for (int i = 0; i < length; i++)
                    {
                        // H keeps the current y, which is read from the path after each segment.
                        path.AddLineTo(numbers[i], path.CurrentPoint.Y);
                    }
                    break;

                case 'v':
                    for (int i = 0; i < length; i++)
                    {
                        path.RelativeLineTo(0, numbers[i]);
                    }
                    break;
                case 'V':
                    for (int i = 0; i < length; i++)
                    {
                        path.AddLineTo(path.CurrentPoint.X, numbers[i]);
                    }
                    break;

                case 'c':
                    // c takes groups of six numbers: two control points and an end point. A
                    // seventh number would be left unused.
                    for (int i = 0; i < length - 5; i += 6)
                    {
                        path.RelativeCurveTo(numbers[i], numbers[i + 1], numbers[i + 2], numbers[i + 3], numbers[i + 4], numbers[i + 5]);
                    }
                    break;
                case 'C':
                    for (int i = 0; i < length - 5; i += 6)
                    {
                        path.AddBezierTo(numbers[i], numbers[i + 1], numbers[i + 2], numbers[i + 3], numbers[i + 4], numbers[i + 5]);
                    }
                    break;

                case 's':
                    // S and s take four numbers each, the second control point and the end point;
                    // the first control point is left to the path methods.
                    for (int i = 0; i < length - 3; i += 4)
                    {
                        path.RelativeSmoothCurveTo(numbers[i], numbers[i + 1], numbers[i + 2], numbers[i + 3]);
                    }
                    break;
                case 'S':
                    for (int i = 0; i < length - 3; i += 4)
                    {
                        path.SmoothCurveTo(numbers[i], numbers[i + 1], numbers[i + 2], numbers[i + 3]);
                    }
                    break;

                case 'q':
                    for (int i = 0; i < length - 3; i += 4)
                    {
                        path.RelativeQuadraticCurveTo(numbers[i], numbers[i + 1], numbers[i + 2], numbers[i + 3]);
                    }
                    break;
                case 'Q':
                    for (int i = 0; i < length - 3; i += 4)
                    {
                        path.QuadraticCurveTo(numbers[i], numbers[i + 1], numbers[i + 2], numbers[i + 3]);
                    }
                    break;

                case 't':
                    // T and t take only an end point per segment.
                    for (int i = 0; i < length - 1; i += 2)
                    {
                        path.RelativeSmoothQuadraticCurveTo(numbers[i], numbers[i + 1]);
                    }
                    break;
                case 'T':
                    for (int i = 0; i < length - 1; i += 2)
                    {
                        path.SmoothQuadraticCurveTo(numbers[i], numbers[i + 1]);
                    }
                    break;

                case 'a':
                case 'A':

                    double[] values = null;
                    double[] points = null;
                    PdfPoint point = null;

                    // Each arc uses seven numbers: rx, ry, x-axis rotation, large-arc flag, sweep
                    // flag, x and y. Any leftover numbers short of seven are ignored.
                    int pieces = length / 7;

                    for (int j = 0; j < pieces; j++)
                    {
                        double radiusX = numbers[(j * 7) + 0];
                        double radiusY = numbers[(j * 7) + 1];
                        double xAxisRotation = numbers[(j * 7) + 2];
                        // Any nonzero value sets the flag.
                        bool largeArcFlag = numbers[(j * 7) + 3] == 0 ? false : true;
                        bool sweepFlag = numbers[(j * 7) + 4] == 0 ? false : true;
                        double x = numbers[(j * 7) + 5];
                        double y = numbers[(j * 7) + 6];

                        // A zero radius draws a straight line to the given end point instead of an
                        // arc.
                        if (radiusX == 0 || radiusY == 0)
                        {
                            path.AddLineTo(x, y);
                        }
                        else
                        {
                            point = new PdfPoint(x, y);

                            // For lowercase a the end point is relative, so it is made absolute
                            // from the current point before conversion.
                            if (instruction == 'a')
                            {
                                point.X = path.CurrentPoint.X + point.X;
                                point.Y = path.CurrentPoint.Y + point.Y;
                            }

                            // ArcToCenter converts the endpoint form into centre form. As used
                            // below, values[2] and values[3] are the pivot for rotation, values[0]
                            // and values[1] are doubled into the box size, and values[4] and
                            // values[5] are the start and sweep angles.
                            values = SvgValueReader.ArcToCenter(path.CurrentPoint, point, radiusX, radiusY, xAxisRotation, largeArcFlag, sweepFlag);

                            // The box of the unrotated ellipse starts at the centre minus the
                            // radii: centre (50,50) with radii 20 and 10 gives 30, 40, 40, 20.
                            x = values[2] - values[0];
                            y = values[3] - values[1];

                            double width = values[0] * 2;
                            double height = values[1] * 2;
                            double startAngle = -values[4];
                            double sweepAngle = -values[5];

                            // The arc is first approximated by Bezier points around an unrotated
                            // ellipse.
                            points = ContentStreamWriter.ArcToBezier(x, y, width, height, startAngle, sweepAngle);

                            //translate arc to 0,0 (center) for rotation and translation.
                            PdfMatrix matrix = new PdfMatrix();
                            // Rotation is applied about the arc's centre: the centre is moved to
                            // the origin, the points are rotated by xAxisRotation, and the centre
                            // is moved back, each step as a separate transform of the points.
                            matrix.Translate(-values[2], -values[3]);
                            matrix.TransformPoints(points);
                            matrix = new PdfMatrix();
                            matrix.Rotate(xAxisRotation);
                            matrix.TransformPoints(points);
                            matrix = new PdfMatrix();
                            matrix.Translate(values[2], values[3]);
                            matrix.TransformPoints(points);

                            // Points come in groups of eight per segment: a start point reached by
                            // a line, then two control points and an end point.
                            for (int i = 0; i < points.Length; i += 8)
                            {
                                path.AddLineTo(points[i], points[i + 1]);
                                path.AddBezierTo(points[i + 2], points[i + 3], points[i + 4], points[i + 5], points[i + 6], points[i + 7]);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores the state only if SetClipPath saved it.
        /// </summary>
        private void ClearPath(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        private void SetClipText(PdfGraphics graphics, XmlNode node)
        {
            ApplyTransformAndClip(graphics, node);
        }

        /// <summary>
        /// Draws each child of a text element in turn, starting at the element's x and y and moving
        /// on by the size each child reports.
        /// </summary>
        private void DrawText(PdfGraphics graphics, XmlNode node)
        {
            double x = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("x"), 0);
            double y = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("y"), 0);

            PdfSize textSize = new PdfSize(0, 0);

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // Example: with x 10 and a first span 30 wide, the next span starts at 40; y moves
                // only by each span's dy.
                textSize = DrawTextSpan(graphics, node.ChildNodes[i], x, y);
                x += textSize.Width;
                y += textSize.Height;
            }
        }

        private void ClearText(PdfGraphics graphics, XmlNode node)
        {
            RestoreElementState(graphics, node);
        }

        /// <summary>
        /// Draws one span and returns how far the next span must move: its dx plus the width of its
        /// text with a trailing space, and its dy. A span without a positive font-size draws
        /// nothing and returns 0 by 0.
        /// </summary>
        private PdfSize DrawTextSpan(PdfGraphics graphics, XmlNode node, double x, double y)
        {
            PdfMatrix matrix = SvgValueReader.GetTransform(node, this.xmlNameCache.GetName("transform"));

            // The span's own transform is wrapped in a saved state so that it does not carry over
            // to later spans.
            if (matrix != null)
            {
                graphics.SaveGraphicsState();
                graphics.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            PdfSize size = new PdfSize(0, 0);
            // The span's x and y, when present, replace the running position passed in; dx and dy
            // are then added to whichever position is used.
            x = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("x"), x);
            y = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("y"), y);

            double dx = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("dx"), 0);
            double dy = SvgValueReader.GetLength(node, this.xmlNameCache.GetName("dy"), 0);

            x += dx;
            y += dy;

            // font-size is read through GetProperty and parsed as a length; an empty value leaves
            // 0.
            string sizeValue = SvgValueReader.GetProperty(node, this.xmlNameCache.GetName("font-size"));
            double fontSize = 0;

            if (sizeValue.Length > 0)
            {
                fontSize = SvgValueReader.ParseLength(sizeValue, fontSize);
            }

            if (fontSize > 0)
            {
                PdfStringHorizontalAlign horizontalAlign = PdfStringHorizontalAlign.Left;
                // Only horizontal alignment follows the SVG. Vertical alignment is always Bottom,
                // and an unknown or missing text-anchor keeps Left.
                PdfStringVerticalAlign verticalAlign = PdfStringVerticalAlign.Bottom;

                string textAnchor = SvgValueReader.GetProperty(node, this.xmlNameCache.GetName("text-anchor"));
                switch (textAnchor)
                {
                    case "start":
                        horizontalAlign = PdfStringHorizontalAlign.Left;
                        break;
                    case "middle":
                        horizontalAlign = PdfStringHorizontalAlign.Center;
                        break;
                    case "end":
                        horizontalAlign = PdfStringHorizontalAlign.Right;
                        break;
                }

                PdfFont font = this.regularFont;
                string fontStyle = SvgValueReader.GetProperty(node, this.xmlNameCache.GetName("font-style"));
                bool itallic = fontStyle == "italic" || fontStyle == "oblique";
                string fontWeight = SvgValueReader.GetProperty(node, this.xmlNameCache.GetName("font-weight"));
                // Numeric weights count as bold from 600 upward; any other value, including
                // normal, uses the regular or italic font.
                bool bold = fontWeight == "bold" || fontWeight == "bolder" || fontWeight == "600" || fontWeight == "700" || fontWeight == "800" || fontWeight == "900";

                if (bold && itallic)
                {
                    font = this.boldItalicFont;
                }
                else if (bold)
                {
                    font = this.boldFont;
                }
                else if (itallic)
                {
                    font = this.italicFont;
                }

                // The shared font's size is saved so that it can be put back once the span is
                // drawn.
                double fontSizeOriginal = font.Size;

                font.Size = fontSize;

                string textDecoration = SvgValueReader.GetProperty(node, this.xmlNameCache.GetName("text-decoration"));
                switch (textDecoration)
                {
                    case "underline":
                        font.Underline = true;
                        break;
                    case "line-through":
                        font.Strikethrough = true;
                        break;
                }

                PdfPen pen;
                PdfBrush brush;
                // The box for the pen and brush starts at x,y, is as wide as the text and is as
                // high as the font size.
                SvgValueReader.GetPenAndBrush(node, this.xmlNameCache.GetName("stroke"), this.xmlNameCache.GetName("fill"), new PdfVisualRectangle(x, y, font.GetTextWidth(node.Content), fontSize), out pen, out brush);

                PdfStringLayoutOptions options = new PdfStringLayoutOptions();
                options.X = x;
                options.Y = y;
                options.HorizontalAlign = horizontalAlign;
                options.VerticalAlign = verticalAlign;

                PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions();
                appearance.Font = font;
                appearance.Brush = brush;
                appearance.Pen = pen;

                // A space is appended both to the drawn content and to the measured width, so
                // consecutive spans are separated by one space.
                graphics.DrawString(node.Content + " ", appearance, options);

                double tx = font.GetTextWidth(node.Content + " ");

                size.Width = (dx + tx);
                size.Height = dy;

                // Resetting the size and flags leaves the shared font unchanged for the next span
                // and for other text elements.
                font.Size = fontSizeOriginal;

                font.Underline = false;
                font.Strikethrough = false;
            }

            if (node.Attributes.ContainsKey(this.xmlNameCache.GetName("transform")))
            {
                graphics.RestoreGraphicsState();
            }

            return size;
        }

        /// <summary>
        /// Set-up for shape elements: state is saved only when a transform or clip-path is present,
        /// and the node is recorded in clips so that RestoreElementState knows to restore it.
        /// </summary>
        private void ApplyTransformAndClip(PdfGraphics graphics, XmlNode node)
        {
            PdfMatrix matrix = SvgValueReader.GetTransform(node, this.xmlNameCache.GetName("transform"));
            XmlNode clipPath = SvgValueReader.GetUrlReference(node, this.xmlNameCache.GetName("clip-path"));

            if (matrix != null || clipPath != null)
            {
                graphics.SaveGraphicsState();
                // The entry is keyed by the element itself and removed on restore, so the same
                // element reached again through use starts with no entry.
                this.clips[node] = true;
            }

            if (matrix != null)
            {
                graphics.MultiplyTransform(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
            }

            if (clipPath != null)
            {
                ApplyClipPath(graphics, node, clipPath);
            }
        }

        /// <summary>
        /// Restores only for nodes that ApplyTransformAndClip saved state for; a shape with neither
        /// a transform nor a clip-path leaves the state untouched at both ends.
        /// </summary>
        private void RestoreElementState(PdfGraphics graphics, XmlNode node)
        {
            if (this.clips.ContainsKey(node))
            {
                graphics.RestoreGraphicsState();
                this.clips.Remove(node);
            }
        }

        /// <summary>
        /// Builds one clipping path from the path and rect children of the referenced clipPath
        /// element and sets it as the clip; children of other kinds add nothing.
        /// </summary>
        private void ApplyClipPath(PdfGraphics graphics, XmlNode node, XmlNode clipPath)
        {
            XmlNode child = null;
            PdfPath path = new PdfPath();

            // All children are appended to a single path, so a clipPath with two rectangles clips
            // to both areas together under the chosen fill rule.
            for (int i = 0; i < clipPath.ChildNodes.Count; i++)
            {
                child = clipPath.ChildNodes[i];

                if (child.Name.Value == "path")
                {
                    string d = null;
                    bool found = child.Attributes.TryGetValue(this.xmlNameCache.GetName("d"), out d);

                    if (d != null)
                    {
                        // ParsePathData appends to this path in the same way as when drawing.
                        ParsePathData(path, d);
                    }
                }

                // Rect children use the same radius defaulting and clamping as DrawRectangle;
                // transforms on the children are not read.
                if (child.Name.Value == "rect")
                {
                    double x = SvgValueReader.GetLength(child, this.xmlNameCache.GetName("x"), 0);
                    double y = SvgValueReader.GetLength(child, this.xmlNameCache.GetName("y"), 0);
                    double width = SvgValueReader.GetLength(child, this.xmlNameCache.GetName("width"), 0);
                    double height = SvgValueReader.GetLength(child, this.xmlNameCache.GetName("height"), 0);
                    double radius1 = SvgValueReader.GetLength(child, this.xmlNameCache.GetName("rx"), 0);
                    double radius2 = SvgValueReader.GetLength(child, this.xmlNameCache.GetName("ry"), 0);

                    if (width > 0 && height > 0)
                    {
                        if (radius1 > 0 || radius2 > 0)
                        {
                            if (radius1 <= 0)
                            {
                                radius1 = radius2;
                            }

                            if (radius2 <= 0)
                            {
                                radius2 = radius1;
                            }

                            //cant be more than half of height or width, or it "over flows"
                            if (radius1 > (width / 2.0))
                            {
                                radius1 = (width / 2.0);
                            }

                            if (radius2 > (height / 2.0))
                            {
                                radius2 = (height / 2.0);
                            }

                            path.AddRoundRectangle(x, y, width, height, radius1 * 2, radius2 * 2);
                        }
                        else
                        {
                            path.AddRectangle(x, y, width, height);
                        }
                    }
                }
            }

            string mode = null;
            // A clip-rule on the clipPath element itself takes precedence; otherwise the property
            // is read from the element that references the clipPath.
            bool value = clipPath.Attributes.TryGetValue(this.xmlNameCache.GetName("clip-rule"), out mode);

            if (mode == null)
            {
                mode = SvgValueReader.GetProperty(node, this.xmlNameCache.GetName("clip-rule"));
            }

            // Only "evenodd" selects the even-odd rule; any other value, including none, gives
            // nonzero winding.
            graphics.SetClip(path, mode == "evenodd" ? PdfFillMode.EvenOdd : PdfFillMode.NonZeroWinding);
        }
    }
}
