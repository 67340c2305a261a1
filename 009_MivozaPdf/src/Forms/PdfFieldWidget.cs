/*
 * Keeps a form field widget's settings in its annotation dictionary and redraws it when they
 * change. The settings are border and background colour, border width, rotation, text colour,
 * font, visibility and focus/blur actions. Most setters write the entry, creating the /MK or /BS
 * subdictionary on demand, and then call CreateAppearance. Font and TextColor share one /DA
 * string: each setter rebuilds the whole string through SetDefaultAppearance and passes the other
 * property's current value. LoadAppearance parses /DA back into the font. DrawBackground and
 * InsertDisk write fill and stroke operators into an appearance stream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms;

public class PdfFieldWidget : PdfAnnotation
{
    /// <summary>
    /// Backing store for Field. The widget collection sets it when the widget is added and clears
    /// it to null when the widget is removed.
    /// </summary>
    private PdfField propStoreHeader;

    /// <summary>
    /// Backing store for Focus. LoadActions fills it from the /Fo entry of an existing /AA
    /// dictionary.
    /// </summary>
    private PdfAction activeWrapper;

    /// <summary>
    /// Backing store for Blur. LoadActions fills it from the /Bl entry of an existing /AA
    /// dictionary.
    /// </summary>
    private PdfAction rootCancel;

    /// <summary>
    /// The widget's text font. It is set by Font or parsed from /DA in LoadAppearance. The
    /// TextColor setter reuses it so that rewriting /DA keeps the font.
    /// </summary>
    private PdfFont currentQuery;

    /// <summary>
    /// Only stored and returned through AppearanceFont; this class does not read it anywhere else.
    /// </summary>
    protected PdfFont appearanceFont;

    public PdfField Field
    {
        get
        {
            return propStoreHeader;
        }
        internal set
        {
            propStoreHeader = value;
        }
    }

    public PdfAction Focus
    {
        get
        {
            return activeWrapper;
        }
        set
        {
            activeWrapper = value;
            // The field keeps the action object for the getter, and SetAdditionalAction records it
            // under the /Fo key.
            SetAdditionalAction("/Fo", activeWrapper);
        }
    }

    public PdfAction Blur
    {
        get
        {
            return rootCancel;
        }
        set
        {
            rootCancel = value;
            // As with Focus, the action is cached here and recorded under the /Bl key.
            SetAdditionalAction("/Bl", rootCancel);
        }
    }

    public PdfColor BorderColor
    {
        get
        {
            PdfColor result = null;
            // The result is null when /MK is missing or /BC is not an array.
            if (AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary.CheckDirectory("/BC", null) is PdfCosArray pdfCosArray)
            {
                double[] array = pdfCosArray.CheckImage();
                // The component count picks the colour type. Any other count, such as 0 or 2,
                // leaves the result null.
                switch (array.Length)
                {
                    case 1:
                        result = new PdfGrayColor(array[0]);
                        break;
                    case 3:
                        // Components run from 0 to 1 and are scaled to bytes with rounding. For
                        // example, 0.5 gives 127.5 + 0.5 = 128.
                        result = new PdfRgbColor((byte)((double)byte.MaxValue * array[0] + 0.5), (byte)((double)byte.MaxValue * array[1] + 0.5), (byte)((double)byte.MaxValue * array[2] + 0.5));
                        break;
                    case 4:
                        result = new PdfCmykColor(array[0], array[1], array[2], array[3]);
                        break;
                }
            }
            return result;
        }
        set
        {
            if (value != null)
            {
                // Only these three spaces are allowed, because the getter can map only 1, 3 or 4
                // components back to a colour.
                if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                }
                if (!(AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.MK] = pdfCosDictionary;
                }
                // The components are stored unscaled, which is the 0–1 form the getter reads.
                PdfCosArray value2 = new PdfCosArray(value.Components);
                pdfCosDictionary[PdfNames.BC] = value2;
            }
            else if (AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary2)
            {
                // Clearing /BC also drops /MK once it becomes empty, so no empty /MK dictionary is
                // left behind.
                pdfCosDictionary2[PdfNames.BC] = null;
                if (pdfCosDictionary2.Count == 0)
                {
                    AnnotationDictionary[PdfNames.MK] = null;
                }
            }
            // Runs on every set, including a null set when there was no /MK.
            CreateAppearance();
        }
    }

    public double BorderWidth
    {
        get
        {
            // Falls back to 1.0 when /BS is missing, which matches the width the new-widget
            // constructor writes.
            double num = 1.0;
            if (AnnotationDictionary[PdfNames.BS] is PdfCosDictionary pdfCosDictionary)
            {
                num = pdfCosDictionary.AttachTemplate("/W", 1.0);
            }
            return num;
        }
        set
        {
            // Zero is accepted, and with zero width InsertDisk draws no border.
            if (value < 0.0)
            {
                throw new ArgumentOutOfRangeException("BorderWidth");
            }
            // Setting the current width again does nothing, so no appearance is rebuilt.
            if (value != BorderWidth)
            {
                if (!(AnnotationDictionary[PdfNames.BS] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.BS] = pdfCosDictionary;
                    // A new /BS also gets the /S (solid) style, as in the constructor.
                    pdfCosDictionary[PdfNames.S] = PdfNames.S;
                }
                pdfCosDictionary[PdfNames.W] = new PdfCosNumber(value);
                CreateAppearance();
            }
        }
    }

    public PdfColor BackgroundColor
    {
        get
        {
            PdfColor result = null;
            // Reads /BG the same way BorderColor reads /BC, so a missing entry or an unmapped
            // component count gives null.
            if (AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary.CheckDirectory("/BG", null) is PdfCosArray pdfCosArray)
            {
                double[] array = pdfCosArray.CheckImage();
                switch (array.Length)
                {
                    case 1:
                        result = new PdfGrayColor(array[0]);
                        break;
                    case 3:
                        result = new PdfRgbColor((byte)((double)byte.MaxValue * array[0] + 0.5), (byte)((double)byte.MaxValue * array[1] + 0.5), (byte)((double)byte.MaxValue * array[2] + 0.5));
                        break;
                    case 4:
                        result = new PdfCmykColor(array[0], array[1], array[2], array[3]);
                        break;
                }
            }
            return result;
        }
        set
        {
            if (value != null)
            {
                if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException("BackgroundColor", "BackgroundColor must be Gray, RGB or CMYK.");
                }
                if (!(AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.MK] = pdfCosDictionary;
                }
                PdfCosArray value2 = new PdfCosArray(value.Components);
                // Components are stored unscaled as a /BG array. A null value removes /BG and then
                // /MK if it is left empty.
                pdfCosDictionary[PdfNames.BG] = value2;
            }
            else if (AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary2)
            {
                pdfCosDictionary2[PdfNames.BG] = null;
                if (pdfCosDictionary2.Count == 0)
                {
                    AnnotationDictionary[PdfNames.MK] = null;
                }
            }
            CreateAppearance();
        }
    }

    public PdfColor TextColor
    {
        get
        {
            PdfColor result = null;
            string text = FormFieldHelper.FindDefaultAppearance(AnnotationDictionary);
            // An empty /DA means there is no text colour, and the result is null.
            if (text != "")
            {
                // Splits on spaces and line breaks, because /DA can contain newlines.
                string[] array = text.Split(new char[3] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                // Tokens are scanned from the end, so the last colour operator in /DA wins. The
                // loop stops at the first one that yields a colour.
                for (int num = array.Length - 1; num >= 0; num--)
                {
                    switch (array[num])
                    {
                        case "g":
                            // Operands come just before their operator. For rg they are r, g, b at
                            // offsets 3, 2 and 1 before it.
                            result = new PdfGrayColor(double.Parse(array[num - 1], NumberStyles.Float, CultureInfo.InvariantCulture));
                            break;
                        case "rg":
                        {
                            double num2 = double.Parse(array[num - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double num3 = double.Parse(array[num - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            result = new PdfRgbColor((byte)(double.Parse(array[num - 3], NumberStyles.Float, CultureInfo.InvariantCulture) * (double)byte.MaxValue + 0.5), (byte)(num3 * (double)byte.MaxValue + 0.5), (byte)(num2 * (double)byte.MaxValue + 0.5));
                            break;
                        }
                        case "k":
                        {
                            double num4 = double.Parse(array[num - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double num5 = double.Parse(array[num - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double num6 = double.Parse(array[num - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                            result = new PdfCmykColor(double.Parse(array[num - 4], NumberStyles.Float, CultureInfo.InvariantCulture), num6, num5, num4);
                            break;
                        }
                        // Collects every number directly before "sc". For example, "X 12 Tf 0 0 1
                        // sc" walks back over 1, 0, 0, stops at "Tf" and gives [0,0,1], which is
                        // RGB (0,0,255).
                        case "sc":
                        {
                            List<double> list = new List<double>();
                            for (int num7 = num - 1; num7 >= 0; num7--)
                            {
                                double result2 = 0.0;
                                // This parse uses the invariant culture, like the parses above.
                                if (!double.TryParse(array[num7], NumberStyles.Float, CultureInfo.InvariantCulture, out result2))
                                {
                                    break;
                                }
                                list.Insert(0, result2);
                            }
                            // A count of 1, 3 or 4 picks the colour type. Any other count leaves
                            // the result null, and the outer scan goes on to earlier tokens.
                            switch (list.Count)
                            {
                                case 1:
                                    result = new PdfGrayColor(list[0]);
                                    break;
                                case 3:
                                    result = new PdfRgbColor((byte)(list[0] * (double)byte.MaxValue + 0.5), (byte)(list[1] * (double)byte.MaxValue + 0.5), (byte)(list[2] * (double)byte.MaxValue + 0.5));
                                    break;
                                case 4:
                                    result = new PdfCmykColor(list[0], list[1], list[2], list[3]);
                                    break;
                            }
                            break;
                        }
                    }
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result;
        }
        set
        {
            // Null is accepted and writes a /DA with no colour operator.
            if (value != null && value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
            {
                throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
            }
            // Rebuilds /DA with the current font so the font part survives the colour change.
            SetDefaultAppearance(currentQuery, value);
            CreateAppearance();
        }
    }

    public override int Rotation
    {
        get
        {
            int result = 0;
            if (AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary)
            {
                // Reads /R from /MK with 0 as the fallback when /MK or /R is missing.
                result = pdfCosDictionary.EditMenu("/R", 0);
            }
            return result;
        }
        set
        {
            // Only quarter turns are valid rotations.
            if (value != 0 && value != 90 && value != 180 && value != 270)
            {
                throw new ArgumentOutOfRangeException("Rotation");
            }
            if (value != Rotation)
            {
                if (!(AnnotationDictionary[PdfNames.MK] is PdfCosDictionary pdfCosDictionary))
                {
                    pdfCosDictionary = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.MK] = pdfCosDictionary;
                }
                pdfCosDictionary[PdfNames.R] = new PdfCosNumber((double)value);
                CreateAppearance();
            }
        }
    }

    public PdfFont Font
    {
        get
        {
            return currentQuery;
        }
        set
        {
            currentQuery = value;
            // TrueType fonts set here get EmbedFontProgram switched off.
            if (currentQuery is PdfTrueTypeFont pdfTrueTypeFont)
            {
                pdfTrueTypeFont.EmbedFontProgram = false;
            }
            // TextColor is evaluated from the old /DA before SetDefaultAppearance replaces it, so
            // the colour carries over.
            SetDefaultAppearance(currentQuery, TextColor);
            CreateAppearance();
        }
    }

    public PdfFont AppearanceFont
    {
        get
        {
            return appearanceFont;
        }
        set
        {
            appearanceFont = value;
        }
    }

    public PdfFieldWidgetVisibility Visibility
    {
        get
        {
            PdfFieldWidgetVisibility result = PdfFieldWidgetVisibility.Visible;
            int num = 3;
            // Hidden takes priority and gives 0. Otherwise NoView gives 1. Otherwise Print gives
            // 3, and no flags at all give 2.
            num = ((!Hidden) ? ((!NoView) ? ((!Print) ? 2 : 3) : 1) : 0);
            switch (num)
            {
                case 3:
                    result = PdfFieldWidgetVisibility.Visible;
                    break;
                case 2:
                    result = PdfFieldWidgetVisibility.VisibleNonPrintable;
                    break;
                case 1:
                    result = PdfFieldWidgetVisibility.HiddenPrintable;
                    break;
                case 0:
                    result = PdfFieldWidgetVisibility.Hidden;
                    break;
            }
            return result;
        }
        set
        {
            // Writes the enum's integer as the whole /F value, replacing any other flag bits that
            // were already set.
            AnnotationDictionary[PdfNames.F] = new PdfCosNumber((double)(int)value);
        }
    }

    /// <summary>Gets or sets the position of the widget among the widgets of its page.</summary>
    internal int PageWidgetIndex
    {
        get
        {
            // Starts at -1 so that the first widget counts as 0. Non-widget annotations are
            // skipped. The result is -1 when the widget has no page.
            int num = -1;
            if (page != null)
            {
                for (int i = 0; i < page.Annotations.Count; i++)
                {
                    if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                    {
                        num++;
                    }
                    if (page.Annotations[i] == this)
                    {
                        break;
                    }
                }
            }
            return num;
        }
        set
        {
            // Negative targets are clamped to 0.
            if (value < 0)
            {
                value = 0;
            }
            int hideEditor = PageWidgetIndex;
            if (hideEditor == value)
            {
                return;
            }
            if (page != null)
            {
                // num is the number of widgets still to pass, and num2 counts the annotation slots
                // walked. For example, with [W, Link, W, this], a target of 0 gives num = -2. The
                // walk back passes three slots, so num2 = -3 and the widget moves to the front.
                int num = value - hideEditor;
                int num2 = 0;
                int num3 = page.Annotations.IndexOf(this);
                if (num < 0)
                {
                    for (int num4 = num3 - 1; num4 >= 0; num4--)
                    {
                        num2--;
                        if (page.Annotations[num4].Type == PdfAnnotationType.Widget)
                        {
                            num++;
                        }
                        if (num == 0)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // When the target is past the last widget, the walk ends at the end of the
                    // list, so the widget moves to the last slot.
                    for (int i = num3 + 1; i < page.Annotations.Count; i++)
                    {
                        num2++;
                        if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                        {
                            num--;
                        }
                        if (num == 0)
                        {
                            break;
                        }
                    }
                }
                bool flag = page.Annotations.MoveAnnotation(this, num2);
            }
        }
    }

    internal PdfFieldWidget()
    {
        // A new widget gets a /BS with solid style and width 1, matching the BorderWidth fallback.
        AnnotationDictionary[PdfNames.Subtype] = PdfNames.Widget;
        PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
        pdfCosDictionary[PdfNames.S] = PdfNames.S;
        pdfCosDictionary[PdfNames.W] = new PdfCosNumber(1.0);
        AnnotationDictionary[PdfNames.BS] = pdfCosDictionary;
        annotationType = PdfAnnotationType.Widget;
    }

    internal PdfFieldWidget(PdfCosDictionary firstWindow)
        : base(firstWindow)
    {
        annotationType = PdfAnnotationType.Widget;
        // Restores the Focus and Blur actions from the loaded dictionary.
        LoadActions();
    }

    /// <summary>
    /// Overridden. Flattens the widget and removes it from its field.
    /// </summary>
    public override void Flatten()
    {
        // The page is captured before base.Flatten and written back into page afterwards, so that
        // removing the field below can reach the page's Fields. It is cleared at the end.
        PdfPage pdfPage = Page;
        base.Flatten();
        page = pdfPage;
        // When this is the field's only widget, the whole field leaves the page. Otherwise only
        // this widget leaves the field.
        if (Field.Widgets.Count == 1)
        {
            _ = pdfPage.Fields.Remove(Field);
        }
        else
        {
            _ = Field.Widgets.Remove(this);
        }
        page = null;
    }

    /// <summary>
    /// Overridden. Reads the widget font from its default appearance.
    /// </summary>
    internal override void LoadAppearance()
    {
        base.LoadAppearance();
        string text = "";
        double num = 0.0;
        string text2 = FormFieldHelper.FindDefaultAppearance(AnnotationDictionary);
        if (text2 != "")
        {
            // Splits on spaces only, unlike the TextColor getter.
            string[] array = text2.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The loop does not break, so each earlier "Tf" overwrites the previous match. The
            // first Tf in /DA is the one that ends up used.
            for (int num2 = array.Length - 1; num2 >= 0; num2--)
            {
                if (array[num2] == "Tf")
                {
                    if (num2 - 2 >= 0)
                    {
                        text = array[num2 - 2];
                    }
                    // A size that fails to parse leaves num at 0, because TryParse sets it to 0.
                    double.TryParse(array[num2 - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out num);
                }
            }
        }
        if (!(text != ""))
        {
            return;
        }
        // The font name from /DA is looked up as a font resource. When no resource or font is
        // found, currentQuery is left unchanged.
        PdfCosDictionary pdfCosDictionary = FormFieldHelper.FindFontResource(AnnotationDictionary, text);
        if (pdfCosDictionary != null)
        {
            currentQuery = PdfFont.CreateFromDictionary(pdfCosDictionary);
            if (currentQuery != null)
            {
                currentQuery.Size = num;
            }
        }
    }

    internal override void LoadActions()
    {
        base.LoadActions();
        if (AnnotationDictionary[PdfNames.AA] is PdfCosDictionary dictionary)
        {
            // The fields are passed by ref so that the actions are loaded straight into the Focus
            // and Blur backing stores.
            InitAdditionalAction(dictionary, "/Fo", ref activeWrapper);
            InitAdditionalAction(dictionary, "/Bl", ref rootCancel);
        }
    }

    internal virtual string BuildDefaultAppearance(PdfFont font, PdfColor color)
    {
        string text = "";
        if (font != null)
        {
            // A FontName of X at size 12 gives "X 12 Tf ". The format keeps up to six decimals and
            // trims trailing zeros.
            text = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", font.FontName, font.Size);
        }
        string text2 = "";
        if (color != null)
        {
            // GetComponents fills doubleBuffer and returns the count. The count picks g, rg or k,
            // which are the operators the TextColor getter parses. For example, RGB (1,0,0) gives
            // "1 0 0 rg ".
            switch (color.GetComponents(doubleBuffer, 0))
            {
                case 1:
                    text2 = string.Format(CultureInfo.InvariantCulture, "{0:0.######} g ", doubleBuffer[0]);
                    break;
                case 3:
                    text2 = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
                    break;
                case 4:
                    text2 = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
                    break;
            }
        }
        return text + text2;
    }

    /// <summary>
    /// Rebuilds markup of the widget in relation to parameters of drawing it's text
    /// and adds appropriate resources to it's external resources.
    /// </summary>
    internal void SetDefaultAppearance(PdfFont font, PdfColor color)
    {
        string value = BuildDefaultAppearance(font, color);
        // /DA is replaced as a whole, never edited in place.
        AnnotationDictionary[PdfNames.DA] = new PdfCosString(value);
        if (font == null)
        {
            return;
        }
        if (!(AnnotationDictionary[PdfNames.DR] is PdfCosDictionary pdfCosDictionary))
        {
            pdfCosDictionary = new PdfCosDictionary();
            AnnotationDictionary[PdfNames.DR] = pdfCosDictionary;
        }
        // The /Font subdictionary of /DR is replaced by one that holds only this font, so fonts
        // registered there before are dropped.
        PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
        pdfCosDictionary2[font.FontName] = font.FontDictionary;
        pdfCosDictionary[PdfNames.Font] = pdfCosDictionary2;
    }

    internal virtual void DrawBackground(PdfAnnotationAppearance firstWindow)
    {
        PdfColor backgroundColor = BackgroundColor;
        // Nothing is drawn when there is no background colour.
        if (backgroundColor != null)
        {
            // Fills the full appearance rectangle from (0,0) to (Width,Height).
            double width = firstWindow.Width;
            double height = firstWindow.Height;
            ContentStreamWriter.MoveTo(firstWindow.Graphics.ContentStream.InternalStream, 0.0, 0.0);
            ContentStreamWriter.LineTo(firstWindow.Graphics.ContentStream.InternalStream, width, 0.0);
            ContentStreamWriter.LineTo(firstWindow.Graphics.ContentStream.InternalStream, width, height);
            ContentStreamWriter.LineTo(firstWindow.Graphics.ContentStream.InternalStream, 0.0, height);
            ContentStreamWriter.ClosePath(firstWindow.Graphics.ContentStream.InternalStream);
            // The colour space is set before the fill colour components.
            ContentStreamWriter.SetFillColorSpace(firstWindow.Graphics.ContentStream.InternalStream, backgroundColor.ColorSpace.ResourceName);
            int num = backgroundColor.GetComponents(doubleBuffer, 0);
            ContentStreamWriter.SetFillColor(firstWindow.Graphics.ContentStream.InternalStream, backgroundColor.ColorSpace, doubleBuffer, 0, num);
            ContentStreamWriter.Fill(firstWindow.Graphics.ContentStream.InternalStream);
        }
    }

    internal virtual double[] InsertDisk(PdfAnnotationAppearance firstWindow, bool variableMap)
    {
        PdfColor borderColor = BorderColor;
        double borderWidth = BorderWidth;
        double num = 0.0;
        double num2 = 0.0;
        double num3 = 0.0;
        double num4 = 0.0;
        // No border is drawn, and all insets stay 0, when the border colour is null or the width
        // is 0.
        if (borderColor != null && borderWidth > 0.0)
        {
            double width = firstWindow.Width;
            double height = firstWindow.Height;
            // The path is inset by half the width so the stroke stays inside the box. For example,
            // width 100, height 20 and border 2 give corners (1,1), (99,1), (99,19) and (1,19).
            ContentStreamWriter.MoveTo(firstWindow.Graphics.ContentStream.InternalStream, borderWidth / 2.0, borderWidth / 2.0);
            ContentStreamWriter.LineTo(firstWindow.Graphics.ContentStream.InternalStream, width - borderWidth / 2.0, borderWidth / 2.0);
            ContentStreamWriter.LineTo(firstWindow.Graphics.ContentStream.InternalStream, width - borderWidth / 2.0, height - borderWidth / 2.0);
            ContentStreamWriter.LineTo(firstWindow.Graphics.ContentStream.InternalStream, borderWidth / 2.0, height - borderWidth / 2.0);
            ContentStreamWriter.ClosePath(firstWindow.Graphics.ContentStream.InternalStream);
            ContentStreamWriter.SetStrokeColorSpace(firstWindow.Graphics.ContentStream.InternalStream, borderColor.ColorSpace.ResourceName);
            int num5 = borderColor.GetComponents(doubleBuffer, 0);
            ContentStreamWriter.SetStrokeColor(firstWindow.Graphics.ContentStream.InternalStream, borderColor.ColorSpace, doubleBuffer, 0, num5);
            ContentStreamWriter.SetLineWidth(firstWindow.Graphics.ContentStream.InternalStream, borderWidth);
            ContentStreamWriter.Stroke(firstWindow.Graphics.ContentStream.InternalStream);
            // Each of the four returned insets equals the full border width.
            double num6 = borderWidth;
            num4 = num6;
            num3 = num6;
            num2 = num6;
            num = num6;
        }
        return new double[4] { num, num2, num3, num4 };
    }
}
