/*
 * Supplies TODAY, THISYEAR and DATE, TIME and DATETIME formatting to scripts. Names are checked in
 * turn after upper-casing; the formatting functions are only tried with at least one argument, and
 * an unmatched name or any exception goes to the base class. GetDateTime takes a string to parse,
 * a DateTime, or a List<DataItem> whose item texts it reformats one by one.
 */
using System;
using System.Collections.Generic;
using LorleVel;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Funktionen für Datum & Zeit
  /// </summary>
  public class DateFunctionHandler : BaseFunctionHandler
  {


    /// <summary>
    /// Datum-Functionhandlerklasse
    /// </summary>
    /// <param name="data">ScriptData</param>
    public DateFunctionHandler(IScriptData data)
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

        if (func.Equals("THISYEAR"))
        {
          result = DateTime.Today.Year;
          return true;
        }

        if (parameter.Length != 0)
        {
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

          if (func.Equals("DATETIME"))
          {
            result = GetDateTime(parameter[0], "DATETIME");
            return true;
          }

        }
      }
      catch (Exception)
      {
      }

      return base.Execute(executionObject, function, caller, parameter, out result);
    }




    private object GetDateTime(object unformatedDate, string format)
    {
      // The list is changed in place and the same object returned; on an exception it comes back
      // with earlier items already changed.
      if (unformatedDate is List<DataItem>)
      {
        try
        {
          var ret = (List<DataItem>)unformatedDate;

          foreach (var item in ret)
            item.Text = Convert.ToString(GetDateTime(item.Text, format));

          return ret;
        }
        catch(Exception)
        {
          return unformatedDate;
        }
      }


      DateTime? d = null;

      var dateTime = unformatedDate as string;

      if (!string.IsNullOrEmpty(dateTime))
        try
        {
          // Parsing follows the thread's current culture, which SystemFunctionHandler may have set
          // to invariant; an unparseable string is returned unchanged.
          d = DateTime.Parse(dateTime);
        }
        catch (FormatException )
        {
          return unformatedDate;
        }

      // Anything other than a non-empty string or a DateTime leaves d null, so DATE and TIME give
      // an empty string and DATETIME gives null.
      if(unformatedDate is DateTime)
        d = (DateTime)unformatedDate;

      try
      {
        if (format.Equals("DATE"))
          return string.Format("{0:dd/MM/yyyy}", d);

        if (format.Equals("TIME"))
          return string.Format("{0:HH:mm}", d);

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
