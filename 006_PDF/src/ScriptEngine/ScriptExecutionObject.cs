/*
 * Runs one script against a caller object and collects the computed values in ResultList. Execute
 * parses the text into a Scriptblock tree and walks it. Conditional blocks evaluate their
 * condition first, and plain blocks run their sub-blocks and then their statements. Each
 * statement's arguments are evaluated bottom-up, and the call then goes to the function holder
 * with this object, so handlers can read earlier results through ResultList. Values are stored
 * under the statement's target, or under CONDITIONRESULT when it has none. ResultList is never
 * cleared, so it accumulates across calls on one instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using LorleVel;

namespace ScriptEngine
{

    /// <summary>
    /// ScriptExecution Klasse zurr eher internen Verwendung
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ScriptExecutionObject : IScriptExecutionObject
    {

        /// <summary>
        /// Key for the values of untargeted functions. Conditions have no target, so their outcome
        /// is read from here, and plain untargeted statements overwrite it too.
        /// </summary>
        private const string COND = "CONDITIONRESULT";

        /// <summary>
        /// Erzeugt eine neue Instanz der Klasse ScriptExecutionObject.
        /// </summary>
        /// <param name="data">ScriptData Instanz</param>
        /// <param name="sfh">FunktionsHolder</param>
        internal ScriptExecutionObject(IScriptData data, IScriptFunctionHolder sfh)
        {
            this.data = data;
            functionHolder = sfh;
            ResultList = new Dictionary<string, object>();
        }

        /// <summary>
        /// Führt das skriktcode Skript auf dem Aufrufer caller aus und liefert die Ergebnisse in der Dictionary results.
        /// </summary>
        /// <param name="scriptcode">Skript</param>
        /// <param name="caller">Aufrufer</param>
        /// <param name="results">Dictionary der Ergebnisse</param>
        /// <returns>True, wenn die Ausführung Fehlerfrei war.</returns>
        // ReSharper disable once UnusedMember.Global
        public bool Execute(string scriptcode, object caller,
            Dictionary<string, object> results = null)
        {
            callingObject = caller;
            try
            {
                //Scriptblock bestimmen
                Scriptblock scrbl = new Scriptblock(scriptcode);

                // alle durch das skript gesetzten Variablen und Rückgabesparameter werden wieder in einer Liste übergeben
                var resList = ExecuteConditionalBlock(scrbl);
                // resList is ResultList itself, so the caller's dictionary receives every value
                // with an upper-cased key.
                if (results != null) 
                    MergeResultList(results, resList);


                return true;
            }
            catch (Exception ex)
            {
                //Add Message
                ResultList.Add("ERROR", "Fehler im Skript:\n" + scriptcode + "\n" + ex.Message);
                // Errors inside single statements are logged in InternalExecuteBlock and never
                // reach this catch. Here the partial results plus the ERROR text are still copied
                // out.
                if (results != null)
                    MergeResultList(results, ResultList);

                return false;
            }
        }

        /// <summary>
        /// Führt das skriktcode Skript auf dem Aufrufer caller aus und liefet die Ergebnisse in einer neuen Dictionary zurück.
        /// </summary>
        /// <param name="scriptcode">Skript</param>
        /// <param name="caller">Aufrufer</param>
        /// <returns>Dictionary der Ergebnisse</returns>
        // ReSharper disable once UnusedMember.Global
        public Dictionary<string, object> ExecuteTemp(string scriptcode, object caller)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            Execute(scriptcode, caller, results);
            return results;
        }

        #region internal

        #region Declaration

        #region preDeclaration

        private readonly IScriptData data;

        #endregion

        #region publicProperties

        /// <summary>
        /// enthält geschriebene Messages
        /// </summary>
        public Dictionary<string, object> ResultList { get; }

        #endregion

        #region privateMember

        private readonly IScriptFunctionHolder functionHolder;

        /// <summary>
        /// Set on every Execute and passed as caller to each handler call.
        /// </summary>
        private object callingObject;

        #endregion
        #endregion

        #region interne Methoden

        private Dictionary<string, object> ExecuteConditionalBlock(Scriptblock script, Scriptblock father = null)
        {
            // Else blocks match neither branch and never run on their own. They run only through
            // the If block directly before them.
            if (script.Condition.ConditionType == ConditionType.If 
                || script.Condition.ConditionType == ConditionType.While)
            {
                var condResult = ExecuteFunction(script.Condition.ConditionFunction);
                // The else branch needs the outcome to be exactly the boolean false, and the body
                // needs exactly true. Any other value, null or a number included, runs neither.
                CheckAndExecuteElse(script, father, condResult.ContainsKey(COND) && (condResult[COND] != null) && condResult[COND].Equals(false));


                CheckAndExecuteIfOrWhile(script, condResult.ContainsKey(COND) && (condResult[COND] != null) && condResult[COND].Equals(true));
            }
            else if (script.Condition.ConditionType == ConditionType.None)
                InternalExecuteBlock(script);

            return ResultList;
        }

        private void CheckAndExecuteElse(Scriptblock ifBrother, Scriptblock father, bool executeElse)
        {
            if (!(ifBrother.Condition.ConditionType == ConditionType.If & executeElse)) return;
            // The else candidate is the next sibling in the parent's SubBlocks. With siblings
            // [A=1, IF, ELSE, C=4], the If at index 1 checks index 2.
            int offset = father.SubBlocks.IndexOf(ifBrother) + 1;
            if (offset >= 0 && offset < father.SubBlocks.Count)
            {
                var elseblock = father.SubBlocks[offset];
                if (elseblock.Condition.ConditionType == ConditionType.Else)
                    InternalExecuteBlock(elseblock);
            }
        }

        private void CheckAndExecuteIfOrWhile(Scriptblock script, bool execute)
        {
            // For While, the body repeats until the re-evaluated condition is no longer exactly
            // true, with no iteration limit. For If, the condition is evaluated once more after
            // the body, but the loop exits regardless.
            while (execute) //for while 
            {
                InternalExecuteBlock(script);
                var condResult = ExecuteFunction(script.Condition.ConditionFunction);
                execute = condResult.ContainsKey(COND) && (condResult[COND] != null) && condResult[COND].Equals(true);
                if (script.Condition.ConditionType == ConditionType.If) break;
            }
        }


        private void InternalExecuteBlock(Scriptblock script)
        {
            // Each sub-block and each statement is isolated. An exception is logged and execution
            // moves on, so the failing target keeps its earlier value or stays unset.
            if (script.SubBlocks != null)
            {
                //als erstes für alle subblocks ausführen
                foreach (var sb in script.SubBlocks)
                {
                    try
                    {
                        // The child returns ResultList itself, so this merges ResultList into
                        // itself under upper-cased keys.
                        var tblres = ExecuteConditionalBlock(sb, script);
                        MergeResultList(ResultList, tblres);

                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
                    }

                }
            }
            //wenn subblock abgearbeitet sind..
            if (script.Functions != null)
            {
                foreach (var fcn in script.Functions)
                {
                    try
                    {
                        var result = ExecuteFunction(fcn);
                        MergeResultList( ResultList, result);
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
                    }
                }
            }
        }

        private void MergeResultList(Dictionary<string, object> results, Dictionary<string, object> tempResults)
        {

            // The ToList snapshot is needed because tempResults is often the very dictionary being
            // written to.
            foreach (var keyval in tempResults.ToList())
            {
                try
                {
                    Add2ResultList(results, keyval.Key.ToUpper(), keyval.Value);
                    // A THIS value that is a one-element list makes that element the data source's
                    // current table. A failing IRec cast is logged.
                    if (keyval.Key.ToUpper().Equals("THIS"))
                        if(keyval.Value is IList valueList && valueList.Count == 1)
                            data.SetTable((IRec)valueList[0]);
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
                }
            }

            // Removing before adding lets the last write for a key win instead of throwing on a
            // duplicate.
            static void Add2ResultList(Dictionary<string, object> resultlist, string variable, object value)
            {
                //evtl vorhandene Werte löschen
                resultlist.Remove(variable);
                //Wert hinzufügen
                resultlist.Add(variable, value);

            }
        }


        private Dictionary<string, object> ExecuteFunction(ScriptFunction function)
        {
            var target = function.Target;

            if (string.IsNullOrWhiteSpace(target))
                target = COND;


            // 'X=ADD(1,2)' yields a one-entry dictionary {X: handler result}.
            var result = new Dictionary<string, object> {{target, InternalExecuteFunction(function)}};

            return result;
        }

        private object InternalExecuteFunction(ScriptFunction function)
        {
            //Klammerebene klein oder kein @-Skript

            if (string.IsNullOrWhiteSpace(function.Function) &&
                function.Parameters.Count == 1) // eine Klammerbene weniger
            {
                // An unnamed node with one child, such as a bracketed sub-expression, evaluates to
                // that child.
                return InternalExecuteFunction(function.Parameters[0]);
            }

            if (string.IsNullOrWhiteSpace(function.Function) &&
                function.Parameters.Count == 0) // Wert ggf. mit Operatoren im raus
            {
                return function.Function;
            }

            // Quoted texts become strings and numeric texts become doubles without calling the
            // holder.
            if (function.IsValue())
            {
                return function.AsValue();
            }


            List<object> paramList = new List<object>();

            // Every argument is computed before the call, even for functions like COALESCE that
            // use only one.
            foreach (var parameter in function.Parameters)
            {
                var val = InternalExecuteFunction(parameter);
                paramList.Add(val);
            }

            object result = functionHolder.Execute(this, function.Function, callingObject, paramList.ToArray());

            return result;

        }

        #endregion

        #endregion
    }
}
