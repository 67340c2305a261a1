namespace ScriptEngine
{
    /// <summary>
    /// ScriptExecuter implementiert diese Schnittstelle
    /// </summary>
    public interface IScriptFunctionHolder
    {
        /// <summary>
        /// Result is dynamic, so callers bind to it at run time.
        /// </summary>
        dynamic Execute(IScriptExecutionObject scriptExecuter, string function, object caller, object[] parameter);
    }
}
