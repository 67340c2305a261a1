/*
 * Abstract base that owns the dictionary behind a 3D entity: the public constructor starts a new
 * PdfCosDictionaryContainer, the internal one wraps an existing dictionary, and derived classes
 * such as Pdf3DActivation read and write entries through CosDictionary.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D entity.
    /// </summary>
    public abstract class Pdf3DEntity
    {
        private PdfCosDictionary cosDictionary;

        /// <summary>
        /// Creates Pdf3DEntity instance.
        /// </summary>
        public Pdf3DEntity()
        {
            cosDictionary = new PdfCosDictionaryContainer();
        }

        internal Pdf3DEntity(PdfCosDictionary dictionary)
        {
            this.cosDictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                cosDictionary = value;
            }
        }
    }
}
