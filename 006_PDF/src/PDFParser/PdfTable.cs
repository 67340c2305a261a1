/*
 * Describes one table for XML serialization: its name, either an SQL select or a condition, and a
 * list of parameters.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PDFParser
{
  [Serializable]
  public class PDFTable
  {
    public PDFTable(string table_name, string sql_select, List<PDFParameter> parameters)
    {
      this.table_name = table_name;
      this.sql_select = sql_select;
      this.parameters = parameters;
      // Under XmlSerializer's Specified naming pattern, the two flags decide whether Condition and
      // SQL are written. This constructor writes only SQL, the other one only Condition, and after
      // parameterless construction neither is written.
      this.conditionSpecified = false;
      this.sql_selectSpecified = true;
    }

    public PDFTable(string table_name, List<PDFParameter> parameters, string condition)
    {
      this.table_name = table_name;
      this.condition = condition;
      this.parameters = parameters;
      this.conditionSpecified = true;
      this.sql_selectSpecified = false;
    }


    public PDFTable()
    {
    }


    [XmlElement("Name")]
    public string table_name = "";
    [XmlElement("SQL")]
    public string sql_select = "";
    [XmlElement("Condition")]
    public string condition = "";


    [XmlArray("Parameters")]
    [XmlArrayItem("Parameter")]
    public List<PDFParameter> parameters;

    [XmlIgnore]
    public bool conditionSpecified;
    [XmlIgnore]
    public bool sql_selectSpecified;

  }
}
