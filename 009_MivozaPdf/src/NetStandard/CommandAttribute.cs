namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 OCTET STRING.
    /// </summary>
    internal class CommandAttribute : TreeNodeSerializer
    {
        private byte[] value;

        internal CommandAttribute(byte[] value)
        {
            this.value = value;
        }

        internal override byte[] ConnectCondition()
        {
            return Encode(0x04, value);
        }
    }
}
