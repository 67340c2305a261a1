using System.Collections.Generic;

namespace ScriptEngine
{
    /// <summary>
    /// OutdatedInterface
    /// </summary>
    public interface IScriptExecuter
    {
        /// <summary>
        /// Die Funktion bitte nicht mehr benutzen, ist im Augenblick im Parser nicht verwendet
        /// </summary>
        /// <param name="scriptcode"></param>
        /// <param name="caller"></param>
        /// <param name="results"></param>
        /// <returns></returns>
        bool Execute(string scriptcode, object caller, Dictionary<string, object> results);
        /// <summary>
        /// Overload that returns the results dictionary instead of filling one passed in.
        /// </summary>
        Dictionary<string, object> Execute(string scriptcode, object caller);
    }

}
