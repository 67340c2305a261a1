using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A transparency group (/S /Transparency) of a form XObject.
    /// </summary>
    public class PdfTransparencyGroup : PdfGroupXObject
    {
        internal PdfTransparencyGroup(PdfCosDictionary cosGroup)
            : base(cosGroup)
        {
        }

        /// <summary>
        /// Gets the group's colour space (/CS), or null when it names none.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                PdfCosObject colorSpace = cosGroup["/CS"];
                return colorSpace != null ? PdfColorSpace.CreateFromCosColorSpace(colorSpace) : null;
            }
        }

        /// <summary>
        /// Gets whether the group is isolated (/I).
        /// </summary>
        public bool Isolated
        {
            get { return cosGroup.InsertDisk("/I", false); }
        }

        /// <summary>
        /// Gets whether the group is a knockout group (/K).
        /// </summary>
        public bool Knockout
        {
            get { return cosGroup.InsertDisk("/K", false); }
        }
    }
}
