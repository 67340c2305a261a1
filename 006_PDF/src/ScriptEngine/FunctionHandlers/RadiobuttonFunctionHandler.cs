/*
 * Backs radio buttons by building small script snippets, running them with ExecuteTemp and reading
 * a result variable back. RADIOBUTTON yields whether DOCUMENTFIELD of the first argument differs
 * from the second and RBTWRITEBACK whether it equals it, both only when GETDOCTYPE() returns PDF;
 * otherwise they give TRUE and FALSE. RBTFILL tells whether its first argument matches none of the
 * others. Arguments are pasted into the script text as they are.
 */
namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// FunktionHandler für Radiobutton-Funktionen
  /// </summary>
  public class RadiobuttonFunctionHandler : BaseFunctionHandler
  {
    /// <summary>
    /// Radiobutton-Function-Handler
    /// </summary>
    /// <param name="data">ScriptData</param>
    public RadiobuttonFunctionHandler(IScriptData data)
      : base(data)
    { }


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
      switch (function.ToUpper())
      {
        case "RADIOBUTTON":
          // Other argument counts leave result null but still report the call handled.
          if (parameter.Length == 2)
            result = RadioWritebackFunction(executionObject, caller, parameter);

          return true;
        case "RBTFILL":
          result = RadioFillFunction(executionObject, caller, parameter);
          return true;
        case "RBTWRITEBACK":
          result = RBTWritebackFunction(executionObject, caller, parameter);
          return true;
        default:
          return base.Execute(executionObject, function, caller, parameter, out result);
      }
    }

    private object RadioFillFunction(IScriptExecutionObject executionObject, object caller, object[] parameter)
    {
      var script = "";
      var i = 1;

      for (; i < parameter.Length; i++)
      {
        // One nested IF/ELSE per value after the first: for ("b", "a", "b") the script is
        // IF(EQUALS("b","a")) { Fill = "FALSE"; } ELSE() { IF(EQUALS("b","b")) { Fill = "FALSE"; }
        // ELSE() { Fill = "TRUE"; } } and FILL comes back FALSE; with one argument only, it is
        // TRUE.
        script += "IF(EQUALS( \"" + parameter[0] + "\", \"" + parameter[i] + "\") ) { Fill = \"FALSE\"; } ELSE() { ";
      }
      script += "Fill = \"TRUE\"; ";
      for (int j = 1; j < i; j++)
      {
        script += "} ";
      }

      executionObject.ExecuteTemp(script, caller).TryGetValue("FILL", out object fill);

      return fill;
    }

    private object RBTWritebackFunction(IScriptExecutionObject executionObject, object caller, object[] parameter)
    {
      // Two arguments are required, since RBTWRITEBACK checks no count; the field name goes in
      // single quotes and the value in double quotes.
      executionObject.ExecuteTemp("IF(EQUALS(GETDOCTYPE(), \"PDF\")) { Writeback = EQUALS(DOCUMENTFIELD('" + parameter[0] + "') , \"" + parameter[1] + "\"); } ELSE() { Writeback = 'FALSE'; }", caller).TryGetValue("WRITEBACK", out object wb);

      return wb;
    }


    /// <summary>
    /// Schreibt in eine bestimmte variable
    /// </summary>
    /// <param name="executionObject">ScriptExecutionObject</param>
    /// <param name="caller">caller</param>
    /// <param name="parameter">Parameter</param>
    private object RadioWritebackFunction(IScriptExecutionObject executionObject, object caller, object[] parameter)
    {
      executionObject.ExecuteTemp("IF(EQUALS(GETDOCTYPE(), \"PDF\")) { Writeback = NOTEQUALS(DOCUMENTFIELD('" + parameter[0] + "') , \"" + parameter[1] + "\"); } ELSE() { Writeback = 'TRUE'; }", caller).TryGetValue("WRITEBACK", out object wb);

      return wb;
    }
  }
}
