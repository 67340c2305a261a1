/*
 * Splits script text into a tree of blocks on curly braces. The text before a brace pair is
 * searched for the last IF, ELSE or WHILE keyword to form the condition. The braced text becomes
 * the child block, and the rest is processed again. Text without braces becomes statements split
 * on ';'. Siblings keep source order, which ScriptExecutionObject relies on to find an ELSE right
 * after its IF.
 */
using System;
using System.Collections.Generic;
using LorleVel;

namespace ScriptEngine
{
    //Klasse zum Zerlegen von Skripten in Blöcke und Funktionen

    public class Scriptblock
    {
        private List<Scriptblock> subBlocks;
        public ScriptCondition Condition { get; }
        public string ScriptText { get; }
        public List<Scriptblock> SubBlocks => subBlocks;

        private List<ScriptFunction> functions;
        public List<ScriptFunction> Functions => functions;

        public Scriptblock(string script,ScriptCondition cond)
        {
            Condition = cond;
            ScriptText = script;
            CutIntoBlocks(script);
        }

        public Scriptblock(string script)
        {
            Condition = new ScriptCondition(ConditionType.None);
            ScriptText = script;
            CutIntoBlocks(script);
        }

        private void CutIntoBlocks(string script)
        {
            if (string.IsNullOrWhiteSpace(script)) return;

            // Quotes and parentheses shield braces. Three parts mean the text before, inside and
            // after the first outer brace pair.
            var splitres = script.SplitParts('{', '}',"\'\"()");
            if (splitres == null)
            {
                functions ??= new List<ScriptFunction>();
                // Unparsable text becomes one statement that evaluates to the literal string
                // ERROR.
                Functions.Add(new ScriptFunction("\"ERROR\"", 0));
                return;
            }

            if (splitres.Length == 3)//enthält noch weitere Blöcke
            {
                subBlocks ??= new List<Scriptblock>();
                // GetCondition also adds blocks for statements before the keyword, so they precede
                // this child. 'A=1; IF(A==1){B=2} ELSE {B=3} C=4' yields children [A=1; IF; ELSE;
                // C=4].
                var cnd = GetCondition(splitres[0]);
                // An empty body adds no block and drops its condition.
                if (!string.IsNullOrWhiteSpace(splitres[1]))
                    SubBlocks.Add(new Scriptblock(splitres[1], cnd));

                CutIntoBlocks(splitres[2]);//führt evtl. die Funktionen hinzu
            }
            else if (SubBlocks != null)//alle reste landen hier
            {
                // Statements after the last brace pair get their own unconditional block, so they
                // run after the preceding siblings.
                SubBlocks.Add(new Scriptblock(script));//Die Funktionen
            }
            else//weder SubBlocks noch 3 splits: Funktionen!
            {
                var splResult = script.SplitString(';', "\'\"()");
                if (splResult == null)
                {
                    functions ??= new List<ScriptFunction>();
                    Functions.Add(new ScriptFunction("\"ERROR\"", 0));
                    return;
                }
                // ReSharper disable once HeapView.ObjectAllocation.Evident
                functions = new List<ScriptFunction>();
                foreach (var parts in splResult)
                {
                    var func = parts.Trim();
                    if (!string.IsNullOrWhiteSpace(func))
                        Functions.Add(new ScriptFunction(func,0));
                }
            }
        }

        private ScriptCondition GetCondition(string scr)
        {
            var script = scr.Trim();
            ScriptCondition res = null; //default
            // Keywords are tried as IF, then ELSE, then WHILE, so 'ELSE IF(x)' yields an If block,
            // not an else branch.
            var condStart = LastKeywordIndex(script, "IF");
            if (condStart >= 0)
            {
                // ReSharper disable once HeapView.ObjectAllocation.Evident
                res = new ScriptCondition(ConditionType.If, script.Substring(condStart, script.Length - condStart));
            }

            else if(condStart<0)
                condStart = LastKeywordIndex(script, "ELSE");

            if (condStart >= 0 && res == null)
                // ReSharper disable once HeapView.ObjectAllocation.Evident
                res = new ScriptCondition(ConditionType.Else, script.Substring(condStart, script.Length - condStart));

            else if(condStart<0)
                condStart = LastKeywordIndex(script, "WHILE");

            if (condStart >= 0 && res == null)
                // ReSharper disable once HeapView.ObjectAllocation.Evident
                res = new ScriptCondition(ConditionType.While, script.Substring(condStart, script.Length - condStart));

            if (condStart > 0)//ggf. restliche Skriptteile auswerten
            {
                // condStart - 1 drops the character just before the keyword, normally a space or
                // ';'.
                var rest = script.Substring(0, condStart - 1).Trim();
                if(!string.IsNullOrWhiteSpace(rest))
                    CutIntoBlocks(rest);
            }

            return res;
        }

        private static int LastKeywordIndex(string script, string keyword)
        {
            var idx = script.LastIndexOf(keyword, StringComparison.InvariantCultureIgnoreCase);
            while (idx >= 0)
            {
                var end = idx + keyword.Length;
                // Only whole words count, so the IF in 'ELSIF' or 'IF_X' is skipped and the search
                // moves to an earlier occurrence.
                var before = idx == 0 || !(char.IsLetterOrDigit(script[idx - 1]) || script[idx - 1] == '_');
                var after = end >= script.Length || !(char.IsLetterOrDigit(script[end]) || script[end] == '_');
                if (before && after) return idx;
                if (idx == 0) return -1;
                idx = script.LastIndexOf(keyword, idx - 1, StringComparison.InvariantCultureIgnoreCase);
            }
            return -1;
        }
    }
}
