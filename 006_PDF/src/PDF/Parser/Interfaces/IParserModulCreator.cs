using System.Collections.Generic;
using System.IO;
using LorleVel;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// Parser modul that can also edit and store templates.
    /// </summary>
    public interface IParserModulCreator : IParserModul
    {
        IParser DocParser { get; }
        /// <summary>
        /// stellt  des Formularview als Vorlage oder als Formular dar
        /// </summary>
        /// <param name="fileInfo"></param>
        void OpenConfigFileCreator(FileInfo fileInfo);

        /// <summary>
        /// Stores the report blob for fileInfo; progressHandler is untyped, as in IParserModul.
        /// </summary>
        bool SaveBefundBlob(FileInfo fileInfo, object progressHandler);

        List<IParserPage> GetPages();

        /// <summary>
        /// Template wird standardmäßig in Documentenvorlage (template.xml) gespeichert
        /// bei fest gesetztem ExtraConfigfilename wird diese Eigenschaft angefügt.
        /// template-{extraconfigfilename}.xml
        /// </summary>
        string ExtraConfigFileName { get; set; }
    }
}
