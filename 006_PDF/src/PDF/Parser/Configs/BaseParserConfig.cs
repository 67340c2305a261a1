using PDF.Parser.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace PDF.Parser.Configs
{
    [System.Serializable]
    public class BaseParserConfig : IParserConfig
    {
        public float Version
        {
            get => version;
            set => version = value;
        }

        [XmlArray("Tables"), XmlArrayItem("Table")]
        public List<ParserTable> ParserTables
        {
            get => parsertables;
            set => parsertables = value;
        }
        /// <summary>
        /// templatefields defined for specific pages
        /// </summary>

        [XmlArrayItem("TemplatePage")]
        public BindingList<TemplatePage> TemplatePages
        {
            get => templatepages;
            set => templatepages = value;
        }
        /// <summary>
        /// templatefields independent from page
        /// </summary>

        [XmlArrayItem("Global")]
        public BindingList<TemplateField> TemplateGlobals
        {
            get => globals;
            set => globals = value;
        }

        /// <summary>
        /// gets master-table, used to identify form-layout; if formindex = 0 returns standard table
        /// </summary>
        /// <param name="masterIndex"></param>
        public ParserTable GetMaster(int masterIndex)
        {
            // Index 0 picks the first master table whose name contains no digit 1-9. Any other
            // index picks the first master whose name contains that number, e.g. 2 matches both
            // "T2" and "T12".
            var ret = masterIndex == 0
                ? ParserTables.FirstOrDefault(p => p.MasterTableSpecified && p.TableName.IndexOfAny(new[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' }) < 0)
                : ParserTables.FirstOrDefault(p => p.MasterTableSpecified && p.TableName.Contains(masterIndex.ToString()));
            return ret;
        }

        /// <summary>
        /// delete current values of parameter
        /// </summary>
        public void ResetParserTables()
        {
            // Clears the parameter values but keeps the parameters themselves.
            foreach (var table in ParserTables)
                foreach (var pp in table.Parameters)
                    pp.Value = null;
        }

        /// <summary>
        /// find fieldpropertytemplate by fieldname via filter and settings in formconfiguration
        /// </summary>
        /// <param name="id">fieldname or tagname</param>
        /// <returns>null if nothing found, if parameter id nullorempty</returns>
        public TemplateField GetTemplateFeld(string id)
        {
            // Pages are searched in order and the first match wins; names are compared ignoring
            // case.
            foreach (var page in templatepages)
            {
                var objTemplateFeld = page.TemplateFields.FirstOrDefault(p => p.TemplateName.Equals(id, System.StringComparison.CurrentCultureIgnoreCase));
                if (objTemplateFeld != null)
                    return objTemplateFeld;
            }

            return null;
        }

        /// <summary>
        /// A new config starts at version 1 with empty collections.
        /// </summary>
        private float version = 1;
        private List<ParserTable> parsertables = new List<ParserTable>();
        private BindingList<TemplatePage> templatepages = new BindingList<TemplatePage>();
        private BindingList<TemplateField> globals = new BindingList<TemplateField>();

    }
}
