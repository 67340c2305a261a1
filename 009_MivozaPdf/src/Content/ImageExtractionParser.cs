using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Collects the image XObjects a content stream paints, with their corners in user space (an
    /// image fills the unit square of the current transformation matrix, ISO 32000-1, 8.9.4) and,
    /// when asked, their decoded data. Form XObjects are entered with their own resources.
    /// </summary>
    internal class ImageExtractionParser : PdfContentParser
    {
        private List<PdfVisualImage> images = new List<PdfVisualImage>();
        private Stack<PdfCosDictionary> containers = new Stack<PdfCosDictionary>();

        public ImageExtractionParser()
        {
        }

        /// <summary>
        /// Whether the image data is decoded.
        /// </summary>
        internal bool RebuildForm { get; set; }

        /// <summary>
        /// The images found so far, in painting order.
        /// </summary>
        internal List<PdfVisualImage> ToggleDrive
        {
            get { return images; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            PdfGraphicsState gs = graphicsState.Peek();

            switch (op)
            {
                case PdfContentStreamOperatorType.SaveGraphicsState:
                    graphicsState.Push(new PdfGraphicsState(gs));
                    break;
                case PdfContentStreamOperatorType.RestoreGraphicsState:
                    if (graphicsState.Count > 1)
                    {
                        graphicsState.Pop();
                    }
                    break;
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    gs.CTM.Prepend(new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]));
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    ShowXObject(gs, objectOperands[0] as PdfCosName);
                    break;
            }
        }

        private void ShowXObject(PdfGraphicsState gs, PdfCosName name)
        {
            PdfCosDictionary page = context as PdfCosDictionary;
            PdfCosStream xObject = FindXObjectInResources(containers.Count > 0 ? containers.Peek() : page, name);
            if (xObject == null && containers.Count > 0)
            {
                xObject = FindXObjectInResources(page, name);
            }
            if (xObject == null)
            {
                return;
            }

            string subtype = xObject.GetString("/Subtype", "");
            if (subtype == "/Image")
            {
                images.Add(CreateImage(xObject, name, gs.CTM));
            }
            else if (subtype == "/Form" && !containers.Contains(xObject) && containers.Count < 16)
            {
                PdfGraphicsState formState = new PdfGraphicsState(gs);
                PdfCosArray matrix = xObject[PdfNames.Matrix] as PdfCosArray;
                if (matrix != null && matrix.Length == 6)
                {
                    formState.CTM.Prepend(new PdfMatrix(matrix.ToDoubleArray()));
                }

                ImageExtractionParser formParser = new ImageExtractionParser();
                formParser.context = context;
                formParser.RebuildForm = RebuildForm;
                formParser.containers = new Stack<PdfCosDictionary>(new Stack<PdfCosDictionary>(containers));
                formParser.containers.Push(xObject);
                formParser.ConnectNetwork(formState);
                formParser.ParseContent(xObject.DecodedStream, true, false);
                images.AddRange(formParser.images);
            }
        }

        private PdfVisualImage CreateImage(PdfCosStream xObject, PdfCosName name, PdfMatrix ctm)
        {
            PdfVisualImage image;
            if (RebuildForm)
            {
                image = PdfImageDecoder.Decode(xObject, false, true, null);
            }
            else
            {
                image = new PdfVisualImage();
                image.Width = xObject.GetInteger("/Width", 0);
                image.Height = xObject.GetInteger("/Height", 0);
                image.IsImageMask = xObject.GetBool("/ImageMask", false);
                image.BitsPerComponent = image.IsImageMask ? 1 : xObject.GetInteger("/BitsPerComponent", 8);
            }

            image.ResolveDisk = xObject;
            image.ImageID = name.Value.Substring(1);
            image.ImageCorners = new PdfPoint[]
            {
                ctm.TransformPoint(new PdfPoint(0, 0)),
                ctm.TransformPoint(new PdfPoint(1, 0)),
                ctm.TransformPoint(new PdfPoint(1, 1)),
                ctm.TransformPoint(new PdfPoint(0, 1))
            };
            image.DpiX = image.DisplayWidth > 0 ? image.Width * 72 / image.DisplayWidth : 0;
            image.DpiY = image.DisplayHeight > 0 ? image.Height * 72 / image.DisplayHeight : 0;

            return image;
        }
    }
}
