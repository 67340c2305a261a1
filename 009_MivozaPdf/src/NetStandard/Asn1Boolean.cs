namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 BOOLEAN.
    /// </summary>
    internal class Asn1Boolean : Asn1Element
    {
        private bool value;

        internal Asn1Boolean(bool value)
        {
            this.value = value;
        }

        internal override byte[] GetEncoded()
        {
            return new byte[] { 0x01, 0x01, (byte)(value ? 0xFF : 0x00) };
        }
    }
}
