using PDF.Parser.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BraneRa;

namespace PDF.Parser.Configs
{
    public abstract class ConfigFilesHolder : IConfigFilesHolder
    {
        /// <summary>
        /// Read from the config directory passed to the constructor.
        /// </summary>
        private const string KO_USERCONFIG = "UserConfig.xml";

        /// <summary>
        /// complete filename of a template file
        /// </summary>
        public FileInfo FileInfo { get; }

        protected ConfigHandler configHandler;
        private readonly string configDir;

        /// <summary>
        /// defines whether form-config is used
        /// </summary>
        public bool InConfigMode
        {
            get => inConfigMode;
            set
            {
                // Switching the mode clears the loaded configs, so the next access to Configs
                // loads them again under the new mode.
                if (value != inConfigMode)
                    // reload config
                    configHandler?.Configs?.Clear();
                inConfigMode = value;
            }
        }
        private UserConfig userConfig;

        public abstract List<string> GetSplittedStringProperty(string propertyname);

        protected UserConfig UserConfig { get => userConfig; }

        /// <summary>
        /// file-name for the config-files defining the specific view of the form-configurations
        ///positions in this list represent Form-configurations
        /// </summary>
        protected List<string> configNames = new List<string>();
        private bool inConfigMode = true;

        protected ConfigFilesHolder(FileInfo fileInfo, string configDir)
        {
            FileInfo = fileInfo;
            this.configDir = configDir;
            // Without a config directory no user config is read, and no user overrides apply.
            if (string.IsNullOrEmpty(configDir)) return;
            var filename = Path.Combine(configDir, KO_USERCONFIG);
            if (File.Exists(filename))
            {
                // The constructor opens the file.
                try
                {
                    using (var r = new StreamReader(filename))
                    {
                        var serializer = new XmlSerializer(typeof(UserConfig));
                        userConfig = (UserConfig)serializer.Deserialize(r);
                    }
                }
                catch (Exception)
                {
                    // An unreadable user config is treated as missing, so no overrides apply.
                    userConfig = null;
                }
            }
        }

        /// <summary>
        /// List of configurations, which defines the view of a form
        /// If not configs, that's because the form is an original XFA-Form
        /// </summary>

        public virtual List<IParserConfig> Configs
        {
            get
            {
                if (!InConfigMode)
                {
                    try
                    {
                        //configfiles not defind in constructor
                        if (configNames == null)
                            DefineConfigFiles();//defines configNames
                        // Returns null when /CONFIGFILES yields no file names.
                        if (configNames.Count <= 0) return null;
                        //load configfiles to configs
                        if (configHandler.Configs != null && configHandler.Configs.Count > 0)
                            return configHandler.Configs;
                        // Loads every file, using the first as the main config.
                        configHandler.OpenConfigs();
                        return configHandler.Configs;
                    }
                    catch (Exception ex) { 
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler); }
                    return null;
                }
                else//loading Config-Files with names which are defined in Template
                {
                    // Tracks the file being loaded, so the log message can name the file that
                    // failed.
                    int count = 0;
                    try
                    {
                        if (configHandler == null) return null;
                        if (configHandler.Configs != null && configHandler.Configs.Count > 0)
                            return configHandler.Configs;
                        // Each file is inserted at its position in configNames, so a Configs index
                        // matches a configNames index.
                        foreach (var filename in configNames)
                        {
                            //get View-Definition from ConfigFile
                            configHandler.LoadConfig(Path.Combine(Path.GetDirectoryName(TemplateFilename), filename), count);
                            count++;
                        }
                        return configHandler.Configs;
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error loading Config-File " + configNames[count].Trim() + ": " + ex.Message),
                            MhLogEntry.MessageStatus.Fehler);
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Filename, that identifies the main form, as it's name.
        /// Is relevant for defining the config-files.
        /// </summary>
        public string TemplateFilename => FileInfo.FullName;

        /// <summary>
        /// Position 0 always holds the main config.
        /// </summary>
        public virtual IParserConfig MainConfig => Configs?.FirstOrDefault();

        /// <summary>
        /// saves all configFiles of this file
        /// </summary>
        public void SaveConfig()
        {
            // Saves one file per loaded config; a failure is logged and the remaining files are
            // still saved.
            for (int count = 0; count < (Configs?.Count ?? 0); count++)
            {
                try
                {
                    configHandler?.SaveConfig(count);
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error beim Speicher des Config-Files " + configNames[count].Trim() + ": " + ex.Message),
                        MhLogEntry.MessageStatus.Fehler);
                }
            }

        }

        /// <summary>
        /// returns TemplateField found in formConfig Files
        /// </summary>
        /// <param name="name">fieldname</param>
        /// <param name="pos">form-position; first is 0</param>
        /// <returns></returns>
        public TemplateField GetTemplateField(string name, int pos = 0)
        {
            // Returns null when no config is loaded at that position.
            if ((Configs?.Count ?? 0) <= pos) return null;
            return configHandler.GetTemplateField(name, pos);
        }

        /// <summary>
        /// get List of Config- Filenames
        /// </summary>
        protected void DefineConfigFiles()
        {
            // Names come from the semicolon-separated /CONFIGFILES property. A new handler
            // replaces any configs already loaded.
            configNames = GetSplittedStringProperty("/CONFIGFILES");
            configHandler = new ConfigHandler(configDir, configNames);
        }
    }
}
