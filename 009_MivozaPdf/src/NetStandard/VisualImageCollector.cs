/*
 * Runs a content stream through the parser and records every image it draws: image resources,
 * inline images, and images inside form resources. A stack of graphics states follows the save,
 * restore and matrix operators, so each image gets its corners by mapping the unit square through
 * the current matrix, with resolution derived from pixel size and display size. ExtractImageData
 * chooses between fully decoded images and metadata only. Forms are parsed by a nested collector
 * that starts from a copy of the current state, and its images are appended in drawing order.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.NetStandard;

internal class VisualImageCollector : PdfContentParser
{
    private bool _toExtractImageData;
    private List<PdfVisualImage> _images;

    internal VisualImageCollector()
    {
        // The list is kept in drawing order; HandleOperator appends to it.
        _images = new List<PdfVisualImage>();
    }

    internal VisualImageCollector(PdfGraphicsState initialGraphicsState) : base(initialGraphicsState)
    {
        _images = new List<PdfVisualImage>();
    }

    internal bool ExtractImageData
    {
        get { return _toExtractImageData; }
        set { _toExtractImageData = value; }
    }

    internal List<PdfVisualImage> Images
    {
        get { return _images; }
    }

    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
        if (op == PdfContentStreamOperatorType.SaveGraphicsState)
        {
            // A copy is pushed, so matrix changes after this point touch only the copy and the
            // restore operator brings back the earlier state.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();
            this.graphicsState.Push(new PdfGraphicsState(graphicsState));
        }
        else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
        {
            PdfGraphicsState graphicsState = this.graphicsState.Pop();
        }
        else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
        {
            PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            // The matrix is combined into the top state's CTM in place, which is why the save
            // operator copies the state.
            graphicsState.Peek().CTM.Multiply(matrix);
        }
        else if (op == PdfContentStreamOperatorType.DisplayXObject)
        {
            PdfCosName name = objectOperands[0] as PdfCosName;
            // A name with no matching stream resource is ignored.
            PdfCosStream xobject = FindXObjectInResources(this.context as PdfCosDictionary, name);
            if (xobject != null)
            {
                PdfGraphicsState gs = graphicsState.Peek();
                string subtype = xobject.CleanPath("/Subtype", "");
                if (subtype == "/Image")
                {
                    PdfVisualImage image = null;
                    // With extraction on, the decoder builds the image with its pixel data.
                    // Otherwise only bit depth, colour space, mask flag and the stream object are
                    // recorded, so Save would throw for such an image.
                    if (_toExtractImageData)
                    {
                        image = PdfImageDecoder.Decode(xobject, false, true, null);
                    }
                    else
                    {
                        image = new PdfVisualImage();
                        image.BitsPerComponent = xobject.EditMenu(PdfNames.BitsPerComponent, (int)0);
                        PdfCosObject colorSpace = xobject[PdfNames.ColorSpace];
                        if (colorSpace != null)
                        {
                            image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                        }
                        image.IsImageMask = xobject.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        image.CosStream = xobject;
                    }
                    image.ImageID = name.Value;
                    // The unit square corners, mapped by the CTM, give the image's placement on
                    // the page and, through ImageCorners, its display size.
                    PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                    gs.CTM.TransformPoints(corners);
                    image.ImageCorners = corners;
                    image.Width = xobject.EditMenu("/Width", (int)0);
                    image.Height = xobject.EditMenu("/Height", (int)0);
                    // PDF units are 1/72 inch, so a 600-pixel image shown across 144 units gives
                    // 600·72/144 = 300 dpi. A zero display size leaves the DPI at 0.
                    if (image.DisplayWidth != 0)
                    {
                        image.DpiX = image.Width * 72 / image.DisplayWidth;
                    }
                    if (image.DisplayHeight != 0)
                    {
                        image.DpiY = image.Height * 72 / image.DisplayHeight;
                    }

                    _images.Add(image);
                }
                else if (subtype == "/Form")
                {
                    // The form's /Matrix is combined into a copy of the state, so the caller's CTM
                    // is unchanged after the form.
                    PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;
                    if (matrix != null)
                    {
                        PdfMatrix m = new PdfMatrix(matrix.CheckImage());
                        gs = new PdfGraphicsState(gs);
                        gs.CTM.Multiply(m);
                    }

                    VisualImageCollector parser = new VisualImageCollector(gs);
                    // The parent link is set only while the form is parsed, then removed, so the
                    // form dictionary is left as it was found.
                    xobject[PdfNames.Parent] = context as PdfCosDictionary;
                    parser.Context = xobject;
                    parser.ExtractImageData = _toExtractImageData;
                    parser.ParseContent(xobject.DecodedStream, false, true);
                    xobject[PdfNames.Parent] = null;

                    for (int i = 0; i < parser.Images.Count; i++)
                    {
                        _images.Add(parser.Images[i]);
                    }
                }
            }
        }
        else if (op == PdfContentStreamOperatorType.BeginImage)
        {
            // Inline images have no resource name, so the ID is null. The full and abbreviated
            // keys are both read, with the short key used only when the long one gives 0.
            PdfCosDictionary imageDictionary = this.reasonHandle.ReadDictionary(this.workBuffer, 0, 0);
            PdfVisualImage image = new PdfVisualImage();
            image.ImageID = null;
            PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            graphicsState.Peek().CTM.TransformPoints(corners);
            image.ImageCorners = corners;
            image.Width = imageDictionary.EditMenu("/Width", (int)0);
            if (image.Width == 0)
            {
                image.Width = imageDictionary.EditMenu("/W", (int)0);
            }
            image.Height = imageDictionary.EditMenu("/Height", (int)0);
            if (image.Height == 0)
            {
                image.Height = imageDictionary.EditMenu("/H", (int)0);
            }

            if (image.DisplayWidth != 0)
            {
                image.DpiX = image.Width * 72 / image.DisplayWidth;
            }
            if (image.DisplayHeight != 0)
            {
                image.DpiY = image.Height * 72 / image.DisplayHeight;
            }

            // One byte after the inline dictionary is consumed; when it is a carriage return, a
            // following line feed is consumed too, so the data starts after the line break.
            if (this.reasonHandle.Stream.ReadByte() == 13)
            {
                if (this.reasonHandle.Stream.Peek() == 10)
                {
                    int bt = this.reasonHandle.Stream.ReadByte();
                }
            }

            // When the inline handler returns an image, its stream, colour space and bit depth are
            // used. Otherwise those come from the inline dictionary.
            PdfVisualImage img = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageDictionary, _toExtractImageData);
            if (img != null)
            {
                image.ImageStream = img.ImageStream;
                image.ColorSpace = img.ColorSpace;
                image.BitsPerComponent = img.BitsPerComponent;
            }
            else
            {
                PdfCosObject colorSpace = imageDictionary[PdfNames.ColorSpace];
                if (colorSpace == null)
                {
                    colorSpace = imageDictionary["/CS"];
                }

                if (colorSpace != null)
                {
                    image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                }
                image.BitsPerComponent = imageDictionary.EditMenu(PdfNames.BitsPerComponent, (int)0);
                if (image.BitsPerComponent == 0)
                {
                    image.BitsPerComponent = imageDictionary.EditMenu("/BPC", (int)0);
                }
            }

            _images.Add(image);
        }
    }
}
