/*
 * Evaluates boolean, comparison, bitwise and null-handling script functions, chosen by name
 * without regard to case. Execute returns true when it recognised the name and set result. It
 * returns false for unknown names and for a few unusable argument lists (NOT, LIKE, STARTSWITH).
 * Arguments arrive already evaluated by ScriptExecutionObject. Equality compares string forms.
 * Numbers go through Convert, and most conversion failures become false or a skipped operand.
 */
using System;
using LorleVel;

namespace ScriptEngine.FunctionHandlers
{
    public class BooleanFunctionHandler : BaseFunctionHandler
    {

        public BooleanFunctionHandler(IScriptData data) : base(data)
        {


        }

        public override bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result)
        {

            result = null;

            switch (function.ToUpper())
            {



                case "TRUE":
                    result = true;
                    break;

                case "NOT":
                    try
                    {
                        // A non-bool argument, null included, makes the cast throw, and the call
                        // is then reported as not handled.
                        result = !(bool)parameter[0];
                    }
                    catch
                    {
                        return false;
                    }
                    break;

                case "FALSE":
                    result = false;
                    break;

                case "AND":
                    result = And(parameter);
                    break;

                case "OR":
                    result = Or(parameter);
                    break;

                case "BINAND":
                    result = BinAnd(parameter);
                    break;

                case "BINOR":
                    result = BinOr(parameter);
                    break;

                case "EQUALS":
                    // IsEqual compares ToString results, so the literal 1 (parsed as a double)
                    // equals the string "1", and null equals the empty string.
                    result = IsEqual(parameter[0], parameter[1]);
                    break;

                case "NOTEQUALS":
                    result = !IsEqual(parameter[0], parameter[1]);
                    break;

                case "EQUALSNOTNULL":
                    // Unlike EQUALS, two nulls, or null against an empty string, give false here.
                    result = parameter[0] != null && parameter[1] != null && IsEqual(parameter[0], parameter[1]);
                    break;

                case "SMALLER":
                    try
                    {
                        result = Convert.ToDouble(parameter[0]) < Convert.ToDouble(parameter[1]);
                    }
                    catch
                    {
                        result = false;
                    }
                    break;

                case "BIGGER":
                case "GREATER":
                    try
                    {
                        result = Convert.ToDouble(parameter[0]) > Convert.ToDouble(parameter[1]);
                    }
                    catch
                    {
                        result = false;
                    }
                    break;

                case "NOTZERO":
                    result = Math.Abs(Convert.ToDouble(parameter[0])) > 0;
                    break;

                case "NOTNULL":
                    result = parameter[0] != null && parameter[0] != DBNull.Value;
                    break;

                case "ISNULL":
                    result = parameter[0] == null || (parameter[0] == DBNull.Value);
                    break;

                case "LIKE":
                    if (parameter.Length < 2 || parameter[1] == null)
                        return false;

                    result = parameter[0].ToString().Like(parameter[1].ToString());
                    break;

                case "STARTSWITH":
                    if (parameter.Length < 2 || parameter[1] == null)
                        return false;

                    result = parameter[0].ToString().StartsWith(parameter[1].ToString());
                    break;

                case "COALESCE":
                    if (parameter == null)
                        break;

                    // Returns true at the first argument that is neither null nor DBNull. If none
                    // qualifies, result still holds the last argument, so COALESCE(null, DBNull)
                    // yields DBNull.Value and an empty list yields null, and both still count as
                    // handled.
                    for (int i = 0; i < parameter.Length; i++)
                    {
                        result = parameter[i];
                        if (result != null && result != DBNull.Value)
                            return true;
                    }
                    break;

                case "STRCOALESCE":
                    if (parameter == null)
                        break;

                    for (int i = 0; i < parameter.Length; i++)
                    {
                        result = parameter[i];
                        if (result != null && result != DBNull.Value && !string.IsNullOrEmpty(result.ToString()))
                            return true;
                    }
                    break;

                case "STRCONTAINS":
                    if (parameter == null || parameter.Length < 2)
                    {
                        result = false;
                        break;
                    }

                    // A missing search text gives false. A null first argument falls through, and
                    // the null-conditional below leaves result null rather than a bool.
                    if (parameter[0] != null && parameter[1] == null)
                    {
                        result = false;
                        break;
                    }

                    result = parameter[0]?.ToString().Contains(parameter[1]?.ToString());
                    break;

                case "IF":
                    //Auswerten ob es Bool ist oder in Bool konvertiert werden kann
                    result = parameter[0] is bool || Convert.ToBoolean(parameter[0]) ? parameter[0] : false;
                    break;

                case "WHILE":
                    // Passed through as is. The executor re-evaluates the WHILE condition after
                    // every pass.
                    result = parameter[0];
                    break;


                default:
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Ors every argument that Convert.ToInt32 accepts and skips the rest. BINOR(1, 4, 'x')
        /// gives 5, and an empty list gives 0.
        /// </summary>
        private int BinOr(object[] parameter)
        {
            var result = 0;
            foreach (var p in parameter)
            {
                try
                {
                    var val = Convert.ToInt32(p);
                    result = result | val;
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Seeds with the first argument, then ands in every convertible argument, the first again
        /// included, which changes nothing. BINAND(6, 3) gives 2. An unconvertible first argument
        /// seeds 0, which forces 0.
        /// </summary>
        private object BinAnd(object[] parameter)
        {
            int result = 0;

            try
            {
                result = Convert.ToInt32(parameter[0]);
            }
            catch
            {
            }


            foreach (var p in parameter)
            {
                try
                {
                    var val = Convert.ToInt32(p);
                    result = result & val;
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Unconvertible arguments count as false. OR('x', true) is true, and an empty list gives
        /// false.
        /// </summary>
        private bool Or(object[] parameter)
        {
            var result = false;
            foreach (var p in parameter)
            {
                try
                {
                    var val = Convert.ToBoolean(p);
                    result = result || val;
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Seeded with the first argument, so a first argument that cannot be converted forces
        /// false. Later unconvertible arguments are skipped, and an empty list gives false.
        /// </summary>
        private bool And(object[] parameter)
        {
            var result = false;

            try
            {
                result = Convert.ToBoolean(parameter[0]);
            }
            catch
            {

            }
            foreach (var p in parameter)
            {
                try
                {
                    var val = Convert.ToBoolean(p);
                    result = result && val;
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison of ToString output, so 'a' and 'A' differ.
        /// </summary>
        private static bool IsEqual(object a, object b)
        {
            var sa = a == null ? "" : a.ToString();
            var sb = b == null ? "" : b.ToString();
            return string.Equals(sa, sb);



        }
    }
}
