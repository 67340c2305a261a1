using System.Collections.Generic;
using LorleVel;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// Template document: its display, properties and pages, plus the template fields that
    /// SaveTemplate persists.
    /// </summary>
    public interface IDocument : IConfigFilesHolder
    {
        /// <summary>
        /// Die Anzeige
        /// </summary>
        IDocView DocView { get; }

        /// <summary>
        /// Formulardokument Properties
        /// </summary>
        PropertyList Properties { get;}
        
            
        /// <summary>
        /// Pages as IParserPage. The display's containers are a separate list in DocView.Tabs.
        /// </summary>
        List<IParserPage> Tabs { get; }

        void PresetTypes();

        void RefreshConfig();

        /// <summary>
        /// Suche eine Eigenschaft im Dokumenttemplate
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        PropertyItem GetProperty(string key);

        /// <summary>
        /// Returns the named property's value split into a list of strings.
        /// </summary>
        List<string> GetSplittedStringProperty(string propertyname);

        /// <summary>
        /// Änderung einer im Dokumenttemplate vorkommenden Eigenschaft
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        void ChangeProperty(string propertyName, string propertyValue);
        /// <summary>
        /// ändere oder lösche einen Eintrag in der Formulartemplateliste
        /// </summary>
        /// <param name="oldname">erkennungsmerkmal</param>
        /// <param name="newname">wenn null wird der Eintrag gelöscht bei nicht null wird er geändert</param>
        void ChangeOrDeleteTemplateField(string oldname, string newname);
        /// <summary>
        /// Speichere Template persistent
        /// </summary>
        /// <param name="file"></param>
        void SaveTemplate(string file = null);

        /// <summary>
        /// alle im Dokument referenzierten Dateien
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> GetRequiredFiles();
    }
}
