/*
 * Represents a 3D annotation whose 3DD and 3DA entries are mirrored by a Pdf3DStream and a
 * Pdf3DActivation wrapper. The internal constructor wraps any dictionaries already under those
 * keys. Each setter updates both its field and the annotation dictionary, so the two stay in step.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D annotation.
    /// </summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        private Pdf3DStream childVariable;
        private Pdf3DActivation addressCollection;

        /// <summary>
        /// Creates new instance of Pdf3DAnnotation class.
        /// </summary>
        public Pdf3DAnnotation()
            : base()
        {
            // Subtype in the dictionary and annotationType are set together, so both describe the
            // annotation as 3D.
            AnnotationDictionary[PdfNames.Subtype] = PdfNames._3D;
            annotationType = PdfAnnotationType._3D;
        }

        internal Pdf3DAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            // A 3DD value that is not a PdfCosDictionary leaves the field null, so Stream returns
            // null.
            PdfCosDictionary _3dStreamDict = AnnotationDictionary[PdfNames._3DD] as PdfCosDictionary;

            if (_3dStreamDict != null)
            {
                childVariable = new Pdf3DStream(_3dStreamDict);
            }

            PdfCosDictionary _3dActivationDict = AnnotationDictionary[PdfNames._3DA] as PdfCosDictionary;

            if (_3dActivationDict != null)
            {
                // Wraps the existing dictionary object itself, so edits made through Activation
                // change this annotation's 3DA entry directly.
                addressCollection = new Pdf3DActivation(_3dActivationDict);
            }

            annotationType = PdfAnnotationType._3D;
        }

        /// <summary>
        /// Gets or sets 3D stream.
        /// </summary>
        public Pdf3DStream Stream
        {
            get
            {
                return childVariable;
            }
            set
            {
                childVariable = value;
                if (childVariable != null)
                {
                    AnnotationDictionary[PdfNames._3DD] = childVariable.CosDictionary;
                }
                else
                {
                    AnnotationDictionary[PdfNames._3DD] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets 3D activation.
        /// </summary>
        public Pdf3DActivation Activation
        {
            get
            {
                return addressCollection;
            }
            set
            {
                addressCollection = value;
                if (addressCollection != null)
                {
                    // Stores the activation's own dictionary object, so setting its properties
                    // afterwards still changes this annotation.
                    AnnotationDictionary[PdfNames._3DA] = addressCollection.CosDictionary;
                }
                else
                {
                    AnnotationDictionary[PdfNames._3DA] = null;
                }
            }
        }
    }
}
