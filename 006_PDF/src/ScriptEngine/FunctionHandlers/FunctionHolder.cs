/*
 * Keeps the ordered chain of script function handlers and routes each call through it. The
 * constructor passes the still-empty list to data.AddFunctionHandler and then appends the built-in
 * handlers, so anything added there is asked first; AddHandler appends at the end. Execute cleans
 * the string arguments, asks each handler in list order and returns the result of the first one
 * that reports the call handled, trying SystemFunctionHandler only after all of them; if none
 * does, it returns null.
 */
using System;
using System.Collections.Generic;
using BraneRa;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Function Holder-Klasse
  /// </summary>
  public class FunctionHolder : IScriptFunctionHolder
  {
    /// <summary>
    /// Held outside the list so it always comes after every handler, including ones added later
    /// through AddHandler.
    /// </summary>
    private readonly SystemFunctionHandler sysHandler;
    /// <summary>
    /// FunctionHandler 
    /// </summary>
    private readonly List<IScriptFunctionHandler> handlers = new List<IScriptFunctionHandler>();





    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="data">ScriptData</param>
    public FunctionHolder(IScriptData data)
    {

      if (data != null)
        data.AddFunctionHandler(handlers);


      // List order decides which handler answers a name known to several.
      handlers.Add(new ConvertFunctionHandler(data));
      handlers.Add(new StringFunctionHandler(data));
      handlers.Add(new DateFunctionHandler(data));
      handlers.Add(new BooleanFunctionHandler(data));
      handlers.Add(new DoubleFunctionHandler(data));
      handlers.Add(new ComboboxFunctionHandler(data));
      handlers.Add(new RadiobuttonFunctionHandler(data));

      this.sysHandler = new SystemFunctionHandler(data);

    }


    /// <summary>
    /// Ausführung eines Befehls
    /// </summary>
    /// <param name="executionObject">ExecutionObject</param>
    /// <param name="function">Funktionsname</param>
    /// <param name="caller">caller</param>
    /// <param name="parameter">Parameter</param>
    /// <returns></returns>
    public object Execute(IScriptExecutionObject executionObject,
      string     function,
      object     caller,
      object[]   parameter)
    {

      // Without arguments the name itself is cleaned, so 'TODAY' becomes TODAY; with arguments
      // only they are cleaned.
      if (parameter.Length == 0)
      {
        function = (string)PrepareStaticParams(new object[] { function })[0];
      }
      else
      {
        // The caller's array is changed in place.
        parameter = PrepareStaticParams(parameter);
      }

      object result;

      foreach (var handler in this.handlers)
        if (handler.Execute(executionObject,
                            function,
                            caller,
                            parameter,
                            out result))
          return result;


      if (this.sysHandler.Execute(executionObject, function, caller, parameter, out result))
        return result;

      return null;
    }



    /// <summary>
    /// Fügt einen FunctionHandler hinzu
    /// </summary>
    /// <param name="handler">FunctionHandler</param>
    public void AddHandler(IScriptFunctionHandler handler)
    {
      this.handlers.Add(handler);
    }


    /// <summary>
    /// Gibt einen bestimmten FunctionHandler zurück
    /// </summary>
    /// <typeparam name="T">Type of FunctionHandler</typeparam>
    /// <returns>FunctionHandler</returns>
    public IScriptFunctionHandler GetFunctionHandler<T>()
    {
      // Searches only the list, so SystemFunctionHandler is never returned.
      foreach (var item in this.handlers)
        if (item is T)
          return item;

      return null;
    }



    /// <summary>
    /// Gibt Parameter mit Strichen "'" noch mit nur einem Strich zurück
    /// </summary>
    /// <param name="parameter">Eingabeparameter</param>
    /// <returns>Ausgabeparameter</returns>
    private object[] PrepareStaticParams(object[] parameter)
    {
      for (var i = 0; i < parameter.Length; i++)
      {
        try
        {
          if (!(parameter[i] is string))
            continue;

          // Every single quote is removed, not just outer ones, so 'O'Neil' becomes ONeil; then
          // each backslash-quote pair becomes a plain double quote.
          parameter[i] = ((string)parameter[i]).Replace("'", "");
          parameter[i] = ((string)parameter[i]).Replace("\\\"", "\"");
        }
        catch (Exception exc)
        {
          SingletonProvider<MhErrorLogger>.Instance.Add(exc, MhLogEntry.MessageStatus.Fehler, null);
        }
      }
      return parameter;
    }
  }
}
