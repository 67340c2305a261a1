namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Tags of the primitive ASN.1 elements read from certificate extensions.
    /// </summary>
    internal enum Asn1Tag
    {
        /// <summary>OBJECT IDENTIFIER.</summary>
        ObjectIdentifier = 0x06,

        /// <summary>GeneralName uniformResourceIdentifier [6].</summary>
        UniformResourceIdentifier = 0x86,
    }
}
