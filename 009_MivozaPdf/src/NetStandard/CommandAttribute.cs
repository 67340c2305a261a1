namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 OCTET STRING.
    /// </summary>
    internal class CommandAttribute : Asn1Element
    {
        private byte[] value;

        internal CommandAttribute(byte[] value)
        {
            this.value = value;
        }

        internal override byte[] GetEncoded()
        {
            return Encode(0x04, value);
        }
    }
}
