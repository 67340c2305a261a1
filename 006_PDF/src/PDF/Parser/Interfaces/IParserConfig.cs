using PDF.Parser.Configs;
using System.Collections.Generic;
using System.ComponentModel;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// One template config with pages, globals and main tables, versioned by a float.
    /// </summary>
    public interface IParserConfig
    {
        float Version { get; set; }

        /// <summary>
        /// Die einzelnen Seiten
        /// </summary>
        BindingList<TemplatePage> TemplatePages { get; set; }

        /// <summary>
        /// Alle durch das Feld verzeigten Variablen
        /// </summary>
        BindingList<TemplateField> TemplateGlobals { get; set; }

        /// <summary>
        /// Alle Haupttabellen, Sub Objects wie map etc aber hier nicht vorhanden
        /// </summary>
        List<ParserTable> ParserTables { get; set; }

        TemplateField GetTemplateFeld(string name);

        /// <summary>
        /// Returns the master table at masterIndex.
        /// </summary>
        ParserTable GetMaster(int masterIndex);

        /// <summary>
        /// Wird aufgerufen nach dem die Config gesichert worden ist
        /// </summary>
        void ResetParserTables();
    }
}
