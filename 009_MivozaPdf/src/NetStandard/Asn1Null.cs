namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 NULL (algorithm parameters).
    /// </summary>
    internal class Asn1Null : Asn1Element
    {
        internal override byte[] GetEncoded()
        {
            return new byte[] { 0x05, 0x00 };
        }
    }
}
