using Mivoza.Pdf.Core.Xml;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads an XFDF document: the fields (name, value, child fields) and the file the data
    /// belongs to (the href of the f element).
    /// </summary>
    internal class XfdfReader
    {
        private XmlDocument document;
        private XfdfFieldList fields;
        private string templateFile = "";

        internal XfdfReader(XmlDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// The fields read.
        /// </summary>
        internal XfdfFieldList Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// The file name the data belongs to.
        /// </summary>
        internal string TemplateFile
        {
            get { return templateFile; }
        }

        /// <summary>
        /// Reads the document.
        /// </summary>
        internal void Read()
        {
            fields = new XfdfFieldList(null);
            XmlNode root = document.Root;
            if (root == null)
            {
                return;
            }
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == null)
                {
                    continue;
                }
                if (node.Name.Value == "f")
                {
                    foreach (var attribute in node.Attributes)
                    {
                        if (attribute.Key.Value == "href")
                        {
                            templateFile = attribute.Value;
                        }
                    }
                }
                else if (node.Name.Value == "fields")
                {
                    ReadFields(node, "", fields);
                }
            }
        }

        /// <summary>
        /// Adds the field elements under node with their full names (parent.child); a field's
        /// value is the text of its value element.
        /// </summary>
        private static void ReadFields(XmlNode node, string parentName, XfdfFieldList target)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == null || child.Name.Value != "field")
                {
                    continue;
                }
                string name = "";
                foreach (var attribute in child.Attributes)
                {
                    if (attribute.Key.Value == "name")
                    {
                        name = attribute.Value;
                    }
                }
                string fullName = parentName.Length > 0 ? parentName + "." + name : name;
                string value = null;
                foreach (XmlNode valueNode in child.ChildNodes)
                {
                    if (valueNode.Name != null && valueNode.Name.Value == "value")
                    {
                        value = valueNode.Content;
                    }
                }
                XfdfField field = new XfdfField(fullName, value);
                field.Children = new XfdfFieldList(null);
                ReadFields(child, fullName, field.Children);
                if (value != null)
                {
                    target.Add(field);
                }
                target.AddRange(field.Children);
            }
        }
    }
}
