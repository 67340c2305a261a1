/*
 * Wraps a non-empty qualified name such as "w:body" and splits it at the first colon into prefix
 * and local part. Equality and hashing use the full text, so separate instances with the same text
 * act as one dictionary key.
 */
using System;

namespace Mivoza.Pdf.Core.Xml
{
	internal class XmlName
	{
		private string value;
		internal XmlName(string value)
		{
			this.Value = value;
		}

		internal string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// Null and "" both throw.
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("Value");
				}

				this.value = value;
			}
		}

		internal string Prefix
		{
			get
			{
				string prefix = "";

				// Example: "xmlns:w" gives the Prefix "xmlns", and "body" gives "".
				int index = this.value.IndexOf(":");

				if (index != -1)
				{
					prefix = this.value.Substring(0, index);
				}

				return prefix;
			}
		}

		internal string LocalName
		{
			get
			{
				string localName = this.value;

				int index = this.value.IndexOf(":");

				if (index != -1)
				{
					localName = this.value.Substring(index + 1);
				}

				return localName;
			}
		}

		public override int GetHashCode()
		{
			return this.value.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			bool isEqual = false;

			XmlName name = obj as XmlName;

			if (name != null)
			{
				isEqual = this.value.Equals(name.Value);
			}

			return isEqual;
		}

		public override string ToString()
		{
			return this.value;
		}
	}
}
