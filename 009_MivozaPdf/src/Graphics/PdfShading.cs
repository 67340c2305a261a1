using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A shading (smooth colour transition) painted with the sh operator.
    /// </summary>
    public class PdfShading
    {
        private PdfCosDictionaryContainer dictionary;

        internal PdfShading(PdfCosDictionaryContainer dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Makes the shading for a shading dictionary read from a content stream's resources.
        /// </summary>
        internal static PdfShading CreateFromDictionary(PdfCosDictionaryContainer dictionary)
        {
            return new PdfShading(dictionary);
        }

        /// <summary>
        /// The shading dictionary named in the resources.
        /// </summary>
        internal PdfCosDictionaryContainer CosDictionary
        {
            get { return dictionary; }
        }
    }
}
