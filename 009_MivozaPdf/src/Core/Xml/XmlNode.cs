/*
 * Represents one element or text node in the tree that XmlDocument builds, with a name,
 * attributes, children and a parent link. Text lives in child nodes of type Text, and Content
 * reads and writes the first such child. Lookups walk the children by exact name, level by level.
 * Save writes the subtree recursively, resolving prefixes from xmlns attributes on this node or
 * its ancestors. Style parses the style attribute on first access and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Mivoza.Pdf.Core.Xml
{
	// i generate dom structs to represent a xml file
	internal class XmlNode
	{
		private XmlDocument document;
		private XmlName name;
		private XmlNodeType type;
		private string content;
		/// <summary>
		/// Holds the key of the xmlns:prefix attribute that declares this element's own prefix, as
		/// set by UpdateNamespace; it is null when the declaration is on an ancestor or absent.
		/// </summary>
		private XmlName xmlNamespace;
		private Dictionary<XmlName, string> attributes;
		// css style
		private Dictionary<string, string> style;
		private XmlNode parentNode;
		private List<XmlNode> childNodes;

		internal XmlNode(XmlName name)
		{
			this.Name = name;
			this.childNodes = new List<XmlNode>();
			this.type = XmlNodeType.Element;
		}

		internal XmlDocument Document
		{
			get
			{
				return this.document;
			}
			set
			{
				this.document = value;
			}
		}

		internal XmlName Name
		{
			get
			{
				return this.name;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Name");
				}

				this.name = value;
			}
		}

		internal XmlNodeType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		internal string Content
		{
			get
			{
				// A text node keeps its own string; an element returns the string of its first
				// Text child, or "" when it has none, and later text children are ignored.
				if (this.type == XmlNodeType.Text)
				{
					return this.content;
				}
				else
				{
					string content = "";
					for (int i = 0; i < this.childNodes.Count; i++)
					{
						if (this.childNodes[i].Type == XmlNodeType.Text)
						{
							content = this.childNodes[i].Content;
							break;
						}
					}

					return content;
				}
			}
			set
			{
				if (this.type == XmlNodeType.Text)
				{
					this.content = value;
				}
				else
				{
					XmlNode textNode = null;

					for (int i = 0; i < this.childNodes.Count; i++)
					{
						if (this.childNodes[i].Type == XmlNodeType.Text)
						{
							textNode = this.childNodes[i];
							break;
						}
					}

					// An element without text gets a new Text child, appended after any existing
					// children.
					if (textNode == null)
					{
						textNode = new XmlNode(new XmlName("text"));
						textNode.Type = XmlNodeType.Text;
						textNode.Document = this.document;
						this.childNodes.Add(textNode);
					}

					textNode.Content = value;
				}
			}
		}

		internal XmlName XmlNamespace
		{
			get
			{
				return this.xmlNamespace;
			}
			set
			{
				this.xmlNamespace = value;
			}
		}

		internal Dictionary<XmlName, string> Attributes
		{
			get
			{
				// Reading this property allocates an empty map on demand, so it never returns
				// null; UpdateNamespace and Save test the field directly.
				if (this.attributes == null)
				{
					this.attributes = new Dictionary<XmlName, string>();
				}

				return this.attributes;
			}
			set
			{
				this.attributes = value;
			}
		}

		internal Dictionary<string, string> Style
		{
			get
			{
				// Parsed only on the first read and then cached, so later edits to the style
				// attribute are not seen; the result is null when there is no style attribute.
				// Example: "color: red;width:10px" gives color mapped to "red" and width mapped to
				// "10px".
				if (this.style == null)
				{
					if (this.attributes != null)
					{
						string styleValue = null;
						if (this.attributes.TryGetValue(new XmlName("style"), out styleValue))
						{
							this.style = new Dictionary<string, string>();
							string[] styles = styleValue.Split(new char[] { ';' });

							string key = "";

							for (int j = 0; j < styles.Length; j++)
							{
								string[] sub2 = styles[j].Split(new char[] { ':' }, 2);

								key = sub2[0].Trim();

								if (key != "" && sub2.Length > 1)
									this.style[key] = sub2[1].Trim();
							}
						}
					}
				}

				return this.style;
			}
		}

		internal XmlNode ParentNode
		{
			get
			{
				return this.parentNode;
			}
			set
			{
				this.parentNode = value;
			}
		}

		internal List<XmlNode> ChildNodes
		{
			get
			{
				return this.childNodes;
			}
			set
			{
				this.childNodes = value;
			}
		}

		// update namespace
		internal void UpdateNamespace()
		{
			string prefix = this.name.Prefix;

			if (this.attributes != null)
			{
				foreach (var att in this.attributes)
				{
					// Example: for "w:body" with the attribute "xmlns:w", the key's local name "w"
					// matches the prefix "w". A plain "xmlns" attribute has the prefix "", so it
					// never matches here.
					if (att.Key.Prefix == "xmlns")
					{
						if (att.Key.LocalName == prefix)
						{
							this.xmlNamespace = att.Key;
							break;
						}
					}
				}
			}
		}

		internal XmlNode SelectSingleNode(params string[] nodePath)
		{
			List<XmlNode> nodes = this.SelectNodes(nodePath);

			// Returns null rather than throwing when nothing matches.
			return nodes.Count > 0 ? nodes[0] : null;
		}

		internal XmlNode SelectSingleNode(string path, string attributeName, string attributeValue)
		{
			XmlNode node = null;
			// A leading slash yields an empty first segment, which matches no name because names
			// are never empty, so the result is null.
			string[] nodePath = path.Split(new char[] { '/' });
			List<XmlNode> nds = this.SelectNodes(nodePath);

			if (attributeName == null)
			{
				node = nds.Count > 0 ? nds[0] : null;
			}
			else
			{
				XmlName name = new XmlName(attributeName);
				for (int i = 0; i < nds.Count; i++)
				{
					if (nds[i].Attributes != null)
					{
						if (nds[i].Attributes.ContainsKey(name))
						{
							// A null attributeValue accepts any value of the named attribute; the
							// first node in the SelectNodes order that passes is returned.
							if (attributeValue == null || nds[i].Attributes[name] == attributeValue)
							{
								node = nds[i];
								break;
							}
						}
					}
				}
			}

			return node;
		}

		// select nodes
		internal List<XmlNode> SelectNodes(params string[] nodePath)
		{
			// assume this node as root node
			List<XmlNode> root = new List<XmlNode>();
			root.Add(this);

			List<XmlNode> cur = new List<XmlNode>();

			// Each step collects every child of every node in the current set whose full name,
			// prefix included, equals the segment. Example: SelectNodes("a", "b") returns all b
			// children of all a children of this node. An empty path returns an empty list.
			for (int i = 0; i < nodePath.Length; i++)
			{
				for (int j = 0; j < root.Count; j++)
				{
					for (int k = 0; k < root[j].ChildNodes.Count; k++)
					{
						if (root[j].ChildNodes[k].Name.Value == nodePath[i])
						{
							cur.Add(root[j].ChildNodes[k]);
						}
					}
				}

				// A step with no match ends the search and returns the empty list.
				if (cur.Count == 0)
				{
					// not found any subnodes
					break;
				}
				else
				{
					if (i != nodePath.Length - 1)
					{
						root = cur;
						cur = new List<XmlNode>();
					}
				}
			}

			return cur;
		}

		internal virtual void Save(XmlWriter xtw)
		{
			if (this.type == XmlNodeType.Element)
			{
				// write beginning tag
				int index = this.name.Value.IndexOf(':');

				if (index != -1)
				{
					string prefix = this.name.Prefix;
					string localName = this.name.LocalName;

					if (this.xmlNamespace != null)
					{
						// The namespace URI is the value of this node's own declaring attribute;
						// that attribute is skipped in the loop below because WriteStartElement
						// already emits the declaration.
						string ns = this.attributes[this.xmlNamespace];
						xtw.WriteStartElement(prefix, localName, ns);
					}
					else
					{
						// find parent namespace
						string ns = "";
						XmlName xmlns = new XmlName("xmlns:" + prefix);
						// Walks up the parent links to the nearest ancestor that declares
						// xmlns:prefix; if none does, the empty string is passed as the namespace.
						for (XmlNode parent = this.parentNode; parent != null; parent = parent.parentNode)
						{
							if (parent.Attributes != null && parent.Attributes.ContainsKey(xmlns))
							{
								ns = parent.Attributes[xmlns];
								break;
							}
						}

						xtw.WriteStartElement(prefix, localName, ns);
					}
				}
				else
				{
					string defaultNs;
					if (this.attributes != null && this.attributes.TryGetValue(new XmlName("xmlns"), out defaultNs))
					{
						// A default namespace from an xmlns attribute is passed to the writer, and
						// the attribute itself is still written by the loop below.
						xtw.WriteStartElement(this.name.Value, defaultNs);
					}
					else
					{
						xtw.WriteStartElement(this.name.Value);
					}
				}

				if (this.attributes != null)
				{
					foreach (var att in this.attributes)
					{
						if (this.xmlNamespace == null || att.Key != this.xmlNamespace)
						{
							index = att.Key.Value.IndexOf(':');

							if (index != -1)
							{
								string prefix = att.Key.Value.Substring(0, index);
								string localName = att.Key.Value.Substring(index + 1);
								xtw.WriteAttributeString(prefix, localName, null, att.Value);
							}
							else
							{
								xtw.WriteAttributeString(att.Key.Value, att.Value);
							}
						}
					}
				}
			}

			// Content's setter fills this field only while the node is of type Text.
			if (!String.IsNullOrEmpty(this.content))
			{
				xtw.WriteString(this.content);
			}

			for (int i = 0; i < this.childNodes.Count; i++)
			{
				// Children are written in list order, after the node's own text.
				this.childNodes[i].Save(xtw);
			}

			if (this.type == XmlNodeType.Element)
			{
				xtw.WriteEndElement();
			}
		}

		public override string ToString()
		{
			if (this.type == XmlNodeType.Element)
			{
				return this.name.Value;
			}
			else
			{
				return this.content;
			}
		}
	}
}
