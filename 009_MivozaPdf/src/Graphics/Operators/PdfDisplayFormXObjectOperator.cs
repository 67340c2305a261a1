/*
 * Represents the operator that paints a named form XObject, holding the resource name and, on
 * demand, the form object that the name refers to. The FormXObject getter resolves the name
 * through the Resources and XObject dictionaries of the owning container and caches the result.
 * WriteTo emits only the name and the keyword.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
    {
        private PdfCosName formId;
        private PdfFormXObject formXObject;
        public PdfDisplayFormXObjectOperator()
          : base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }
        public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
          : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            formId = formXObjectID;
        }
        public PdfCosName FormXObjectID
        {
            get
            {
                return formId;
            }
            set
            {
                if (value == (PdfCosName)null)
                    throw new ArgumentNullException("FormXObjectID");
                formId = value;
            }
        }
        public PdfFormXObject FormXObject
        {
            get
            {
                // The lookup needs Context to be set. Any step that finds no dictionary or no
                // stream leaves the field null, so a failed lookup is repeated on the next read.
                if (formXObject == (PdfFormXObject)null)
                {
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != (PdfCosDictionary)null)
                    {
                        PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (xObjects != (PdfCosDictionary)null)
                        {
                            // The entry must be a stream; any other kind of object under that name
                            // is treated as not found.
                            PdfCosStream formStream = xObjects[formId] as PdfCosStream;
                            if (formStream != (PdfCosStream)null)
                                formXObject = new PdfFormXObject(formStream);
                        }
                    }
                }
                return formXObject;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("FormXObject");
                // An assigned form replaces any cached one. The cache is not cleared when
                // FormXObjectID changes.
                formXObject = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // Without a name nothing at all is written, not even the keyword.
            if (formId != (PdfCosName)null)
            {
                PdfTokenWriter.WriteString(stream, formId.Value);
                stream.WriteByte((byte)32);
                base.WriteTo(stream);
            }
        }
    }
}
