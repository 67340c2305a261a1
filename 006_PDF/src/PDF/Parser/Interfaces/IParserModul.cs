using System.Collections.Generic;
using System.IO;
using LorleVel;

namespace PDF.Parser.Interfaces
{
    public interface IParserModul
    {
        /// <summary>
        /// Vorlagen Ordnerpfad
        /// </summary>       
        string VorlagenDir { get; }

        IParserConfig GetConfig(int nr);

        /// <summary>
        /// Anzeige
        /// </summary>
        IFormView View { get; }

        /// <summary>
        /// Sucht nach Eigenschaften im Dokument
        /// </summary>
        List<string> GetProperty(FileInfo FileInfo, string prop);
        PropertyList GetProperties();
        /// <summary>
        /// Benötigte Dateien im Dokument alle relativ auf den Dokumentpfad
        /// ohne Vorlagenpfad
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        List<string> GetRequiredFileNames(FileInfo fi);
        /// <summary>
        /// erhält eine Auflistung von benötigten Masterparametern
        /// </summary>
        /// <returns></returns>
        List<string> GetMasterParams(FileInfo fi);

        /// <summary>
        /// progressHandler is untyped here, unlike IParser.Fill, which takes an IProgressHandler.
        /// </summary>
        ParserFileInfo FillDocument(FileInfo fi, object target, IBefundParams masterRec, object progressHandler);
        ParserFileInfo MoveData(object progresshandler);

        void Prepare(FileInfo fileInfo);
    }
}
