/*
 * Runs script calls through reflection. Names starting with SYSTEM or C# go to
 * SystemFunctionExecuter, which splits the name at dots, takes the shortest prefix that resolves
 * to a type, reads each following segment as a property and calls the last one as a method when
 * non-null arguments exist. Other dotted names load a class from the ScriptEngine.FunctionHandlers
 * namespace through its parameterless constructor, but a method is invoked only for the Test class
 * with exactly two arguments, both converted to double.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using BraneRa;
using ScriptEngine.FunctionHandlers;
using LorleVel;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Allgemeiner System Funktions-Handler
  /// </summary>
  public class SystemFunctionHandler : BaseFunctionHandler
  {
    
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="data">ScriptData</param>
    public SystemFunctionHandler(IScriptData data)
      : base(data)
    {
      
    }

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
        // The prefix test ignores case and spaces, but the whole name goes on and Type.GetType
        // matches case-sensitively, so System.Math.Abs resolves while SYSTEM.MATH.ABS does not.
        if (function.ToUpper().Trim().StartsWith("SYSTEM"))
        {
          var sfe = new SystemFunctionExecuter(function, parameter);
          result = sfe.Execute();
          return true;
        }

        if (function.ToUpper().Trim().StartsWith("C#"))
        {
          // Drops the first three characters, so C#.System.Math.Abs becomes System.Math.Abs.
          var sfe = new SystemFunctionExecuter(function.Remove(0,3), parameter);
          result = sfe.Execute();
          return true;
        }

        string usedClassName = "";
        // For Test.TestMethod the class part is Test; a name without a dot, or whose only dot
        // leads, leaves it empty and the method is sought on this handler.
        if(function.LastIndexOf(".",StringComparison.Ordinal) > 0)
          usedClassName = function.Substring(0, function.LastIndexOf(".",StringComparison.Ordinal));

        Type type;
        object typeObject;
        if (!string.IsNullOrEmpty(usedClassName))
        {
          type = Type.GetType("ScriptEngine.FunctionHandlers." + usedClassName);

          if (type == null)
            return false;

          var constructor = type.GetConstructor(Type.EmptyTypes);

          if (constructor == null)
            return false;

          typeObject = constructor.Invoke(new object[0]);

          if (typeObject == null)
            return false;
        }
        else
        {
          type = GetType();
          typeObject = this;
        }

        var func = function.Substring(function.LastIndexOf(".",StringComparison.Ordinal) + 1);
        var method = type.GetMethod(func);

        if (method == null)
          return false;


        // Sets the thread's culture to invariant before any invocation and does not restore it, so
        // later parsing and formatting on this thread, such as DateTime.Parse in the date
        // handlers, use it too.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;


        // Test.TestMethod with 3 and 4 returns 12.0; any other resolved method, including ones on
        // this handler, leads to false.
        if (usedClassName.ToUpper().Trim().Equals("TEST") && parameter.Length == 2)
        {
          if (parameter.Length == 2)
          {
            result = method.Invoke(typeObject, new object[] { System.Convert.ToDouble(parameter[0]), System.Convert.ToDouble(parameter[1]) });
          }
          return true;
        }

      }
      catch(Exception exc)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(exc, MhLogEntry.MessageStatus.Fehler, null);
      }

      return false;
    }
  }

  /// <summary>
  /// SystemFunktionsExecuter
  /// </summary>
  public class SystemFunctionExecuter
  {
    /// <summary>
    /// Types of the non-null arguments, used to choose the method overload.
    /// </summary>
    private readonly List<Type> paraInfo = new List<Type>();
    private readonly object[] param;
    private readonly Type usedClass;
    /// <summary>
    /// Index in parts of the first segment after the type name.
    /// </summary>
    private int methodIndex;
    private readonly string[] parts;

    /// <summary>
    /// SystemFunctionExecuter
    /// </summary>
    /// <param name="function">Funktionsstring</param>
    public SystemFunctionExecuter(string function, object[] parameter)
    {
      parts = function.Split('.');

      usedClass = ExtractClass();
      // If no prefix resolves, the constructor stops here and Execute returns null.
      if (usedClass == null)
        return;

      param = parameter;
      ExtractParams(parameter);
    }

    private void ExtractParams(object[] parameter)
    {
      foreach (var par in parameter)
      {
        // Null arguments contribute no type but stay in param, so (5, null) searches for a method
        // taking one int while Invoke still gets two values.
        if(par != null)
          paraInfo.Add(par.GetType());
      }
    }

    private Type ExtractClass()
    {
      string currentClass = "";
      // For System.Math.Abs, "System" fails and "System.Math" succeeds, leaving methodIndex at 2.
      for (int i = 0; i < parts.Length; i++)
      {
        currentClass += (i > 0 ? "." : "") + parts[i];
        Type t;

        if (currentClass.Equals("LorleVel.PelbeTra", StringComparison.CurrentCultureIgnoreCase))
        {
          t = typeof(PelbeTra);
        }
        else if (currentClass.Equals("LorleVel.MhFunctions", StringComparison.CurrentCultureIgnoreCase))
        {
          t = typeof(MhFunctions);
        }
        else
        {
          t = Type.GetType(currentClass);
        }

        if (t != null)
        {
          methodIndex = i + 1;
          return t;
        }

      }
      return null;
    }

    /// <summary>
    /// Führt die Function aus
    /// </summary>
    /// <returns>Ergebnis</returns>
    public object Execute()
    {
      object value = null;


      try
      {
        // With no current value the type's static members are used; only the last segment is a
        // method call, and only when arguments exist, so System.Math.Abs with -3 gives 3 while
        // System.DateTime.Now.Year reads two properties and a method without arguments is read as
        // a property.
        for (int j = methodIndex; j < parts.Length; j++)
        {
          string task = parts[j];
          //Methode ausführen?
          if (j == parts.Length - 1 && paraInfo.Count > 0)
          {
            value = ExtractMethod(value, task);
          }
          else //Property ausführen?
          {
            value = ExtractProperty(value, task);
          }

          // A null at any step ends the walk, so a void method or a missing member gives null.
          if (value == null)
          {
            return null;
          }
        }
      }
      catch
      {
        // Any exception, such as a wrong argument count, becomes the string "Fehler".
        return "Fehler";
      }

      return value;
    }

    private object ExtractMethod(object curr, string func)
    {
      Type t = curr == null ? usedClass : curr.GetType();
      var method = t.GetMethod(func, paraInfo.ToArray());
      return method?.Invoke(curr, param);
    }

    private object ExtractProperty(object curr, string func)
    {

      Type t = curr == null ? usedClass : curr.GetType();
      var prop = t?.GetProperty(func);

      return prop?.GetValue(curr);
    }
  }
}
