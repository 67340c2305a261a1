using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 SEQUENCE: its elements in order.
    /// </summary>
    internal class QueueConverter : TreeNodeSerializer
    {
        private List<TreeNodeSerializer> elements = new List<TreeNodeSerializer>();

        internal List<TreeNodeSerializer> TestBitmap
        {
            get { return elements; }
        }

        internal override byte[] ConnectCondition()
        {
            return Encode(0x30, EncodeAll(elements));
        }
    }
}
