namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Tags of the primitive ASN.1 elements read from certificate extensions.
    /// </summary>
    internal enum AssemblyLayout
    {
        /// <summary>OBJECT IDENTIFIER.</summary>
        nameCollection = 0x06,

        /// <summary>GeneralName uniformResourceIdentifier [6].</summary>
        addressCollection = 0x86,
    }
}
