/*
 * Represents an indirect reference that points at another object by number and generation.
 * ToReferenceString and Save both produce the "num gen R" form. Two references match logically
 * only when both numbers agree, and the referenced object itself is never consulted.
 */
using Mivoza.Pdf.Core.Cos;

using System.Globalization;
using Mivoza.Pdf.Core;

#pragma warning disable 1591
namespace Mivoza.Pdf.NetStandard
{
    internal class PdfCosReference : PdfCosObject
    {
        long referencedNumber;
        int referencedGeneration;

        public PdfCosReference()
        {
            objectType = PdfCosObjectType.IndirectReference; 
        }

        /// <summary>
        /// The constructor takes an int number, but the field and the ObjectNumber setter hold the
        /// full long range.
        /// </summary>
        public PdfCosReference(int number, int generation) : this()
        {
            referencedNumber = number;
            referencedGeneration = generation;
        }

        public long ObjectNumber
        {
            get
            {
                return referencedNumber;
            }
            set
            {
                referencedNumber = value;
            }
        }

        public int Generation
        {
            get
            {
                return referencedGeneration;
            }
            set
            {
                referencedGeneration = value;
            }
        }

        public virtual string ToReferenceString()
        {
            // For example, number 12 with generation 0 gives "12 0 R".
            return (string.Format(CultureInfo.InvariantCulture, "{0} {1} R", referencedNumber, referencedGeneration));
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            // Writes the two numbers before the R keyword, matching the "num gen R" form of
            // ToReferenceString.
            PdfTokenWriter.WriteInteger(saveContext.Stream, new long[] { referencedNumber, referencedGeneration });
            PdfTokenWriter.WriteString(saveContext.Stream, "R");
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosReference indirectReference = objectToMatch as PdfCosReference;
            if (indirectReference == null)

                return false;

            // Both numbers must agree, so object 5 generation 0 does not match object 5 generation
            // 1.
            if (indirectReference.ObjectNumber == this.ObjectNumber)
                return indirectReference.Generation == this.Generation;

            return false;
        }
    }
}
