using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 context-specific constructed element [n] holding its elements (implicit SET or
    /// explicit tagging, as CMS uses them).
    /// </summary>
    internal class Asn1ContextTagged : Asn1Element
    {
        private int number;
        private List<Asn1Element> elements = new List<Asn1Element>();

        internal Asn1ContextTagged(int number)
        {
            this.number = number;
        }

        internal List<Asn1Element> Elements
        {
            get { return elements; }
        }

        internal override byte[] GetEncoded()
        {
            return Encode(0xA0 | number, EncodeAll(elements));
        }
    }
}
