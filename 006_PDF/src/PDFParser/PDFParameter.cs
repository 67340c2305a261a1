/*
 * Holds a named parameter that XML serialization can write and read, and that can point to an
 * entry kept under another name in another table.
 */
using System;

namespace PDFParser
{
    [Serializable]
    public class PDFParameter
    {
        /// <summary>
        /// XmlIgnore keeps this field out of XML serialization, so the value is lost when the
        /// object is written and read back.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.Xml.Serialization.XmlElement("Value")]
        public string value;
        [System.Xml.Serialization.XmlElement("ReferenceTable")]
        public string from_table;
        [System.Xml.Serialization.XmlElement("ReferenceName")]
        public string name_in_other_table;
        [System.Xml.Serialization.XmlElement("Name")]
        public string name;

        public PDFParameter(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances.
        /// </summary>
        public PDFParameter() { }

        /// <summary>
        /// The other constructors leave from_table and name_in_other_table null.
        /// </summary>
        public PDFParameter(string from_table, string name_in_other_table, string name)
        {
            this.from_table = from_table;
            this.name_in_other_table = name_in_other_table;
            this.name = name;
        }

    }
}
