/*
 * Represents the operator that paints a named image XObject, keeping the resource name for output
 * and the image stream for decoding. The image is decoded only when Image is first read, and the
 * result is then kept. WriteTo writes just the name and the keyword.
 */
using System;
using System.IO;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
    {
        private PdfCosStream imageStream;
        private PdfCosName imageName;
        private PdfVisualImage visualImage;
        public PdfDisplayImageXObjectOperator()
          : base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }
        /// <summary>
        /// Chains to the internal constructor with no stream, so only internal callers can supply
        /// the data that Image decodes.
        /// </summary>
        public PdfDisplayImageXObjectOperator(PdfCosName imageID)
          : this(imageID, (PdfCosStream)null)
        {
        }
        internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream stream)
          : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            imageName = imageID;
            imageStream = stream;
        }
        public PdfCosName ImageID
        {
            get
            {
                return imageName;
            }
            set
            {
                if (value == (PdfCosName)null)
                    throw new ArgumentNullException("ImageID");
                imageName = value;
            }
        }
        public PdfVisualImage Image
        {
            get
            {
                if (visualImage == (PdfVisualImage)null)
                    visualImage = PdfImageDecoder.Decode(imageStream, false);
                return visualImage;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // With no name the method writes nothing, the keyword included.
            if (imageName != (PdfCosName)null)
            {
                PdfTokenWriter.WriteString(stream, imageName.Value);
                stream.WriteByte((byte)32);
                base.WriteTo(stream);
            }
        }
    }
}
