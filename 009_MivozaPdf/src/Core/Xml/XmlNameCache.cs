/*
 * Hands out one shared XmlName per distinct string, so repeated tag and attribute names during a
 * load reuse one object until Clear empties the map.
 */
using System.Collections.Generic;

namespace Mivoza.Pdf.Core.Xml
{
	internal class XmlNameCache
	{
		private Dictionary<string, XmlName> cache;

		internal XmlNameCache()
		{
			this.cache = new Dictionary<string, XmlName>();
		}

		internal XmlName GetName(string name)
		{
			XmlName xmlName = null;

			if (this.cache.ContainsKey(name))
			{
				xmlName = this.cache[name];
			}
			else
			{
				xmlName = new XmlName(name);
				this.cache[name] = xmlName;
			}

			return xmlName;
		}

		internal void Clear()
		{
			this.cache.Clear();
		}
	}
}
