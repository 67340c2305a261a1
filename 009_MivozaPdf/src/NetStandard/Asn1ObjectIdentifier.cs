using System.Collections.Generic;
using System.Globalization;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 OBJECT IDENTIFIER from its dotted form ("1.2.840.113549.1.7.2").
    /// </summary>
    internal class Asn1ObjectIdentifier : Asn1Element
    {
        private string oid;

        internal Asn1ObjectIdentifier(string oid)
        {
            this.oid = oid;
        }

        internal override byte[] GetEncoded()
        {
            string[] parts = oid.Split('.');
            List<byte> value = new List<byte>();
            long first = long.Parse(parts[0], CultureInfo.InvariantCulture) * 40 + long.Parse(parts[1], CultureInfo.InvariantCulture);
            AddBase128(value, first);
            for (int i = 2; i < parts.Length; i++)
            {
                AddBase128(value, long.Parse(parts[i], CultureInfo.InvariantCulture));
            }
            return Encode(0x06, value.ToArray());
        }

        private static void AddBase128(List<byte> value, long number)
        {
            List<byte> bytes = new List<byte>();
            bytes.Add((byte)(number & 0x7F));
            number >>= 7;
            while (number > 0)
            {
                bytes.Insert(0, (byte)(0x80 | (number & 0x7F)));
                number >>= 7;
            }
            value.AddRange(bytes);
        }
    }
}
