/*
 * Handler that executes a named script function, returning success and an out result.
 */
namespace ScriptEngine
{
    public interface IScriptFunctionHandler
    {
        bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result);
    }
}
