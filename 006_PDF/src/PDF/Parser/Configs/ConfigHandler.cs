/*
 * Keeps parsed BaseParserConfig objects in Configs, indexed by position, read from and written to
 * XML files in one folder. LoadConfig inserts one config at a given position. OpenConfigs loads
 * the first listed file as the main config and merges each further file into it. GetTemplateField
 * resolves a field name against one positioned config or against ForComparisonConfig. SaveConfig
 * serializes a config back to the file name at the same index in ConfigFileNames, so both lists
 * must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BraneRa;
using PDF.Parser.Interfaces;
using LorleVel;

namespace PDF.Parser.Configs
{
    public class ConfigHandler
    {
        /// <summary>
        /// Every read and write resolves file names inside this folder.
        /// </summary>
        private readonly string configFolder;

        public ConfigHandler(string configFolder, List<string> configNames)
        {
            Configs = new List<IParserConfig>();
            this.configFolder = configFolder;
            ConfigFileNames = configNames;
        }

        public IParserConfig MainConfig => GetMainConfig();
        /// <summary>
        /// GetTemplateField dereferences this when forComparison is true, so it must be assigned
        /// before such calls.
        /// </summary>
        public IParserConfig ForComparisonConfig;

        /// <summary>
        /// Gets List of IParserConfig
        /// </summary>
        public virtual List<IParserConfig> Configs { get; }

        /// <summary>
        /// The index here must match the index in Configs, because SaveConfig picks the target file
        /// by position.
        /// </summary>
        public List<string> ConfigFileNames { get; }


        /// <summary>
        /// load specific Viewdefinition from Configfile
        /// Result is in Configs
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="position"></param>
        public void LoadConfig(string fileName, int position = 0)
        {
            if (string.IsNullOrEmpty(fileName)) return;
            // Only the file-name part is kept, so "dir/a.xml" is read as a.xml inside
            // configFolder.
            var filename = Path.Combine(configFolder, Path.GetFileName(fileName));
            if (File.Exists(filename))
            {
                // The constructor opens the file.
                try
                {
                    using (var r = new StreamReader(filename))
                    {
                        var serializer = new XmlSerializer(typeof(BaseParserConfig));
                        // position must lie between 0 and Configs.Count; entries at or after it
                        // shift up by one.
                        Configs.Insert(position, (BaseParserConfig)serializer.Deserialize(r));
                    }
                }
                catch (Exception ex)
                {
                    // A file that fails to parse still yields an empty config at this position, so
                    // later positions keep their meaning; the error is logged.
                    Configs.Insert(position, new BaseParserConfig());
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler);
                }
            }
            else
            {
                // A missing file also yields an empty config, so each non-empty name adds one
                // entry whether or not the file exists or parses.
                Configs.Insert(position, new BaseParserConfig());
            }
        }

        /// <summary>
        /// get specific teamplatefield
        /// position indicates, which view-definition is relevant,
        /// if specific info not defined in configs
        /// null if fieldname is empty
        /// </summary>
        /// <param name="fieldname">tagged fieldname</param>
        /// <param name="position"></param>
        /// <param name="forComparison"></param>
        /// <returns></returns>
        public TemplateField GetTemplateField(string fieldname, int position = 0, bool forComparison = false)
        {
            if (string.IsNullOrEmpty(fieldname)) return null;
            // Everything up to and including this marker is stripped, e.g.
            // "P1.BeldadexTemplate.Name" is looked up as "Name".
            var jform = ".BeldadexTemplate.";
            var temp = fieldname;
            var p = fieldname.IndexOf(jform, StringComparison.Ordinal);
            if (p >= 0)
                temp = fieldname.Substring(p + jform.Length);



            TemplateField tf;
            if (!forComparison)
            {
                // A position beyond the loaded configs gives null instead of an exception.
                if (position >= Configs.Count) return null;
                tf = Configs[position].GetTemplateFeld(temp);
                // Page-dependent fields are looked up again by the full, unstripped name; if that
                // second lookup fails, null is returned, not the stripped match.
                if (tf != null && tf.PageDependent)
                    return Configs[position].GetTemplateFeld(fieldname);
            }
            else
            {
                tf = ForComparisonConfig.GetTemplateFeld(temp);
                if (tf != null && tf.PageDependent)
                    return ForComparisonConfig.GetTemplateFeld(fieldname);
            }

            return tf;
        }

        /// <summary>
        /// loads main ConfigFile and eventually additional configFiles
        /// </summary>
        public bool OpenConfigs()
        {
            // Throws instead of returning false when no file names are known.
            if (ConfigFileNames == null || ConfigFileNames.Count == 0)
                throw new BefundException("FATAL", "Es wurden keine Config-Dateien definiert! ");
            // A whitespace-only first name loads nothing and returns false.
            string filename = ConfigFileNames[0].Trim();
            if (!string.IsNullOrWhiteSpace(filename))
            {
                LoadConfig(Path.Combine(configFolder,filename));
                // Takes every name after the first; with a single name this range is empty.
                var additionalFilenames = ConfigFileNames.GetRange(1, ConfigFileNames.Count - 1);
                if (additionalFilenames.Count > 0)
                {
                    OpenAdditionalConfigs(additionalFilenames);
                }
                // Returns true even when the main file was missing, since LoadConfig then inserts
                // an empty config.
                return true;
            }

            return false;
        }

        /// <summary>
        /// saves ConfigInformation of a specific view-defintion
        /// </summary>
        /// <param name="position">if template used eventually different configs</param>
        public void SaveConfig(int position = 0)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(BaseParserConfig));

                // The version rises by 0.0001 on each save, before writing, so it also rises when
                // the write then fails.
                Configs[position].Version += 0.0001f;

                // FileMode.Create overwrites an existing file; the output is written as UTF-16
                // (Encoding.Unicode).
                using (var output = new FileStream(Path.Combine(configFolder, ConfigFileNames[position]),
                    FileMode.Create))
                {
                    using (var writer = new StreamWriter(output, System.Text.Encoding.Unicode))
                    {
                        serializer.Serialize(writer, Configs[position]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell whether the file was
                // written.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler);
            }
        }

        /// <summary>
        /// get first (standard/main) config; null if no config is loaded
        /// </summary>
        private IParserConfig GetMainConfig()
        {
            if (Configs != null && Configs.Count > 0)
                return Configs[0];
            return null;
        }

        /// <summary>
        /// opens all Config-Files known in this form
        /// </summary>
        /// <param name="filenames">list of configfilenames</param>
        private void OpenAdditionalConfigs(List<string> filenames)
        {
            foreach (var item in filenames)
            {
                if (string.IsNullOrWhiteSpace(item)) continue;
                // A throwaway handler loads the extra file at its position 0, so its MainConfig is
                // that file's config; the extra files are never added to this handler's Configs.
                var ca = new ConfigHandler(configFolder, filenames);
                ca.LoadConfig(Path.Combine(configFolder,  item.Trim()));
                foreach (var parserTable in ca.MainConfig.ParserTables)
                {
                    // Tables are matched by exact TableName; the main config's table wins, and
                    // only unknown tables are added, by reference.
                    if (MainConfig.ParserTables.Where(n => n.TableName == parserTable.TableName)
                            .FirstOrDefault() == null)
                        MainConfig.ParserTables.Add(parserTable);
                }

                foreach (var temptg in ca.MainConfig.TemplateGlobals)
                {
                    // Globals follow the same rule, matched by exact TemplateName.
                    if (MainConfig.TemplateGlobals.Where(n => n.TemplateName == temptg.TemplateName)
                            .FirstOrDefault() == null)
                        MainConfig.TemplateGlobals.Add(temptg);
                }

                foreach (var tempPageItem in ca.MainConfig.TemplatePages)
                {
                    foreach (var temptf in tempPageItem.TemplateFields)
                    {
                        foreach (var mainPageItem in MainConfig.TemplatePages)
                        {
                            // Each additional field is matched against every main-page field whose
                            // NonUniqueName equals its TemplateName, ignoring case.
                            foreach (var mainPageTf in mainPageItem.TemplateFields
                                .Where(n => string.Equals(n.NonUniqueName(), temptf?.TemplateName, StringComparison.CurrentCultureIgnoreCase)).ToList())
                                if (mainPageTf != null)
                                {
                                    // The additional config's scripts are put before the main
                                    // ones, e.g. "a();" and "b();" become "a();b();".
                                    mainPageTf.DocScript = temptf.DocScript + mainPageTf.DocScript;
                                    mainPageTf.Script = temptf.Script + mainPageTf.Script;
                                    mainPageTf.WritebackScript = temptf.WritebackScript + mainPageTf.WritebackScript;
                                }
                        }
                    }
                }
            }
        }
    }
}
