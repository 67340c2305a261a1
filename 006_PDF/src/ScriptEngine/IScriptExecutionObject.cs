using System.Collections.Generic;

namespace ScriptEngine
{
    /// <summary>
    /// Because ResultList is shared, a dictionary kept from ExecuteTemp may be cleared by the next
    /// run.
    /// </summary>
    public interface IScriptExecutionObject
    {
        /// <summary>
        /// Vor jeder Ausführung muss ResultList geleert werden
        /// Zwecks Threading und der statischen Eigenschaft dieses Objekts
        /// </summary>
        Dictionary<string, object> ResultList { get; }

        /// <summary>
        /// Ausführung und einlesen der Resultat mit einem gegebenen Datenobjekt.
        /// </summary>
        /// <param name="scriptcode"></param>
        /// <param name="caller"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        bool Execute(string scriptcode, object caller, Dictionary<string, object> results = null);

        /// <summary>
        /// wie Execute, es wird aber ResultList zurückgegeben
        /// </summary>
        /// <param name="scriptcode"></param>
        /// <param name="caller"></param>
        /// <returns></returns>
        Dictionary<string, object> ExecuteTemp(string scriptcode, object caller);
    }

}
