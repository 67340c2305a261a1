using System;
using System.Linq;
using PDF.Parser.Interfaces;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;
using LorleVel;
using MeldaVex.DBConnection;

namespace SharedChim.SPParser.FunctionHandlers
{
    /// <summary>
    /// The script functions of a SketchChim document: the general script functions, run with the
    /// sketch's parser and document at hand, and GETRECORDID for the tables' defaults.
    /// </summary>
    public class SCFunctionHandler : ScriptFunctionHandler
    {
        protected IParser Parser;

        public SCFunctionHandler(IScriptData data, IParser parser) : base(data)
        {
            Parser = parser;
        }

        public object Document { get; set; }

        public override bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result)
        {
            if (function.ToUpper().Equals("GETRECORDID") && parameter.Length == 3)
            {
                result = GetRecordId(caller as IRec ?? Data.CurrentRecord, parameter[0]?.ToString(), parameter[1]?.ToString(), parameter[2]?.ToString());
                return true;
            }
            return base.Execute(executionObject, function, caller, parameter, out result);
        }

        /// <summary>
        /// GETRECORDID(table, field, 'COLUMN = '): the id of the row of the table whose COLUMN holds
        /// the value of field in the record at hand, e.g. a floor's building name gives the
        /// building's id; null when no row matches.
        /// </summary>
        private object GetRecordId(IRec rec, string table, string field, string condition)
        {
            var value = rec?.GetValueIC(field)?.ToString();
            var column = condition.Trim().TrimEnd('=').Trim();
            var row = Data.GetTable(table)?.OfType<IRecBase>().FirstOrDefault(r => string.Equals(r.GetValueIC(column)?.ToString(), value, StringComparison.InvariantCultureIgnoreCase));
            return row?.GetKeyId();
        }
    }
}
