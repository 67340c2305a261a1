/*
 * Holds a template file's info, a main config and further configs, switches config mode, saves
 * configs and looks up template fields by name and position.
 */
using System.Collections.Generic;
using System.IO;

namespace PDF.Parser.Interfaces
{
    public interface IConfigFilesHolder
    {
        FileInfo FileInfo { get; }

        string TemplateFilename { get; }

        IParserConfig MainConfig { get; }

        List<IParserConfig> Configs { get; }

        bool InConfigMode { get; set; }

        void SaveConfig();

        TemplateField GetTemplateField(string name, int pos = 0);
    }
}
