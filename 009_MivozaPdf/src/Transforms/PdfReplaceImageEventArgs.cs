/*
 * Carries one image replacement request to an event handler. It holds the current image and its
 * resource name, plus an optional new image and name that the handler may supply. Setting either
 * NewImage or NewImageID marks the request as changed, which the raising code reads through
 * IsChanged.
 */
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Content;
using System;

namespace Mivoza.Pdf.Transforms
{
    public class PdfReplaceImageEventArgs : EventArgs
    {
        private PdfVisualImage oldImage;
        private PdfCosName oldImageID;
        private bool isChanged;
        private PdfImage newImage;
        private PdfCosName newImageID;

        internal PdfReplaceImageEventArgs(PdfVisualImage oldImage, PdfCosName oldImageID)
        {
            this.oldImage = oldImage;
            this.oldImageID = oldImageID;
            // The new name defaults to the old one, so setting only NewImage keeps the resource
            // name.
            newImageID = oldImageID;
            isChanged = false;
        }

        public PdfVisualImage OldImage
        {
            get
            {
                return oldImage;
            }
        }

        public PdfCosName OldImageID
        {
            get
            {
                return oldImageID;
            }
        }

        internal bool IsChanged
        {
            get
            {
                return isChanged;
            }
            set
            {
                isChanged = value;
            }
        }

        public PdfImage NewImage
        {
            get
            {
                return newImage;
            }
            set
            {
                newImage = value;
                isChanged = true;
            }
        }

        public PdfCosName NewImageID
        {
            get
            {
                return newImageID;
            }
            set
            {
                // Null is rejected, so NewImageID can be null only if the constructor received
                // null.
                if (value == null)
                {
                    throw new ArgumentNullException("NewImageID");
                }
                newImageID = value;
                isChanged = true;
            }
        }
    }
}
