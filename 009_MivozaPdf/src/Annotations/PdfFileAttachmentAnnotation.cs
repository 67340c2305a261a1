using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// A file attachment annotation: an icon on the page for a file embedded in the document.
    /// </summary>
    public class PdfFileAttachmentAnnotation : PdfMarkupAnnotation
    {
        private PdfDocumentFileAttachment fileAttachment;

        public PdfFileAttachmentAnnotation()
        {
            AnnotationDictionary[PdfNames.Subtype] = new PdfCosName("/FileAttachment");
            AnnotationDictionary[PdfNames.Name] = new PdfCosName("/PushPin");
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new[] { 0.0, 0.0, 20.0, 20.0 });
            annotationType = PdfAnnotationType.FileAttachment;
        }

        internal PdfFileAttachmentAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            annotationType = PdfAnnotationType.FileAttachment;
            PdfCosDictionary fileSpecification = dictionary[PdfNames.FS] as PdfCosDictionary;
            if (fileSpecification != null)
            {
                fileAttachment = new PdfDocumentFileAttachment(fileSpecification);
            }
        }

        /// <summary>
        /// Gets or sets the attached file.
        /// </summary>
        public PdfDocumentFileAttachment FileAttachment
        {
            get { return fileAttachment; }
            set
            {
                fileAttachment = value;
                AnnotationDictionary[PdfNames.FS] = value != null ? value.FileSpec.Dictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets the icon name: PushPin, Paperclip, Graph or Tag.
        /// </summary>
        public string IconName
        {
            get { return AnnotationDictionary.CleanPath("/Name", "/PushPin").Substring(1); }
            set { AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + value); }
        }
    }
}
