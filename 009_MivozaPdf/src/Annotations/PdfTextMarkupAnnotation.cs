/*
 * Builds and maintains a text markup annotation (highlight, underline, strike-out or squiggly) as
 * an annotation dictionary plus a generated normal appearance stream. Each public setter writes
 * its entry into AnnotationDictionary and then calls CreateAppearance. CreateAppearance reads the
 * subtype, color, opacity, rectangle and rotation back and replaces the AP entry. Any change that
 * should show on the page must go through these setters or be followed by a CreateAppearance call.
 * The rectangle setter also rewrites QuadPoints as one quadrilateral covering the whole rectangle.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public class PdfTextMarkupAnnotation : PdfMarkupAnnotation
    {
        #region Constructors

        /// <summary>
        /// Create a PdfTextMarkupAnnotation and initialize annotation dictionary entries.
        /// </summary>
        public PdfTextMarkupAnnotation()
        {
            // Subtype, Rect and C must be set before CreateAppearance below, because it reads all
            // three. The defaults give a one-unit highlight with color components 1, 1, 0.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Highlight as PdfCosObject;
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 0 });

            annotationType = PdfAnnotationType.TextMarkup;

            CreateAppearance();
        }

        /// <summary>
        /// Initializes a PdfTextMarkupAnnotation from an existing pdf annotation dictionary.
        /// </summary>
        /// <param name="annotationDictionary">The existing pdf annotation dictionary.</param>
        internal PdfTextMarkupAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {

        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the PdfTextMarkupAnnotationType.
        /// </summary>
        public PdfTextMarkupAnnotationType TextMarkupType
        {
            get
            {
                PdfTextMarkupAnnotationType type = PdfTextMarkupAnnotationType.Highlight;

                // Any Subtype other than the four names checked below leaves the type at
                // Highlight.
                string subtype = AnnotationDictionary.CleanPath("/Subtype", "");

                if (subtype == "/Highlight")
                {
                    type = PdfTextMarkupAnnotationType.Highlight;
                }
                else if (subtype == "/Squiggly")
                {
                    type = PdfTextMarkupAnnotationType.Squiggly;
                }
                else if (subtype == "/StrikeOut")
                {
                    type = PdfTextMarkupAnnotationType.StrikeOut;
                }
                else if (subtype == "/Underline")
                {
                    type = PdfTextMarkupAnnotationType.Underline;
                }

                return type;
            }
            set
            {
                // Comparing with the current subtype first means an unchanged value skips
                // rebuilding the appearance. The name comes from the enum member's name, so
                // StrikeOut becomes /StrikeOut.
                if (value != TextMarkupType)
                {
                    AnnotationDictionary[PdfNames.Subtype] = new PdfCosName("/" + value.ToString());

                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the annotation rectangle including left, right, top and bottom coordinates in the default coordinate system.
        /// </summary>
        internal override PdfStandardRectangle AnnotationRectangle
        {
            get
            {
                return base.AnnotationRectangle;
            }
            set
            {
                base.AnnotationRectangle = value;

                // The corners are listed upper-left, upper-right, lower-left, lower-right. For LLX
                // 10, LLY 20, URX 110, URY 40 the array is 10 40 110 40 10 20 110 20.
                AnnotationDictionary[PdfNames.QuadPoints] = new PdfCosArray(new double[] { value.LLX, value.URY, value.URX, value.URY, value.LLX, value.LLY, value.URX, value.LLY });

                // The appearance is rebuilt because the BBox and the drawn geometry depend on the
                // rectangle's width and height.
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the text markup annotation color.
        /// </summary>
        public PdfColor TextMarkupColor
        {
            get
            {
                PdfColor color = null;

                PdfCosArray cArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;

                if (cArray != null)
                {
                    double[] colorValues = cArray.CheckImage();

                    // The component count picks the color: 1 for gray, 3 for RGB, 4 for CMYK. Any
                    // other count returns null, as does a missing C array.
                    switch (colorValues.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(colorValues[0]);
                            break;
                        case 3:
                            // Components are scaled to bytes with rounding. For example, 0.5 gives
                            // 255 × 0.5 + 0.5 = 128 after the cast.
                            color = new PdfRgbColor((byte)((255d * colorValues[0]) + 0.5), (byte)((255d * colorValues[1]) + 0.5), (byte)((255d * colorValues[2]) + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(colorValues[0], colorValues[1], colorValues[2], colorValues[3]);
                            break;
                        default:
                            break;
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Other color spaces are rejected before anything is written, so C and the
                    // appearance stay as they were.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("TextMarkupColor", @"TextMarkupColor must be Gray, RGB or CMYK.");
                    }

                    double[] colorValues = value.Components;

                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(colorValues);
                }
                else
                {
                    // After this, the getter returns null and CreateAppearance draws no markup.
                    AnnotationDictionary[PdfNames.C] = null;
                }

                CreateAppearance();
            }
        }

        #endregion Public Properties

        #region Protected Methods

        internal override void CreateAppearance()
        {
            PdfCosStream appearanceStream = new PdfCosStream();

            appearanceStream[PdfNames.Type] = PdfNames.XObject;
            appearanceStream[PdfNames.Subtype] = PdfNames.Form;
            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procsetArray = new PdfCosArray();
            procsetArray.Add(PdfNames.PDF);

            PdfCosDictionary appearanceResourceDictionary = new PdfCosDictionary();
            appearanceResourceDictionary[PdfNames.ProcSet] = procsetArray;

            string opacityText = "";

            // Highlight always uses the multiply blend state and ignores Opacity. Other subtypes
            // get a blend-and-alpha state only when Opacity is at least 0 and below 1, so an
            // opaque markup writes no gs operator.
            if (TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
            {
                PdfCosDictionaryContainer extGStateDictionary = new PdfCosDictionaryContainer();
                extGStateDictionary[PdfNames.Type] = PdfNames.ExtGState;
                extGStateDictionary[PdfNames.BM] = PdfNames.Multiply;

                PdfCosDictionary gsDictionary = new PdfCosDictionary();
                gsDictionary["/MultiplyBlendMode"] = extGStateDictionary;

                appearanceResourceDictionary[PdfNames.ExtGState] = gsDictionary;

                opacityText = "/MultiplyBlendMode gs\r\n";
            }
            else if (Opacity < 1d && Opacity >= 0d)
            {
                PdfCosDictionaryContainer extGStateDictionary = new PdfCosDictionaryContainer();
                extGStateDictionary[PdfNames.Type] = PdfNames.ExtGState;
                // CA and ca give stroking and non-stroking alpha the same value.
                extGStateDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGStateDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);
                extGStateDictionary[PdfNames.BM] = PdfNames.Multiply;

                PdfCosDictionary gsDictionary = new PdfCosDictionary();
                gsDictionary["/Opacity"] = extGStateDictionary;

                appearanceResourceDictionary[PdfNames.ExtGState] = gsDictionary;

                opacityText = "/Opacity gs\r\n";
            }

            appearanceStream[PdfNames.Resources] = appearanceResourceDictionary;

            PdfStandardRectangle rect = AnnotationRectangle;

            double width = rect.Width;
            double height = rect.Height;

            int rotation = Rotation;

            // A quarter or three-quarter turn swaps the sides. A 100 by 20 rectangle with Rotation
            // 90 gets BBox 0 0 20 100, and the matrix below is derived from that box and the
            // rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = rect.Height;
                height = rect.Width;
            }

            double[] bboxArray = new double[] { 0, 0, width, height };

            appearanceStream[PdfNames.BBox] = new PdfCosArray(bboxArray);

            double[] matrixArray = ContentStreamWriter.PageRotationMatrix(bboxArray, rotation);

            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixArray);

            appearanceStream.InternalStream = new PdfBlockStream();
            // The gs text is written first so its graphics state covers everything drawn after it.
            // It is empty when no state was added above.
            PdfTokenWriter.WriteString(appearanceStream.InternalStream, opacityText);

            PdfColor color = TextMarkupColor;

            if (color != null)
            {
                // GetComponents fills the inherited doubleBuffer and returns an operator code that
                // WriteDeviceColor uses with that buffer. The final WriteDeviceColor argument is
                // false only for the filled highlight.
                int colorOperator = color.GetComponents(doubleBuffer, 0);

                switch (TextMarkupType)
                {
                    case PdfTextMarkupAnnotationType.Highlight:

                        PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, colorOperator, false);

                        // Fills a rectangle covering the whole box, from 0 0 to width by height.
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "0 0 ");

                        PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { width, height });
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "re f");

                        break;
                    case PdfTextMarkupAnnotationType.Underline:

                        // Strokes a 1-unit-wide line half a unit above the bottom edge, across the
                        // full width.
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "1 w ");

                        PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, colorOperator, true);

                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "0 0.5 m ");

                        PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { width });
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "0.5 l S");


                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:

                        // Strokes a horizontal line at half the box height.
                        PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, colorOperator, true);

                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "0 ");

                        PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { height / 2 });
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "m ");

                        PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { width, height / 2 });
                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, " l S");

                        break;
                    case PdfTextMarkupAnnotationType.Squiggly:

                        PdfTokenWriter.WriteDeviceColor(appearanceStream.InternalStream, doubleBuffer, 0, colorOperator, true);

                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "0 0 m ");

                        bool moveUp = true;

                        double step = 2;

                        // Points step 2 units along x, alternating y between 2 and 0. For width 7
                        // they are (2,2), (4,0), (6,2). A width of 2 or less draws no segment at
                        // all.
                        for (double x = step; x < width; x += step)
                        {
                            PdfTokenWriter.WriteNumbers(appearanceStream.InternalStream, new double[] { x, moveUp ? step : 0 });

                            PdfTokenWriter.WriteString(appearanceStream.InternalStream, "l ");

                            moveUp = !moveUp;
                        }

                        PdfTokenWriter.WriteString(appearanceStream.InternalStream, "S");

                        break;
                }
            }

            // Compression happens only after all operators are written, and Filter is set to
            // match.
            appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);

            appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary apDictionary = new PdfCosDictionary();
            apDictionary[PdfNames.N] = appearanceStream;

            // Replaces any existing AP dictionary with one holding only the new normal appearance.
            // The appearance field below is updated to the same stream.
            AnnotationDictionary[PdfNames.AP] = apDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        #endregion Protected Methods
    }
}
