/*
 * Provides string helpers for scripts: fixing a text to a length, joining values with newlines,
 * tabs or nothing, removing spaces, counting items and trimming. All but STRINGTOSIZE need at
 * least one argument, and an unknown name or any exception goes to the base class. LIST, COUNT and
 * CONCATTABS enumerate a single argument as a collection and otherwise take the arguments
 * themselves as items.
 */
using System;
using System.Collections;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Funktionen für Strings
  /// </summary>
  public class StringFunctionHandler : BaseFunctionHandler
  {
    
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="data">ScriptData</param>
    public StringFunctionHandler(IScriptData data)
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

        if (func.Equals("STRINGTOSIZE"))
        {

          result = StringToSize(parameter);
          return true;
        }

      if (parameter.Length != 0)
      {
        
        if (func.Equals("LIST"))
        {
          result = GetList(parameter);
          return true;
        }

        if (func.Equals("CONCATINATE"))
        {
          result = this.Concatinate(parameter);
          return true;
        }

        if (func.Equals("CONCATTABS"))
        {
          result = this.ConcatTabs(parameter);
          return true;
        }

        if (func.Equals("REMOVESPACES"))
        {
          result = this.RemoveSpaces(parameter);
          return true;
        }

        if (func.Equals("COUNT"))
        {
          result = this.GetCount(parameter);
          return true;
        }

        if (func.Equals("TRIM"))
        {
          // A null argument gives null.
          result = parameter[0]?.ToString().Trim();
          return true;
        }

        }  

      }
      catch(Exception)
      {
      }

      return base.Execute(executionObject, function, caller, parameter, out result);
    }



    /// <summary>
    /// Bringt einen Text auf eine feste Länge
    /// </summary>
    /// <param name="parameter"></param>
    /// <returns></returns>
    private string StringToSize(object[] parameter)
    {
      if (parameter[0] == null)
        return null;

      string value = parameter[0].ToString();
      int size = Convert.ToInt32(parameter[1]);

      // Pads with spaces, then cuts: ("abc", 5) gives "abc  " and ("abcdef", 4) gives "abcd"; a
      // negative size throws and the call goes to the base class.
      return value.PadRight(size).Substring(0, size);
    }







    private string GetList(object[] parameter)
    {
      string ret = "";

      // A single string is enumerated by character, so LIST("ab") gives "a\nb\n"; a single
      // non-enumerable argument becomes null through the as-cast and throws.
      foreach (var item in parameter.Length <= 1
                             ? (parameter[0] as IEnumerable)
                             : parameter)
      {
        ret += item + "\n";
      }

      return ret;
    }

    private int GetCount(object[] parameter)
    {
      int ret;

      // COUNT("abc") gives 3, one per character, while COUNT(x, y) gives 2.
      var enumerable = parameter.Length <= 1
                       ? (parameter[0] as IEnumerable)
                       : parameter;

      ret = 0;

      foreach (var item in enumerable)
      {
        ret++;
      }

      return ret;
    }

    private string Concatinate(object[] parameters)
    {
      string ret = "";
      // Null arguments add nothing, since string concatenation treats null as empty.
      for (int i = 0; i < parameters.Length; i++)
        ret += parameters[i];

      return ret;
    }

    private string RemoveSpaces(object[] parameters)
    {
      string oldtext = (string)parameters[0];
      // Only the space character is removed; a non-string first argument makes the cast throw.
      string ret = oldtext.Replace(" ", "");

      return ret;
    }

    private string ConcatTabs(object[] parameter)
    {
      string ret = "";

      foreach (var item in parameter.Length <= 1
                     ? (parameter[0] as IEnumerable)
                     : parameter)
      {
        // Every item, the last included, is followed by a tab.
        ret += item + "\t";
      }

      return ret;
    }

  }
}
