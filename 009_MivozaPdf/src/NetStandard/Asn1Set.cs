using System.Collections.Generic;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 SET OF: DER orders the element encodings as byte strings.
    /// </summary>
    internal class Asn1Set : Asn1Element
    {
        private List<Asn1Element> elements = new List<Asn1Element>();

        internal List<Asn1Element> Elements
        {
            get { return elements; }
        }

        internal override byte[] GetEncoded()
        {
            List<byte[]> encoded = new List<byte[]>();
            foreach (Asn1Element element in elements)
            {
                encoded.Add(element.GetEncoded());
            }
            encoded.Sort(Compare);
            MemoryStream value = new MemoryStream();
            foreach (byte[] item in encoded)
            {
                value.Write(item, 0, item.Length);
            }
            return Encode(0x31, value.ToArray());
        }

        private static int Compare(byte[] first, byte[] second)
        {
            for (int i = 0; i < first.Length && i < second.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return first[i].CompareTo(second[i]);
                }
            }
            return first.Length.CompareTo(second.Length);
        }
    }
}
