/*
 * Links script functions to parser controls per injection event and fires them.
 * CutAndInjectDocFunction finds markers like "ONADD$Name$" or "ONADD+...$Name$" in a doc script,
 * stores the name for that event in the control's DocFunctions and returns the text after the last
 * '$'. ActivateDocFunctions passes each stored pair to DoOn, and DeleteUnusedListButtons calls
 * DoOn with an empty name for each listed event a list box has no function for.
 */
using System;
using System.Collections.Generic;
using BraneRa;
using PDF.Parser.Interfaces;
using ScriptEngine;

namespace PDF.Parser.FunctionHandler
{
	public static class DocFunctionCaller
	{
			/// <summary>
			/// The six events DeleteUnusedListButtons checks; other enum members are not checked
			/// there.
			/// </summary>
			private static readonly List<INJECTIONTYPE> ListInjectionTypes= new List<INJECTIONTYPE>{INJECTIONTYPE.ONADD,
			INJECTIONTYPE.ONDELETE,
			INJECTIONTYPE.ONEDIT,
			INJECTIONTYPE.ONACTION,
			INJECTIONTYPE.ONINIT,
			INJECTIONTYPE.ONRESULT
		};

		public static void ActivateDocFunctions(ScriptExecuter se, IScriptData data, IParserControl ipc)
		{
			if (!ipc.Initialized)
				return;

			foreach (var kv in ipc.DocFunctions)
			{
				try
				{
					ipc.DoOn(kv.Key, se, data, kv.Value);
				}
				catch (Exception ex)
				{
					SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
				}
			}
		}

		public static void DeleteUnusedListButtons(IParserListBoxControl ipc)
		{
			if (ipc == null)
				return;

			if (!ipc.Initialized)
				return;

			// An empty dictionary makes every listed event count as unused.
			if (ipc.DocFunctions == null)
				ipc.DocFunctions=new Dictionary<INJECTIONTYPE, string>();

			foreach (var docType in ListInjectionTypes)
			{
				try
				{
					if (!ipc.DocFunctions.ContainsKey(docType))
						ipc.DoOn(docType, null, null,"");
				}
				catch (Exception ex)
				{
					SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
				}
			}
		}

    public static string CutAndInjectDocFunction(IParserControl field, string docScript)
    {

				foreach (var docType in Enum.GetValues(typeof(INJECTIONTYPE)))
				{
					try
					{
						// Example: "ONADD$AddRow$ rest" gives start 0, end 6 and end2 12, so
						// funcName is "AddRow".
						var start = docScript.IndexOf(docType + "$", StringComparison.CurrentCultureIgnoreCase);
						if (start < 0)
                        {
							start = docScript.IndexOf(docType + "+", StringComparison.CurrentCultureIgnoreCase);
                        }
						if (start < 0)
							continue;

						var end = docScript.IndexOf('$', start)+1;
						var end2 = docScript.IndexOf('$', end);
						// A marker with no second '$' after it is skipped.
						if (end >= end2)
							continue;

						var funcName = docScript.Substring(end, end2 - end);

						// Existing entries win, so a second call cannot rebind an event.
						if (!field.DocFunctions.ContainsKey((INJECTIONTYPE) docType))
							field.DocFunctions.Add((INJECTIONTYPE) docType, funcName);
					}
					catch (Exception ex)
					{
						SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
					}
				}

				// With no '$' at all, LastIndexOf gives -1 and the whole script comes back
				// trimmed.
				var last = docScript.LastIndexOf('$');

				return docScript.Substring(last + 1).Trim();

    }
  }
}
