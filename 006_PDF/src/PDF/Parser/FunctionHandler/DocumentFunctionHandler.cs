/*
 * Extends the script function handler with document functions that scripts call by name. Execute
 * upper-cases the name and, while Document is set, dispatches to helpers that find tabs and
 * controls by name, read and write their values and properties by reflection, refresh or recalc
 * them, fill lookups and update data items. The image and signature functions work without a
 * document, and "This.x" calls from a TemplateField read its CalculatedValues. Unmatched names,
 * and any exception raised during dispatch, fall through to the base handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BraneRa;
using PDF.Parser.Interfaces;
using PDF.Parser.ParserControls;
using PDF.Parser.Parser;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;
using LorleVel;
using static LorleVel.UnitTypeDefs;
using MeldaVex.DBConnection;
using MeldaVex.GZip;
using MeldaVex.PlattformExtensions;
using ListBoxItem = LorleVel.DataItem;

namespace PDF.Parser.FunctionHandler
{
	public partial class DocumentFunctionHandler : ScriptFunctionHandler, IDocumentFunctionHandler
	{
		/// <summary>
		/// Source of template fields, of the config folder (through a cast to BaseParser) and of
		/// DestinationInfo for global properties.
		/// </summary>
		protected IParser Parser;

		public DocumentFunctionHandler(IScriptData data, IParser parser) : base(data)
		{
			Parser = parser;
		}

		/// <summary>
		/// Must be an IDocView when set, since the lookups cast it; the document functions in
		/// Execute are offered only while it is non-null.
		/// </summary>
		public object Document { get; set; }

		public object Docfield { get; set; }

		/// <summary>
		/// Returns true when the name was handled here, with the value in result; a false from a
		/// helper is returned as is and is not passed on to the base handler.
		/// </summary>
		public override bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result)
		{
      result = null;

      try
      {

        if (function.StartsWith("This.", StringComparison.CurrentCultureIgnoreCase))
        {
          var tf = caller as TemplateField;
          if (tf != null)
          {
            // Example: "This.total" looks up "TOTAL"; a missing key still returns true with result
            // null.
            var name = function.Substring(5).ToUpper();
            tf.CalculatedValues.TryGetValue(name, out result);
            return true;
          }
        }

				var s = function.ToUpper();
				if (Document != null)
				{
					switch (s)
					{
						case "GETCONTROL":
                result = GetParserControl((string)parameter[0]);
							return result != null;
						case "REFRESHTAB":
							// Refreshes each template-field-compatible control of the named tab by
							// its name, so every name goes back through the wildcard match in
							// GetFields.
							if (!(GetParserControl((string)parameter[0]) is IParserContainerControl tab))
								return false;
							foreach (var c in tab.GetAllTemplateFieldCompatibles())
							{
                RefreshField(executionObject, caller, c.Name);
							}
							return true;
						case "RECALCTAB":
							if (!(GetParserControl((string)parameter[0]) is IParserContainerControl tab3))
								return false;
							foreach (var c in tab3.GetAllTemplateFieldCompatibles())
							{
                RecalcField(executionObject, caller, c.Name);
							}
							return true;
						case "REFRESHFIELD":
              return RefreshField(executionObject, caller, (string)parameter[0]);
						case "RECALCFIELD":
            return RecalcField(executionObject, caller, (string)parameter[0]);
						case "SETFIELDVALUE":
							return SetFieldValue(parameter[0].ToString(), parameter[1]);
             case "GETFIELDPROP":
							result = GetFieldProp(parameter[0].ToString(), (string)parameter[1]);
							return true;
						case "GETFIELDVALUE":
							result = GetFieldValue(parameter[0]?.ToString());
							return true;
						case "SETFIELDPROP":
							return SetFieldProp(parameter[0].ToString(), (string)parameter[1], parameter[2]);
						case "GETGLOBALPROP":
							result = GetGlobalProp(parameter[0].ToString());
							return true;
						case "SETGLOBALPROP":
							SetGlobalProp(parameter[0].ToString(), (string)parameter[1]);
							return true;
						case "CONTROLACTION":
              // The first argument names the control; the remaining arguments go to its
              // HandleAction.
              CallFieldFunction(parameter[0].ToString(), parameter.SubArray(1, parameter.Length - 1));
							return true;
						case "SETREADONLYRB":
							return SetReadOnlyRb(parameter[0].ToString(), (string)parameter[1], (bool)parameter[2]);
						case "GETDOCTYPE":
							result = GetDocType();
							return true;
						case "GETBARCODE":
							result = SingletonProvider<GlobalContentHolder>.Instance.BarcodeText;
							return true;
						case "SETDATAITEMPROP":
							try
							{
								// Expects the caller to be an IParserControl; a failed cast or any
								// other error returns false here instead of reaching the outer
								// catch.
								SetDataItemProp(executionObject, (IParserControl)caller,(string) parameter[0], (string) parameter[1],  parameter[2]);
								return true;
							}
							catch (Exception)
							{
								return false;
							}
            case "PREPARELOOKUP":
              PrepareLookup(parameter);
			        return true;
            case "SHOWMESSAGE":
              // Missing arguments become empty strings, while a null argument stays null.
              var param1 = parameter.Length > 0 ? parameter[0]?.ToString() : "";
              var param2 = parameter.Length > 1 ? parameter[1]?.ToString() : "";
              Data.ShowMessage(param1, param2);
              result = null;
			        return true;
					}
				}
				switch (s)
				{
				case "IMAGE":
					result = ImageFunction(parameter);
					return true;
				case "SIGNATURE":
					result = SignatureFunction(parameter);
					return true;
				case "ENCRYPTSIGNATURE":
					result = EncryptSignature(parameter);
					return true;
				}
			}
			catch
			{
			}

			// Reached for unmatched names and after any exception in the block above, which the
			// empty catch discards.
			return base.Execute(executionObject, function, caller, parameter, out result);
		}

		/// <summary>
		/// OPENPDF, in any case, maps to the open PDF file name; other names are looked up in
		/// DestinationInfo.Properties, giving null when absent.
		/// </summary>
		private object GetGlobalProp(string propName)
		{
			if (string.IsNullOrEmpty(propName))
				return null;

			if (propName.Equals("OPENPDF", StringComparison.CurrentCultureIgnoreCase))
				return Parser.DestinationInfo.OpenPDFFileName;

			if (Parser.DestinationInfo.Properties == null)
				return null;

			if (Parser.DestinationInfo.Properties.ContainsKey(propName))
				return Parser.DestinationInfo.Properties[propName];

			return null;
		}

		private void SetGlobalProp(string propName, string propValue)
		{
			if (string.IsNullOrEmpty(propName))
				return;

			if (propName.Equals("OPENPDF", StringComparison.CurrentCultureIgnoreCase))
			{
				Parser.DestinationInfo.OpenPDFFileName = propValue;
				return;
			}

			// The dictionary is created on first write, which is why GetGlobalProp checks it for
			// null.
			if (Parser.DestinationInfo.Properties == null)
				Parser.DestinationInfo.Properties = new Dictionary<string, object>();

			if (Parser.DestinationInfo.Properties.ContainsKey(propName))
				Parser.DestinationInfo.Properties[propName] = propValue;
			else
				Parser.DestinationInfo.Properties.Add(propName, propValue);
		}

		/// <summary>
		/// For each control matching the wildcard mask, list boxes only recompute their data
		/// source; other controls rerun their template field's Script with its CalculatedValues and
		/// are then passed to ParserControlHandler.HandleField.
		/// </summary>
		protected bool RefreshField(IScriptExecutionObject executionObject, object caller, string name)
		{
			try
			{
				foreach (var pc in GetFields(name))
				{
					var lb = pc as IParserListBoxControl;
					if (lb != null)
					{
						lb.RecalcDataSource();
						continue;
					}
					var tf = pc.SavedTemplateField ?? Parser.GetTemplateField(pc.FieldName);
					// A control without a template field ends the loop with false, leaving later
					// matches untouched.
					if (tf == null)
						return false;


					if (!string.IsNullOrEmpty(tf.Script))
					{
						// Clearing first leaves only this run's results in ResultList.
						executionObject.ResultList.Clear();
            executionObject.Execute(tf.Script, caller, tf.CalculatedValues);
					}

					ParserControlHandler.HandleField(pc, tf);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Only list boxes react; other matched controls are left as they are.
		/// </summary>
		protected bool RecalcField(IScriptExecutionObject executionObject, object caller, string name)
		{
			try
			{
				foreach (var pc in GetFields(name))
				{
					var lb = pc as IParserListBoxControl;
					if (lb != null)
					{
						lb.RecalcDataSource();
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
    
		/// <summary>
		/// Arguments are the combo box name, an IList of records and two field names whose values,
		/// together with the record, build each ListBoxItem. Entries that are not IRec are skipped,
		/// and the new list replaces Items.
		/// </summary>
		private void PrepareLookup(object[] parameter)
		{
			var lup = GetParserControl(parameter[0].ToString()) as IParserComboBoxControl;
			if (lup == null)
				return;
			var coll = parameter[1] as IList;
			if (coll == null)
				return;
			var name = parameter[2]?.ToString();
			var value = parameter[3]?.ToString();
		  var it = new List<ListBoxItem>();
				foreach (var o in coll)
				{
					var f = o as IRec;
					if (f == null)
						continue;
				var newIt = new ListBoxItem(f.GetValueIC(name).ToString(), f.GetValueIC(value), f);
          it.Add(newIt);
				}
        lup.Items = it;
    }

		/// <summary>
		/// A true third argument adds the button name to DisabledRbs, and false removes it.
		/// </summary>
		private bool SetReadOnlyRb(string parameter0, string parameter1, bool parameter2)
		{
			var rbg = GetParserControl(parameter0) as IParserRadioButtonControl;
			if (rbg == null)
				return false;
			if (parameter2)
				rbg.DisabledRbs.Add(parameter1);
			else
				rbg.DisabledRbs.Remove(parameter1);
			return true;
		}

		/// <summary>
		/// fieldNameMask is a wildcard pattern turned into a regex; both tabs and their controls
		/// are collected, tab names with default regex options and control names ignoring case.
		/// Errors are logged and the matches found so far are returned.
		/// </summary>
		private List<IParserControl> GetFields(string fieldNameMask)
		{
			var list = new List<IParserControl>();
			try
			{
				var mask2 = fieldNameMask.WildCardToRegular();
				foreach (var tab in ((IDocView)Document).Tabs)
				{
					if (Regex.IsMatch(tab.Name, mask2))
					{
						list.Add(tab);
					}
					foreach (var c in tab.GetAllControls())
					{
						if (Regex.IsMatch(c.Name, mask2, RegexOptions.IgnoreCase))
						{
							list.Add(c);
						}
					}
				}
			}
			catch (Exception ex)
			{
        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
      }

			return list;
		}

	    /// <summary>
	    /// Searches the tabs in order, each tab's own name before its controls, and returns the
	    /// first match ignoring case. CURRENTPAGE is set to the 1-based tab index during the
	    /// search, so a hit on the third tab leaves it at 3 and a miss leaves it at the tab count.
	    /// </summary>
	    private IParserControl GetParserControl(string controlName)
	    {
            var dv = (IDocView)Document;
            for (var i = 0; i < dv.Tabs.Count; i++)
            {
                Data.AddGlobal("CURRENTPAGE", i + 1);
                if (controlName.Equals(dv.Tabs[i].Name, StringComparison.InvariantCultureIgnoreCase))
                    return dv.Tabs[i];
                var cx = dv.Tabs[i].GetAllControls().FirstOrDefault(p => p.Name.Equals(controlName, StringComparison.InvariantCultureIgnoreCase));
                if (cx != null)
                    return cx;
            }
	        return null;
        }

        private void CallFieldFunction(string ctrlName, object[] parameter)
		{
			var pc1 = GetParserControl(ctrlName);
			pc1.HandleAction(parameter);
		}

		private object GetFieldProp(string parameter0, string parameter1)
		{
			var pc = GetParserControl(parameter0);
			if (pc == null)
				return null;
			// Looks up a public instance property by name ignoring case; null if the control or
			// the property is missing.
			var pi = pc.GetType().GetProperty(parameter1, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if(null!=pi)
				return pi.GetValue(pc);
			return null;
		}

		private bool SetFieldProp(string parameter0, string parameter1, object parameter2)
		{
			var pc = GetParserControl(parameter0);
			if (pc == null)
				return false;
			var pi = pc.GetType().GetProperty(parameter1, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (null == pi || !pi.CanWrite)
				return false;
			// IConvertible values are converted to the property's type, for example the string
			// "true" to a bool; a failed conversion throws out to the catch in Execute, which
			// hands the call to the base handler.
			if (parameter2 is IConvertible)
			{
				var c = Convert.ChangeType(parameter2, pi.PropertyType);
				pi.SetValue(pc, c, null);
			}
			else
			{
				pi.SetValue(pc, parameter2, null);
			}
			return true;
		}

		private object GetFieldValue(string parameter0)
		{
			var pc = GetParserControl(parameter0);
			if (pc == null)
				return null;
			return pc.Value;
		}

		private bool SetFieldValue(string parameter0, object parameter1)
		{
			var pc = GetParserControl(parameter0);
			if (pc == null)
				return false;
			pc.Value = parameter1;
			return true;
		}

		/// <summary>
		/// On each tab, finds the item container named like the caller and runs "ACCESSED = " plus
		/// parameter1 as a script against each item; items for which ACCESSED comes back true are
		/// updated through SetValueIC with parameter3 and parameter2.
		/// </summary>
		private void SetDataItemProp(IScriptExecutionObject executionObject, IParserControl caller, string parameter1, string parameter2, object parameter3)
		{
			var dv = (IDocView) Document;
			try
			{
				for (var i = 0; i < dv.Tabs.Count; i++)
				{
					Data.AddGlobal("CURRENTPAGE", i + 1);
					var des = dv.Tabs[i].GetAllControls().OfType<IParserItemContainer>().FirstOrDefault(p => p.Name.Equals(caller.Name, StringComparison.InvariantCultureIgnoreCase));
					if (des == null)
						continue;
					foreach (var item in des.Items)
					{
						try
						{
							executionObject.Execute("ACCESSED = " + parameter1, (IRec)item, null);
							executionObject.ResultList.TryGetValue("ACCESSED", out var ob);
							// A missing or false result skips the item; a non-bool result throws
							// and is logged for that item alone.
							if (ob == null || !(bool) ob)
								continue;
							((IRec)item).SetValueIC<object>(parameter3, parameter2);
						}
						catch (Exception ex)
						{
							SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
						}
					}
				}
			}
			catch (Exception ex)
			{
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
			}
		}

		private object EncryptSignature(object[] parameter)
		{
			// The first argument must be a byte array and the second a DateTime, otherwise the
			// result is null.
			if (!(parameter[0] is byte[] msi) || !(parameter[1] is DateTime sigTime))
				return null;

		    return ClassSignature.GetSignedSignature(msi, sigTime);
		}

		private MemoryStream ImageFunction(object[] parameter)
		{
			try
			{
				var filename = parameter[0] as string;
        if (string.IsNullOrEmpty(filename))
					return null;
				// The file name is resolved against the parser's config folder.
				return new FileInfo(Path.Combine(((BaseParser)Parser).ConfigFolder, filename)).GetPngStream();
			}
			catch (Exception ex)
			{
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
				return null;
			}
		}

		/// <summary>
		/// Failures are logged and give null instead of reaching the script.
		/// </summary>
		/// <summary>
		/// The kind of document the script runs on; a form template unless a subclass says otherwise.
		/// </summary>
		protected virtual UnitTypeDefs.Doctype GetDocType()
		{
			return UnitTypeDefs.Doctype.FRM;
		}

		private MemoryStream SignatureFunction(object[] parameter)
		{
			try
			{
				// Takes the image from the arguments with Data.GetObject and converts it through
				// ImageHelper.BmptoPng; errors are logged and give null.
				var image = Data.GetObject(1, parameter) as MemoryStream;
				return new ImageHelper().BmptoPng(image);
			}
			catch (Exception ex)
			{
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler, null);
				return null;
			}
		}
	}
}
