using System;
using System.Collections;
using System.Collections.Generic;
using LorleVel;

namespace ScriptEngine
{
    /// <summary>
    /// Verwaltet eine Tabelle und ein einzelnes Record (das mit currentRecord bereits referenziert wird)
    /// Wenn der Master-Record gelesen wird (PrepareParams) dann wird auch immer das currentRecord
    /// verwendet. Es muss aber nicht sein das bei der Tabelle auch das currentRecord referenziert
    /// wird.
    /// </summary>
    public interface IScriptData 
    {
        /// <summary>
        /// Ist bereits von Fill angefragt worden.
        /// PrepareParams muss aber nicht unbedingt verwendet worden sein.
        /// </summary>
        IRec CurrentRecord { get; set; }

        /// <summary>
        /// In ein ScriptExecuter muss nicht unbedingt ein Objekt vorhanden sein
        /// Bei einer Persistenten Vorlage kann auch mit Plankunde beispielsweise gearbeitet werden.
        /// </summary>
        object ExchangeObject { get; set; }
        /// <summary>
        /// Alle notwendigen Daten vorher einlesen
        /// </summary>
        void Prepare();

        /// <summary>
        /// Hinzufügen einer Zuordnung/Eigenschaft
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void AddProperty(string key, dynamic value);
        /// <summary>
        /// Holt einen Wert nach Feldnamen aus dem bei IC_Fields gesetzten aktuellen Record
        /// Wird ein nicht existierender Feldname angeboten wird im Script eine Exception ausgelöst
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        object GetFieldValue(string fieldName);

        /// <summary>
        /// Generische Tabelle nach SQL abfragen und als ibList zurückgeben
        /// offen ob ein Connector vorhanden sein muss im PlattformAdapter oder eigenständig
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        IList GetSqlTable(string name, string sql);

        /// <summary>
        /// Wert oder Tabelle holen, tabellenname muss mit @ beginnen
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        object GetVarOrTable(string tableName);
        /// <summary>
        /// Global hinzufügen
        /// </summary>
        /// <param name="key"></param>
        /// <param name="global"></param>
        void AddGlobal(string key, dynamic global);

        /// <summary>
        /// Overload without conditions. The FilterConditions overload below can load the whole
        /// table when the record set lacks it.
        /// </summary>
        IList GetTable(string tableName);

        /// <summary>
        /// Registers several handlers at once; their Execute receives script function calls with
        /// the caller and parameters.
        /// </summary>
        void AddFunctionHandler(List<IScriptFunctionHandler> handlers);

        /// <summary>
        /// Reads one settings field by name, with an untyped result.
        /// </summary>
        object GetSettings(string field);

        #region "GetTable"

        /// <summary>
        /// Wenn die RecordSet-Tabelle nicht verwendet oder existent ist dann
        /// kann die komplette Tabelle auch nachgeladen werden
        /// Achtung! TestVar wird als Kopie von RecordSet geholt, die verändert sich nicht beim Refresh
        /// GetVar("@Testvar")
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="conditions"></param>
        /// <returns></returns>
        IList GetTable(string tableName, FilterConditions conditions);

        #endregion
        #region "GetNewId"

        /// <summary>
        /// Holt neue ID von dem verwendeten Modul
        /// </summary>
        /// <returns></returns>
        int GetNewId();
        #endregion

        /// <summary>
        /// Setzt die neue Combobox-Tabelle
        /// </summary>
        /// <param name="recs"></param>
        void SetTable(IRec recs);

        /// <summary>
        /// Der Lookup-Record das Feld kann mit "Global" angesprochen
        /// werden GetGlobal, GetProperty ist aber die bessere Variante, wird automatisch verwendet
        /// </summary>
        /// <param name="recs"></param>
        void SetLookupTable(IRec recs);

        /// <summary>
        /// falls Objekte benötigt / aufgebaut werden in der gleichen Schnittstelle wie Tabellen
        /// or zu Globals hinzugefügte PDF.Modules sollen hierüber eingebunden werden. Objekttypen entspricht 5
        /// ist also aus einer Enumeration
        /// Im Script aufzurufen mit:
        /// var k = GetObject( 5, Global["Params"]);
        /// wobei Params wieder ein Array darstellt.
        /// </summary>
        /// <param name="objectTyp">EScDataTypes.GetObject</param>
        /// <param name="param"></param>
        /// <returns></returns>
        object GetObject(int objectTyp, object[] param);

        /// <summary>
        /// Neuen Record anlegen
        /// Optionaler Parameter sind nicht im Script vorhanden
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="parameter">z.B. Partei</param>
        /// <returns>IRec</returns>
        IRec GetNewRecord(string tableName, string parameter);
        /// <summary>
        /// Script-side counterpart to GetNewRecord that starts from an existing record instead of a
        /// table name.
        /// </summary>
        IRec GetCloneRecord(IRec rec);


        /// <summary>
        /// when carries the same key as TemplateField.when in IParser.GetDefaults. Those defaults
        /// are asked for again later with the value refresh.
        /// </summary>
        object RequestDefaults(IRec rec, string when);

        /// <summary>
        /// entspricht der Extern
        /// Eine Liste von Parametern die im Script verwendet werden kann
        /// </summary>
        /// <param name="actionid"></param>
        /// <param name="parameter"></param>
        object HandleAction(int actionid, object parameter);

        /// <summary>
        /// Script Funktion ShowMessage(msg, title);
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        void ShowMessage(string message, string caption);

        /// <summary>
        /// Arguments arrive as an object array, the same way scripts pass them to GetObject.
        /// </summary>
        IList FillTable(string tableName, object[] parameter);
    }

}
