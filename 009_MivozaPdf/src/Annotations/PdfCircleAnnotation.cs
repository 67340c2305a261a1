/*
 * Models a circle (ellipse) markup annotation whose colours, border width and rectangle live in
 * its annotation dictionary, and rebuilds its normal appearance stream whenever one of them is
 * set. Getters read the /IC, /C and /BS entries back into colour objects and numbers. Setters
 * validate the value, write the entry and then call CreateAppearance. CreateAppearance draws an
 * ellipse inscribed in the rectangle from the current border colour and width, interior colour,
 * opacity and rotation, and stores the result as the /AP /N form XObject.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public class PdfCircleAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// A new annotation starts with a 1 by 1 rectangle and a red border colour (RGB 1,0,0), and
        /// gets an appearance right away.
        /// </summary>
        public PdfCircleAnnotation() : base ()
        {

            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Circle;
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });

            annotationType = PdfAnnotationType.Circle;
            CreateAppearance();
        }

        /// <summary>
        /// Wraps an existing dictionary; its stored entries and appearance are kept as they are and
        /// nothing is regenerated here.
        /// </summary>
        internal PdfCircleAnnotation(PdfCosDictionary container) : base(container)
        {
             annotationType = PdfAnnotationType.Circle;
        }


        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                PdfCosArray IC = AnnotationDictionary[PdfNames.IC] as PdfCosArray;
                if (IC != null)
                {
                    double[] codes = IC.CheckImage();
                    // The component count picks the colour space: 1 is gray, 3 is RGB, 4 is CMYK,
                    // and any other count yields null.
                    switch (codes.Length)
                    {
                           case 1: color = new PdfGrayColor(codes[0]); break;
                           // RGB components in 0..1 are scaled to bytes with rounding, e.g. 0.5
                           // gives 127.5 + 0.5 = 128.
                           case 3: color = new PdfRgbColor((byte)(255*codes[0] + 0.5), (byte)(255*codes[1] + 0.5), (byte)(255*codes[2] + 0.5)); break;
                           case 4: color = new PdfCmykColor(codes[0], codes[1], codes[2], codes[3]); break;
                           default: break;
                    }
                }
                return color;
            }
            set
            {
                // Nothing is written and the appearance is not rebuilt when the new value compares
                // equal to the current one.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                        {
                            throw new System.ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }
                        double[] codes = value.Components;
                        AnnotationDictionary[PdfNames.IC] = new PdfCosArray(codes);
                    }
                    else
                    {
                        // Null clears the interior colour, so the ellipse is no longer filled.
                        AnnotationDictionary[PdfNames.IC] = null;
                    }
                    CreateAppearance();
                }
            }
        }

        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;
                PdfCosArray C = AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (C != null)
                {
                    double[] codes = C.CheckImage();
                    switch (codes.Length)
                    {
                           case 1: color = new PdfGrayColor(codes[0]); break;
                           case 3: color = new PdfRgbColor((byte)(255*codes[0] + 0.5), (byte)(255*codes[1] + 0.5), (byte)(255*codes[2] + 0.5)); break;
                           case 4: color = new PdfCmykColor(codes[0], codes[1], codes[2], codes[3]); break;
                           default: break;
                    }
                }
                return color;
            }
            set
            {
                // Unlike InteriorColor, every assignment rewrites /C and rebuilds the appearance,
                // even if the colour is unchanged.
                if (value != null)
                {
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new System.ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                    double[] codes = value.Components;
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(codes);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }
                CreateAppearance();
            }
        }

        public double BorderWidth
        {
            get
            {
                // Without a /BS dictionary the width is 1.
                double width = 1;
                PdfCosDictionary BS = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (BS != null)
                {
                       width = BS.AttachTemplate("/W", 1);
                }
                return width;
            }
            set
            {
                // Zero is allowed; CreateAppearance then neither strokes the border nor writes a
                // line width.
                if (value < 0)
                {
                     throw new System.ArgumentOutOfRangeException("BorderWidth");
                }
                if (value != BorderWidth)
                {
                    PdfCosDictionary BS = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    if (BS == null)
                    {
                         BS = new PdfCosDictionary();
                         AnnotationDictionary[PdfNames.BS] = BS;
                         BS[PdfNames.S] = PdfNames.S;
                    }
                    BS[PdfNames.W] = new PdfCosNumber(value);
                    CreateAppearance();
                }
            }
        }
        
        internal override PdfStandardRectangle AnnotationRectangle
        {
            get { return base.AnnotationRectangle; }
            // Moving or resizing the rectangle rebuilds the appearance so the ellipse matches the
            // new bounds.
            set { base.AnnotationRectangle = value; CreateAppearance(); }
        }

        internal override void CreateAppearance()
        {
            PdfCosStream content = new PdfCosStream();
            content[PdfNames.Type] = PdfNames.XObject;
            content[PdfNames.Subtype] = PdfNames.Form;
            content[PdfNames.FormType] = new PdfCosNumber(1);
            {
                PdfCosArray ProcSet = new PdfCosArray();
                ProcSet.Add(PdfNames.PDF);
                PdfCosDictionary Resources = new PdfCosDictionary();
                Resources[PdfNames.ProcSet] = ProcSet;
                string rgstate = "";

                // Only an opacity in [0, 1) adds an ExtGState named /Opacity that sets both stroke
                // (CA) and fill (ca) alpha and is selected with gs at the start of the stream; 1
                // or values out of range add nothing.
                if (Opacity < 1 && Opacity >= 0)
                {
                     PdfCosDictionaryContainer EGS = new PdfCosDictionaryContainer();
                     EGS[PdfNames.Type] = PdfNames.ExtGState;
                     EGS[PdfNames.CA] = new PdfCosNumber(Opacity);
                     EGS[PdfNames.ca] = new PdfCosNumber(Opacity);
                     PdfCosDictionary ExtGState = new PdfCosDictionary();
                     ExtGState["/Opacity"] = EGS;
                     Resources[PdfNames.ExtGState] = ExtGState;
                     rgstate = "/Opacity gs\r\n";
                }

                content[PdfNames.Resources] = Resources;

                PdfStandardRectangle rect = AnnotationRectangle;
                double width = rect.Width;
                double height = rect.Height;

                int rotation = Rotation;
                // For a quarter turn the form is laid out in unrotated space, so width and height
                // swap; a 100 by 50 rectangle rotated 90 gets a 50 by 100 BBox, and the matrix
                // from PageRotationMatrix turns it back.
                if ((rotation == 90) || (rotation == -90) || (rotation == 270) || (rotation == -270))
                {
                      width = rect.Height;
                      height = rect.Width;
                }

                double[] BBox = { 0, 0, width, height };
                content[PdfNames.BBox] = new PdfCosArray(BBox);

                double[] matrix = ContentStreamWriter.PageRotationMatrix(BBox, rotation);
                content[PdfNames.Matrix] = new PdfCosArray(matrix);

                content.InternalStream = new PdfBlockStream();

                PdfTokenWriter.WriteString(content.InternalStream, rgstate);

                var width2 = BorderWidth;
                // pm indexes the painting operator: 2 for a stroked border plus 1 for a filled
                // interior, so both give 3 and B (fill and stroke), fill alone gives f, stroke
                // alone gives S, and neither leaves the path unpainted.
                string[] paint = { "", "f", "S", "B" };
                int pm = 0;
                // A border colour counts only when the width is positive; with a zero width the
                // path is not stroked even if /C is set.
                if ((BorderColor != null) && (width2 > 0))
                {
                    int length = BorderColor.GetComponents(doubleBuffer, 0);
                    PdfTokenWriter.WriteDeviceColor(content.InternalStream, doubleBuffer, 0, length, true);
                    pm = 2;
                }
                if (InteriorColor != null)
                {
                    int length = InteriorColor.GetComponents(doubleBuffer, 0);
                    PdfTokenWriter.WriteDeviceColor(content.InternalStream, doubleBuffer, 0, length, false);
                    pm += 1;
                }
                if (width2 > 0)
                {
                    PdfTokenWriter.WriteNumbers(content.InternalStream, new double[] { width2 });
                    PdfTokenWriter.WriteString(content.InternalStream, "w\n");
                }

                // k scales the control points so each of the four cubic Bezier curves below
                // approximates a quarter of the ellipse.
                double k = 0.5522999763488770;
                double a = width / 2;
                double b = height / 2;
                // Radii shrink by half the border width plus 1 so the stroke stays inside the
                // BBox; for a 100 by 50 box with width 2, the centre is (50, 25) and the radii are
                // 48 and 23.
                double x = (width - width2) / 2 - 1;
                double y = (height - width2) / 2 - 1;
                // The path starts at the rightmost point, (98, 25) in that example, and runs
                // through the top, left and bottom points back to it.
                PdfTokenWriter.WriteNumbers(content.InternalStream, new double[] { a + x, b });
                PdfTokenWriter.WriteString(content.InternalStream, "m\n");
                PdfTokenWriter.WriteNumbers(content.InternalStream, new double[] { a + x, b + y * k, a + x * k, b + y, a, b + y });
                PdfTokenWriter.WriteString(content.InternalStream, "c\n");
                PdfTokenWriter.WriteNumbers(content.InternalStream, new double[] { a - x * k, b + y, a - x, b + y * k, a - x, b });
                PdfTokenWriter.WriteString(content.InternalStream, "c\n");
                PdfTokenWriter.WriteNumbers(content.InternalStream, new double[] { a - x, b - y * k, a - x * k, b - y, a, b - y });
                PdfTokenWriter.WriteString(content.InternalStream, "c\n");
                PdfTokenWriter.WriteNumbers(content.InternalStream, new double[] { a + x * k, b - y, a + x, b - y * k, a + x, b });
                PdfTokenWriter.WriteString(content.InternalStream, "c\n");

                PdfTokenWriter.WriteString(content.InternalStream, paint[pm] + "\n");

                // The finished content is Flate-compressed, and /Filter records this so readers
                // decode the stream before running it.
                content.InternalStream = StreamFilters.FlateEncode(content.InternalStream);
                content[PdfNames.Filter] = PdfNames.FlateDecode;

                // The new form replaces any previous /AP entry as the normal appearance and is
                // also kept in the appearance field.
                PdfCosDictionary AP = new PdfCosDictionary();
                AP[PdfNames.N] = content;
                AnnotationDictionary[PdfNames.AP] = AP;

                appearance = new PdfAnnotationAppearance(content);
            }
        }
    }
}
