/*
 * Answers script calls that supply list data for drop-downs and lookups: named tables, reloaded
 * tables, SQL results with numbered placeholders, tables filtered by a condition string, added
 * entries, DataItem lists built from LOOKUPTABLE, and the index of a matching record. Execute
 * upper-cases the name and returns true for every name it knows, even when an argument count check
 * leaves the result null; other names go to the base class. The lookup helpers pass each record to
 * Data.SetLookupTable, then evaluate script expressions for it through ExecuteTemp and read the
 * outcome back from a temporary variable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using LorleVel;
using MeldaVex.DBConnection;

namespace ScriptEngine.FunctionHandlers
{
  /// <summary>
  /// Funktionsklasse für Combobox-Funktionen
  /// </summary>
  public class ComboboxFunctionHandler : BaseFunctionHandler
  {
    
    /// <summary>
    /// Combobox- Funktihonklasse
    /// </summary>
    /// <param name="data">ScriptData</param>
    public ComboboxFunctionHandler(IScriptData data)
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

      // A null function name throws here; matching ignores case because of the upper-casing.
      switch (function.ToUpper())
      {
        case "TABLE":
          // Any other argument count leaves result null yet still reports the call handled, so
          // FunctionHolder asks no further handler.
          if (parameter.Length == 1)
          {
            result = Data.GetTable(parameter[0].ToString());
          }
          return true;
        case "RELOAD":
          if (parameter.Length == 1)
          {
            // A table that is not an IRecordList becomes null through the as-cast, so RELOAD then
            // returns null instead of throwing.
            var tab = Data.GetTable(parameter[0].ToString()) as IRecordList;

            if (tab != null)
            {
              tab.Load();
            }

            result = tab;
          }
          return true;
        case "SQLTABLE":
          result = GetSqlTable(parameter);
          return true;
        case "LOADTABLE":
          result = LoadTable(parameter);
          return true;
        case "ADDENTRY":
          result = AddEntry(parameter);
          return true;
        case "LOOKUPVALUE":
          result = this.LookupWithAutoReference(executionObject, caller, parameter);
          return true;
        case "TABLEWITHCONDITION":
          result = this.GetTableWithCondition(parameter);
          return true;
        case "LOOKUPVALUEWITHREFERENCE":
          result = this.LookupWithReference(executionObject, caller, parameter);
          return true;
        case "SELECT":
          if (parameter.Length == 2)
          {
            result = this.Select(executionObject, parameter[0]?.ToString(), parameter[1]?.ToString());
          }
          return true;
        default:
          return base.Execute(executionObject,
            function,
            caller,
            parameter,
            out result);
      }
    }

    /// <summary>
    /// Füllt combobox anhand eines SQL-selecttes
    /// </summary>
    /// <param name="parameter">
    /// GetSqlTable("SELECT * from TestTable", "NAME", "ID")
    /// </param>
    private IList GetSqlTable(object[] parameter)
    {

      // The first argument is the SQL text and must be a string, otherwise the cast throws.
      string sql = (string) parameter[0];

      for (int i = 1; i < parameter.Length; i++)
      {
        // Placeholders follow argument position: with SQL "... WHERE A = @1@" and second argument
        // x, @1@ becomes 'x', with each single quote inside the value doubled; a null argument
        // gives ''. When called through FunctionHolder, single quotes have already been stripped
        // from string arguments.
        sql = sql.Replace("@" + i + "@", "'" + parameter[i]?.ToString().Replace("'", "''") + "'");
      }
      return this.Data.GetSqlTable("DROPDOWN", sql);
    }

    /// <summary>
    /// LoadTable(Name, param1,param2 ...)
    /// </summary>
    private IList LoadTable(object[] parameter)
    {

      string tblName = (string) parameter[0];

      // Shifts the remaining arguments down by one, so LoadTable("T", a, b) calls FillTable("T",
      // [a, b]) and a lone name passes an empty array.
      object[] comparep = new object[parameter.Length - 1];
      for (int i = 1; i < parameter.Length; i++)
      {
        comparep[i - 1] = parameter[i];
      }

      return Data.FillTable(tblName, comparep);
    }

    /// <summary>
    /// Holt tabelle eines CONDITION-Strings
    /// </summary>
    /// <param name="parameter">0: TABLENAME, 1: FilterTyp, 2,3,..,n Parameter</param>
    /// <returns></returns>
    private IList GetTableWithCondition(object[] parameter)
    {
      var cond = new FilterConditions(parameter[1].ToString());
      return this.Data.GetTable(parameter[0].ToString(), cond);

    }

    /// <summary>
    /// Fügt zu bestimmter Liste einen Eintrag hinzu
    /// </summary>
    /// <param name="parameter">Parameter</param>
    private bool AddEntry(object[] parameter)
    {
      // Only script data implementing IEingabeScriptData supports this; otherwise ADDENTRY yields
      // false.
      var dss = this.Data as IEingabeScriptData;
      if (dss == null)
        return false;

      // The first three arguments go as strings and the rest, from index 3, as a list: (a, b, c,
      // x, y) passes [x, y], (a, b, c) an empty list; fewer than three arguments throw.
      return dss.AddEntry(parameter[0]?.ToString(), parameter[1]?.ToString(), parameter[2]?.ToString(), parameter.ToList().GetRange(3, parameter.ToList().Count - 3));
    }

    /// <summary>
    /// Builds one DataItem per LOOKUPTABLE record: fields[0] is evaluated as the hidden id, the
    /// other fields as parts of the visible text joined by spaces. Records whose id is null are
    /// skipped, and an exception for one record is logged and skips only that record; a missing
    /// table gives null.
    /// </summary>
    private List<DataItem> LookupWithReference(IScriptExecutionObject executionObject, object caller, object[] fields)
    {
      var table = (IList)this.GetVarOrTable(executionObject, "LOOKUPTABLE");
      if (table == null)
        return null;

      var ret = new List<DataItem>();

      // The cast to IRec happens outside the try, so a non-record element throws out of the whole
      // call.
      foreach (IRec rec in table)
      {
        try
        {
          // Called before the null check, so a null record is passed on as well.
          this.Data.SetLookupTable(rec);
          if (rec != null)
          {
            object id = null;
            executionObject.ExecuteTemp("HIDDEN = " + fields[0]?.ToString(), caller).TryGetValue("HIDDEN", out id);

            if (id == null)
              continue;

            string str = "";

            for (int i = 1; i < fields.Length; i++)
            {
              object part = null;
              // A blank field is used as literal text, so fields (e1, " ", e2) evaluating to x and
              // y give "x   y" with three spaces.
              if (string.IsNullOrWhiteSpace(fields[i].ToString()))
                part = fields[i].ToString();
              else
                executionObject.ExecuteTemp("VISIBLE = " + fields[i]?.ToString(), caller).TryGetValue("VISIBLE", out part);

              if (part != null)
                str = str + " " + part;
            }

            // Every part was prefixed with a space, so trimming removes the leading one; parts
            // that evaluate to null are left out.
            str = str.Trim();

            ret.Add(new DataItem(str, id, rec));
          }
        }
        catch (System.Exception ex)
        {
          SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
        }

      }
      return ret;
    }

    /// <summary>
    /// Works like LookupWithReference, but the id is always [LOOKUP.ID] and every argument, the
    /// first included, is a visible-text expression, blank ones evaluated too.
    /// </summary>
    private List<DataItem> LookupWithAutoReference(IScriptExecutionObject executionObject, object caller, object[] fields)
    {
      var table = (IList)this.GetVarOrTable(executionObject, "LOOKUPTABLE");

      if (table == null)
        return null;

      var ret = new List<DataItem>();

      foreach (IRec rec in table)
      {
        try
        {
          this.Data.SetLookupTable(rec);
          if (rec != null)
          {
            object id = null;
            executionObject.ExecuteTemp("HIDDEN = [LOOKUP.ID];", caller).TryGetValue("HIDDEN", out id);

            if (id == null)
              continue;

            string str = "";

            foreach (object field in fields)
            {
              object part = null;
              executionObject.ExecuteTemp("VISIBLE = " + field?.ToString(), caller).TryGetValue("VISIBLE", out part);

              if (part != null)
                str = str + " " + part;
            }

            str = str.Trim();

            ret.Add(new DataItem(str, id, rec));
          }
        }
        catch (System.Exception ex)
        {
          SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
        }
      }

      return ret;
    }

    /// <summary>
    /// Returns the zero-based LOOKUPTABLE index of the first IRec for which GetParamValue(rec,
    /// compare2) has a string form equal, case-sensitively, to compare1; if that first holds for
    /// the third entry, the result is 2. Null or empty arguments, a missing table or no match give
    /// null.
    /// </summary>
    private int? Select(IScriptExecutionObject executionObject, string compare1, string compare2)
    {
      if (string.IsNullOrEmpty(compare1))
        return null;

      if (string.IsNullOrEmpty(compare2))
        return null;

      var table = (IList)this.GetVarOrTable(executionObject, "LOOKUPTABLE");
      if (table == null)
        return null;

      for (var i = 0; i < table.Count; i++)
      {
        // Skipped entries still count toward the index.
        if ((table[i] is IRec) == false)
          continue;

        var rec = table[i] as IRec;

        if (compare1.Equals(GetParamValue(rec, compare2)?.ToString()))
          return (i);
      }
      return null;
    }
  }
}
