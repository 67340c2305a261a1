/*
 * XML-serializable table definition, built either from a SQL select (with or without a father
 * table) or from a condition. Each constructor sets the Specified flags for its form, and
 * XmlSerializer writes SqlSelect, Condition and MasterTable only while the matching flag is true;
 * when reading, it sets a flag if its element is present. LoadMasterParams fills the parameters
 * from a master record.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PDF.Parser.Interfaces
{
  [Serializable]
  public class ParserTable
  {
    /// <summary>
    /// SQL with a father table: SQL and FatherTable are written, Condition is not.
    /// </summary>
    public ParserTable(string tableName, string fatherTable, string sqlSelect, List<ParserParameter> parameters)
    {
      TableName = tableName;
      SqlSelect = sqlSelect;
      MasterTable = fatherTable;
      Parameters = parameters;
      ConditionSpecified = false;
      SqlSelectSpecified = true;
      MasterTableSpecified = true;
    }

    /// <summary>
    /// SQL only; MasterTable stays "" and is not written.
    /// </summary>
    public ParserTable(string tableName, string sqlSelect, List<ParserParameter> parameters)
    {
      TableName = tableName;
      SqlSelect = sqlSelect;
      Parameters = parameters;
      ConditionSpecified = false;
      SqlSelectSpecified = true;
      MasterTableSpecified = false;
    }

    /// <summary>
    /// Condition only; neither SQL nor FatherTable is written.
    /// </summary>
    public ParserTable(string tableName, List<ParserParameter> parameters, string condition)
    {
      TableName = tableName;
      Condition = condition;
      Parameters = parameters;
      MasterTableSpecified = false;
      ConditionSpecified = true;
      SqlSelectSpecified = false;
    }

    /// <summary>
    /// For XmlSerializer; all flags start false and both lists start null.
    /// </summary>
    public ParserTable()
    {
    }

    [XmlElement("Name")] public string TableName = "";

    [XmlElement("SQL")] public string SqlSelect = "";

    [XmlElement("Condition")] public string Condition = "";

    [XmlElement("FatherTable")] public string MasterTable = "";

    /// <summary>
    /// The Specified fields are XmlIgnore, so they are not elements themselves, only switches for
    /// their partner field.
    /// </summary>
    [XmlIgnore] public bool ConditionSpecified;

    [XmlArray("DefaultCategories")]
    [XmlArrayItem("DefaultCategory")]
    public List<DefaultCategory> DefaultCategories;

    [XmlIgnore] public bool MasterTableSpecified;

    [XmlArray("Parameters")]
    [XmlArrayItem("Parameter")]
    public List<ParserParameter> Parameters;

    [XmlIgnore] public bool SqlSelectSpecified;

    /// <summary>
    /// Compares each parameter's Name with ten fixed "@" names, ignoring case; a match copies the
    /// master record's property into Value and reports it to writeParamAction under the name
    /// without "@". Parameters with other names keep their Value. Parameters and masterRec must be
    /// set.
    /// </summary>
    public void LoadMasterParams(IBefundParams masterRec, Action<string, object> writeParamAction)
    {
      foreach (var p in Parameters)
      {
        if (p.Name.Equals("@Id", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.Id;
          writeParamAction("Id", p.Value);
        }
        else if (p.Name.Equals("@Objekt", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.Objekt;
          writeParamAction("Objekt", p.Value);
        }
        else if (p.Name.Equals("@ObjektId", StringComparison.InvariantCultureIgnoreCase))
        {
          // Example: a parameter "@objektid" takes masterRec.ObjektId and calls
          // writeParamAction("ObjektId", value).
          p.Value = masterRec.ObjektId;
          writeParamAction("ObjektId", p.Value);
        }
        else if (p.Name.Equals("@ParteiId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.ParteiId;
          writeParamAction("ParteiId", p.Value);
        }
        else if (p.Name.Equals("@RauchfangId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.RauchfangId;
          writeParamAction("RauchfangId", p.Value);
        }
        else if (p.Name.Equals("@FeuerstaetteId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.FeuerstaetteId;
          writeParamAction("FeuerstaetteId", p.Value);
        }
        else if (p.Name.Equals("@TerminId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.TerminId;
          writeParamAction("TerminId", p.Value);
        }
        else if (p.Name.Equals("@ErledigtId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.ErledigtId;
          writeParamAction("ErledigtId", p.Value);
        }
        else if (p.Name.Equals("@MessungId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.MessungId;
          writeParamAction("MessungId", p.Value);
        }
        else if (p.Name.Equals("@KbId", StringComparison.InvariantCultureIgnoreCase))
        {
          p.Value = masterRec.KbId;
          writeParamAction("KbId", p.Value);
        }
      }
    }
  }
}
