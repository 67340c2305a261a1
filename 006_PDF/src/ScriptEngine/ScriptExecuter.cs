using System.Collections.Generic;

namespace ScriptEngine
{
    #region externalSection

    /// <summary>
    /// Stellt die Klasse ScriptExecuter zur Verfügung. 
    /// </summary>
    public class ScriptExecuter : IScriptExecuter
    {
        private readonly IScriptData data;
        private readonly IScriptFunctionHolder functionHolder;

        /// <summary>
        /// Erzeugt eine neue Instanz eines ScriptExecuters
        /// </summary>
        /// <param name="data">ScriptData Instanz</param>
        /// <param name="sfh">FunktionsHolder</param>
        public ScriptExecuter(IScriptData data, IScriptFunctionHolder sfh)
        {
            this.data = data;
            functionHolder = sfh;
        }

        /// <summary>
        /// Führt das skriktcode Skript auf dem Aufrufer mit dem ScriptExecuter aus und liefert die Ergebnisse in der Dictionary results.
        /// </summary>
        /// <param name="scriptcode">Skript</param>
        /// <param name="caller">Aufrufer</param>
        /// <param name="results">Dictionary der Ergebnisse</param>
        /// <returns>True, wenn die Ausführung Fehlerfrei war.</returns>
        public bool Execute(string scriptcode, object caller, Dictionary<string, object> results)
        {
            // A new execution object per call means variables never carry over between runs. Only
            // data and the function holder are shared.
            ScriptExecutionObject seo = new ScriptExecutionObject(data, functionHolder);
            return seo.Execute(scriptcode, caller, results);

        }

        /// <summary>
        /// Führt das skriktcode Skript auf dem Aufrufer mit dem ScriptExecuter aus.
        /// </summary>
        /// <param name="scriptcode">Skript</param>
        /// <param name="caller">Aufrufer</param>
        /// <returns>Dictionary der Ergebnisse.</returns>
        public Dictionary<string, object> Execute(string scriptcode, object caller)
        {
            ScriptExecutionObject seo = new ScriptExecutionObject(data,functionHolder);
            // The success flag is discarded here. On failure the returned dictionary holds an
            // "ERROR" entry.
            seo.Execute(scriptcode, caller);
            return seo.ResultList;

        }
    }

    #endregion

    
}
