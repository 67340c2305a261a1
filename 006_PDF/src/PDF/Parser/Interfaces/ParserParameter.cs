/*
 * XML-serializable named parameter with a Value and two reference strings;
 * ParserTable.LoadMasterParams sets Value for parameters whose Name is one of its fixed '@' keys.
 */
using System;
using System.Xml.Serialization;

namespace PDF.Parser.Interfaces
{
  [Serializable]
  public class ParserParameter
  {
    public ParserParameter(string name)
    {
      Name = name;
    }

    /// <summary>
    /// Needed by XmlSerializer; all fields start null.
    /// </summary>
    public ParserParameter()
    {
    }

    public ParserParameter(string fromTable, string nameInOtherTable, string name)
    {
      FromTable = fromTable;
      NameInOtherTable = nameInOtherTable;
      Name = name;
    }

    [XmlElement("Value")] public object Value;

    [XmlElement("ReferenceTable")] public string FromTable;

    [XmlElement("ReferenceName")] public string NameInOtherTable;

    [XmlElement("Name")] public string Name;
  }
}
