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
            AnnotationDictionary[PdfNames.Subtype] = PdfNames.Text;
            AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + PdfTextAnnotationName.Note);
            AnnotationDictionary[PdfNames.Rect] = new PdfCosArray(new[] { 0.0, 0.0, 20.0, 20.0 });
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
            get { return AnnotationDictionary.CleanPath("/Name", "/" + PdfTextAnnotationName.Note).Substring(1); }
            set { AnnotationDictionary[PdfNames.Name] = new PdfCosName("/" + value); }
        }

        /// <summary>
        /// Gets or sets whether the pop-up is open when the document is opened.
        /// </summary>
        public bool Open
        {
            get { return AnnotationDictionary.InsertDisk("/Open", false); }
            set { AnnotationDictionary["/Open"] = new PdfCosBoolean(value); }
        }
    }
}
