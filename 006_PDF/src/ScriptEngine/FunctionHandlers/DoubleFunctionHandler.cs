using LorleVel;
using System.Globalization;
using System.Collections.Generic;
using BraneRa;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Funktionen für Punkt-Zahlen
  /// </summary>
  public class DoubleFunctionHandler : BaseFunctionHandler
  {
    /// <summary>
    /// OperationsTyp
    /// </summary>
    private enum OpTyp
    {
      Add,
      Subtract,
      Divide,
      Mulitply,
      /// <summary>
      /// Folds like Add; the division by the argument count follows in GetDoubleResult.
      /// </summary>
      Mean
    }

    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="data">ScriptData</param>
    public DoubleFunctionHandler(IScriptData data)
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
      string func = function.ToUpper();

      if (func.Equals("MULTIPLY"))
      {
        result = this.GetDoubleResult(OpTyp.Mulitply, parameter);
        return true;
      }


      if (func.Equals("ADD"))
      {
        result = this.GetDoubleResult(OpTyp.Add, parameter);
        return true;
      }


      if (func.Equals("SUBTRACT"))
      {
        result = this.GetDoubleResult(OpTyp.Subtract, parameter);
        return true;
      }

      if (func.Equals("DIVIDE"))
      {
        result = this.GetDoubleResult(OpTyp.Divide, parameter);
        return true;
      }


      if (func.Equals("DOUBLE"))
      {
        // An optional second argument, parsed as int, sets the number of decimals; without it 2
        // are used.
        result = this.GetDouble(parameter[0], (parameter.Length > 1 ? System.Convert.ToInt32(parameter[1].ToString()) : 2));
        return true;
      }

      if (func.Equals("MEAN"))
      {
        result = this.GetDoubleResult(OpTyp.Mean, parameter);
        return true;
      }

      return false;
    }


    

    
    private double? GetDoubleResult(OpTyp optyp, object[] values)
    {
      double total;
      try
      {
        if (values == null || values.Length == 0)
          return null;


        // The first argument seeds the total, so SUBTRACT(10, 3, 2) gives 5 and DIVIDE(12, 3, 2)
        // gives 2; a null argument converts to 0.
        total = System.Convert.ToDouble(values[0]);

        for (int i = 1; i < values.Length; i++)
        {
          double ob = System.Convert.ToDouble(values[i]);
          total = PerformDoubleOperation(optyp, total, ob);
        }

        if (optyp == OpTyp.Mean)
          total = total / values.Length;

        return total;

      }
      catch (System.Exception exc)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(exc, MhLogEntry.MessageStatus.Fehler, null);
        return null;
      }
    }




    private double PerformDoubleOperation(OpTyp optyp, double num1, double num2)
    {
      switch (optyp)
      {
        case OpTyp.Add: return num1 + num2;
        case OpTyp.Subtract: return num1 - num2;
        case OpTyp.Mulitply: return num1 * num2;
        // Double division does not throw: a divisor of 0 gives infinity, or NaN for 0/0.
        case OpTyp.Divide: return num1 / num2;
        case OpTyp.Mean: return num1 + num2;
      }
      return 0;
    }


    private object GetDouble(object unformatedDouble, int digits)
    {

      if (unformatedDouble == null)
        return null;

      if (unformatedDouble is List<DataItem>)
      {
        try
        {
          var ret = (List<DataItem>)unformatedDouble;

          foreach (var item in ret)
            item.Text = GetDouble(item.Text, digits).ToString();

          return ret;
        }
        catch(System.Exception)
        {
          return unformatedDouble;
        }
      }

      var text = unformatedDouble.ToString();

      try
      {

        string gk = "";

        // Builds the pattern after "0.", e.g. digits 3 gives "0.000", so 2.5 prints as 2.500, or
        // 2,500 where the current culture uses a decimal comma.
        for (int i = 0; i < digits; i++)
          gk += "0";

        var x = text.ToDouble().ToString("0." + gk, CultureInfo.CurrentCulture);
        return x;
      }
      catch (System.FormatException)
      {
        return text;
      }
    }
  }
}
