using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 SEQUENCE: its elements in order.
    /// </summary>
    internal class Asn1Sequence : Asn1Element
    {
        private List<Asn1Element> elements = new List<Asn1Element>();

        internal List<Asn1Element> Elements
        {
            get { return elements; }
        }

        internal override byte[] GetEncoded()
        {
            return Encode(0x30, EncodeAll(elements));
        }
    }
}
