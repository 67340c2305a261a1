/*
 * Represents the PDF null object, written as the keyword null, with one lazily created instance
 * that callers can share as a placeholder. Any two null objects match logically, whichever
 * instances they are.
 */
#pragma warning disable 1591
namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosNull : PdfCosObject
    {
        static PdfCosNull instance;

        public PdfCosNull()
        {
            objectType = PdfCosObjectType.Null;
        }

        internal static PdfCosNull Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards, so PdfCosStream's
                // decode-parameter padding adds this same object many times.
                if (instance == null)
                {
                    instance = new PdfCosNull();
                }
                return instance;
            }
        }

        public override string ToString()
        {
            return "null";
        }

        internal override void Save(Mivoza.Pdf.NetStandard.SaveContext saveContext, long objectNumber)
        {
			Mivoza.Pdf.NetStandard.PdfTokenWriter.WriteString(saveContext.Stream, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Null carries no value, so every PdfCosNull matches every other.
            return objectToMatch as PdfCosNull != null;
        }
    }
}
