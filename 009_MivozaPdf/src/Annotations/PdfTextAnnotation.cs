using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// A text annotation: a note shown as an icon that opens a pop-up with its contents.
    /// </summary>
    public class PdfTextAnnotation : PdfMarkupAnnotation
    {
        public PdfTextAnnotation()
        {
            DetachVector[PdfNames.Subtype] = PdfNames.Text;
            DetachVector[PdfNames.Name] = new PdfCosName("/" + PdfTextAnnotationName.Note);
            DetachVector[PdfNames.Rect] = new PdfCosArray(new[] { 0.0, 0.0, 20.0, 20.0 });
            annotationType = PdfAnnotationType.Text;
        }

        internal PdfTextAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            annotationType = PdfAnnotationType.Text;
        }

        /// <summary>
        /// Gets or sets the icon name (see PdfTextAnnotationName).
        /// </summary>
        public string IconName
        {
            get { return DetachVector.CleanPath("/Name", "/" + PdfTextAnnotationName.Note).Substring(1); }
            set { DetachVector[PdfNames.Name] = new PdfCosName("/" + value); }
        }

        /// <summary>
        /// Gets or sets whether the pop-up is open when the document is opened.
        /// </summary>
        public bool Open
        {
            get { return DetachVector.InsertDisk("/Open", false); }
            set { DetachVector["/Open"] = new PdfCosBoolean(value); }
        }
    }
}
