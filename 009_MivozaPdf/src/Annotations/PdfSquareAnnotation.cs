/*
 * Builds a Square annotation whose dictionary stores the rectangle, the border color under C, the
 * interior color under IC and the border width in the BS dictionary, and regenerates a Form
 * XObject appearance from those values. Each setter that changes the look writes its dictionary
 * entry first and then calls CreateAppearance, which reads the values back through the getters, so
 * the stored entries and the drawn stream stay in step. The public constructor fills in defaults
 * and draws at once. The dictionary constructor only sets the type, so a loaded annotation is
 * redrawn only after a setter or a rectangle change.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a Square annotation.
    /// </summary>
    public class PdfSquareAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Initialize instance of <see cref="PdfSquareAnnotation"/> class.
        /// </summary>
        public PdfSquareAnnotation()
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Square;
            // The default rectangle is 1 by 1 and the border is the array 1 0 0, which BorderColor
            // reads back as RGB 255, 0, 0; no IC or BS entry is written, so the square starts with
            // no fill and a border width of 1.0.
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
            annotationType = PdfAnnotationType.Square;
            // CreateAppearance reads the rectangle and colors stored above, so it has to come
            // after them.
            CreateAppearance();
        }

        /// <summary>
        /// Initialize instance of <see cref="PdfSquareAnnotation"/> class.
        /// </summary>
        /// <param name="dictionary">The annotation dictionary.</param>
        internal PdfSquareAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // No appearance is generated here, so an AP stream already in the dictionary stays
            // until a setter or a rectangle change rebuilds it.
            annotationType = PdfAnnotationType.Square;
        }

        /// <summary>
        /// Gets or sets the interior color for the circle or square annotation.
        /// </summary>
        /// <value>
        /// The interior color.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">InteriorColor must be Gray, RGB or CMYK.</exception>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;
                // The number of entries in the IC array picks the color model: 1 gives gray, 3
                // gives RGB and 4 gives CMYK; any other count, or no array, yields null, which
                // CreateAppearance treats as no fill.
                PdfCosArray pdfCosArray = AnnotationDictionary[PdfNames.IC] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] components = pdfCosArray.CheckImage();
                    int count = components.Length;
                    if (count != 1)
                    {
                        if (count != 3)
                        {
                            if (count == 4)
                            {
                                result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            }
                        }
                        else
                        {
                            // RGB components in 0..1 are scaled to bytes with rounding, e.g. 0.5
                            // becomes (byte)(127.5 + 0.5) = 128.
                            result = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                        }
                    }
                    else
                    {
                        result = new PdfGrayColor(components[0]);
                    }
                }
                return result;
            }
            set
            {
                // When the current color compares equal to value, nothing is written and the
                // appearance is not rebuilt.
                if (InteriorColor != value)
                {
                    if (value != null)
                    {
                        // Only gray, RGB and CMYK are accepted, matching the 1, 3 and 4 component
                        // counts the getter can read back.
                        if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                        {
                            throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                        }
                        double[] colorComponents = value.Components;
                        AnnotationDictionary[PdfNames.IC] = new PdfCosArray(colorComponents);
                    }
                    else
                    {
                        // Removing IC clears the fill, so the rebuilt appearance has no interior
                        // color.
                        AnnotationDictionary[PdfNames.IC] = null;
                    }
                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">BorderColor must be Gray, RGB or CMYK.</exception>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor result = null;
                // Read the same way as InteriorColor but from C; a null result means
                // CreateAppearance draws no border.
                PdfCosArray pdfCosArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (pdfCosArray != null)
                {
                    double[] components = pdfCosArray.CheckImage();
                    int count = components.Length;
                    if (count != 1)
                    {
                        if (count != 3)
                        {
                            if (count == 4)
                            {
                                result = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            }
                        }
                        else
                        {
                            result = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                        }
                    }
                    else
                    {
                        result = new PdfGrayColor(components[0]);
                    }
                }
                return result;
            }
            set
            {
                // Unlike InteriorColor, this setter has no equality check, so each assignment
                // rebuilds the appearance even when the color is unchanged.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                    double[] colorComponents = value.Components;
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    AnnotationDictionary[PdfNames.C] = null;
                }
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the width of the border to draw border.
        /// </summary>
        /// <value>
        /// The width of the border.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">BorderWidth</exception>
        public double BorderWidth
        {
            get
            {
                // 1.0 is returned both when there is no BS dictionary and when BS has no W entry.
                double result = 1.0;
                PdfCosDictionary pdfCosDictionary = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (pdfCosDictionary != null)
                {
                    result = pdfCosDictionary.AttachTemplate("/W", 1.0);
                }
                return result;
            }
            set
            {
                // Zero is allowed and makes CreateAppearance skip both the border stroke and the
                // line-width operator.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                if (value != BorderWidth)
                {
                    PdfCosDictionary pdfCosDictionary = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    // A missing BS dictionary is created and its S entry set to the S name before
                    // the width is stored, so the dictionary carries a style along with W.
                    if (pdfCosDictionary == null)
                    {
                        pdfCosDictionary = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = pdfCosDictionary;
                        pdfCosDictionary[PdfNames.S] = PdfNames.S;
                    }
                    pdfCosDictionary[PdfNames.W] = new PdfCosNumber(value);
                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the annotation rectangle.
        /// </summary>
        /// <value>
        /// The annotation rectangle.
        /// </value>
        internal override PdfStandardRectangle AnnotationRectangle
        {
            get
            {
                return base.AnnotationRectangle;
            }
            set
            {
                // The appearance is rebuilt after the base setter so its BBox and drawn rectangle
                // match the new size.
                base.AnnotationRectangle = value;
                CreateAppearance();
            }
        }

        /// <summary>
        /// Rebuilds the normal appearance from scratch on each call and replaces the whole AP
        /// dictionary with one holding only N, so any other appearance entries it had are dropped.
        /// </summary>
        internal override void CreateAppearance()
        {
            PdfCosStream pdfCosStream = new PdfCosStream();
            pdfCosStream[PdfNames.Type] = PdfNames.XObject;
            pdfCosStream[PdfNames.Subtype] = PdfNames.Form;
            pdfCosStream[PdfNames.FormType] = new PdfCosNumber(1.0);
            PdfCosArray value = new PdfCosArray
            {
                PdfNames.PDF
            };
            PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
            pdfCosDictionary[PdfNames.ProcSet] = value;
            string opacityOperator = "";
            // An opacity in [0, 1) adds an ExtGState named Opacity with both CA and ca set, and
            // the stream begins with the gs operator that selects it; an opacity of 1.0 or outside
            // that range writes no transparency.
            if (Opacity < 1.0 && Opacity >= 0.0)
            {
                PdfCosDictionaryContainer pdfCosDictionary2 = new PdfCosDictionaryContainer();
                pdfCosDictionary2[PdfNames.Type] = PdfNames.ExtGState;
                pdfCosDictionary2[PdfNames.CA] = new PdfCosNumber(Opacity);
                pdfCosDictionary2[PdfNames.ca] = new PdfCosNumber(Opacity);
                PdfCosDictionary pdfCosDictionary3 = new PdfCosDictionary();
                pdfCosDictionary3["/Opacity"] = pdfCosDictionary2;
                pdfCosDictionary[PdfNames.ExtGState] = pdfCosDictionary3;
                opacityOperator = "/Opacity gs\r\n";
            }
            pdfCosStream[PdfNames.Resources] = pdfCosDictionary;
            PdfStandardRectangle extractDatabase = AnnotationRectangle;
            double width = extractDatabase.Width;
            double height = extractDatabase.Height;
            int rotation = Rotation;
            // For quarter-turn rotations width and height are swapped, e.g. a 100 by 50 rectangle
            // with rotation 90 gets BBox 0 0 50 100, and the Matrix entry is built from that box
            // and the rotation.
            if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
            {
                width = extractDatabase.Height;
                height = extractDatabase.Width;
            }
            double[] boundingBox = new double[]
            {
                0.0,
                0.0,
                width,
                height
            };
            pdfCosStream[PdfNames.BBox] = new PdfCosArray(boundingBox);
            double[] matrix = ContentStreamWriter.PageRotationMatrix(boundingBox, rotation);
            pdfCosStream[PdfNames.Matrix] = new PdfCosArray(matrix);
            pdfCosStream.InternalStream = new PdfBlockStream();
            PdfTokenWriter.WriteString(pdfCosStream.InternalStream, opacityOperator);
            double borderWidth = BorderWidth;
            // The index is a sum: 2 for a border plus 1 for an interior, so border and fill give 3
            // (B, fill and stroke), border alone 2 (S), fill alone 1 (f) and neither 0 (empty).
            string[] paintOperators = new string[]
            {
                "",
                "f",
                "S",
                "B"
            };
            int paintOperatorIndex = 0;
            // A border is drawn only when there is a color and a positive width; GetComponents
            // fills doubleBuffer from index 0 and returns how many entries it wrote, which bounds
            // what WriteDeviceColor reads.
            if (BorderColor != null && borderWidth > 0.0)
            {
                int componentCount = BorderColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(pdfCosStream.InternalStream, doubleBuffer, 0, componentCount, true);
                paintOperatorIndex = 2;
            }
            if (InteriorColor != null)
            {
                // The interior color reuses the same buffer and is written with the flag false,
                // where the border color used true.
                int componentCount = InteriorColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(pdfCosStream.InternalStream, doubleBuffer, 0, componentCount, false);
                paintOperatorIndex++;
            }
            if (borderWidth > 0.0)
            {
                PdfTokenWriter.WriteNumbers(pdfCosStream.InternalStream, new double[]
                {
                    borderWidth
                });
                PdfTokenWriter.WriteString(pdfCosStream.InternalStream, "w\n");
            }
            // The rectangle is inset by half the border width so a stroke centred on the path
            // stays inside the BBox, e.g. width 2 on a 100 by 50 box gives 1 1 98 48 re; with
            // width 0 it covers the whole box.
            PdfTokenWriter.WriteNumbers(pdfCosStream.InternalStream, new double[]
            {
                borderWidth / 2.0,
                borderWidth / 2.0,
                width - borderWidth,
                height - borderWidth
            });
            PdfTokenWriter.WriteString(pdfCosStream.InternalStream, "re\n");
            PdfTokenWriter.WriteString(pdfCosStream.InternalStream, paintOperators[paintOperatorIndex] + "\n");
            // Compression happens only after all operators are written, and the Filter entry is
            // set to match it.
            pdfCosStream.InternalStream = StreamFilters.FlateEncode(pdfCosStream.InternalStream);
            pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
            PdfCosDictionary pdfCosDictionary4 = new PdfCosDictionary();
            pdfCosDictionary4[PdfNames.N] = pdfCosStream;
            AnnotationDictionary[PdfNames.AP] = pdfCosDictionary4;
            // appearance is pointed at the new stream so the object model and the AP entry refer
            // to the same content.
            appearance = new PdfAnnotationAppearance(pdfCosStream);
        }
    }
}
