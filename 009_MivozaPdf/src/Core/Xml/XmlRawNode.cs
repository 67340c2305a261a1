/*
 * An element whose Save writes its Content straight to the output with WriteRaw, with no tags and
 * no escaping.
 */
using System.Xml;

namespace Mivoza.Pdf.Core.Xml
{
	internal class XmlRawNode : XmlNode
	{
		internal XmlRawNode(string content)
			: base(new XmlName("raw"))
		{
			this.Content = content;
		}

		internal override void Save(XmlWriter xtw)
		{
			xtw.WriteRaw(this.Content);
		}
	}
}
