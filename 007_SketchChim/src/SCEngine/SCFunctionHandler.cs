using PDF.Parser.Interfaces;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;

namespace SharedChim.SPParser.FunctionHandlers
{
    /// <summary>
    /// The script functions of a SketchChim document: the general script functions, run with the
    /// sketch's parser and document at hand.
    /// </summary>
    public class SCFunctionHandler : ScriptFunctionHandler
    {
        protected IParser Parser;

        public SCFunctionHandler(IScriptData data, IParser parser) : base(data)
        {
            Parser = parser;
        }

        public object Document { get; set; }
    }
}
