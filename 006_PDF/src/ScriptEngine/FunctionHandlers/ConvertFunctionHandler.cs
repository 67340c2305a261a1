/*
 * Converts the first script argument by function name (ASBOOL, ASDATETIME, ASDOUBLE, ASSTRING,
 * ASINT, ASSHORT, ASFLOAT) or yields null or DBNull.Value. It does not defer to the base class: an
 * unknown name or a failed conversion returns false with a null result, so FunctionHolder moves on
 * to the next handler.
 */
using BraneRa;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Funktionen zum Konvertieren von einzelnen Typen
  /// </summary>
  public class ConvertFunctionHandler : BaseFunctionHandler
  {
    
    /// <summary>
    /// Konstruktor 
    /// </summary>
    /// <param name="data">ScriptData</param>
    public ConvertFunctionHandler(IScriptData data)
      : base(data)
    {}

    /// <summary>
    /// Ausführung des Befehls
    /// </summary>
    /// <param name="executionObject">ExecutionObject</param>
    /// <param name="function">Funktionsname</param>
    /// <param name="caller">caller</param>
    /// <param name="parameter">Parameter</param>
    /// <param name="result">Ergebnis</param>
    /// <returns></returns>
    public override bool Execute(IScriptExecutionObject executionObject,
      string function,
      object caller,
      object[] parameter,
      out object result)
    {
      result = null;

      try
      {
        switch (function.ToUpper())
        {
          case "ASBOOL":
            // The inner catch makes a failed ASBOOL report handled with a null result, unlike the
            // other conversions.
            try
            {
              // "j" or "JA" give true and "n" or "NEIN" give false, ignoring case; anything else
              // goes to Convert.ToBoolean, which accepts "true", "False" or numeric values,
              // non-zero being true.
              var boolText = parameter[0]?.ToString().ToUpper();

              if ("J".Equals(boolText) || "JA".Equals(boolText))
              {
                result = true;
              }
              else if ("N".Equals(boolText) || "NEIN".Equals(boolText))
              {
                result = false;
              }
              else
              {
                result = System.Convert.ToBoolean(parameter[0]);
              }
            }
            catch(System.Exception)
            {
            }
            return true;
          case "ASDATETIME":
            result = System.Convert.ToDateTime(parameter[0]);
            return true;
          case "ASDOUBLE":
            result = System.Convert.ToDouble(parameter[0]);
            return true;
          case "ASSTRING":
            result = System.Convert.ToString(parameter[0]);
            return true;
          case "ASINT":
            // Convert.ToInt32 rounds doubles to even (2.5 gives 2, 3.5 gives 4) and throws on
            // overflow, which ends in a false return.
            result = System.Convert.ToInt32(parameter[0]);
            return true;
          case "ASSHORT":
            result = System.Convert.ToInt16(parameter[0]);
            return true;
          case "ASFLOAT":
            result = System.Convert.ToSingle(parameter[0]);
            return true;
          case "NULL":
            result = null;
            return true;
          case "DBNULL":
            result = System.DBNull.Value;
            return true;
        }
      }
      catch (System.Exception)
      {
      }

      return false;
    }
  }
}
