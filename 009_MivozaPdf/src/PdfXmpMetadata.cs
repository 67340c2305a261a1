/*
 * Keeps a PDF Metadata stream (type Metadata, subtype XML) and rebuilds its XMP packet from the
 * document information dictionary. UpdateFromDocumentInformation parses the current stream bytes
 * and makes sure an x:xmpmeta root and an rdf:RDF node exist. It then finds or creates one
 * rdf:Description each for the dc, pdf and xmp prefixes and passes each to a writer helper that
 * overwrites its properties. When IsPdfA is set, it also adds or refreshes PDF/A identification
 * and extension schema data from PdfAPart and PdfAConformance. The rebuilt tree is written back
 * into the same stream between xpacket instructions, and the Metadata property reads or replaces
 * those raw bytes as UTF-8 text.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Xml;
using Mivoza.Pdf.NetStandard;

#endregion
namespace Mivoza.Pdf
{
    /// <summary>
    /// Class representing metadata information from PDF document in XML format.
    /// </summary>
    public class PdfXmpMetadata
    {
        #region Static Fields and Constants

        /// <summary>
        /// Raw RDF inserted when a PDF/A packet has no pdfaExtension Description yet. It holds two
        /// Descriptions: the extension schema list and a separate pdfaid block. string.Format fills
        /// {0} with the PDF/A part and {1} with the conformance, so "1" and "B" give
        /// &lt;pdfaid:part&gt;1&lt;/pdfaid:part&gt; and
        /// &lt;pdfaid:conformance&gt;B&lt;/pdfaid:conformance&gt;. The text must contain no other
        /// curly braces, or string.Format would reject it.
        /// </summary>
        private const string pdfaExtensionTemplate =
            "<rdf:Description rdf:about=\"\"\r\n" +
            "    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n" +
            "<pdfaExtension:schemas>\r\n" +
            "   <rdf:Bag>\r\n" +
            "      <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n" +
            "         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n" +
            "         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n" +
            "         <pdfaSchema:property>\r\n" +
            "            <rdf:Seq>\r\n" +
            "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
            "                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n" +
            "                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n" +
            "                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
            "               </rdf:li>\r\n" +
            "            </rdf:Seq>\r\n" +
            "         </pdfaSchema:property>\r\n" +
            "      </rdf:li>\r\n" +
            "      <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n" +
            "         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n" +
            "         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n" +
            "         <pdfaSchema:property>\r\n" +
            "            <rdf:Seq>\r\n" +
            "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
            "                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n" +
            "                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n" +
            "                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n" +
            "               </rdf:li>\r\n" +
            "            </rdf:Seq>\r\n" +
            "         </pdfaSchema:property>\r\n" +
            "      </rdf:li>\r\n" +
            "      <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n" +
            "         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n" +
            "         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n" +
            "         <pdfaSchema:property>\r\n" +
            "            <rdf:Seq>\r\n" +
            "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
            "                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n" +
            "                  <pdfaProperty:name>part</pdfaProperty:name>\r\n" +
            "                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n" +
            "               </rdf:li>\r\n" +
            "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
            "                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n" +
            "                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n" +
            "                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
            "               </rdf:li>\r\n" +
            "               <rdf:li rdf:parseType=\"Resource\">\r\n" +
            "                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
            "                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n" +
            "                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n" +
            "                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
            "               </rdf:li>\r\n" +
            "            </rdf:Seq>\r\n" +
            "         </pdfaSchema:property>\r\n" +
            "      </rdf:li>\r\n" +
            "   </rdf:Bag>\r\n" +
            "</pdfaExtension:schemas>\r\n" +
            "</rdf:Description>\r\n" +
            "<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n" +
            "    <pdfaid:part>{0}</pdfaid:part>\r\n" +
            "    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n" +
            "</rdf:Description>\r\n";

        #endregion

        #region Fields

        /// <summary>
        /// The stream this object reads from and rewrites in place; its InternalStream holds the
        /// serialized packet bytes.
        /// </summary>
        private PdfCosStream _metadataStream;

        /// <summary>
        /// When true, UpdateFromDocumentInformation also writes PDF/A identification and extension
        /// data; nothing in this class sets it except the IsPdfA property.
        /// </summary>
        private bool _isPdfA;
        /// <summary>
        /// Part and conformance strings copied into pdfaid:part and pdfaid:conformance; the
        /// internal constructor leaves both null until they are assigned through their properties.
        /// </summary>
        private string _pdfAPart;
        private string _pdfAConformance;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfXmpMetadata"/> class.
        /// </summary>
        public PdfXmpMetadata()
        {
            // A fresh stream gets the Type and Subtype entries a metadata stream dictionary
            // carries, plus an empty block stream, so the first update takes the "no existing
            // packet" path.
            _metadataStream = new PdfCosStream();
            _metadataStream[PdfNames.Type] = PdfNames.Metadata;
            _metadataStream[PdfNames.Subtype] = PdfNames.XML;
            _metadataStream.InternalStream = new PdfBlockStream();
            // Defaults used only by this constructor; together they produce part 1, conformance B
            // if PDF/A output is turned on.
            _pdfAPart = "1";
            _pdfAConformance = "B";
        }

        /// <summary>
        /// Wraps a stream already read from a document; its dictionary and bytes are used as found,
        /// and _isPdfA stays false until set.
        /// </summary>
        internal PdfXmpMetadata(PdfCosStream stream)
        {
            _metadataStream = stream;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Merges the given document information into the XMP tree parsed from the stream, then
        /// serializes the tree back over the stream bytes. Existing nodes are reused and their
        /// content replaced, so properties not touched here survive a round trip. Any exception is
        /// swallowed, so callers see no error when parsing or writing fails.
        /// </summary>
        internal void UpdateFromDocumentInformation(PdfDocumentInformation documentInformation)
        {
            // xmpDocument is the tree that gets written; loadedDocument holds whatever was parsed
            // and is set to null once its root has been moved into xmpDocument.
            var xmpDocument = new XmlDocument();
            XmlDocument loadedDocument = new XmlDocument();

            try
            {
                XmlNameCache nameCache = new XmlNameCache();
                
                // An empty stream is not parsed, so a new object starts from an empty tree and
                // gets all nodes created below.
                if (_metadataStream.InternalStream.Length > 0)
                {
                    // Parses the decoded bytes, so a compressed stream is read through its filter.
                    loadedDocument.Load(_metadataStream.DecodedStream);

                    if (loadedDocument.Root != null)
                    {
                        // Only a root whose local name is xmpmeta is used directly as the packet;
                        // any other root is wrapped below.
                        if (string.Equals(loadedDocument.Root.Name.LocalName, "xmpmeta"))
                        {
                            xmpDocument = loadedDocument;
                            loadedDocument = null;
                        }
                    }
                }

                // Reached for an empty stream or a root other than xmpmeta. For example, a packet
                // whose root is a bare rdf:RDF gets a new x:xmpmeta root with that rdf:RDF moved
                // under it, and the lookup that follows finds it there.
                if (xmpDocument.Root == null)
                {
                    xmpDocument.Root = new XmlNode(nameCache.GetName("x:xmpmeta"));
                    xmpDocument.Root.Attributes = new Dictionary<XmlName, string>();
                    xmpDocument.Root.Attributes[nameCache.GetName("xmlns:x")] = "adobe:ns:meta/";
                    xmpDocument.Root.XmlNamespace = nameCache.GetName("xmlns:x");

                    // loadedDocument is null here when its root was already adopted as
                    // xmpDocument, which keeps the same root from being added to itself.
                    if (loadedDocument != null)
                    {
                        if(loadedDocument.Root != null)
                        {
                            xmpDocument.Root.ChildNodes.Add(loadedDocument.Root);
                            loadedDocument.Root.ParentNode = xmpDocument.Root;
                            loadedDocument = null;
                        }
                    }
                }

                // Every Description is placed under this single rdf:RDF node; one is created when
                // the packet has none.
                XmlNode rdfNode = xmpDocument.Root.SelectSingleNode("rdf:RDF");

                if (rdfNode == null)
                {
                    rdfNode = new XmlNode(nameCache.GetName("rdf:RDF"));
                    rdfNode.Attributes = new Dictionary<XmlName, string>();
                    rdfNode.Attributes[nameCache.GetName("xmlns:rdf")] = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
                    rdfNode.XmlNamespace = nameCache.GetName("xmlns:rdf");
                    xmpDocument.Root.ChildNodes.Add(rdfNode);
                    rdfNode.ParentNode = xmpDocument.Root;
                }

                // The dc Description is found by its xmlns:dc declaration rather than by position,
                // so a packet that mixes prefixes in a different order is still matched.
                var dcDescription = rdfNode.SelectSingleNode("rdf:Description", "xmlns:dc", null);

                if (dcDescription == null)
                {
                    dcDescription = new XmlNode(nameCache.GetName("rdf:Description"));
                    dcDescription.Attributes = new Dictionary<XmlName, string>();
                    dcDescription.Attributes[nameCache.GetName("rdf:about")] = "";
                    dcDescription.Attributes[nameCache.GetName("xmlns:dc")] = "http://purl.org/dc/elements/1.1/";

                    rdfNode.ChildNodes.Add(dcDescription);
                    dcDescription.ParentNode = rdfNode;

                    // dc:format is added only when the dc Description is newly created; an
                    // existing packet keeps whatever format entry it already had.
                    var formatNode = new XmlNode(nameCache.GetName("dc:format"));
                    formatNode.Content = "application/pdf";
                    dcDescription.ChildNodes.Add(formatNode);
                    formatNode.ParentNode = dcDescription;
                }

                // The dc properties are written before the pdf Description is looked up, so a
                // newly created dc Description comes first among the children of rdf:RDF.
                WriteDublinCoreProperties(dcDescription, nameCache, documentInformation);
                // Found by its xmlns:pdf declaration; a new one is appended after the dc
                // Description.
                XmlNode pdfDescription = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdf", null);

                if (pdfDescription == null)
                {
                    pdfDescription = new XmlNode(nameCache.GetName("rdf:Description"));
                    pdfDescription.Attributes = new Dictionary<XmlName, string>();
                    pdfDescription.Attributes[nameCache.GetName("rdf:about")] = "";
                    pdfDescription.Attributes[nameCache.GetName("xmlns:pdf")] = "http://ns.adobe.com/pdf/1.3/";

                    rdfNode.ChildNodes.Add(pdfDescription);
                    pdfDescription.ParentNode = rdfNode;
                }

                // Refreshes pdf:Keywords and pdf:Producer inside the pdf Description.
                WritePdfProperties(pdfDescription, nameCache, documentInformation);

                var xmpDescription = rdfNode.SelectSingleNode("rdf:Description", "xmlns:xmp", null);

                if (xmpDescription == null)
                {
                    xmpDescription = new XmlNode(nameCache.GetName("rdf:Description"));
                    xmpDescription.Attributes = new Dictionary<XmlName, string>();
                    xmpDescription.Attributes[nameCache.GetName("rdf:about")] = "";
                    xmpDescription.Attributes[nameCache.GetName("xmlns:xmp")] = "http://ns.adobe.com/xap/1.0/";

                    rdfNode.ChildNodes.Add(xmpDescription);
                    xmpDescription.ParentNode = rdfNode;
                }

                // Refreshes the creator tool and both dates inside the xmp Description.
                WriteXmpProperties(xmpDescription, nameCache, documentInformation);

                // PDF/A data is added only when the flag is set; it is never removed here when the
                // flag is false.
                if (_isPdfA)
                {
                    XmlNode extensionDescription = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdfaExtension", null);

                    if (extensionDescription != null)
                    {
                        // On a packet this code wrote earlier, the template has left a separate
                        // pdfaid Description next to the extension one. That copy is dropped, and
                        // UpdatePdfAExtension writes part and conformance into the extension
                        // Description instead, so the values do not appear twice.
                        XmlNode pdfaIdDescription = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdfaid", null);

                        if (pdfaIdDescription != null)
                        {
                            // If one Description declares both prefixes, the lookups return the
                            // same node, and it must not be removed because it is about to be
                            // updated.
                            if (!ReferenceEquals(pdfaIdDescription, extensionDescription))
                            {
                                rdfNode.ChildNodes.Remove(pdfaIdDescription);
                            }
                        }

                        UpdatePdfAExtension(extensionDescription, nameCache);
                    }
                    else
                    {
                        // The template text is added as a raw node, so it is written out as given
                        // rather than built node by node. On the next update it comes back as
                        // parsed nodes and takes the branch above.
                        extensionDescription = new XmlRawNode(string.Format(pdfaExtensionTemplate, _pdfAPart, _pdfAConformance));
                        rdfNode.ChildNodes.Add(extensionDescription);
                        extensionDescription.ParentNode = rdfNode;
                    }
                }

                // The stream is truncated before anything is written, so the rebuilt packet fully
                // replaces the previous bytes instead of overlaying them. Any failure after this
                // point leaves a partial packet, because the empty catch below keeps the exception
                // from reaching the caller. The packet is written unencoded, so a filter of the
                // loaded stream is removed as the Metadata setter does.
                _metadataStream[PdfNames.Filter] = null;
                _metadataStream.InternalStream.SetLength(0);
                // The packet header goes straight to the stream before the XML writer is created,
                // so it ends up ahead of the serialized tree.
                PdfTokenWriter.WriteString(_metadataStream.InternalStream, "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\r\n");

                // The XML declaration is omitted because the packet already begins with the
                // xpacket instruction. CheckCharacters is false so text from the document
                // information that contains characters not allowed in XML is written rather than
                // causing the writer to throw.
                var settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;
                settings.CheckCharacters = false;
                settings.OmitXmlDeclaration = true;

                var xmlWriter = System.Xml.XmlWriter.Create(_metadataStream.InternalStream, settings);
                // Only the root element is saved, so no document-level content from the parsed
                // file is reproduced.
                xmpDocument.Root.Save(xmlWriter);
                // The writer buffers its output; flushing before the trailer is written directly
                // to the stream keeps the trailer after the XML instead of ahead of it.
                xmlWriter.Flush();

                // Closing instruction of the packet; it directly follows the flushed XML with one
                // line break.
                PdfTokenWriter.WriteString(_metadataStream.InternalStream, "\r\n<?xpacket end=\"w\"?>");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes title, description, keywords and author into the dc Description. Title and
        /// description become single-item rdf:Alt lists tagged x-default, keywords become an
        /// rdf:Bag and the author an rdf:Seq. Each property node is reused if present, but its
        /// children are always rebuilt from scratch.
        /// </summary>
        private void WriteDublinCoreProperties(XmlNode parent, XmlNameCache nameCache, PdfDocumentInformation info)
        {
            var titleNode = parent.SelectSingleNode("dc:title");

            if (titleNode == null)
            {
                titleNode = new XmlNode(nameCache.GetName("dc:title"));
                parent.ChildNodes.Add(titleNode);
                titleNode.ParentNode = parent;
            }

            {
                // Clearing first drops any older language alternatives, so the title always ends
                // up with exactly one x-default entry.
                titleNode.ChildNodes.Clear();

                XmlNode altNode = new XmlNode(nameCache.GetName("rdf:Alt"));
                titleNode.ChildNodes.Add(altNode);
                altNode.ParentNode = titleNode;

                XmlNode itemNode = new XmlNode(nameCache.GetName("rdf:li"));
                altNode.ChildNodes.Add(itemNode);
                itemNode.ParentNode = altNode;
                itemNode.Attributes = new Dictionary<XmlName, string>();
                itemNode.Attributes[nameCache.GetName("xml:lang")] = "x-default";
                // The item content is taken from Title as is; the same happens for Subject below.
                itemNode.Content = info.Title;
            }

            var descriptionNode = parent.SelectSingleNode("dc:description");

            if (descriptionNode == null)
            {
                descriptionNode = new XmlNode(nameCache.GetName("dc:description"));
                parent.ChildNodes.Add(descriptionNode);
                descriptionNode.ParentNode = parent;
            }

            {
                descriptionNode.ChildNodes.Clear();

                XmlNode altNode = new XmlNode(nameCache.GetName("rdf:Alt"));
                descriptionNode.ChildNodes.Add(altNode);
                altNode.ParentNode = descriptionNode;

                XmlNode itemNode = new XmlNode(nameCache.GetName("rdf:li"));
                altNode.ChildNodes.Add(itemNode);
                itemNode.ParentNode = altNode;
                itemNode.Attributes = new Dictionary<XmlName, string>();
                itemNode.Attributes[nameCache.GetName("xml:lang")] = "x-default";
                itemNode.Content = info.Subject;
            }

            // dc:subject is only written or refreshed when there are keywords; with empty keywords
            // an existing dc:subject from the loaded packet is left unchanged.
            if (info.Keywords.Length > 0)
            {
                var subjectNode = parent.SelectSingleNode("dc:subject");

                if (subjectNode == null)
                {
                    subjectNode = new XmlNode(nameCache.GetName("dc:subject"));
                    parent.ChildNodes.Add(subjectNode);
                    subjectNode.ParentNode = parent;
                }

                {
                    subjectNode.ChildNodes.Clear();

                    XmlNode bagNode = new XmlNode(nameCache.GetName("rdf:Bag"));
                    subjectNode.ChildNodes.Add(bagNode);
                    bagNode.ParentNode = subjectNode;

                    // Commas and semicolons both separate keywords, and each piece is trimmed. For
                    // example, "pdf, report;draft" gives three rdf:li items: pdf, report and
                    // draft. Adjacent separators such as "a,,b" produce an empty item between
                    // them.
                    string[] keywords = info.Keywords.Split(',', ';');

                    for (int i = 0; i < keywords.Length; i++)
                    {
                        XmlNode itemNode = new XmlNode(nameCache.GetName("rdf:li"));
                        bagNode.ChildNodes.Add(itemNode);
                        itemNode.ParentNode = bagNode;
                        itemNode.Content = keywords[i].Trim();
                    }
                }
            }

            // The author is stored as a single-item ordered list; the whole Author string becomes
            // one entry, even if it names several people.
            var creatorNode = parent.SelectSingleNode("dc:creator");

            if (creatorNode == null)
            {
                creatorNode = new XmlNode(nameCache.GetName("dc:creator"));
                parent.ChildNodes.Add(creatorNode);
                creatorNode.ParentNode = parent;
            }

            {
                creatorNode.ChildNodes.Clear();

                XmlNode seqNode = new XmlNode(nameCache.GetName("rdf:Seq"));
                creatorNode.ChildNodes.Add(seqNode);
                seqNode.ParentNode = creatorNode;

                XmlNode itemNode = new XmlNode(nameCache.GetName("rdf:li"));
                seqNode.ChildNodes.Add(itemNode);
                itemNode.ParentNode = seqNode;
                itemNode.Content = info.Author;
            }
        }

        /// <summary>
        /// Copies Keywords and Producer into the pdf Description, creating either element if it is
        /// missing. Unlike dc:subject, pdf:Keywords keeps the keyword text unsplit and is written
        /// even when empty.
        /// </summary>
        private void WritePdfProperties(XmlNode parent, XmlNameCache nameCache, PdfDocumentInformation info)
        {
            var keywordsNode = parent.SelectSingleNode("pdf:Keywords");

            if (keywordsNode == null)
            {
                keywordsNode = new XmlNode(nameCache.GetName("pdf:Keywords"));
                parent.ChildNodes.Add(keywordsNode);
                keywordsNode.ParentNode = parent;
            }

            keywordsNode.Content = info.Keywords;

            var producerNode = parent.SelectSingleNode("pdf:Producer");

            if (producerNode == null)
            {
                producerNode = new XmlNode(nameCache.GetName("pdf:Producer"));
                parent.ChildNodes.Add(producerNode);
                producerNode.ParentNode = parent;
            }

            producerNode.Content = info.Producer;
        }

        private void WriteXmpProperties(XmlNode parent, XmlNameCache nameCache, PdfDocumentInformation info)
        {
            var creatorToolNode = parent.SelectSingleNode("xmp:CreatorTool");

            if (creatorToolNode == null)
            {
                creatorToolNode = new XmlNode(nameCache.GetName("xmp:CreatorTool"));
                parent.ChildNodes.Add(creatorToolNode);
                creatorToolNode.ParentNode = parent;
            }

            // The document information Creator maps to xmp:CreatorTool, not to dc:creator, which
            // holds Author.
            creatorToolNode.Content = info.Creator;

            var createDateNode = parent.SelectSingleNode("xmp:CreateDate");

            if (createDateNode == null)
            {
                createDateNode = new XmlNode(nameCache.GetName("xmp:CreateDate"));
                parent.ChildNodes.Add(createDateNode);
                createDateNode.ParentNode = parent;
            }

            // Both dates are converted through PdfStringHelper.FormatXmpDate before being stored,
            // and they are overwritten on every save.
            createDateNode.Content = PdfStringHelper.FormatXmpDate(info.CreationDate);

            // Found or created on its own, so a packet that has only a create date gets a modify
            // date appended after it.
            var modifyDateNode = parent.SelectSingleNode("xmp:ModifyDate");

            if (modifyDateNode == null)
            {
                modifyDateNode = new XmlNode(nameCache.GetName("xmp:ModifyDate"));
                parent.ChildNodes.Add(modifyDateNode);
                modifyDateNode.ParentNode = parent;
            }

            modifyDateNode.Content = PdfStringHelper.FormatXmpDate(info.ModifyDate);
        }

        /// <summary>
        /// Updates an existing PDF/A extension Description in place. It ensures the three namespace
        /// declarations, sets pdfaid:part and pdfaid:conformance as children of this node, and
        /// makes sure a pdfaExtension:schemas child exists. It does not fill in or change the
        /// schemas entries themselves.
        /// </summary>
        private void UpdatePdfAExtension(XmlNode extensionNode, XmlNameCache nameCache)
        {
            {
                const string idPrefix = "pdfaid";
                const string idNamespace = "http://www.aiim.org/pdfa/ns/id/";

                // Declared on the extension node because the pdfaid:part and pdfaid:conformance
                // children written below use that prefix.
                SetNamespaceAttribute(extensionNode, idPrefix, idNamespace, nameCache);
            }

            {
                const string schemaPrefix = "pdfaSchema";
                const string schemaNamespace = "http://www.aiim.org/pdfa/ns/schema#";

                SetNamespaceAttribute(extensionNode, schemaPrefix, schemaNamespace, nameCache);
            }

            {
                const string propertyPrefix = "pdfaProperty";
                const string propertyNamespace = "http://www.aiim.org/pdfa/ns/property#";

                SetNamespaceAttribute(extensionNode, propertyPrefix, propertyNamespace, nameCache);
            }

            {
                const string partName = "pdfaid:part";

                // This replaces the content of the existing child, so changing PdfAPart between
                // saves updates the value rather than adding a second element.
                SetChildContent(extensionNode, partName, _pdfAPart, nameCache);
            }

            {
                const string conformanceName = "pdfaid:conformance";

                SetChildContent(extensionNode, conformanceName, _pdfAConformance, nameCache);
            }

            {
                string schemasName = "pdfaExtension:schemas";
                // Only makes sure the element exists; its contents are left as found.
                GetOrCreateChild(extensionNode, schemasName, nameCache);
            }
        }

        /// <summary>
        /// Afterwards the node always holds the xmlns attribute for the prefix with namespaceUri as
        /// its value: an existing different value is overwritten, and a missing one is added.
        /// node.Attributes must already be a dictionary.
        /// </summary>
        private void SetNamespaceAttribute(XmlNode node, string prefix, string namespaceUri, XmlNameCache nameCache)
        {
            var attributeName = nameCache.GetName("xmlns:" + prefix);

            if (node.Attributes.ContainsKey(attributeName))
            {
                if (node.Attributes[attributeName] != namespaceUri)
                {
                    node.Attributes[attributeName] = namespaceUri;
                }
            }
            else
            {
                node.Attributes[attributeName] = namespaceUri;
            }
        }

        /// <summary>
        /// Returns the first child with this qualified name, or appends a new, empty one. Repeated
        /// calls with the same name therefore return the same node instead of adding duplicates.
        /// </summary>
        private XmlNode GetOrCreateChild(XmlNode parent, string name, XmlNameCache nameCache)
        {
            XmlNode childNode = parent.SelectSingleNode(name);

            if (childNode == null)
            {
                childNode = new XmlNode(nameCache.GetName(name));
                parent.ChildNodes.Add(childNode);
            }

            return childNode;
        }

        /// <summary>
        /// Find-or-create followed by a content overwrite; any children the node had are left in
        /// place next to the new content.
        /// </summary>
        private XmlNode SetChildContent(XmlNode parent, string name, string content, XmlNameCache nameCache)
        {
            var childNode = GetOrCreateChild(parent, name, nameCache);
            childNode.Content = content;

            return childNode;
        }

        /// <summary>
        /// Makes sure the rdf:Bag under a schemas node lists the pdf, xmpMM and pdfaid extension
        /// schemas. Each entry is matched by its namespace URI, so existing entries are updated
        /// rather than duplicated.
        /// </summary>
        private void AddExtensionSchemas(XmlNode schemasNode, XmlNameCache nameCache)
        {
            var bagNode = GetOrCreateChild(schemasNode, "rdf:Bag", nameCache);

            AddPdfSchema(bagNode.ChildNodes, nameCache);
            AddMediaManagementSchema(bagNode.ChildNodes, nameCache);
            AddPdfAIdSchema(bagNode.ChildNodes, nameCache);
        }

        /// <summary>
        /// Finds the bag item whose pdfaSchema:namespaceURI is the pdf namespace, or appends one,
        /// then sets its URI, prefix, name and the Trapped property. This yields the same structure
        /// as the pdf entry in the template text.
        /// </summary>
        private void AddPdfSchema(List<XmlNode> items, XmlNameCache nameCache)
        {
            var schemaNode = FindOrCreateItem(items, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:prefix", "pdf", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:schema", "Adobe PDF Schema", nameCache);

            var propertyNode = GetOrCreateChild(schemaNode, "pdfaSchema:property", nameCache);
            var seqNode = GetOrCreateChild(propertyNode, "rdf:Seq", nameCache);
            // Trapped is declared with category internal and value type Text, matching the first
            // schema in the template.
            AddSchemaProperty(seqNode.ChildNodes, "Trapped", "internal", "A name object indicating whether the document has been modified to include trapping information", "Text", nameCache);
        }

        private void AddMediaManagementSchema(List<XmlNode> items, XmlNameCache nameCache)
        {
            var schemaNode = FindOrCreateItem(items, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:prefix", "xmpMM", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:schema", "XMP Media Management Schema", nameCache);

            var propertyNode = GetOrCreateChild(schemaNode, "pdfaSchema:property", nameCache);
            var seqNode = GetOrCreateChild(propertyNode, "rdf:Seq", nameCache);
            AddSchemaProperty(seqNode.ChildNodes, "InstanceID", "internal", "UUID based identifier for specific incarnation of a document", "URI", nameCache);
        }

        /// <summary>
        /// Covers the pdfaid schema with its three properties. Each property is matched by name, so
        /// running this again replaces their fields instead of adding items.
        /// </summary>
        private void AddPdfAIdSchema(List<XmlNode> items, XmlNameCache nameCache)
        {
            var schemaNode = FindOrCreateItem(items, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:prefix", "pdfaid", nameCache);
            SetChildContent(schemaNode, "pdfaSchema:schema", "PDF/A ID Schema", nameCache);

            var propertyNode = GetOrCreateChild(schemaNode, "pdfaSchema:property", nameCache);
            var seqNode = GetOrCreateChild(propertyNode, "rdf:Seq", nameCache);

            AddSchemaProperty(seqNode.ChildNodes, "part", "internal", "Part of PDF/A standard", "Integer", nameCache);
            AddSchemaProperty(seqNode.ChildNodes, "amd", "internal", "Amendment of PDF/A standard", "Text", nameCache);
            AddSchemaProperty(seqNode.ChildNodes, "conformance", "internal", "Conformance level of PDF/A standard", "Text", nameCache);
        }

        /// <summary>
        /// Upserts one extension property item keyed on pdfaProperty:name and then writes all four
        /// fields. For example, calling it twice with "part" leaves one item whose category,
        /// description and valueType reflect the second call.
        /// </summary>
        private void AddSchemaProperty(List<XmlNode> items, string name, string category, string description, string valueType, XmlNameCache nameCache)
        {
            var itemNode = FindOrCreateItem(items, "pdfaProperty:name", name, nameCache);
            SetChildContent(itemNode, "pdfaProperty:category", category, nameCache);
            SetChildContent(itemNode, "pdfaProperty:description", description, nameCache);
            SetChildContent(itemNode, "pdfaProperty:name", name, nameCache);
            SetChildContent(itemNode, "pdfaProperty:valueType", valueType, nameCache);
        }

        /// <summary>
        /// Linear search for the first item whose keyName child has content exactly equal to
        /// keyValue; items without that child are skipped. With no match, a new rdf:li is appended
        /// and returned, so the result is never null.
        /// </summary>
        private XmlNode FindOrCreateItem(List<XmlNode> items, string keyName, string keyValue, XmlNameCache nameCache)
        {
            XmlNode itemNode = null;

            for (int i = 0; i < items.Count; i++)
            {
                var keyNode = items[i].SelectSingleNode(keyName);

                if (keyNode != null)
                {
                    // Plain string equality, so a namespace URI that differs only by a trailing
                    // slash or in case counts as a different item.
                    if (keyNode.Content == keyValue)
                    {
                        itemNode = items[i];
                        break;
                    }
                }
            }

            if (itemNode == null)
            {
                itemNode = CreateItem(items, nameCache);
            }

            return itemNode;
        }

        /// <summary>
        /// Appends an rdf:li marked parseType Resource, so its child elements are read as
        /// properties of one unnamed resource, as in the template.
        /// </summary>
        private XmlNode CreateItem(List<XmlNode> items, XmlNameCache nameCache)
        {
            var itemNode = new XmlNode(nameCache.GetName("rdf:li"));
            // Writes into the node's Attributes dictionary directly, without first assigning a new
            // dictionary as the other node-building code does.
            itemNode.Attributes[nameCache.GetName("rdf:parseType")] = "Resource";
            items.Add(itemNode);

            return itemNode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the underlying stream so the owning document can place it in the file;
        /// UpdateFromDocumentInformation changes its bytes.
        /// </summary>
        internal PdfCosStream MetadataStream
        {
            get { return _metadataStream; }
        }

        /// <summary>
        /// Switches the PDF/A branch of UpdateFromDocumentInformation; it takes effect on the next
        /// update and does not change the stream by itself.
        /// </summary>
        internal bool IsPdfA
        {
            get { return _isPdfA; }
            set { _isPdfA = value; }
        }

        /// <summary>
        /// Value written into pdfaid:part on the next update. The template and the node update both
        /// use it as given, with no check that it is a number.
        /// </summary>
        internal string PdfAPart
        {
            get { return _pdfAPart; }
            set { _pdfAPart = value; }
        }

        /// <summary>
        /// Value written into pdfaid:conformance on the next update, as given.
        /// </summary>
        internal string PdfAConformance
        {
            get { return _pdfAConformance; }
            set { _pdfAConformance = value; }
        }

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        public string Metadata
        {
            get
            {
                // Reads the decoded content, so a compressed stream comes back as plain packet
                // text. The decoded stream is treated as a PdfBlockStream, whose ResolveDisk
                // supplies all bytes, and they are read as UTF-8.
                var array = (_metadataStream.DecodedStream as PdfBlockStream).ResolveDisk();
                return Encoding.UTF8.GetString(array, 0, array.Length);
            }
            set
            {
                // A null value is stored as an empty stream, and the next
                // UpdateFromDocumentInformation then builds a new packet from scratch.
                value = value ?? "";

                byte[] array = Encoding.UTF8.GetBytes(value);

                // The new bytes are plain UTF-8, so any Filter entry is removed; keeping it would
                // make readers try to decode text that was never encoded.
                _metadataStream[PdfNames.Filter] = null;
                
                // Truncating before writing makes the new text replace the old bytes completely,
                // even when the old content was longer.
                _metadataStream.InternalStream.SetLength(0);
                _metadataStream.InternalStream.Write(array, 0, array.Length);
            }
        }

        #endregion
    }
}
