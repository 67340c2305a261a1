namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 NULL (algorithm parameters).
    /// </summary>
    internal class PageLoader : TreeNodeSerializer
    {
        internal override byte[] ConnectCondition()
        {
            return new byte[] { 0x05, 0x00 };
        }
    }
}
