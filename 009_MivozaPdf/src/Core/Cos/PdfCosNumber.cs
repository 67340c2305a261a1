/*
 * Wraps a PDF number as a double, which holds both integer and real values. ToString formats the
 * number in the invariant culture with at most nine decimal places. Save hands the raw double to
 * PdfTokenWriter.WriteNumbers. Equality, logical matching and hashing all compare the double
 * directly.
 */
using System.Globalization;

#pragma warning disable 1591
namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosNumber : PdfCosObject
    {
        double number;

        public PdfCosNumber()
        {
            objectType = PdfCosObjectType.Number;
        }

        public PdfCosNumber(double value) : this()
        {
            number = value;
        }

        public double Value
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        public override string ToString()
        {
            // For example, 2.5 gives "2.5", 3.0 gives "3", and 0.1234567891 rounds to
            // "0.123456789". The invariant culture keeps the dot as the decimal separator on any
            // machine.
            return number.ToString("0.#########", CultureInfo.InvariantCulture);
        }

        internal override void Save(Mivoza.Pdf.NetStandard.SaveContext saveContext, long objectNumber)
        {
			Mivoza.Pdf.NetStandard.PdfTokenWriter.WriteNumbers(saveContext.Stream, new double[] { number });
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosNumber cosNumber = objectToMatch as PdfCosNumber;
            if (cosNumber == null)
                return false;

            // This is an exact double comparison, so a sum such as 0.1 + 0.2 does not match 0.3.
            return cosNumber.Value == Value;
        }

        internal override PdfCosObject Copy()
        {
            return new PdfCosNumber(number);
        }

        public override bool Equals(object obj)
        {
            PdfCosNumber num = obj as PdfCosNumber;
            if (num == null)
                return false;

            // This uses the same exact comparison as IsLogicalMatch, which keeps Equals consistent
            // with the double's own GetHashCode.
            return number == num.Value;
        }

        public override int GetHashCode()
        {
            return number.GetHashCode();
        }
    }
}
