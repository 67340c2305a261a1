/*
 * Holds text that Save writes exactly as stored, with no escaping and no encryption, unlike
 * PdfCosString. Its constructors never set objectType, so Type keeps the enum's default value.
 * Logical matching compares the stored text.
 */
using System;
using Mivoza.Pdf.NetStandard;

#pragma warning disable 1591
namespace Mivoza.Pdf.Core.Cos
{
    class PdfCosRawString : PdfCosObject
    {
        string value;

        internal PdfCosRawString()
        {
        }

        internal PdfCosRawString(string value)
        {
            Value = value;
        }

        internal string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Only the setter checks for null or empty text, so the parameterless constructor
                // leaves the value null.
                if (value == null || value.Length == 0)
					throw new ArgumentNullException("Value property cannot be null or empty.");

                this.value = value;
            }
        }

        public override string ToString()
        {
            return value;
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
			// The text goes out unchanged, so any delimiters or escapes it needs must already be
			// in it.
			PdfTokenWriter.WriteString(saveContext.Stream, ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosRawString rawString = objectToMatch as PdfCosRawString;
            if (rawString == null)
                return false;

            return rawString.Value == Value;
        }
    }
}
