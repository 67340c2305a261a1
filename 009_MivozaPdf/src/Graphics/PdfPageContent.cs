/*
 * Turns a page dictionary into a form XObject that can be placed like any other form. The
 * constructor gives the form a unique /Name and passes the page to CleanRegistry. CleanRegistry
 * merges the page's content streams into this stream, copies its Resources, uses the crop box (or
 * the media box) as the BBox, and writes a Matrix that undoes the page's /Rotate. It also stores
 * the displayed size, with width and height swapped for 90 and 270, in two custom entries. The
 * Width and Height overrides read those entries back instead of the raw BBox extent.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// PdfPageContent - Represents a Page as a form Xobject.
    /// </summary>
    public class PdfPageContent : PdfFormXObject
    {
        /// <summary>
        /// The stream-wrapping base constructor runs first, so Graphics is bound to this new stream
        /// before CleanRegistry replaces its data.
        /// </summary>
        internal PdfPageContent(PdfCosDictionary pageDict) : base(new PdfCosStream())
        {
            // Format "N" gives 32 hex digits without hyphens, so each instance gets a distinct
            // name such as /PageContent_ followed by 32 uppercase hex digits.
            string guidID = System.Guid.NewGuid().ToString("N").ToUpper();
            ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            ContentStreamContainer[PdfNames.Name] = new PdfCosName("/PageContent_" + guidID);
            CleanRegistry(pageDict);
        }

        void CleanRegistry(PdfCosDictionary pageDict)
        {
            PdfCosArray contentArray = null;
            // /Contents may be a single stream or an array; both are normalized into contentArray,
            // and a missing entry becomes an empty array.
            PdfCosStream contentStream = pageDict[PdfNames.Contents] as PdfCosStream;
            
            if(contentStream == null)
            {
                contentArray = pageDict[PdfNames.Contents] as PdfCosArray;
                if(contentArray == null)
                {
                    contentArray = new PdfCosArray();
                }
            }
            else
            {
                contentArray = new PdfCosArray();
                contentArray.Add(contentStream);
            }

            PdfCosArray mediaBox = pageDict[PdfNames.MediaBox] as PdfCosArray;
            PdfCosArray cropBox = pageDict[PdfNames.CropBox] as PdfCosArray;

            if(cropBox == null)
            {
                //Force crop box usage.
                //MediaBox may be larger than the cropBox and the source will contain the media box parts as well.

                cropBox = mediaBox;
            }

            PdfCosStream stream = ContentStreamContainer as PdfCosStream;
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.BBox] = cropBox;

            // Zero or several streams are concatenated into a new buffer; an empty array yields an
            // empty stream that is still Flate-encoded.
            if(contentArray.Length != 1)
            {
                stream.InternalStream = new PdfBlockStream();
                for(int i = 0; i < contentArray.Length; i++)
                {
                    contentStream = contentArray[i] as PdfCosStream;
                    // Each piece is written decoded, so pieces with different filters can be
                    // joined into one buffer.
                    contentStream.DecodedStream.WriteTo(stream.InternalStream);
                    // A space between pieces keeps the last token of one stream from running into
                    // the first token of the next.
                    stream.InternalStream.WriteByte(32);
                }

                // The joined bytes are decoded data, so they are Flate-encoded here and the Filter
                // is set to match.
                stream.InternalStream = StreamFilters.FlateEncode(stream.InternalStream);
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // One stream is reused raw along with its own Filter, so no decode is needed.
                stream.InternalStream = (contentArray[0] as PdfCosStream).InternalStream;
                stream[PdfNames.Filter] = (contentArray[0] as PdfCosStream)[PdfNames.Filter];
            }

            PdfCosDictionary resources = pageDict[PdfNames.Resources] as PdfCosDictionary;
            if(resources != null)
            {
                stream[PdfNames.Resources] = resources;
            }

            // The corners come from the crop box, or from the media box when the page has no crop
            // box.
            double left = cropBox.GetElementAsNumber(0);
            double bottom = cropBox.GetElementAsNumber(1);
            double right = cropBox.GetElementAsNumber(2);
            double top = cropBox.GetElementAsNumber(3);
            double[] bbox = new double[] { left, bottom, right, top };
            double[] matrix = null;

            // Rotate is brought into 0..359; only 0, 90, 180 and 270 set a matrix; any other value leaves matrix null.
            int rotate = ((pageDict.EditMenu("/Rotate", 0) % 360) + 360) % 360;

            switch (rotate)
            {
                case 0:
                {
                    // With no rotation, the matrix only shifts the box to the origin; for left 10
                    // and bottom 20, the point (10,20) maps to (0,0).
                    stream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(right - left));
                    stream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(top - bottom));
                    matrix = new double[]{ 1, 0, 0, 1, -left, -bottom };
                }
                break;
                case 90:
                {
                    stream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(top - bottom));
                    stream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(right - left));
                    // For a 612 by 792 box at the origin the matrix is [0 -1 1 0 0 612], which
                    // maps (x,y) to (y, 612 minus x). The corner (612,792) goes to (792,0), so the
                    // result spans 792 by 612, matching the swapped size entries.
                    matrix = new double[]{ 0, -1, 1, 0, -bottom, right };
                }
                break;
                case 180:
                {
                    stream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(right - left));
                    stream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(top - bottom));
                    // Maps (x,y) to (right minus x, top minus y), so the corner (left,bottom)
                    // lands at (right minus left, top minus bottom).
                    matrix = new double[]{ -1, 0, 0, -1, right, top };
                }
                break;
                case -90:
                case 270:
                {
                    stream["/XFSPDF:SourceWidth"] = new PdfCosNumber(Math.Abs(top - bottom));
                    stream["/XFSPDF:SourceHeight"] = new PdfCosNumber(Math.Abs(right - left));
                    // Maps (x,y) to (top minus y, x minus left), so the corner (right,bottom)
                    // lands at (top minus bottom, right minus left).
                    matrix = new double[]{ 0, 1, -1, 0, top, -left };
                }
                break;
            }
            // The BBox is rewritten as a new array from the four numbers read above.
            stream[PdfNames.BBox] = new PdfCosArray(bbox);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);

        }

        /// <summary>
        /// The width of the source Page.
        /// </summary>
        public override double Width
        {
            get
            {
               // Reads the entry CleanRegistry wrote. For a /Rotate that isn't a multiple of 90,
               // neither size entry is written.
               return contentStreamContainer.AttachTemplate("/XFSPDF:SourceWidth", 0);
            }
        }

        /// <summary>
        /// The height of the source Page.
        /// </summary>
        public override double Height
        {
            get
            {
                return contentStreamContainer.AttachTemplate("/XFSPDF:SourceHeight", 0);
            }
        }

    }
}
