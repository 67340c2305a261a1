/*
 * Answers general script functions: TODAY, DEFAULTID from the script data, CURRENTPAGE and MAXPAGE
 * from script variables, FUNCTIONOF, SETTINGS lookups, reading a named VARIABLE, and DATE, TIME,
 * YEAR and DATETIME formatting. Names are matched in order after upper-casing; the functions that
 * read an argument are only tried when one is given. An unmatched name, and any exception, goes to
 * the base class with the same arguments.
 */
using System;
using System.Collections.Generic;
using LorleVel;


namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Funktionen-Handler
  /// </summary>
  public class ScriptFunctionHandler : BaseFunctionHandler
  {
    
    /// <summary>
    /// Funktions-Handlerklasse
    /// </summary>
    /// <param name="data">ScriptData</param>
    public ScriptFunctionHandler(IScriptData data)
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
      try
      {
        string func = function.ToUpper();

        if (func.Equals("TODAY"))
        {
          result = GetToday();
          return true;
        }


        if (func.Equals("DEFAULTID"))
        {
          result = Data.GetNewId();
          return true;
        }

        if (func.Equals("CURRENTPAGE"))
        {
          result = this.CurrentPage(executionObject);
          return true;
        }
        if (func.Equals("MAXPAGE"))
        {
          result = this.MaxPage(executionObject);
          return true;
        }

        if (func.Equals("FUNCTIONOF"))
        {
          result = this.FunctionOf(executionObject, parameter);
          return true;
        }

        if (parameter.Length != 0)
        {
          if (func.Equals("SETTINGS"))
          {
            // The key is upper-cased, so "abc" and "ABC" look up the same setting.
            result = Data.GetSettings(parameter[0]?.ToString().ToUpper());
            return true;
          }

          if (func.Equals("DATE"))
          {
            result = GetDateTime(parameter[0], "DATE");
            return true;
          }

          if (func.Equals("TIME"))
          {
            result = GetDateTime(parameter[0], "TIME");
            return true;
          }

          if (func.Equals("YEAR"))
          {
            result = GetDateTime(parameter[0], "YEAR");
            return true;
          }

          if (func.Equals("DATETIME"))
          {
            result = GetDateTime(parameter[0], "DATETIME");
            return true;
          }

          if (func.Equals("VARIABLE"))
          {
            // The name is trimmed, so " X " reads X.
            result = GetVariable(executionObject, parameter[0].ToString().Trim());
            return true;
          }


        }
      }
      catch (Exception)
      {
      }

      return base.Execute(executionObject, function, caller, parameter, out result);
    }



    private string CurrentPage(IScriptExecutionObject executionObject)
    {
      // If GetVariable returns null, ToString throws and Execute passes the call to the base
      // class.
      return this.GetVariable(executionObject, "CURRENTPAGE").ToString();
    }

    private string MaxPage(IScriptExecutionObject executionObject)
    {
      // Reads the INITMAXPAGE variable, not one named MAXPAGE.
      return this.GetVariable(executionObject, "INITMAXPAGE").ToString();
    }


    /// <summary>
    /// Same as DateFunctionHandler.GetDateTime except that DATE drops leading zeros and a YEAR
    /// format is added.
    /// </summary>
    private object GetDateTime(object unformatedDate, string format)
    {
      if (unformatedDate is List<DataItem>)
      {
        try
        {
          var ret = (List<DataItem>)unformatedDate;

          foreach (var item in ret)
            item.Text = GetDateTime(item.Text, format).ToString();

          return ret;
        }
        catch (Exception)
        {
          return unformatedDate;
        }
      }


      DateTime? d = null;

      var dateTime = unformatedDate as string;

      if (!string.IsNullOrEmpty(dateTime))
        try
        {
          d = DateTime.Parse(dateTime);
        }
        catch (FormatException)
        {
          return unformatedDate;
        }

      if (unformatedDate is DateTime)
        d = (DateTime)unformatedDate;

      try
      {
        if (format.Equals("DATE"))
          return string.Format("{0:d/M/yyyy}", d);

        if (format.Equals("TIME"))
          return string.Format("{0:HH:mm}", d);

        if (format.Equals("YEAR"))
          return string.Format("{0:yyyy}", d);

        return d;
      }
      catch (FormatException)
      {
        return unformatedDate;
      }


    }

    private object GetToday()
    {
      return DateTime.Today;
    }
  }
}
