/*
 * Serializable template field definition made of a name, a field type and its scripts, plus
 * non-serialized flags and a CalculatedValues dictionary that RefreshField passes to script runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LorleVel;

namespace PDF.Parser.Interfaces
{
  [Serializable]
  public class TemplateField
  {
    public TemplateField(string name)
    {
      TemplateName = name;
      Unchangeable = false;
      PageDependent = false;
    }

    public TemplateField(string name, FieldType type)
    {
      TemplateName = name;
      Unchangeable = false;
      PageDependent = false;
      Fieldtype = type;
    }

    public TemplateField()
    {
      Unchangeable = false;
      PageDependent = false;
    }

    /// <summary>
    /// Copies the definition and the flags; the copy starts with its own empty CalculatedValues.
    /// </summary>
    public TemplateField(TemplateField tf)
    {
      Fieldtype = tf.Fieldtype;
      TemplateName = tf.TemplateName;
      Unchangeable = tf.Unchangeable;
      PageDependent = tf.PageDependent;
      Script = tf.Script;
      WritebackScript = tf.WritebackScript;
      DocScript = tf.DocScript;
    }

    /// <summary>
    /// Read by "This.NAME" calls in DocumentFunctionHandler.Execute, which look up upper-case keys.
    /// </summary>
    [XmlIgnore] public Dictionary<string, object> CalculatedValues { get; } = new Dictionary<string, object>();

    [XmlIgnore] public bool Unchangeable { get; set; }

    [XmlIgnore] public bool PageDependent { get; set; }

    [XmlElement("TemplateName")] public string TemplateName;

    [XmlElement("DocScript")] public string DocScript;

    [XmlElement("WritebackScript")] public string WritebackScript;

    [XmlElement("Script")] public string Script;

    [XmlElement("FieldType")] public FieldType Fieldtype;

    public override string ToString()
    {
      return TemplateName;
    }

    /// <summary>
    /// Replaces or adds the value, returning true only when the key was already present.
    /// </summary>
    public bool WriteValue(string key, object val)
    {
      var v = false;
      if (CalculatedValues.ContainsKey(key))
      {
        CalculatedValues.Remove(key);
        v = true;
      }
      CalculatedValues.Add(key, val);
      return v;
    }

    /// <summary>
    /// Returns the part before the first '#', so "Temp#2" gives "Temp"; with a '#' at index 0, or
    /// none at all, the whole name is returned.
    /// </summary>
    public string NonUniqueName()
    {
      var i = TemplateName.IndexOf("#", StringComparison.Ordinal);
      if (i > 0)
        return TemplateName.Substring(0, i);
      else
        return TemplateName;
    }
  }
}
