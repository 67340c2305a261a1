namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 OCTET STRING.
    /// </summary>
    internal class Asn1OctetString : Asn1Element
    {
        private byte[] value;

        internal Asn1OctetString(byte[] value)
        {
            this.value = value;
        }

        internal override byte[] GetEncoded()
        {
            return Encode(0x04, value);
        }
    }
}
