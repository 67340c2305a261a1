/*
 * Internal two-kind node tag; Element is 0 and so the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Xml
{
    internal enum XmlNodeType
    {
        Element,
        Text
    }
}
