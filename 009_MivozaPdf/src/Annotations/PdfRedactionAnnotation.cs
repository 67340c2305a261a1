/*
 * Builds and maintains a redaction annotation's dictionary and its appearance streams. The colour,
 * border-width and rectangle setters write their entries into AnnotationDictionary and then call
 * CreateAppearance; OverlayInteriorColor and BorderWidth do so only when the value changes.
 * CreateAppearance rebuilds the normal (N) stream from the border settings. Through
 * CreateOverlayStream it also builds one overlay stream, which the rollover (R) and down (D)
 * entries share. That overlay either draws the form stored under RO, scaled to the annotation
 * size, or fills the rectangle with the interior colour. The loading constructor and the
 * OverlayAppearance setter do not rebuild; only a later CreateAppearance call picks up their
 * state.
 */
namespace Mivoza.Pdf.Annotations;

using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

/// <summary>
/// Represents the redaction annotation.
/// </summary>
public class PdfRedactionAnnotation : PdfMarkupAnnotation
{
    /// <summary>
    /// The form drawn as the overlay when it is present. It is mirrored in the RO entry, filled
    /// from that entry by the loading constructor, and read by CreateOverlayStream.
    /// </summary>
    private PdfFormXObject overlayAppearance;

    #region ==================================================== Constructors ====================================================

    /// <summary>
    /// Construct redaction annotation.
    /// </summary>
    public PdfRedactionAnnotation() : base()
    {
        AnnotationDictionary[PdfNames.Subtype] = PdfNames.Redact;
        // A one-unit placeholder rectangle so the first CreateAppearance call has a width and height
        // to work with.
        AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
        // Three zeros make both the border colour (C) and the interior colour (IC) black RGB,
        // which the getters read back as 0,0,0.
        AnnotationDictionary[PdfNames.C] = new PdfCosArray(new double[3]);
        AnnotationDictionary[PdfNames.IC] = new PdfCosArray(new double[3]);
        annotationType = PdfAnnotationType.Redaction;
        // Builds N, R and D immediately, so a new annotation has appearances before any property
        // is set.
        CreateAppearance();
    }//PdfRedactionAnnotation()


    /// <summary>
    /// Used for an annotation that already exists: its entries are kept as found and no appearance
    /// is rebuilt here.
    /// </summary>
    internal PdfRedactionAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
    {
        annotationType = PdfAnnotationType.Redaction;

        // The as-cast leaves overlayAppearance null when RO is missing or is not a stream.
        PdfCosStream redactAp = annotationDictionary[PdfNames.RO] as PdfCosStream;
        if (redactAp != null)
        {
            overlayAppearance = new PdfFormXObject(redactAp);
        }
    }//PdfRedactionAnnotation()

    #endregion

    #region ==================================================== Properties ==================================================

    /// <summary>
    /// Gets or sets overlay interior color.
    /// </summary>
    public PdfRgbColor OverlayInteriorColor
    {
        get
        {
            PdfRgbColor color = null;
            PdfCosArray ic = AnnotationDictionary[PdfNames.IC] as PdfCosArray;
            if (ic != null)
            {
                double[] array = ic.CheckImage();
                // Each component in 0..1 becomes a byte by multiplying by 255 and adding 0.5
                // before the truncating cast, which rounds it; for example, 0.5 gives 128.0 and
                // then 128. One component is treated as gray and copied to all three channels.
                // With four components, only the first three are used. Any other count returns
                // null.
                switch (array.Length)
                {
                    case 1:
                        color = new PdfRgbColor((byte)(255 * array[0] + 0.5), (byte)(255 * array[0] + 0.5), (byte)(255 * array[0] + 0.5));
                        break;

                    case 3:
                    case 4:
                        color = new PdfRgbColor((byte)(255 * array[0] + 0.5), (byte)(255 * array[1] + 0.5), (byte)(255 * array[2] + 0.5));
                        break;
                }
            }

            return color;
        }
        set
        {
            // The new value is compared with the colour rebuilt from IC, so the appearance is
            // regenerated only when this comparison reports a difference.
            if (OverlayInteriorColor != value)
            {
                if (value != null)
                {
                    double[] c = value.Components;

                    AnnotationDictionary[PdfNames.IC] = new PdfCosArray(c);
                }
                else
                {
                    // With IC cleared, the getter returns null, and CreateOverlayStream writes
                    // neither a fill colour nor a paint operator.
                    AnnotationDictionary[PdfNames.IC] = null;
                }

                CreateAppearance();
            }
        }
    }//OverlayInteriorColor

    /// <summary>
    /// Gets or Sets border color.
    /// </summary>
    public PdfColor BorderColor
    {
        get
        {
            PdfColor color = null;
            PdfCosArray c = AnnotationDictionary[PdfNames.C] as PdfCosArray;
            if (c != null)
            {
                double[] array = c.CheckImage();
                // The component count picks the colour type: 1 gives gray, 3 gives RGB (rounded to
                // bytes as in OverlayInteriorColor), and 4 gives CMYK. Any other count returns
                // null.
                switch (array.Length)
                {
                    case 1:
                        color = new PdfGrayColor(array[0]);
                        break;

                    case 3:
                        color = new PdfRgbColor((byte)(255 * array[0] + 0.5), (byte)(255 * array[1] + 0.5), (byte)(255 * array[2] + 0.5));
                        break;

                    case 4:
                        color = new PdfCmykColor(array[0], array[1], array[2], array[3]);
                        break;
                }
            }

            return color;
        }
        set
        {
            if (value != null)
            {
                // Only these colour spaces produce a C array of 1, 3 or 4 numbers that the getter
                // can read back.
                if ( (value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                {
                    throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                }

                double[] c = value.Components;

                AnnotationDictionary[PdfNames.C] = new PdfCosArray(c);
            }
            else
            {
                AnnotationDictionary[PdfNames.C] = null;
            }

            // Unlike the interior colour and width setters, this setter rebuilds every time, even
            // when the colour is unchanged.
            CreateAppearance();
        }
    }//BorderColor

    /// <summary>
    /// Gets or sets border width.
    /// </summary>
    public double BorderWidth
    {
        get
        {
            // Width 1 is used when BS is absent and is also the default passed in for /W.
            double width = 1;
            PdfCosDictionary borderStyle = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
            if (borderStyle != null)
            {
                width = borderStyle.AttachTemplate("/W", 1);
            }

            return width;
        }
        set
        {
            // Zero is accepted; CreateAppearance then writes neither the border colour nor the w
            // operator.
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException("BorderWidth");
            }

            if (value != BorderWidth)
            {
                PdfCosDictionary borderStyle = AnnotationDictionary[PdfNames.BS] as PdfCosDictionary;
                // A missing BS dictionary is created and linked into the annotation before /W is
                // written into it.
                if (borderStyle == null)
                {
                    borderStyle = new PdfCosDictionary();
                    AnnotationDictionary[PdfNames.BS] = borderStyle;
                    borderStyle[PdfNames.S] = PdfNames.S;
                }

                borderStyle[PdfNames.W] = new PdfCosNumber(value);
                CreateAppearance();
            }
        }
    }//BorderWidth

    /// <summary>
    /// Gets or sets overlay appearance.
    /// </summary>
    public PdfFormXObject OverlayAppearance
    {
        get
        {
            return overlayAppearance;
        }
        set
        {
            // Changing the overlay does not rebuild the appearances here; the R and D streams pick
            // it up on the next CreateAppearance.
            overlayAppearance = value;
            if (overlayAppearance != null)
            {
                AnnotationDictionary[PdfNames.RO] = overlayAppearance.ContentStreamContainer;
            }
            else
            {
                AnnotationDictionary[PdfNames.RO] = null;
            }
        }
    }//OverlayAppearance

    /// <summary>
    /// Overridden so that every rectangle change resizes the appearance streams.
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
            CreateAppearance();
        }
    }//AnnotationRectangle

    #endregion

    #region ======================================================= Methods ==================================================

    /// <summary>
    /// Replaces the whole AP dictionary on each call, so streams built earlier are no longer
    /// referenced from it.
    /// </summary>
    internal override void CreateAppearance()
    {
        PdfCosStream contentStream = new PdfCosStream();
        contentStream[PdfNames.Type] = PdfNames.XObject;
        contentStream[PdfNames.Subtype] = PdfNames.Form;
        contentStream[PdfNames.FormType] = new PdfCosNumber(1);

        var procsetArray = new PdfCosArray();
        procsetArray.Add(PdfNames.PDF);

        var resourcesDictionary = new PdfCosDictionary();
        resourcesDictionary[PdfNames.ProcSet] = procsetArray;

        string addy = "";

        // An opacity in [0,1) adds an ExtGState named /Opacity that sets both the stroke (CA) and
        // fill (ca) alpha, and the stream opens with its gs call. A value of 1 or more, or a
        // negative value, adds nothing.
        if (Opacity < 1 && !(Opacity < 0))
        {
            var extGStateDic = new PdfCosDictionaryContainer();
            extGStateDic[PdfNames.Type] = PdfNames.ExtGState;
            extGStateDic[PdfNames.CA] = new PdfCosNumber(Opacity);
            extGStateDic[PdfNames.ca] = new PdfCosNumber(Opacity);

            var extGStateContainer = new PdfCosDictionary();
            extGStateContainer["/Opacity"] = extGStateDic;

            resourcesDictionary[PdfNames.ExtGState] = extGStateContainer;
            addy = "/Opacity gs\r\n";
        }

        contentStream[PdfNames.Resources] = resourcesDictionary;

        var rect = AnnotationRectangle;

        double w = rect.Width, h = rect.Height;

        int rotation = Rotation;
        // For a quarter turn the box is laid out with width and height swapped; for example, a
        // 100x40 rectangle at rotation 90 gets a 40x100 BBox. The rotation itself goes into the
        // Matrix built below from the same box.
        if (rotation is 90 or -90 or 270 or -270)
        {
            w = rect.Height;
            h = rect.Width;
        }

        double[] array = [0, 0, w, h];

        contentStream[PdfNames.BBox] = new PdfCosArray(array);

        double[] matrix = ContentStreamWriter.PageRotationMatrix(array, rotation);

        contentStream[PdfNames.Matrix] = new PdfCosArray(matrix);

        contentStream.InternalStream = new PdfBlockStream();
        PdfTokenWriter.WriteString(contentStream.InternalStream, addy);

        double bw = BorderWidth;
        string[] operators = new string[] { "", "f", "S", "B" };
        // pos stays 0, which builds the path without painting it. It becomes 2 (S) only when there
        // is both a border colour and a positive width.
        int pos = 0;

        if ( (BorderColor != null) && (bw > 0))
        {
            // The components go into the inherited doubleBuffer; the border passes true to
            // WriteDeviceColor, while the overlay fill passes false.
            int color = BorderColor.GetComponents(doubleBuffer, 0);
            PdfTokenWriter.WriteDeviceColor(contentStream.InternalStream, doubleBuffer, 0, color, true);
            pos += 2;
        }
        if (bw > 0)
        {
            PdfTokenWriter.WriteNumbers(contentStream.InternalStream, new double[] { bw });
            PdfTokenWriter.WriteString(contentStream.InternalStream, "w\n");
        }

        // The rectangle is inset by half the line width so the stroke stays inside the BBox. With
        // w=100 and bw=2 the path runs from 1 to 99, and the stroke covers 0 to 100.
        PdfTokenWriter.WriteNumbers(contentStream.InternalStream, new[] { bw / 2, bw / 2, w - bw, h - bw });
        PdfTokenWriter.WriteString(contentStream.InternalStream, "re\n");

        PdfTokenWriter.WriteString(contentStream.InternalStream, operators[pos] + "\n");

        // Compression happens after all content is written, and the Filter entry names the
        // matching decoder.
        contentStream.InternalStream = StreamFilters.FlateEncode(contentStream.InternalStream);
        contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

        var apDic = new PdfCosDictionary();
        apDic[PdfNames.N] = contentStream;

        // One overlay stream object serves as both the rollover and the down appearance.
        var rnd = CreateOverlayStream();
        apDic[PdfNames.R] = rnd;
        apDic[PdfNames.D] = rnd;

        AnnotationDictionary[PdfNames.AP] = apDic;

        // The appearance field wraps only the normal stream.
        appearance = new PdfAnnotationAppearance(contentStream);

    }//CreateAppearance()


    internal PdfCosStream CreateOverlayStream()
    {
        PdfCosStream contentStream = new PdfCosStream();
        contentStream[PdfNames.Type] = PdfNames.XObject;
        contentStream[PdfNames.Subtype] = PdfNames.Form;
        contentStream[PdfNames.FormType] = new PdfCosNumber(1);

        var procsetArray = new PdfCosArray();
        procsetArray.Add(PdfNames.PDF);

        var resourcesDictionary = new PdfCosDictionary();
        resourcesDictionary[PdfNames.ProcSet] = procsetArray;

        contentStream[PdfNames.Resources] = resourcesDictionary;

        // Sizing and rotation follow CreateAppearance exactly, so N, R and D share the same BBox
        // and Matrix.
        var rect = AnnotationRectangle;

        double w = rect.Width, h = rect.Height;

        int rotation = Rotation;
        if (rotation is 90 or -90 or 270 or -270)
        {
            w = rect.Height;
            h = rect.Width;
        }

        double[] array = [0, 0, w, h];

        contentStream[PdfNames.BBox] = new PdfCosArray(array);

        double[] matrix = ContentStreamWriter.PageRotationMatrix(array, rotation);

        contentStream[PdfNames.Matrix] = new PdfCosArray(matrix);

        contentStream.InternalStream = new PdfBlockStream();

        if (overlayAppearance != null)
        {
            var xObject = new PdfCosDictionary();
            resourcesDictionary[PdfNames.XObject] = xObject;
            xObject["/OverlayAppearance"] = overlayAppearance.ContentStreamContainer;

            // The overlay form is stretched to fill the box. For example, w=200 with a 100-wide
            // overlay gives an x scale of 2, and h is scaled by the overlay's height in the same
            // way.
            PdfTokenWriter.WriteNumbers(contentStream.InternalStream, new double[] { w / overlayAppearance.Width, 0, 0, h / overlayAppearance.Height, 0, 0 });
            PdfTokenWriter.WriteString(contentStream.InternalStream, " cm\n/OverlayAppearance Do");
        }
        else
        {
            // The fill path has no border, so the rectangle is the full 0,0,w,h box.
            double bw = 0;
            string[] op = new string[] { "", "f", "S", "B" };
            int pos = 0;

            // With an interior colour, pos becomes 1 and the box is filled (f). Without one, no
            // paint operator is written.
            if (OverlayInteriorColor != null)
            {
                int color = OverlayInteriorColor.GetComponents(doubleBuffer, 0);
                PdfTokenWriter.WriteDeviceColor(contentStream.InternalStream, doubleBuffer, 0, color, false);
                pos++;
            }

            PdfTokenWriter.WriteNumbers(contentStream.InternalStream, [bw / 2, bw / 2, w - bw, h - bw]);
            PdfTokenWriter.WriteString(contentStream.InternalStream, "re\n");
            PdfTokenWriter.WriteString(contentStream.InternalStream, op[pos] + "\n");
        }

        contentStream.InternalStream = StreamFilters.FlateEncode(contentStream.InternalStream);
        contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

        return contentStream;
    }//CreateOverlayStream()

    #endregion
}//PdfRedactionAnnotation
