/*
 * Holds a PDF name object whose text must start with a slash, and every assignment through Value
 * checks this. The parameterless constructor leaves the text null until Value is set. Save escapes
 * the stored text through PdfSyntax.EscapeName before writing it. Logical matching, Equals and
 * GetHashCode all compare the stored text, so names can serve as dictionary keys, as the
 * Dictionary<PdfCosName, PdfCosObject> that PdfCosStream accepts requires.
 */
using System;
using Mivoza.Pdf.NetStandard;

#pragma warning disable 1591
namespace Mivoza.Pdf.Core.Cos
{
    public class PdfCosName : PdfCosObject
    {
        string name;

        public PdfCosName()
        {
            objectType = PdfCosObjectType.Name;
        }

        public PdfCosName(string value) : this()
        {
            Value = value;
        }

        public string Value
        {
            get
            {
                return name;
            }
            set
            {
                if (value == null || value.Length == 0)
					throw new ArgumentNullException("Value cannot be null or empty.");

                // "/Type" is accepted, but "Type" throws because the slash is part of the stored
                // value.
                if (!value.StartsWith("/"))
					throw new ArgumentException("PDF names must start with /.");

                name = value;
            }
        }

        public override string ToString()
        {
            return name;
        }

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
			// The leading slash is kept in the stored text, so it is passed to EscapeName along
			// with the rest of the name.
			PdfTokenWriter.WriteString(saveContext.Stream, PdfSyntax.EscapeName(name, true));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosName name = objectToMatch as PdfCosName;
            if (name == null)
                return false;

            return name.Value == Value;
        }

        internal override PdfCosObject Copy()
        {
            return new PdfCosName(name);
        }

        public override bool Equals(object obj)
        {
            PdfCosName other = obj as PdfCosName;
            if (other == null)
                return false;

            return name.CompareTo(other.Value) == 0;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }
    }
}
