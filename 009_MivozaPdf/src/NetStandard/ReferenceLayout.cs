using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 context-specific constructed element [n] holding its elements (implicit SET or
    /// explicit tagging, as CMS uses them).
    /// </summary>
    internal class ReferenceLayout : TreeNodeSerializer
    {
        private int number;
        private List<TreeNodeSerializer> elements = new List<TreeNodeSerializer>();

        internal ReferenceLayout(int number)
        {
            this.number = number;
        }

        internal List<TreeNodeSerializer> TestBitmap
        {
            get { return elements; }
        }

        internal override byte[] ConnectCondition()
        {
            return Encode(0xA0 | number, EncodeAll(elements));
        }
    }
}
