using System.Collections.Generic;
using ScriptEngine;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// Einzelne Methoden werden beim Checken genutzt
    /// </summary>
    public interface IParserData : IDataModul, IScriptData
    {
        /// <summary>
        /// Get-only dictionaries. Entries are added through them or through the inherited AddGlobal
        /// and AddProperty.
        /// </summary>
        Dictionary<string, object> Globals { get; }
        Dictionary<string, object> Properties { get; }

        IBefundParams MasterRec { get; set; }

        /// <summary>
        /// Anstatt einem neuen Record von MeldaVex (recb.GetNewRecord()) kann hier ein spezieller
        /// Recordtyp angelegt werden
        /// </summary>
        /// <param name="pf"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        IRecBase GetNewRecord(ParserRecord pf, string parameter = "");


        /// <summary>
        /// Der Record kommt aus dem Formular und soll in das aktuelle Recordset eingepflegt werden
        /// </summary>
        /// <param name="rec"></param>
        void InsertRecord(IRecBase rec);


        /// <summary>
        /// Das Papierkorbverzeichnis wird hier gefunden
        /// </summary>
        /// <returns></returns>
        string GetDeleteFolder();

        object GetGlobal(string key);

        void PrepareParams(IRecordList recList, IDataTransaction trans, ParserTable table = null);

        void Subscribe(IParser observer);

        /// <summary>
        /// Both post methods report success as a bool; only PostAll collects records to refresh.
        /// </summary>
        bool PostAll(ParserFileInfo destInfo, List<IRecBase> recordsToRefresh);

        bool PostAllSeperately(ParserFileInfo destInfo);

        bool SetMasterTable(ParserTable table);

        void AddSqlTable(ParserTable pt);

        /// <summary>
        /// Pairs with LoadPreservedValue, which puts kept values back into a control.
        /// </summary>
        void PreserveData();

        void LoadPreservedValue(IParserControl currentControl);
    }
}
