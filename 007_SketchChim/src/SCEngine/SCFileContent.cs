using BraneRa;
using PDF.Parser.Configs;
using PDF.Parser.Interfaces;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Records;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// Holds the drawn records and the deleted records of one sketch and shows them to the parser
    /// as two form tabs.
    /// </summary>
    public class SCFileContent : BaseDoc, IDocView, IParserFieldCollection, IParserField, IDocument, IConfigFilesHolder
    {
        private List<IParserContainerControl> tabs = null;
        public List<ISCMainViewData> Views { get; set; }
        protected List<ISCMainViewData> views;

        public SynchronizedCollection<ISCDrawRecord> records = new SynchronizedCollection<ISCDrawRecord>();
        public SynchronizedCollection<ISCDrawRecord> Records { get => records; set => records = value; }
        public SynchronizedCollection<ISCDrawRecord> deletedRecords = new SynchronizedCollection<ISCDrawRecord>();
        public SynchronizedCollection<ISCDrawRecord> DeletedRecords { get => deletedRecords; set => deletedRecords = value; }

        public List<IParserContainerControl> Tabs
        {
            get 
            {
                // The tabs are built on first access and again after RefreshConfig: tab 0 holds
                // the records and tab 1 the deleted records, both filtered to ISCDBRecord.
                if (tabs == null)
                {
                    tabs = new List<IParserContainerControl>()
                    {
                        new SketchChim.Parser.SCTab(Records.OfType<ISCDBRecord>()),
                        new SketchChim.Parser.SCTab(DeletedRecords.OfType<ISCDBRecord>()),
                    };
                }
                return this.tabs; 
            }
        }

        public object FieldTag { get; set; }
        public IDocView DocView => this;

        public string Name { get; set; }
        public string FieldName => Name;
        public bool Mandatory { get; set; }
        public int RowConfig { get; set; }
        public FieldType FieldType => FieldType.Config;
        public bool ReadOnly { get; set; }
        public int FieldWidth { get; set; }
        public bool Visible { get; set; } = true;

        /// <summary>
        /// All fields of both tabs: the records and their properties.
        /// </summary>
        public List<IParserField> GetAllFields() => Tabs.SelectMany(x => x.GetAllFields()).ToList();

        public List<IParserField> GetNextLevelFields() => Tabs.Cast<IParserField>().ToList();

        /// <summary>
        /// The document is its own template: its tabs hold the fields.
        /// </summary>
        protected override IParserFieldCollection GetTemplate() => this;

        /// <summary>
        /// The properties are built in GetProperties and not stored anywhere else.
        /// </summary>
        protected override void SaveProperties()
        {
        }

        public void SaveTemplate(string file = null)
        {
        }

        /// <summary>
        /// A sketch needs no files besides its own.
        /// </summary>
        public IEnumerable<string> GetRequiredFiles() => Enumerable.Empty<string>();


        public SCFileContent(FileInfo fi, string folder)
            : base(fi, folder)
        {
            DefineConfigFiles();
        }

        protected void DefineConfigFiles()
        {
            // Runs from the constructor. By default GetProperties gives "Test.xml" as the only
            // config name.
            this.configNames = GetSplittedStringProperty("/CONFIGFILES");

            this.configHandler = new SCPropertiesConfiguration();
        }

        protected override LorleVel.PropertyList GetProperties()
        {
            var properties = new LorleVel.PropertyList();
            properties.Add("/CONFIGFILES", "Test.xml");
            this.Properties = properties;
            return properties;
        }

        public override void RefreshConfig()
        {
            // The tabs are built again from the records as they are now, with those added or
            // deleted since the last save.
            tabs = null;
            if (Tabs == null)
                return;

            var list = new System.ComponentModel.BindingList<TemplatePage>();
            var page = new TemplatePage(0, "Standard Page");
            for (int i = 0; i < Tabs.Count; i++)
            {
                // All tabs are merged into one page. A field whose template name matches an
                // earlier one is skipped, so the records tab wins over the deleted tab.
                foreach (var field in Tabs[i].GetAllControls())
                {
                    var temp = field.SavedTemplateField;
                    // The match ignores case and outer spaces, so "Name " and "name" count as one
                    // field.
                    if (temp != null && page.TemplateFields.FirstOrDefault(x => x.TemplateName.ToUpper().Trim().Equals(temp.TemplateName.ToUpper().Trim())) == null)
                        page.TemplateFields.Add(temp);
                }
            }

            list.Add(page);

            // Without a MainConfig the page is built but not stored.
            if (MainConfig != null)
                this.MainConfig.TemplatePages = list;
        }
    }


}
