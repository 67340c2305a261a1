using System.Collections.Generic;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// ASN.1 SET OF: DER orders the element encodings as byte strings.
    /// </summary>
    internal class BuilderTable : TreeNodeSerializer
    {
        private List<TreeNodeSerializer> elements = new List<TreeNodeSerializer>();

        internal List<TreeNodeSerializer> TestBitmap
        {
            get { return elements; }
        }

        internal override byte[] ConnectCondition()
        {
            List<byte[]> encoded = new List<byte[]>();
            foreach (TreeNodeSerializer element in elements)
            {
                encoded.Add(element.ConnectCondition());
            }
            encoded.Sort(Compare);
            MemoryStream value = new MemoryStream();
            foreach (byte[] item in encoded)
            {
                value.Write(item, 0, item.Length);
            }
            return Encode(0x31, value.ToArray());
        }

        private static int Compare(byte[] first, byte[] second)
        {
            for (int i = 0; i < first.Length && i < second.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return first[i].CompareTo(second[i]);
                }
            }
            return first.Length.CompareTo(second.Length);
        }
    }
}
