using System;
using System.Linq;
using System.Reflection;
using BraneRa;
using LorleVel;

namespace ScriptEngine.FunctionHandlers
{
    /// <summary>
    /// Returning false means the function name was not handled here, and result stays null.
    /// </summary>
    public class BaseFunctionHandler : IScriptFunctionHandler
    {
        protected IScriptData Data;

        public BaseFunctionHandler(IScriptData data)
        {
            this.Data = data;
        }

        public virtual bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result)
        {
            result = null;
            return false;
        }

        //variable ist immer in Großbuchstaben!!
        protected object GetVariable(IScriptExecutionObject executionObject,
            string variable)
        {

            // Lookup order is ResultList by upper-case name, then a data field, then a static
            // property for names starting with SYSTEM.
            if (!executionObject.ResultList.TryGetValue(variable.ToUpper(), out var result))
                result = Data.GetFieldValue(variable.ToUpper());

            // A variable stored as null in ResultList skips the data lookup and goes straight to
            // the property lookup.
            return result ?? GetProperty(variable);
        }

        private object GetProperty(string function)
        {
            // Only names beginning with SYSTEM, in any case, reach reflection.
            // "System.DateTime.Now" gives type "System.DateTime" and property "Now".
            if (!function.ToUpper().Trim().StartsWith("SYSTEM"))
                return null;

            try
            {
                //function ist in der Form System.DateTime.Now -> letzter Punkt trennen und dann Propertyinfo über reflection
                var classVar = function.Substring(0, function.LastIndexOf(".", StringComparison.Ordinal));
                var varName = function.Substring(function.LastIndexOf(".", StringComparison.Ordinal) + 1);

                //vorerst nur statische Variablen
                return Type.GetType(classVar)?.GetProperty(varName)?.GetValue(null);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
            }

            return null;
        }

        protected object GetVarOrTable(IScriptExecutionObject executionObject, string key)
        {
            //Wert aus akutell errechneten Werten holen
            if (!executionObject.ResultList.TryGetValue(key, out var val))
            {
                //falls nicht die Daten holen
                val = Data.GetVarOrTable(key);
            }
            return val;
        }

        /// <summary>
        /// Da Variablen nicht klar sind, muss das hier extra gemacht werden
        /// solche Variablen werden in Klammern gesetzt: [VARIABLE]
        /// </summary>
        /// <param name="rec">IRec</param>
        /// <param name="param">Der Parameter</param>
        /// <returns>gibt den in param ausgewählten Wert zurück oder param, wenn param kein Variablenaufruf ist</returns>
        protected object GetParamValue(IRec rec, string param)
        {

            // Only [..] parameters are looked up in rec. Without a rec the result is null.
            if (param.StartsWith("["))
            {
                var tmp = param.Between("[", "]");

                return rec?.GetValueIC(tmp);
            }

            return param;
        }

        /// <summary>
        /// Fieldnamen können auch Dotted gesplittet werden. Dazu müssen aber immer die []-Klammern verwendet werden
        /// Bsp: WETTBEWERBS.REQUIRED -> ungültig
        /// [WETTBEWERBS.REQUIRED]-> gültig
        /// </summary>
        /// <param name="fieldname">Fieldname in eckigen Klammern</param>
        /// <returns>gibt einen Array mit allen Variablen zurück in den geschachtelt ist</returns>
        protected string[] SplitFieldName(string fieldname)
        {
            return fieldname.Between("[", "]")?.Split(".".ToCharArray());
        }

        /// <summary>
        /// Referenziert in parameters[0] ein Objekt mit dem in parameters[1] stehenden Memberfunktionsnamen -> Falls nicht im 
        /// ResultList ist, wird es im aktuellen Target gesucht! 
        /// die restlichen Funktionsparameter müssen entsprechen übergeben werden!
        /// !!!Falls parameters[0] nicht in der ResultList enthalten ist, aber eine Membervariable des aktuellen Targets, so ist keine 
        /// function aufrufbar... dann darf parameters[0] keine Funktion haben sondern muss so durchgereicht werden wie vorher -> Bsp:
        /// FUNCTIONOF(auftragIDs; Contains; 123) => FUNCTIONOF(Contaiens....) muss durch GetVariable funktionieren, Id sie auftragIDs 
        /// im Target vorhanden ist
        /// </summary>
        /// <param name="executionObject">Kommt aus Parameter vom ScriptExecuter</param>
        /// <param name="parameters">[0] = objektName, [1] = objektMemberfunktionsname, [2] -> n = parameter der Memberfunktion die aufgerufen werden soll!</param>
        /// <returns></returns>
        protected object FunctionOf(IScriptExecutionObject executionObject, object[] parameters)
        {
            // If no variable matches, the literal first parameter is used as the target object.
            var o = GetVariable(executionObject, parameters[0].ToString()) ?? parameters[0];
            var mn = parameters[1].ToString().Trim();
            var ps = parameters.ToList().GetRange(2, parameters.Length - 2).ToArray();
            var types = new System.Collections.Generic.List<Type>();
            // The method is matched on the exact runtime types of the arguments. Numerals arrive
            // as double, so an int overload will not match. A null argument throws.
            parameters.ToList().GetRange(2, parameters.Length - 2).ForEach(x => types.Add(x.GetType()));
            var mth = o.GetType().GetMethod(mn, BindingFlags.Public | BindingFlags.Instance, null,
                CallingConventions.Any, types.ToArray(), null);
            // A missing method returns null instead of throwing.
            if (mth == null)
                return null;
            return mth.Invoke(o, ps);
        }
    }
}
