using System.Collections.Generic;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// An ASN.1 element of the CMS signature, time stamp and OCSP structures, written in DER.
    /// </summary>
    internal abstract class Asn1Element
    {
        /// <summary>
        /// Returns the DER encoding of the element (tag, length, value).
        /// </summary>
        internal abstract byte[] GetEncoded();

        /// <summary>
        /// Encodes tag, definite length and value.
        /// </summary>
        internal static byte[] Encode(int tag, byte[] value)
        {
            MemoryStream result = new MemoryStream();
            result.WriteByte((byte)tag);
            int length = value.Length;
            if (length < 128)
            {
                result.WriteByte((byte)length);
            }
            else
            {
                List<byte> lengthBytes = new List<byte>();
                while (length > 0)
                {
                    lengthBytes.Insert(0, (byte)length);
                    length >>= 8;
                }
                result.WriteByte((byte)(0x80 | lengthBytes.Count));
                result.Write(lengthBytes.ToArray(), 0, lengthBytes.Count);
            }
            result.Write(value, 0, value.Length);
            return result.ToArray();
        }

        /// <summary>
        /// Concatenates the encodings of the elements.
        /// </summary>
        internal static byte[] EncodeAll(IEnumerable<Asn1Element> elements)
        {
            MemoryStream result = new MemoryStream();
            foreach (Asn1Element element in elements)
            {
                byte[] encoded = element.GetEncoded();
                result.Write(encoded, 0, encoded.Length);
            }
            return result.ToArray();
        }
    }
}
