/*
 * Represents a rubber-stamp markup annotation and builds its normal appearance from the stamp
 * name, colour, opacity, rotation and rectangle. CreateAppearance first draws the upper-cased name
 * in 10-point Helvetica Bold into a small form XObject. It then writes an outer appearance stream
 * that strokes a rounded border and places that form scaled to the box. The StampName, Opacity,
 * Color and AnnotationRectangle setters all call CreateAppearance again, so the stored appearance
 * follows each edit. Opacity and StampName rebuild it only for names that
 * PdfRubberStampAnnotationName.IsKnownName accepts.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;


namespace Mivoza.Pdf.Annotations
{
    public class PdfRubberStampAnnotation : PdfMarkupAnnotation
    {

        /// <summary>
        /// A new stamp starts as a Draft stamp with a unit Rect of 0,0 to 1,1 and the RGB colour
        /// 1,0,0, so Color and StampName return values before any setter runs.
        /// </summary>
        public PdfRubberStampAnnotation()
        {
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Stamp;

            AnnotationDictionary[PdfNames.Name] = PdfNames.Draft;

            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new[] { 0.0, 0.0, 1.0, 1.0 });

            AnnotationDictionary[PdfNames.C] = new PdfCosArray(new[] { 1.0, 0.0, 0.0 });

            annotationType = PdfAnnotationType.RubberStamp;
        }

        /// <summary>
        /// A loaded stamp keeps its dictionary as found; no appearance is built here.
        /// </summary>
        internal PdfRubberStampAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            annotationType = PdfAnnotationType.RubberStamp;
        }

        internal override void CreateAppearance()
        {
            string stampName = StampName;
            if (stampName == null)
            {
                // A missing /Name becomes one space, so ToUpper and the text-width measurement
                // still get a string.
                stampName = " ";
            }
            string text = stampName.ToUpper();

            PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10.0);
            // The inner form is exactly as wide as the text and as tall as the font size, which is
            // 10.
            PdfFormXObject stamp = new PdfFormXObject(font.GetTextWidth(text), font.Size);

            PdfStringAppearanceOptions stringOptions = new PdfStringAppearanceOptions();
            stringOptions.Font = font;
            stringOptions.Brush = new PdfBrush(Color);

            PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
            // Centre and middle alignment at half the form size put the text in the middle of the
            // inner form.
            layoutOptions.X = stamp.Width / 2.0;
            layoutOptions.Y = stamp.Height / 2.0;
            layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;
            layoutOptions.VerticalAlign = PdfStringVerticalAlign.Middle;

            stamp.Graphics.DrawString(text, stringOptions, layoutOptions);
            stamp.Graphics.CompressAndClose();

            PdfCosStream appearanceStream = new PdfCosStream();
            appearanceStream[PdfNames.Type] = PdfNames.XObject;

            appearanceStream[PdfNames.Subtype] = PdfNames.Form;

            appearanceStream[PdfNames.FormType] = new PdfCosNumber(1.0);

            PdfCosDictionary xObjects = new PdfCosDictionary();
            // The text form is exposed under the resource name /StampText, which DrawImage below
            // refers to.
            xObjects["/StampText"] = stamp.ContentStreamContainer;

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procSet;
            resources[PdfNames.XObject] = xObjects;

            string contentPrefix = "";

            // Only an opacity from 0 up to just under 1 adds a graphics state. For example, 0.5
            // sets both CA and ca to 0.5 and prefixes the content with "/Opacity gs". Values of 1
            // or more, and negative values, leave the stream fully opaque.
            if (Opacity < 1)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer opacityDict = new PdfCosDictionaryContainer();
                    opacityDict[PdfNames.Type] = PdfNames.ExtGState;
                    opacityDict[PdfNames.CA] = new PdfCosNumber(Opacity);
                    opacityDict[PdfNames.ca] = new PdfCosNumber(Opacity);

                    PdfCosDictionary opacityDictContainer = new PdfCosDictionary();
                    opacityDictContainer["/Opacity"] = opacityDict;

                    resources[PdfNames.ExtGState] = opacityDictContainer;

                    contentPrefix = "/Opacity gs\r\n";
                }
            }

            appearanceStream[PdfNames.Resources] = resources;

            appearanceStream.InternalStream = new PdfBlockStream();

            PdfTokenWriter.WriteString(appearanceStream.InternalStream, contentPrefix);

            double[] rect = AnnotationRectangle.InsertEditor();

            // The box uses the absolute differences of elements 2 and 0 and of elements 3 and 1,
            // so a reversed rectangle still gives a positive size.
            double[] boundingBox = new double[] { 0, 0, Math.Abs(rect[2] - rect[0]), Math.Abs(rect[3] - rect[1]) };

            // For quarter turns the width and height are swapped. A 100 by 40 rectangle at
            // Rotation 90 gets the BBox 0 0 40 100, and the rotation matrix then turns it back
            // onto the page rectangle.
            if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
            {
                double swap = boundingBox[2];

                boundingBox[2] = boundingBox[3];

                boundingBox[3] = swap;
            }

            appearanceStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

            double[] matrix = ContentStreamWriter.PageRotationMatrix(boundingBox, Rotation);

            appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

            // Without a colour, the stream holds only the optional opacity prefix and stays
            // unfiltered, so no border or text is drawn.
            if (Color != null)
            {
                // GetComponents fills doubleBuffer and returns the component count, which the
                // colour operators use as their length.
                int offset = Color.GetComponents(doubleBuffer, 0);

                ContentStreamWriter.SetStrokeColorSpace(appearanceStream.InternalStream, Color.ColorSpace.ResourceName);

                ContentStreamWriter.SetStrokeColor(appearanceStream.InternalStream, Color.ColorSpace, doubleBuffer, 0, offset);

                ContentStreamWriter.SetFillColorSpace(appearanceStream.InternalStream, Color.ColorSpace.ResourceName);

                ContentStreamWriter.SetFillColor(appearanceStream.InternalStream, Color.ColorSpace, doubleBuffer, 0, offset);

                ContentStreamWriter.SetLineWidth(appearanceStream.InternalStream, 1.0);

                // The border is inset by 1 on every side with corner radii of 5, so the 1-unit
                // stroke stays inside the BBox.
                ContentStreamWriter.RoundRectangleYCurves(appearanceStream.InternalStream, 1, 1, boundingBox[2] - 2, boundingBox[3] - 2, 5, 5, 0);

                ContentStreamWriter.Stroke(appearanceStream.InternalStream);

                // The y axis is flipped and shifted by 10, the same value as the inner form's
                // height, before the text form is placed.
                ContentStreamWriter.ConcatMatrix(appearanceStream.InternalStream, 1.0, 0.0, 0.0, -1.0, 0.0, 10.0);

                // The horizontal factor leaves 8 units of the box width out, around an x offset of
                // 4. The vertical factor fills the full height. For example, a 108-wide box and a
                // 50-wide text form give a factor of 2.
                ContentStreamWriter.DrawImage(appearanceStream.InternalStream, "/StampText", 4.0, 0.0, stamp.Width, stamp.Height, 0.0, (boundingBox[2] - 8) / stamp.Width, boundingBox[3] / stamp.Height, 1, 1);

                // Compression happens after all drawing operators are written, and the /Filter
                // entry is set to match.
                appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);

                appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
            }

            PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
            appearanceDictionary[PdfNames.N] = appearanceStream;

            AnnotationDictionary[PdfNames.AP] = appearanceDictionary;

            appearance = new PdfAnnotationAppearance(appearanceStream);
        }

        public string StampName
        {
            // The leading "/" is dropped from the stored name before it is unescaped, so the value
            // returned is the bare text.
            get { return PdfSyntax.UnescapeName(AnnotationDictionary.CleanPath("/Name", "/").Substring(1)); }
            set
            {
                if (value == null || value == "")
                {
                    throw new ArgumentNullException("StampName", "StampName cannot be null or empty.");
                }

                // Assigning the current name does nothing, so no appearance is rebuilt.
                if (value != StampName)
                {
                    // Known names are stored unescaped and the appearance is regenerated. Other
                    // names are escaped and stored, but the existing appearance is left untouched.
                    if (PdfRubberStampAnnotationName.IsKnownName(value))
                    {
                        AnnotationDictionary[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);

                        CreateAppearance();
                    }
                    else
                    {
                        AnnotationDictionary[PdfNames.Name] = PdfNames.GetMatchingName("/" + PdfSyntax.EscapeName(value));
                    }
                }
            }
        }

        public override double Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                if (Opacity != value)
                {
                    base.Opacity = value;

                    // A changed opacity is stored in every case, but only known stamp names get a
                    // rebuilt appearance.
                    if (PdfRubberStampAnnotationName.IsKnownName(StampName))
                    {
                        CreateAppearance();
                    }
                }
            }
        }

        public PdfColor Color
        {
            get
            {
                PdfColor color = null;

                PdfCosArray colorArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;

                if (colorArray != null)
                {
                    double[] components = colorArray.CheckImage();

                    // The number of entries in /C decides the colour type: 1 gives gray, 3 gives
                    // RGB and 4 gives CMYK. Any other count returns null.
                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;

                        case 3:
                            // RGB components are rounded to bytes. For example, 0.5 gives 128 and
                            // 1.0 gives 255.
                            color = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only Gray, RGB and CMYK colours are accepted, because the getter can rebuild
                    // only those three types from /C.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (value.ColorSpace.Type != PdfColorSpaceType.Rgb)
                        {
                            if (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                            {
                                throw new ArgumentOutOfRangeException("Color", "Color must be Gray, RGB or CMYK.");
                            }
                        }
                    }

                    double[] components = value.Components;

                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(components);
                }
                else
                {
                    // A null colour clears /C, so the rebuilt appearance then has no border and no
                    // text.
                    AnnotationDictionary[PdfNames.C] = null;
                }

                CreateAppearance();
            }
        }
        internal override PdfStandardRectangle AnnotationRectangle
        {
            get
            {
                return base.AnnotationRectangle;
            }
            set
            {
                // Changing the rectangle redraws the stamp so the border and text scaling match
                // the new size.
                base.AnnotationRectangle = value;

                CreateAppearance();
            }
        }
    }
    /// <summary>
    /// Holds the stamp names recognised by IsKnownName; the private constructor keeps it from being
    /// instantiated.
    /// </summary>
    public class PdfRubberStampAnnotationName
    {
        public const string Approved = "Approved";

        public const string AsIs = "AsIs";

        public const string Confidential = "Confidential";

        public const string Departmental = "Departmental";

        public const string Draft = "Draft";

        public const string Experimental = "Experimental";

        public const string Expired = "Expired";

        public const string Final = "Final";

        public const string ForComment = "ForComment";

        public const string ForPublicRelease = "ForPublicRelease";

        public const string NotApproved = "NotApproved";

        public const string NotForPublicRelease = "NotForPublicRelease";

        public const string Sold = "Sold";

        public const string TopSecret = "TopSecret";

        private PdfRubberStampAnnotationName()
        {
        }

        /// <summary>
        /// The string switch compares case-sensitively, so "draft" is not known, and null falls to
        /// the default case and returns false.
        /// </summary>
        internal static bool IsKnownName(string stampName)
        {
            switch (stampName)
            {
                case PdfRubberStampAnnotationName.Approved:
                case PdfRubberStampAnnotationName.AsIs:
                case PdfRubberStampAnnotationName.Confidential:
                case PdfRubberStampAnnotationName.Departmental:
                case PdfRubberStampAnnotationName.Draft:
                case PdfRubberStampAnnotationName.Experimental:
                case PdfRubberStampAnnotationName.Expired:
                case PdfRubberStampAnnotationName.Final:
                case PdfRubberStampAnnotationName.ForComment:
                case PdfRubberStampAnnotationName.ForPublicRelease:
                case PdfRubberStampAnnotationName.NotApproved:
                case PdfRubberStampAnnotationName.NotForPublicRelease:
                case PdfRubberStampAnnotationName.Sold:
                case PdfRubberStampAnnotationName.TopSecret:
                    return true;
                default:
                    return false;
            }
        }
    }
}
