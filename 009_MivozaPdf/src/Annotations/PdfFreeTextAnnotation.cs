/*
 * Models a PDF FreeText annotation: its settings live in the annotation's COS dictionary, and the
 * normal appearance stream is rebuilt whenever one of them changes. The text font and text color
 * share the default appearance string (/DA) and the /DR font resources. UpdateDefaultAppearance
 * and BuildDefaultAppearance write that string, and the TextColor getter and LoadAppearance parse
 * it back. Border color has no entry of its own and is read and written through TextColor.
 * CreateAppearance draws, in order, an optional opacity state, the border, a clip inside the
 * border, the interior fill and the wrapped Contents text, using the insets DrawBorder returns to
 * place the clip and the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents PDF FreeText annotation.
    /// </summary>
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Backing store for Font, filled by the Font setter or, for a loaded annotation, by
        /// LoadAppearance from /DA and /DR; while it is null CreateAppearance draws no text.
        /// </summary>
        private PdfFont font;

        /// <summary>
        /// Initializes a new instance of the PdfFreeTextAnnotation class.
        /// </summary>
        public PdfFreeTextAnnotation()
        {
            // Each property set below writes to the dictionary and calls CreateAppearance, which
            // returns at once while AnnotationRectangle is empty.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.FreeText;
            // The sequence runs as follows: BorderColor forwards to TextColor, which rewrites /DA
            // while the font field is still null, leaving color operators only; the Font set then
            // rebuilds /DA from Courier 12 and the color parsed back from that string, and fills
            // /DR with the font.
            AnnotationDictionary[PdfNames.DA] = new PdfCosString("/Courier 12 Tf 0 0 0 rg");
            BorderColor = new PdfRgbColor(0, 0, 0);
            BorderWidth = 1;
            Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);

            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// Initializes a new instance of the PdfFreeTextAnnotation class.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary dict) : base(dict)
        {
            // A loaded annotation takes its font and size from the existing /DA and /DR through
            // LoadAppearance; no new appearance is generated here.
            annotationType = PdfAnnotationType.FreeText;

            LoadAppearance();
        }

        /// <summary>
        /// Gets or sets an string that specifies annotation contents.
        /// </summary>
        public override string Contents
        {
            get
            {
                return base.Contents;
            }
            set
            {
                // An equal value skips both the dictionary write and the rebuild; null removes the
                // text by storing null under /Contents.
                if (value != Contents)
                {
                    if (value != null)
                    {
                        AnnotationDictionary[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        AnnotationDictionary[PdfNames.Contents] = null;
                    }
                    // Rebuilt so the drawn text matches the new Contents; wrapping happens inside
                    // CreateAppearance.
                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets annotation interior color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                // Reads /C; a missing entry, or one that is not an array, leaves the result null.
                PdfCosArray colorArray = AnnotationDictionary[PdfNames.C] as PdfCosArray;
                if (colorArray != null)
                {
                    // The component count picks the color space: 1 is gray, 3 is RGB and 4 is
                    // CMYK; any other count yields null.
                    double[] doubleArray = colorArray.CheckImage();
                    switch (doubleArray.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(doubleArray[0]);
                            break;
                        case 3:
                            // RGB components are scaled to bytes with rounding; for example 0.5 *
                            // 255 + 0.5 = 128.0 casts to 128, and 0.2 gives 51.5, which casts to
                            // 51.
                            color = new PdfRgbColor((byte)(doubleArray[0] * 255 + 0.5), (byte)(doubleArray[1] * 255 + 0.5), (byte)(doubleArray[2] * 255 + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(doubleArray[0], doubleArray[1], doubleArray[2], doubleArray[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // The getter maps only 1, 3 or 4 components back to a color, so other color
                    // spaces are refused.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }
                    // Components are stored as they are, one number per component.
                    double[] colorArray = value.Components;
                    AnnotationDictionary[PdfNames.C] = new PdfCosArray(colorArray);
                }
                else
                {
                    // Null clears /C, after which CreateAppearance paints no background.
                    AnnotationDictionary[PdfNames.C] = null;
                }
                // Unlike Contents and BorderWidth, this setter rebuilds the appearance even when
                // the color is unchanged.
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets annotation border and line color.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                // Border and text share the color operators in /DA, so reading the border color
                // parses the same string, and changing one changes the other.
                return TextColor;
            }
            set
            {
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                }
                // Null passes through to TextColor, which then writes /DA without color operators,
                // so DrawBorder draws no border and the text has no color operator.
                TextColor = value;
            }
        }

        /// <summary>
        /// Gets or sets annotation border width.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // A missing /BS dictionary means a width of 1.
                double result = 1;
                PdfCosDictionary bs = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    // The value comes from AttachTemplate called with the /W key and 1.0.
                    result = bs.AttachTemplate("/W", 1.0);
                }
                return result;
            }
            set
            {
                // Zero is allowed; DrawBorder then skips the stroke and returns zero insets.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                // An equal width skips the write and the rebuild.
                if (value != BorderWidth)
                {
                    PdfCosDictionary bs = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        // A new /BS dictionary is attached before its width is set, so the getter
                        // finds it later.
                        bs = new PdfCosDictionary();
                        AnnotationDictionary[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S;
                    }
                    // Stored as a number; CreateAppearance reads it back through the getter.
                    bs[PdfNames.W] = new PdfCosNumber(value);
                    CreateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets font used with free text annotation.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
                // Rewrites /DA with the new font and the color parsed from the current /DA. A
                // non-null font also replaces /DR /Font with a dictionary holding only that font.
                UpdateDefaultAppearance(font, TextColor);
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets annotation text color.
        /// </summary>
        public PdfColor TextColor
        {
            get
            {
                PdfColor color = null;
                string resultString = FormFieldHelper.FindDefaultAppearance(AnnotationDictionary);
                if (resultString != "")
                {
                    // Splits on spaces and line breaks only, then scans from the end, so the last
                    // color operator decides the color; for example, "/Courier 12 Tf 0 0 0 rg"
                    // gives seven tokens, and the scan reaches rg first.
                    string[] tokens = resultString.Split(" \n\r".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    for (int i = tokens.Length - 1; i >= 0; --i)
                    {
                        string token = tokens[i];
                        switch (token)
                        {
                            case "g":
                                // The g operator takes the one preceding operand as the gray
                                // level.
                                color = new PdfGrayColor(Double.Parse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture));
                                break;
                            case "rg":
                                {
                                    // Operands precede the operator, so for rg the nearest token
                                    // is blue and the third one back is red.
                                    double b = Double.Parse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                                    double g = Double.Parse(tokens[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                                    color = new PdfRgbColor((byte)(Double.Parse(tokens[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture) * 255 + 0.5), (byte)(g * 255 + 0.5), (byte)(b * 255 + 0.5));
                                }
                                break;
                            case "k":
                                {
                                    // For k the order reverses in the same way: black, yellow,
                                    // magenta, then cyan four tokens back.
                                    double k = Double.Parse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                                    double y = Double.Parse(tokens[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                                    double m = Double.Parse(tokens[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                                    color = new PdfCmykColor(Double.Parse(tokens[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture), m, y, k);
                                }
                                break;
                            case "sc":
                                {
                                    // The sc operator has a variable operand count, so numbers are
                                    // collected backward until a token fails to parse; for "/F 12
                                    // Tf 0.2 0.4 0.6 sc" the walk stops at Tf and yields three
                                    // values, which means RGB.
                                    List<double> doubleList = new List<double>();
                                    for (int n = i - 1; n >= 0; --n)
                                    {
                                        double value = 0;
                                        if (!Double.TryParse(tokens[n], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                                        {
                                            break;
                                        }
                                        doubleList.Insert(0, value);
                                    }
                                    // Counts other than 1, 3 or 4 leave the color null, and the
                                    // scan moves on to earlier tokens.
                                    switch (doubleList.Count)
                                    {
                                        case 1:
                                            color = new PdfGrayColor(doubleList[0]);
                                            break;
                                        case 3:
                                            color = new PdfRgbColor((byte)(doubleList[0] * 255 + 0.5), (byte)(doubleList[1] * 255 + 0.5), (byte)(doubleList[2] * 255 + 0.5));
                                            break;
                                        case 4:
                                            color = new PdfCmykColor(doubleList[0], doubleList[1], doubleList[2], doubleList[3]);
                                            break;
                                    }
                                }
                                break;
                        }

                        // Stops at the first color found from the end; Tf and its operands are
                        // passed over.
                        if (color != null)
                        {
                            break;
                        }
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // BuildDefaultAppearance has an operator only for these three spaces (g, rg
                    // and k).
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
                    }
                }
                // Keeps the current font in /DA; with a null value the color operators are
                // dropped.
                UpdateDefaultAppearance(font, value);
                CreateAppearance();
            }
        }

        /// <summary>
        /// Gets an rectangle describing the location of the annotation on the page.
        /// </summary>
        internal override PdfStandardRectangle AnnotationRectangle
        {
            get
            {
                return base.AnnotationRectangle;
            }
            set
            {
                // Moving or resizing the annotation redraws the appearance at the new size.
                base.AnnotationRectangle = value;
                CreateAppearance();
            }
        }

        internal override void LoadAppearance()
        {
            base.LoadAppearance();
            string fontName = "";
            double fontSize = 0.0d;
            var resultString = FormFieldHelper.FindDefaultAppearance(AnnotationDictionary);
            if (resultString != "")
            {
                // Splitting on '/' as well strips the slash from the font name token, so it is
                // added back; for example, "/Helv 10 Tf 0 g" gives Helv, 10, Tf, 0 and g, which
                // yields the name /Helv and size 10.
                string[] tokens = resultString.Split(new char[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);
                // The loop has no break and runs toward the start, so when /DA holds several Tf
                // operators, the first one in the string is kept.
                for (int i = tokens.Length - 1; i >= 0; --i)
                {
                    if (tokens[i] == "Tf")
                    {
                        if ((i - 2) >= 0)
                        {
                            fontName = "/" + tokens[i - 2];
                        }
                        // A size that fails to parse stays at 0.
                        Double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }
            if (fontName != "")
            {
                // A font is built only from a resource found under that name; otherwise the field
                // keeps its current value.
                PdfCosDictionary fontResource = FormFieldHelper.FindFontResource(AnnotationDictionary, fontName);
                if (fontResource != null)
                {
                    font = PdfFont.CreateFromDictionary(fontResource);
                    if (font != null)
                    {
                        // The size read from /DA is applied to the font object created from the
                        // dictionary.
                        font.Size = fontSize;
                    }
                }
            }
        }

        private void UpdateDefaultAppearance(PdfFont font, PdfColor color)
        {
            string fontTemplate = BuildDefaultAppearance(font, color);
            AnnotationDictionary[PdfNames.DA] = new PdfCosString(fontTemplate);

            if (font != null)
            {
                // /DR is created on demand, and its /Font entry is replaced rather than merged, so
                // earlier fonts listed there are dropped.
                PdfCosDictionary dr = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    dr = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.DR] = dr;
                }
                PdfCosDictionary fontDict = new PdfCosDictionary();
                // Keyed by FontName, the same name BuildDefaultAppearance writes before Tf, so the
                // /DA reference resolves.
                fontDict[font.FontName] = font.FontDictionary;
                dr[PdfNames.Font] = fontDict;
            }
        }

        /// <summary>
        /// Builds the /DA operator string: "name size Tf " when a font is given, then a color
        /// operator chosen by component count, each part ending in a space; with both arguments
        /// null it returns an empty string.
        /// </summary>
        private string BuildDefaultAppearance(PdfFont font, PdfColor color)
        {
            string fontTemplate = "";
            if (font != null)
            {
                // The 0.###### format writes up to six decimals and drops trailing zeros, so a
                // size of 12 gives "12" and 10.25 gives "10.25"; the invariant culture keeps the
                // decimal point a period.
                fontTemplate = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", font.FontName, font.Size);
            }
            string fontColor = "";
            if (color != null)
            {
                double[] colorArray = color.Components;
                // One component writes g, three write rg and four write k; any other count writes
                // no color.
                switch (colorArray.Length)
                {
                    case 1:
                        fontColor = string.Format(CultureInfo.InvariantCulture, "{0:0.######} g ", colorArray[0]);
                        break;
                    case 3:
                        fontColor = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", colorArray[0], colorArray[1], colorArray[2]);
                        break;
                    case 4:
                        fontColor = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", colorArray[0], colorArray[1], colorArray[2], colorArray[3]);
                        break;
                }
            }
            return fontTemplate + fontColor;
        }

        internal override void CreateAppearance()
        {
            // Without a rectangle there is no size to draw into, so nothing is built.
            if (AnnotationRectangle.IsEmpty)
            {
                return;
            }
            PdfStandardRectangle rect = AnnotationRectangle;

            int rotation = Rotation;
            double width = rect.Width;
            double height = rect.Height;

            // At quarter turns the form is laid out in unrotated orientation, so width and height
            // swap; for example, a 100 x 50 rectangle with Rotation 90 gives a 50 x 100 form.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);

            NormalAppearance.Graphics.ClearContent();

            // The matrix from GetRotationMatrix is stored as the form's /Matrix.
            PdfCosArray matrix = GetRotationMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            // Existing resources are reused; otherwise a new dictionary is attached.
            PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);
            resources[PdfNames.ProcSet] = procSet;

            // An opacity from 0 up to below 1 adds an ExtGState named /Opacity that sets both
            // stroking (CA) and non-stroking (ca) alpha. The gs operator comes first, so the
            // border, fill and text drawn after it all use that alpha. Values of 1 or more, or
            // below 0, add nothing.
            if (Opacity < 1)
            {
                if (Opacity >= 0)
                {
                    PdfCosDictionaryContainer opacityMask = new PdfCosDictionaryContainer();
                    opacityMask[PdfNames.Type] = PdfNames.ExtGState;
                    opacityMask[PdfNames.CA] = new PdfCosNumber(Opacity);
                    opacityMask[PdfNames.ca] = new PdfCosNumber(Opacity);
                    PdfCosDictionary dict = new PdfCosDictionary();
                    dict["/Opacity"] = opacityMask;
                    resources[PdfNames.ExtGState] = dict;
                    PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "/Opacity gs\r\n");
                }
            }

            // Drawn before the clip below, so the clip never cuts the border stroke.
            double[] border = DrawBorder(appearance, false);

            // The clip is the box inside the border insets; for example, a 100 x 50 form with
            // border width 1 clips to x 1, y 1, 98 x 48, keeping background and text inside the
            // border.
            ContentStreamWriter.Rectangle(appearance.Graphics.ContentStream.InternalStream, border[0], border[1], width - border[0] - border[2], height - border[1] - border[3], 0d);
            ContentStreamWriter.ClipNonZero(appearance.Graphics.ContentStream.InternalStream);

            // The background is painted after the clip, so its full-form rectangle shows only
            // inside the border.
            var interiorColor = InteriorColor;
            if (interiorColor != null)
            {
                DrawBackground(appearance, interiorColor);
            }

            // With no font the form keeps only the border and background, and it is closed here.
            if (Font == null)
            {
                appearance.Graphics.CompressAndClose();
                return;
            }

            // /DR and /DA are rebuilt from Font on every pass, and /DR /Font is replaced by a
            // dictionary holding only this font.
            PdfCosDictionary dr = AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                AnnotationDictionary[PdfNames.DR] = dr;
            }

            PdfCosDictionary originalFontDict = new PdfCosDictionary();
            dr[PdfNames.Font] = originalFontDict;
            originalFontDict[Font.FontName] = Font.FontDictionary;

            string fontTemplate = BuildDefaultAppearance(Font, TextColor);
            AnnotationDictionary[PdfNames.DA] = new PdfCosString(fontTemplate);

            string resultString = Contents;
            // SelectFontForText may return a font other than Font for this text. In that case
            // MarkUsedCharacters is called on it with the text, and that font is the one placed in
            // the form resources and used to draw.
            PdfFont pdfFont = FormFieldHelper.SelectFontForText(Font, resultString, new Dictionary<string, object>());
            if (pdfFont != Font)
            {
                pdfFont.MarkUsedCharacters(resultString);
            }

            PdfCosDictionary fontDict = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontDict == null)
            {
                fontDict = new PdfCosDictionary();
                resources[PdfNames.Font] = fontDict;
            }
            // The resource key and the Tf name both come from pdfFont.FontName, so the text
            // operators find the font.
            fontDict[pdfFont.FontName] = pdfFont.FontDictionary;

            // The text is wrapped in a /Tx marked-content sequence holding one BT ... ET text
            // object.
            PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");

            // Sets the font, size and color inside the text object, from pdfFont and the text
            // color.
            string textColor = BuildDefaultAppearance(pdfFont, TextColor);
            PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, textColor);

            PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "\n");

            List<string> textLines = null;

            double yCoord = 0;
            // 1.2f is a float literal, so the spacing factor is the float nearest 1.2 widened to
            // double, a hair above 1.2.
            double lineVal = 1.2f;

            PdfStringLayoutOptions options = new PdfStringLayoutOptions();
            // Lines wrap to the whole form width.
            options.Width = width;
            textLines = TextLayoutHelper.SplitIntoLines(resultString, pdfFont, options);

            // The first baseline sits one line height plus 2 below the top; for example, height 50
            // with size 12 gives 50 - 2 - 14.4, about 33.6. A negative result is raised to 1.
            yCoord = height - 2 - pdfFont.Size * lineVal;
            if (yCoord < 0)
            {
                yCoord = 1;
            }

            // Write text
            double x = border[0] * 2;
            double prevX = 0;
            for (int i = 0; i < textLines.Count; ++i)
            {
                // The left margin is twice the left border inset and at least 2, so border width 1
                // gives 2 and width 3 gives 6.
                x = Math.Max(border[0] * 2, 2);
                // Td moves relative to the start of the previous line, so the first line moves by
                // (x, yCoord) and each later one by (0, -size * 1.2); for size 12 that is (2,
                // 33.6), then (0, -14.4).
                PdfTokenWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new double[] { x - prevX, yCoord });
                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "Td\n");

                // Line breaks at the end of each line are trimmed before encoding, and the encoded
                // bytes are written straight into the stream ahead of Tj.
                var lineBytes = pdfFont.EncodePdfString(textLines[i].TrimEnd('\r', '\n'));
                appearance.Graphics.ContentStream.InternalStream.Write(lineBytes, 0, lineBytes.Length);
                PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, " Tj\n");

                prevX = x;
                // From the second line on, yCoord holds the downward step rather than an absolute
                // position.
                yCoord = -pdfFont.Size * lineVal;
            }

            // Closes the text object and marked content opened above; the stream is then finished
            // through CompressAndClose.
            PdfTokenWriter.WriteString(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");

            appearance.Graphics.CompressAndClose();
        }

        /// <summary>
        /// Strokes the border and returns its insets as left, top, right and bottom; with no border
        /// color or a zero width it draws nothing and returns all zeros.
        /// </summary>
        private double[] DrawBorder(PdfAnnotationAppearance appearance, bool opacityEnabled)
        {
            PdfColor color = BorderColor;
            double width = BorderWidth;
            double bwLeft = 0;
            double bwTop = 0;
            double bwRight = 0;
            double bwBottom = 0;

            if (color != null)
            {
                if (width > 0)
                {
                    // The path runs half a width in from every edge, so the centered stroke fits
                    // inside the form; for example, width 2 on a 100 x 50 form traces from (1,1)
                    // to (99,49).
                    double formWidth = appearance.Width;
                    double formHeight = appearance.Height;

                    //Rectangle representing the border.
                    ContentStreamWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, width / 2, width / 2);
                    ContentStreamWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, formWidth - (width / 2), width / 2);
                    ContentStreamWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, formWidth - (width / 2), formHeight - (width / 2));
                    ContentStreamWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width / 2, formHeight - (width / 2));
                    ContentStreamWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

                    // GetComponents fills doubleBuffer and returns the count, which SetStrokeColor
                    // writes after the color space is selected.
                    ContentStreamWriter.SetStrokeColorSpace(appearance.Graphics.ContentStream.InternalStream, color.ColorSpace.ResourceName);
                    int strokeComponentCount = color.GetComponents(doubleBuffer, 0);
                    ContentStreamWriter.SetStrokeColor(appearance.Graphics.ContentStream.InternalStream, color.ColorSpace, doubleBuffer, 0, strokeComponentCount);
                    ContentStreamWriter.SetLineWidth(appearance.Graphics.ContentStream.InternalStream, width);
                    ContentStreamWriter.Stroke(appearance.Graphics.ContentStream.InternalStream);

                    // Each inset equals the full width, which is the inner edge of the stroke.
                    bwTop = bwBottom = bwLeft = bwRight = width;
                }
            }
            return new double[] { bwLeft, bwTop, bwRight, bwBottom };
        }

        /// <summary>
        /// Fills the whole form rectangle with the interior color; CreateAppearance calls it after
        /// the clip, so only the part inside the border is painted.
        /// </summary>
        private void DrawBackground(PdfAnnotationAppearance appearance, PdfColor interiorColor)
        {
            double formWidth = appearance.Width;
            double formHeight = appearance.Height;

            //Rectangle representing the background.
            ContentStreamWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
            ContentStreamWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, formWidth, 0);
            ContentStreamWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, formWidth, formHeight);
            ContentStreamWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, formHeight);
            ContentStreamWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

            // The color space is set first, then the components taken from doubleBuffer by count,
            // then the fill.
            ContentStreamWriter.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, interiorColor.ColorSpace.ResourceName);
            int fillComponentCount = interiorColor.GetComponents(doubleBuffer, 0);
            ContentStreamWriter.SetFillColor(appearance.Graphics.ContentStream.InternalStream, interiorColor.ColorSpace, doubleBuffer, 0, fillComponentCount);
            ContentStreamWriter.Fill(appearance.Graphics.ContentStream.InternalStream);
        }
    }
}
