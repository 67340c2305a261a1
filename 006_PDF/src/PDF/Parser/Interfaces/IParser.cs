using LorleVel;
using PDF.Parser.Frm;
using PDF.Parser.Frm.Formfields;
using System.IO;
using System.Collections.Generic;
using MeldaVex.DBConnection;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// init method or later
    /// </summary>
    /// <param name="recList"></param>
    /// <param name="trans"></param>
    public delegate void PrepareLoadDelegate(IRecordList recList, IDataTransaction trans);

    /// <summary>
    /// Opens a template, fills it from a master record and moves form data back to the tables. Doc
    /// and DestinationInfo refer to the last document and target file.
    /// </summary>
    public interface IParser
    {
        /// <summary>
        /// Das zuletzt geöffnete Dokument
        /// </summary>
        IDocument Doc { get; }
       
        /// <summary>
        /// Öffnet ein Dokument
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        bool OpenParserDocument(FileInfo fileInfo);

        /// <summary>
        /// Das zuletzt erstellte oder editierte Zielfile
        /// </summary>
        ParserFileInfo DestinationInfo { get; }

        /// <summary>
        /// Führt alle Schritte aus die das Dokument benötigt bis zum Vollbefund 
        /// Oberbegriff, PDF ist im XML also Blob enthalten
        /// </summary>
        /// <returns></returns>
        ParserFileInfo Fill(FileInfo fi, object destination, IBefundParams masterRec, IProgressHandler progressHandler);

        /// <summary>
        /// confignr selects one of the document's configs.
        /// </summary>
        IParserConfig GetConfig(int confignr);
        
        /// <summary>
        /// Bevor die Daten geladen werden wird die Prepare Funktion aufgerufen,
        /// Das ist wichtig für globale variable die in den Scriptbereichen verwendet werden
        /// </summary>
        /// <param name="recList"></param>
        /// <param name="trans"></param>
        void PrepareLoad(IRecordList recList, IDataTransaction trans);

        /// <summary>
        /// Funktion zur Berechnung von Werten aus anderen Feldern die automatisch abgefragt werden soll
        /// Hierfür wird der dementsprechende Schlüssel im TemplateField.when verwendet
        /// Diese werden anschließend im Nachfolgenden Refresh nochmal mit dem Wert refresh aufgerufen
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="when"></param>
        /// <returns></returns>
        List<TemplateField> GetDefaults(IRec rec, string when);


        /// <summary>
        /// Briefkopfableitung von der Panelvorlage im Anschriftenfeld
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        TemplateField CalculateGlobal(string name);

        /// <summary>
        /// Looks up by name only, unlike IConfigFilesHolder.GetTemplateField, which also takes a
        /// position.
        /// </summary>
        TemplateField GetTemplateField(string name);

        /// <summary>
        /// Alle IParserRow sollen herausgefiltert werden und die in der SQL-Tabelle
        /// aufgeführten Felder mit den Feldern des Controllers gesichert werden,
        /// hierfür ist nur der Controller zuständig der IParserRow besitzt.
        /// </summary>
        ParserFileInfo MoveData(IProgressHandler progresshandler, List<IRecBase> recordsToRefresh);

        /// <summary>
        /// Returns the kept master record, the kind of value IBefundParams.Merge accepts as
        /// oldMasterRec.
        /// </summary>
        IBefundParams GetPreservedmasterRec();
    }

}
