/*
 * Pairs a When string with a list of default template fields; the parameterless constructor, used
 * by XmlSerializer, leaves Defaults null, while the other starts it empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PDF.Parser.Interfaces
{
  [Serializable]
  public class DefaultCategory
  {
    [XmlElement("When")] public string When = "";

    [XmlArray("Defaults")]
    [XmlArrayItem("DefaultField")]
    public List<TemplateField> Defaults;

    public DefaultCategory()
    {
    }

    public DefaultCategory(string when)
    {
      When = when;
      Defaults = new List<TemplateField>();
    }
  }
}
