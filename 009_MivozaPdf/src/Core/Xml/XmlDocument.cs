/*
 * Builds and writes a small tree of XmlNode objects from an XML stream. Load first takes the first
 * element as root. It then walks the rest of the input with a stack of open elements, attaching
 * elements and trimmed text to the node on top. The text of non-empty style elements is not kept
 * as nodes but split into selector-to-property maps in Css. One XmlNameCache lives only during
 * Load, so equal tag and attribute names share one XmlName. Save needs Root to be set, by Load or
 * by a caller, and writes the declaration itself before handing the tree to an XmlWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Mivoza.Pdf.Core.Xml
{
	// i generate a document for xml read write
	internal class XmlDocument
	{
		/// <summary>
		/// Top of the tree; it is null until Load or the Root setter runs, and Save dereferences
		/// it.
		/// </summary>
		private XmlNode root;
		/// <summary>
		/// Maps a selector such as "p" to its property map; it is created on the first style text
		/// and stays null when the input has none.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> css;
		/// <summary>
		/// Set between a style start tag and its end tag, so the text in between goes to Css
		/// instead of the tree.
		/// </summary>
		private bool inStyle;
		private XmlNameCache nameCache;

		internal XmlDocument()
		{
		}

		internal XmlNode Root
		{
			get
			{
				return this.root;
			}
			set
			{
				this.root = value;
			}
		}

		internal Dictionary<string, Dictionary<string, string>> Css
		{
			get
			{
				return this.css;
			}
			set
			{
				this.css = value;
			}
		}

		internal void Save(Stream stream)
		{
			// The declaration is written by hand with a CRLF, which is why the writer below omits
			// its own.
			Mivoza.Pdf.NetStandard.PdfTokenWriter.WriteString(stream, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n");

			XmlWriterSettings settings = new XmlWriterSettings();
			// False turns off the byte order mark, so nothing lands between the declaration just
			// written and the root tag.
			settings.Encoding = new System.Text.UTF8Encoding(false);
			settings.OmitXmlDeclaration = true;

			XmlWriter xtw = XmlWriter.Create(stream, settings);

			this.root.Save(xtw);

			// The writer is only flushed, not disposed.
			xtw.Flush();
		}

		internal void Load(Stream stream)
		{
			this.nameCache = new XmlNameCache();
			Stack<XmlNode> parentNodes = new Stack<XmlNode>();
			XmlNode parentNode = null;
			XmlReaderSettings settings = new XmlReaderSettings();
			// Ignore makes the reader skip a DOCTYPE instead of throwing, which is what the
			// default Prohibit setting does.
			settings.DtdProcessing = DtdProcessing.Ignore;
			XmlReader reader = XmlReader.Create(stream, settings);

			// find root node
			this.LoadRootNode(reader);

			// The root sits at the bottom of the stack; popping it on its end tag empties the
			// stack and ends the loop.
			parentNodes.Push(this.root);

			XmlNode node = null;

			while (reader.Read())
			{
				parentNode = parentNodes.Peek();

				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					XmlName name = this.nameCache.GetName(reader.Name);

					// A non-empty style element is neither added nor pushed, which is why its end
					// tag below skips the pop; an empty style element falls through and becomes an
					// ordinary node.
					if (name.Value == "style")
					{
						if (!reader.IsEmptyElement)
						{
							this.inStyle = true;
							continue;
						}
					}

					node = new XmlNode(name);
					node.Document = this;
					node.ParentNode = parentNode;
					node.ChildNodes = new List<XmlNode>();

					if (reader.HasAttributes)
					{
						this.LoadNodeAttributes(reader, node);
					}

					node.UpdateNamespace();
					parentNode.ChildNodes.Add(node);

					// A self-closing element produces no EndElement, so pushing it would leave it
					// open for good.
					if (!reader.IsEmptyElement)
					{
						parentNodes.Push(node);
					}
				}
				else if ((reader.NodeType == System.Xml.XmlNodeType.Text || reader.NodeType == System.Xml.XmlNodeType.CDATA) && !this.inStyle)
				{
					node = new XmlNode(this.nameCache.GetName("text"));
					node.Type = XmlNodeType.Text;
					node.Document = this;
					node.ParentNode = parentNode;
					// Whitespace-only runs arrive as Whitespace node types and never reach here;
					// text is trimmed at both ends only.
					node.Content = reader.Value.Trim();
					parentNode.ChildNodes.Add(node);
				}
				else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					if (reader.Name == "style")
					{
						this.inStyle = false;
						continue;
					}

					// pop current element
					parentNode = parentNodes.Pop();

					if (parentNodes.Count == 0)
					{
						break;
					}
				}
				else if ((reader.NodeType == System.Xml.XmlNodeType.CDATA || reader.NodeType == System.Xml.XmlNodeType.Text) && this.inStyle)
				{
					if (this.css == null)
					{
						this.css = new Dictionary<string, Dictionary<string, string>>();
					}

					// Example: "p { color: red } h1{margin:0}" splits into "p ", " color: red ", "
					// h1", "margin:0" and "", so pairs (0,1) and (2,3) are read and the trailing
					// piece is skipped by the Length - 1 bound.
					string[] rules = reader.Value.Split(new char[] { '{', '}' });

					for (int i = 0; i < rules.Length - 1; i += 2)
					{
						Dictionary<string, string> sub = new Dictionary<string, string>();
						string[] styles = rules[i + 1].Split(new char[] { ';' });

						string key = "";

						for (int j = 0; j < styles.Length; j++)
						{
							// The limit of 2 keeps colons inside a value; pieces with no colon or
							// an empty name are dropped.
							string[] sub2 = styles[j].Split(new char[] { ':' }, 2);

							key = sub2[0].Trim();

							if (key != "" && sub2.Length > 1)
								sub[key] = sub2[1].Trim();
						}

						// A selector seen again replaces its earlier map as a whole rather than
						// merging with it.
						this.css[rules[i].Trim()] = sub;
					}
				}
			}

			// The XmlName objects stay referenced by the nodes; only the shared lookup is dropped.
			this.nameCache.Clear();
			this.nameCache = null;
		}

		private void LoadRootNode(XmlReader xmlReader)
		{
			System.Xml.XmlNodeType nodeType = System.Xml.XmlNodeType.None;
			try
			{
				nodeType = xmlReader.MoveToContent();
			}
			finally
			{
				// Reads forward until an element is found. If the input ends first, the reader's
				// name is empty and the XmlName constructor throws.
				while (nodeType != System.Xml.XmlNodeType.Element)
				{
					if (!xmlReader.Read())
					{
						break;
					}

					nodeType = xmlReader.NodeType;
				}

				XmlName name = this.nameCache.GetName(xmlReader.Name);
				this.root = new XmlNode(name);
				this.root.ChildNodes = new List<XmlNode>();

				if (xmlReader.HasAttributes)
				{
					this.LoadNodeAttributes(xmlReader, this.root);
				}
			}

			// The root gets no ParentNode, which is where the parent walk in XmlNode.Save stops.
			this.root.UpdateNamespace();
			this.root.Document = this;
		}

		private void LoadNodeAttributes(XmlReader xmlReader, XmlNode node)
		{
			node.Attributes = new Dictionary<XmlName, string>();

			while (xmlReader.MoveToNextAttribute())
			{
				XmlName name = this.nameCache.GetName(xmlReader.Name);
				node.Attributes[name] = xmlReader.Value;
			}

			// MoveToNextAttribute leaves the reader on the last attribute, so this moves it back
			// to the element before the caller checks IsEmptyElement.
			bool bVal = xmlReader.MoveToElement();
		}
	}
}
