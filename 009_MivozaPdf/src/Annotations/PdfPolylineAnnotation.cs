/*
 * Models a polyline markup annotation as entries in its annotation dictionary and rebuilds its
 * appearance form after each change. The default constructor seeds Subtype, Rect and C and then
 * draws an appearance. The Points setter converts visual points to standard page coordinates,
 * stores them in Vertices and derives Rect from them. The color and width setters also end by
 * calling CreateAppearance, which reads Vertices, Rect, C, IC, BS and Opacity back out of the
 * dictionary and writes a Flate-compressed form XObject as the normal appearance. Points therefore
 * needs Page to be set, and CreateAppearance depends on Rect already matching the vertices.
 */
using System;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;



namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Polyline annotation.
    /// </summary>
    public class PdfPolylineAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPolylineAnnotation"/> class.
        /// </summary>
        public PdfPolylineAnnotation()
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.PolyLine;
            // A placeholder unit rectangle; the Points setter replaces it once at least one
            // non-null point is stored.
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // The default line color is RGB red, so a new annotation strokes its path as soon as
            // it has points.
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            annotationType = PdfAnnotationType.Polyline;
            // Draws an appearance right away, so the dictionary has an AP entry even before any
            // vertices exist.
            CreateAppearance();
        }

        /// <summary>
        /// Wraps an existing dictionary without writing any defaults or rebuilding the appearance,
        /// so the stored entries stay as they are.
        /// </summary>
        internal PdfPolylineAnnotation(PdfCosDictionary firstWindow)
            : base(firstWindow)
        {
            annotationType = PdfAnnotationType.Polyline;
        }

        /// <summary>
        /// Specifies the points for the polyline / polygon annotation.
        /// </summary>
        public PdfPoint[] Points
        {
            get
            {
                PdfPoint[] points = null;

                // Vertices is a flat array of alternating x and y values in standard page
                // coordinates.
                PdfCosArray verticesArray = AnnotationDictionary[PdfNames.Vertices] as PdfCosArray;

                if (verticesArray != null)
                {
                    if (verticesArray.Length > 0)
                    {
                        // Integer division drops a trailing unpaired value: a 5-element array
                        // yields 2 points, and an empty array leaves the result null.
                        points = new PdfPoint[verticesArray.Length / 2];

                        for (int i = 0; i < points.Length; i++)
                        {
                            double x = verticesArray.GetElementAsNumber(2 * i);
                            double y = verticesArray.GetElementAsNumber(2 * i + 1);

                            // Without a page there is nothing to convert against, so the raw
                            // stored coordinates are returned as they are.
                            if (Page != null)
                            {
                                points[i] = PdfPageHelper.ConvertStandardPointToVisual(new PdfPoint(x, y), Page);
                            }
                            else
                            {
                                points[i] = new PdfPoint(x, y);
                            }
                        }
                    }
                }

                return points;
            }
            set
            {
                // The conversion from visual to standard coordinates needs the page, so the setter
                // refuses to run until the annotation is on one.
                if (Page == null)
                {
                    throw new ArgumentException("You must add the annotation to a page before setting the Points property.");
                }

                if (value == null)
                {
                    // Clearing the points returns early, so Rect and the existing appearance keep
                    // their previous values.
                    AnnotationDictionary[PdfNames.Vertices] = null;
                    return;
                }

                // Sentinels sized so that any realistic page coordinate replaces them on the first
                // non-null point.
                double minX = 999999;
                double minY = 999999;
                double maxX = -999999;
                double maxY = -999999;
                bool pointAdded = false;

                PdfCosArray verticesArray = new PdfCosArray();
                // The array is attached before it is filled, so an input of only null entries
                // leaves an empty Vertices array and an unchanged Rect.
                AnnotationDictionary[PdfNames.Vertices] = verticesArray;

                for (int i = 0; i < value.Length; i++)
                {
                    // Null entries are skipped, so they neither add vertices nor affect the
                    // bounds.
                    if (value[i] != null)
                    {
                        PdfPoint point = PdfPageHelper.ConvertVisualPointToStandard(value[i], Page);

                        verticesArray.Add(new PdfCosNumber(point.X));
                        verticesArray.Add(new PdfCosNumber(point.Y));

                        if (point.X < minX)
                        {
                            minX = point.X;
                        }

                        if (point.X > maxX)
                        {
                            maxX = point.X;
                        }

                        if (point.Y < minY)
                        {
                            minY = point.Y;
                        }

                        if (point.Y > maxY)
                        {
                            maxY = point.Y;
                        }

                        pointAdded = true;
                    }
                }

                if (pointAdded == true)
                {
                    // Pads the bounding box by 25 units on every side: points (10,20) and (110,70)
                    // give Rect [-15, -5, 135, 95].
                    AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { minX - 25, minY - 25, maxX + 25, maxY + 25 });
                }

                // Runs after Rect is updated because the appearance offsets each vertex by the
                // Rect's lower-left corner.
                CreateAppearance();
            }
        }

        /// <summary>
        /// Specifies the visual rect outlining the annotation.
        /// </summary>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                // Rect is derived from the vertices in the Points setter, so setting it directly
                // is rejected.
                throw new InvalidOperationException("VisualRectangle property cannot be set for polyline / polygon annotations, use the Points property instead.");
            }
        }

        /// <summary>
        /// Specifies the interior (fill) color for the polyline / polygon annotation.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                PdfCosArray iColorArray = AnnotationDictionary[PdfNames.IC] as PdfCosArray;

                if (iColorArray != null)
                {
                    // A stored component count of 1, 3 or 4 selects gray, RGB or CMYK; any other
                    // length makes the getter return null.
                    double[] typedColor = iColorArray.CheckImage();

                    switch (typedColor.Length)
                    {
                        case 1:
                            {
                                color = new PdfGrayColor(typedColor[0]);

                                break;
                            }
                        case 3:
                            {
                                // RGB components are stored in the 0 to 1 range and rounded to
                                // bytes, so 0.5 becomes (byte)128.
                                color = new PdfRgbColor(
                                    (byte)(255 * typedColor[0] + 0.5),
                                    (byte)(255 * typedColor[1] + 0.5),
                                    (byte)(255 * typedColor[2] + 0.5));

                                break;
                            }
                        case 4:
                            {
                                color = new PdfCmykColor(typedColor[0], typedColor[1], typedColor[2], typedColor[3]);

                                break;
                            }
                    }
                }

                return color;
            }
            set
            {
                // Only a changed value rewrites IC and rebuilds the appearance.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                        {
                            if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                            {
                                if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                                {
                                    throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                                }
                            }
                        }

                        // The color's components are stored unchanged as the IC array.
                        double[] iColor = value.Components;
                        AnnotationDictionary[PdfNames.IC] = new PdfCosArray(iColor);
                    }
                    else
                    {
                        AnnotationDictionary[PdfNames.IC] = null;
                    }

                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Specifies the line color for the polyline / polygon annotation.
        /// </summary>
        public PdfColor LineColor
        {
            // Reads C in the same way InteriorColor reads IC, with the same length-to-color
            // mapping.
            get
            {
                PdfColor color = null;

                PdfCosArray lColorArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;

                if (lColorArray != null)
                {
                    double[] typedColor = lColorArray.CheckImage();

                    switch (typedColor.Length)
                    {
                        case 1:
                            {
                                color = new PdfGrayColor(typedColor[0]);

                                break;
                            }
                        case 3:
                            {
                                color = new PdfRgbColor(
                                    (byte)(255 * typedColor[0] + 0.5),
                                    (byte)(255 * typedColor[1] + 0.5),
                                    (byte)(255 * typedColor[2] + 0.5));

                                break;
                            }
                        case 4:
                            {
                                color = new PdfCmykColor(typedColor[0], typedColor[1], typedColor[2], typedColor[3]);

                                break;
                            }
                    }
                }

                return color;
            }
            set
            {
                // Unlike InteriorColor, this setter does not compare with the current value, so
                // every assignment rebuilds the appearance.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                        {
                            if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                            {
                                throw new ArgumentOutOfRangeException("LineColor", "LineColor must be Gray, RGB or CMYK.");
                            }
                        }
                    }

                    double[] lColor = value.Components;
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(lColor);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }

                CreateAppearance();
            }
        }

        /// <summary>
        /// Specifies the width for the line of the polyline / polygon annotation.
        /// </summary>
        public double LineWidth
        {
            get
            {
                // When there is no BS dictionary, the width falls back to 1.
                double lineWidth = 1;
                PdfCosDictionary bsDictionary = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

                if (bsDictionary != null)
                {
                    lineWidth = bsDictionary.AttachTemplate("/W", 1);
                }

                return lineWidth;
            }
            set
            {
                // Zero is accepted; CreateAppearance then skips both the stroke color and the
                // width operator.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("LineWidth");
                }

                if (value != LineWidth)
                {
                    PdfCosDictionary bsDictionary = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;

                    // A missing BS dictionary is created on the first width change and attached to
                    // the annotation.
                    if (bsDictionary == null)
                    {
                        bsDictionary = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = bsDictionary;
                        bsDictionary[PdfNames.S] = PdfNames.S;
                    }

                    bsDictionary[PdfNames.W] = new PdfCosNumber(value);

                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Builds the normal appearance as a form XObject whose content is written in this order:
        /// the graphics state, the colors, the line width, and then the path with its paint
        /// operator.
        /// </summary>
        internal override void CreateAppearance()
        {
            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
            PdfCosArray procSets = new PdfCosArray();
            procSets.Add(PdfNames.PDF);
            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSets;
            string extGraphics = "";

            // Only opacities in [0, 1) add an ExtGState named /Opacity that sets both stroke (CA)
            // and fill (ca) alpha; it is written first so it applies to everything drawn after it.
            if ((Opacity < 1) && (Opacity >= 0))
            {
                PdfCosDictionaryContainer opacity = new PdfCosDictionaryContainer();
                opacity[PdfNames.Type] = PdfNames.ExtGState;
                opacity[PdfNames.CA] = new PdfCosNumber(Opacity);
                opacity[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary extGState = new PdfCosDictionary();
                extGState["/Opacity"] = opacity;
                resources[PdfNames.ExtGState] = extGState;
                extGraphics = "/Opacity gs\r\n";
            }

            appearanceStream[PdfNames.Resources] = resources;
            appearanceStream.InternalStream = new PdfBlockStream();
            PdfTokenWriter.WriteString(appearanceStream.InternalStream, extGraphics);

            PdfStandardRectangle rect = AnnotationRectangle;
            double w = rect.Width;
            double h = rect.Height;
            // For quarter-turn rotations the box width and height are swapped before the BBox is
            // built, and the Matrix comes from PageRotationMatrix using the same angle.
            int angle = Rotation;

            if ((angle == 90) || (angle == -90) || (angle == 270) || (angle == -270))
            {
                w = rect.Height;
                h = rect.Width;
                double scaleX = rect.Width / w;
                double scaleY = rect.Height / h;
                PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { scaleY, 0, 0, scaleX });
                PdfTokenWriter.WriteString(appearanceStream.InternalStream, "0 0 cm\n");
            }

            // The BBox starts at the origin, so the vertex coordinates below are shifted to be
            // relative to Rect's lower-left corner.
            double[] bbox = new double[] { 0, 0, w, h };
            appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);
            double[] matrix = ContentStreamWriter.PageRotationMatrix(bbox, angle);
            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);
            double lWidth = LineWidth;
            // pathIndex picks the paint operator: 0 writes nothing, 1 fills (f), 2 strokes (S),
            // and 3 fills and strokes (B).
            string[] pathPaint = { "", "f", "S", "B" };
            int pathIndex = 0;

            // A stroke needs both a line color and a positive width; this sets pathIndex to 2 and
            // writes the color as a stroke color.
            if ((LineColor != null) && (lWidth > 0))
            {
                // GetComponents fills doubleBuffer and returns the component count, which tells
                // WriteDeviceColor how many values to emit.
                int pathDouble = LineColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, pathDouble, true);
                pathIndex = 2;
            }

            if (InteriorColor != null)
            {
                int pathIndexD = InteriorColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, pathIndexD, false);
                // Adding the fill raises pathIndex to 3 (B) when a stroke is set, or to 1 (f) when
                // only an interior color exists.
                pathIndex++;
            }

            if (lWidth > 0)
            {
                PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { lWidth });
                PdfTokenWriter.WriteString(appearanceStream.InternalStream, "w\n");
            }

            PdfCosArray verticesArray = AnnotationDictionary[PdfNames.Vertices] as PdfCosArray;

            if (verticesArray != null)
            {
                if (verticesArray.Length > 0)
                {
                    double[] vertices = verticesArray.CheckImage();

                    // The first x,y pair starts the path with m; a lone x value draws nothing.
                    if (vertices.Length > 1)
                    {
                        // With Rect LL at (-15,-5), a vertex at (10,20) is written as (25,25),
                        // which is the 25-unit padding from the Points setter.
                        double x0 = vertices[0] - rect.LLX;
                        double y0 = vertices[1] - rect.LLY;
                        PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { x0, y0 });
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "m\n");
                    }

                    // Each remaining complete pair adds a segment with l, and a trailing unpaired
                    // value is ignored.
                    for (int i = 2; i + 1 < vertices.Length; i += 2)
                    {
                        double xi = vertices[i] - rect.LLX;
                        double yi = vertices[i + 1] - rect.LLY;
                        PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { xi, yi });
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "l\n");
                    }

                    // The paint operator is written only when there are at least two points; a
                    // single point leaves an open m with no paint.
                    if (vertices.Length > 3)
                    {
                        // Polygon annotations share this method and close the path with h before
                        // it is painted.
                        if (annotationType == PdfAnnotationType.Polygon)
                        {
                            PdfTokenWriter.WriteString(appearanceStream.InternalStream, "h ");
                        }

                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, pathPaint[pathIndex] + "\n");
                    }
                }
            }

            // Compression runs after all content has been written, and Filter is set so readers
            // decode the stream.
            appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);
            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = appearanceStream;
            // Replaces any earlier AP dictionary, so only the latest appearance remains as the
            // normal appearance.
            AnnotationDictionary[PdfNames.AP] = ap;
            appearance = new PdfAnnotationAppearance(appearanceStream);
        }
    }
}
