/*
 * Base class for the PDF object kinds. Each subclass sets objectType in its constructor and
 * overrides Save, Copy and IsLogicalMatch as it needs. The defaults write nothing, return the same
 * instance from Copy, and match nothing.
 */
using System;
using Mivoza.Pdf.NetStandard;

#pragma warning disable 1591
namespace Mivoza.Pdf.Core.Cos
{
    // represents object in PDF file.
    public abstract class PdfCosObject
    {
        internal PdfCosObjectType objectType;

        public PdfCosObject()
        {
        }

        public PdfCosObjectType Type
        {
            get { return objectType; }
        }

        internal virtual void Save(SaveContext saveContext, long objectNumber)
        {
        }

        internal virtual void Release()
        {

        }

        internal virtual PdfCosObject Copy()
        {
            // Subclasses that do not override Copy, such as PdfCosNull and PdfCosRawString, hand
            // back the shared instance instead of a duplicate.
            return this;           
        }

        protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            return false;
        }
    }
}
