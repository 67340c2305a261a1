/*
 * Parses one script statement into a tree that ScriptExecutionObject evaluates. Each node has an
 * optional target before an assignment '=', a function name and child nodes for the arguments.
 * Infix operators are first rewritten into prefix calls, so 'X=1+2*3' becomes target X with
 * ADD(1,MULTIPLY(2,3)). Leaves hold quoted strings, numbers or bare names. A depth counter is
 * passed by reference, and malformed text or nesting beyond MAX_TRIES turns a node into a call
 * named ERROR.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LorleVel;

namespace ScriptEngine
{
    public class ScriptFunction
    {
        /// <summary>
        /// Upper bound on the nesting counter. Beyond it, ParseFunction gives up with ERROR.
        /// </summary>
        private const int MAX_TRIES = 1000;
        private const string GLOBAL_IDENTIFIER = "GLOBAL:";

        private readonly int depth_lvl;

        public List<ScriptFunction> Parameters { get; } = new List<ScriptFunction>();

        public ScriptFunction(string script, int depthLvl = 0)
        {
            Script = script;
            depth_lvl = depthLvl;
            ParseScript(script,ref depth_lvl);

            // An unnamed wrapper around one plain value, as '(5)' produces, collapses into that
            // value and evaluates as a literal.
            if (isFunction && string.IsNullOrWhiteSpace(Function) && Parameters.Count == 1 && !Parameters[0].isFunction)
            {
                //diese Funktion ist ohne Target, ohne Function und nur mit einem Parameter und der ist definitiv kein FUnktion -> entweder direkt einen wert oder Variablenname
                function = Parameters[0].Function;
                Parameters.Clear();
                isFunction = false;
            }
        }

        private bool isFunction;

        public string Target => target;

        public string Function => function;

        public string Script { get; }

        private string target;

        private string function;

        /// <summary>
        /// ist das Skript selber schon ein Wert (Bsp.: IF(TRUE) -> TRUE -> dann nichts weiter parsen
        /// oder ein String  - Bsp: "Hallo" oder eine Zahl: 1.234 
        /// </summary>
        /// <returns></returns>
        public bool IsValue()
        {
            if (string.IsNullOrWhiteSpace(Function))
                return true;

            if (Function.StartsWith("\'"))
                return true;
            
            if (Function.StartsWith("\""))
                return true;

            // Text built only from digits, '.', ',', '+' and '-' is a number. So '1,5' and '-3'
            // qualify, but '1e3' does not.
            if (Function.IsSubsetOf("1234567890.-+,"))
                return true;

            return false;
        }

        public object AsValue()
        {
            if (string.IsNullOrWhiteSpace(Function))
                return null;

            if (Function.StartsWith("\'"))
                return Function.Between("'".ToCharArray());

            if (Function.StartsWith("\""))
                return Function.Between( "\"".ToCharArray());

            // Commas are read as decimal points under the invariant culture, so '1,5' gives 1.5 on
            // any machine.
            return Convert.ToDouble(Function.Replace(',', '.'), CultureInfo.InvariantCulture); 


        }

        private void ParseScript(string script, ref int tryCount)
        {
            script = script.Trim();

            int tempCount = tryCount++;
            tryCount = tempCount;
            //Scriptchunk abklären
            //es sind 3 Arten möglich:
            //Skript:           GLOBAL:TARGET=Function(Parameter)
            //Function mit Parameter        Function(Parameter)
            //Function, ohne Parameter      Function

            var tempScript = ChainOperatorsToFunction(script,ref tryCount);
            tryCount = tempCount;
            if (tempScript == null)
                return;

            // Quoted text, a bracketed field like [A.B], or text with neither '=' nor '(' is a
            // leaf. When unchanged, it is stored as the name with no arguments.
            if (IsParameter(tempScript))
            {
                if (tempScript == script)//es ist einfach nur ein Wert
                {
                    function = script;
                    isFunction = false;
                }
                else
                    //es ist nur ein Parameter gewesen
                    ParseFunction(tempScript, ref tryCount);

                tryCount = tempCount;
                return;
            }

                

            tryCount = tempCount;
            script = tempScript;
            isFunction = true;
            var cs = script.SplitString('=', "\'\"()");
            if (cs == null)
            {
                SetError();
                return;
            }
            // 'X=A==B' gives target X, and ParseFunction then turns 'A==B' into EQUALS(A,B).
            if (cs.Length >= 2)// --> linke Teil ist ein Targetparameter
            {
                target = cs[0].Trim();
                // The rest after the first '=' is kept whole, so "==" and "!=" in it stay intact.
                script = script.Substring(script.IndexOf(cs[0], StringComparison.Ordinal) + cs[0].Length + 1);
            }

            ParseFunction(script.RemoveEndingString(";"), ref tryCount);
            tryCount = tempCount;
        }

        private void SetError()
        {
            // The node becomes a parameterless call named ERROR, which the evaluator hands to the
            // function holder like any other name.
            function = "ERROR";
            Parameters.Clear();
        }

        //schaut ob es keine Fnunktion sondern nur eine Funktion/Variable ist.. evtl. falsch
        private bool IsParameter(string script)
        {
            var scr = script;
            if (scr.StartsWith("\'"))
                return true;

            if (scr.StartsWith("\""))
                return true;

            if (scr.StartsWith("["))
                return true;

            if(scr.Contains("="))
                return false;

            return !scr.Contains("(");
        }

        private void ParseFunction(string scr, ref int try_count)
        {
            // The counter is one higher while this call runs and is passed on to child nodes, then
            // restored. It therefore measures nesting depth, not total work.
            int tempCount = try_count++;

            if (string.IsNullOrWhiteSpace(scr))
                return;

            // Three parts are used as name, argument text and trailing text around the outer
            // parenthesis pair.
            var func = scr.SplitParts( '(', ')',"\'\"");

            if(func == null || try_count > MAX_TRIES)
            {
                SetError();
                return;
            }

            if (func.Length == 3)
            {
                if (!string.IsNullOrWhiteSpace(func[2]))
                {
                    // Trailing text, as in 'F(x)+1', is rejoined, rewritten to ADD(F(x),1) and
                    // parsed again. If no operator applies, it is an error.
                    string joined = func[0] + "(" + func[1] + ")" + func[2];
                    string s = ChainOperatorsToFunction(joined,ref try_count);
                    try_count = tempCount;
                    if (s == null || s == joined)
                    {
                        SetError();
                        return;
                    }
                    ParseFunction(s,ref try_count);
                }
                else
                {
                    // ReSharper disable once HeapView.ObjectAllocation.Possible
                    function = func[0]; //es ist die Funktion
                    CreateParameter(func[1],ref try_count); //die Parameter
                }
                try_count = tempCount;
            }
            else
            {
                // Without a parenthesis pair, the text is either an operator expression, parsed
                // again as a call, or a single value that becomes this unnamed node's only
                // argument.
                var s = ChainOperatorsToFunction(func[0],ref try_count);//jetzt werden noch ggf vorhandene Operatoren abgearbeitet

                if (s == func[0])//es ist einfach nur ein Wert
                {
                    CreateParameter(s,ref try_count);
                }
                else if (s != scr)
                    ParseFunction(s, ref try_count);

                try_count = tempCount;
            }
        }

        private void CreateParameter(string str, ref int try_count)
        {
            // Commas inside quotes, brackets or parentheses do not split, so "1,F(2,3),'a,b'"
            // yields three arguments. A decimal comma in a literal argument does split, so F(1,5)
            // gets two arguments.
            var cs = str.SplitString(',', "\'\"()[]");
            if (cs == null)
            {
                SetError();
                return;
            }
            foreach (var chunk in cs)
                // ReSharper disable once HeapView.ObjectAllocation.Possible
                Parameters.Add(new ScriptFunction(chunk,try_count));
        }

        private string ChainOperatorsToFunction(string scr, ref int tryCount)
        {
            //Abfragen auf einzelnes = entfernen
            var eq = scr.SplitString('=', "\'\"");
            // k is the position of the first '=' outside quotes, or -1 when there is none.
            var k = eq?.Length > 1 ? eq[0].Length : -1;
            // A single '=' outside quotes that is not part of "==" or "!=" is an assignment. The
            // text is returned unchanged so ParseScript can split off the target.
            if (k > 0 && k < scr.Length -1 && scr[k - 1] != '!' && scr[k + 1] != '=')
                return scr;

            int tempCount = tryCount++;
            //aufgrund Punkt vor Strich und so...
            string[] priOps = new string[] {"!=", "==", "||", ">", "<", "+", "-", "*", "/"};
            foreach (var pop in priOps)
            {
                // Contains also matches operators inside quotes or parentheses. The split then
                // yields one part and the next operator is tried, so 'F(a+b)' returns unchanged.
                if (scr.Contains(pop))
                {
                    var cs = scr.SplitString(pop, "\'\"()[]");
                    tryCount = tempCount;
                    if (cs == null || tryCount > MAX_TRIES)
                    {
                        SetError();
                        return null;
                    }
                    if(cs.Length != 1)
                    {
                        string func;
                        switch (pop)
                        {
                            case "*":
                                func = "MULTIPLY";
                                break;

                            case "/":
                                func = "DIVIDE";
                                break;

                            case "+":
                                func = "ADD";
                                break;

                            case "-":
                                func = "SUBTRACT";
                                break;

                            case "<":
                                func = "SMALLER";
                                break;

                            case ">":
                                func = "GREATER";
                                break;

                            case "||":
                                func = "CONCATINATE";
                                break;

                            case "==":
                                func = "EQUALS";
                                break;

                            case "!=":
                                func = "NOTEQUALS";
                                break;

                            case "&&":
                                func = "AND";
                                break;

                            case "^^":
                                func = "OR";
                                break;

                            default:
                                func = "";
                                break;
                        }
                        StringBuilder bld = new StringBuilder();
                        bld.Append(func + "(");
                        bool first=true;
                        foreach (var parts in cs)
                        {
                            bld.Append(first ? parts : "," + parts);
                            first = false;
                        }

                        bld.Append(")");

                        return bld.ToString();
                    }
                }
                
            }
            return scr;
        }

    }

}
