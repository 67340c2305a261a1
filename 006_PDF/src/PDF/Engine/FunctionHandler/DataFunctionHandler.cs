/*
 * Handles data-related script calls. Bracketed names such as [Current.Name] are read from the
 * calling record, the master record, the caller's own properties or the script data. A fixed set
 * of named functions finds, filters, clones, copies and creates records or sets values. Any other
 * name goes to BaseFunctionHandler.Execute. All reads and writes go through the IScriptData held
 * by the base class, and MasterRecord access assumes that object is an IParserData.
 */
using System;
using System.Linq;
using System.Reflection;
using PDF.Parser.Interfaces;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace PDF.Engine.FunctionHandler
{
    public class DataFunctionHandler : BaseFunctionHandler
    {
        public DataFunctionHandler(IScriptData data)
            : base(data)
        { }

		public override bool Execute(IScriptExecutionObject executionObject, string function, object caller, object[] parameter, out object result)
        {
            // Names are matched in upper case, so script calls ignore case. The original spelling
            // is still used to cut out field names.
            var funktion = function.ToUpper();
            result = null;

            if (isData(funktion))
            {
                // Strips the surrounding brackets, so "[Current.Name]" becomes "Current.Name".
                var fieldname = function.Substring(1, function.Length - 2);
                if (fieldname.StartsWith("Current", StringComparison.CurrentCultureIgnoreCase))
                {
                    var recCaller = caller as IRec;
                    // "Current.X" reads field X from the caller record without regard to case;
                    // Substring(8) skips "Current.". Any other name starting with Current returns
                    // the caller itself, or null if the caller is not an IRec.
                    result = fieldname.StartsWith("Current.", StringComparison.CurrentCultureIgnoreCase) ? recCaller?.GetValueIC(fieldname.Substring(8)) : recCaller;
                }
                else
                {
					if (fieldname.StartsWith("MasterRecord.", StringComparison.CurrentCultureIgnoreCase))
					{
						// Substring(13) skips "MasterRecord.". A property that does not exist
						// yields null, but the call still counts as handled.
						IBefundParams rec = ((IParserData)Data).MasterRec;
						var prop = rec.GetType().GetProperty(fieldname.Substring(13), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
						result = prop?.GetValue(rec);
						return true;
					}

					if (fieldname.StartsWith("This", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Substring(5) drops "This.". Unlike MasterRecord, a missing property
                        // returns false, so the call is reported as not handled.
                        var prop = caller.GetType().GetProperty(fieldname.Substring(5), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (prop == null)
                            return false;
                        result = prop.GetValue(caller);
                    }
                    else
                        result = Data.GetFieldValue(fieldname);
                }
                return true;
            }

            switch (funktion)
            {
                case "FIND":                                    // Find(Table.Test1, 1)
                    result = Find(parameter);
                    return true;
                case "FILTER":
                    result = Filter(parameter);                 // Filter(Table.Text1, 1)
                    return true;
                case "CLONE":
                    result = Clone(parameter);                  // Clone(Table.Text1, 1)
                    return true;
                case "COPY":                                    // Copy(Source, Dest)
                    result = Copy(parameter[0] as IRecBase, parameter[1] as IRecBase);
                    return true;
                case "GETRECNO":                                 // GetRecNo(Test.Test1, 0)
                    result = GetRecNo(parameter[0].ToString(), parameter[1]);
                    return true;
                case "CURRENTRECORD":  // currentRecord(Text1)
                    result = CurrentRecord(parameter[0].ToString());
                    return true;
                case "ADDPROPERTY":     // AddProperty(Text1, value)
                    Data.AddProperty(parameter[0].ToString(), parameter[1]);
                    result = parameter[1];
                    return true;
                case "CREATERECORD":    // CreateRecord(TableName,  Clone)
                    result = CreateRecord(parameter[0].ToString(), parameter[1]?.ToString());
                    return true;
                case "SETRECORD":       // SetRecord(RecordName, Value)
                    result = SetRecord(parameter[0].ToString(), parameter[1]);
                    return true;
                case "SETVALUE":        // SetValue(szRec, szField, szVal)
                    result = SetRecValue(parameter[0] as IRecBase, parameter[1]?.ToString(), parameter[2]);
                    return true;
				case "HANDLEACTION":	// HandleAction(actionID, dataobject)
					// int.Parse throws if the action id is not an integer. Without a second
					// argument, the shared ExchangeObject is passed instead.
					result = Data.HandleAction(int.Parse(parameter[0].ToString()), parameter.Length > 1 ? parameter[1] : Data.ExchangeObject);
					return true;
			}

			return base.Execute(executionObject, function, caller, parameter, out result);
		}

        private bool SetRecValue(IRecBase rec, string prop, object val)
        {
            if (rec == null)
                return false;

            // The property name is added to ChangedRecords once, and is added even when SetValueIC
            // reports failure.
            var ret = rec.SetValueIC(val, prop);
            if  (!rec.ChangedRecords.Contains(prop))
                rec.ChangedRecords.Add(prop);
            return ret;
        }

        private object SetRecord(string recordName, object val)
        {
            // The value is stored as a global under the upper-cased name and returned, so the
            // script expression evaluates to it.
            Data.AddGlobal(recordName.ToUpper(), val);
            return val;
        }

        private object CurrentRecord(string propName)
        {
            return Data.CurrentRecord?.GetValueIC(propName);
        }

        private object CreateRecord(string tableName, string parameter)
        {
            return Data.GetNewRecord(tableName, parameter);
        }

        /// <summary>
        /// Accepts two argument forms. With two arguments, the first is a dotted path like
        /// "Table.Test1": its first segment names the table, and the path from index 1 on becomes
        /// the Locate steps. With three arguments, it takes a table object, a dotted field path and
        /// the value. Any other count, or a missing table, gives null.
        /// </summary>
        private object Find(object[] parameter)
        {
            if (parameter.Length == 2)
            {
                var temp = SplitFieldName(parameter[0].ToString());
                var table = Data.GetTable(temp[0]) as IRecordList;
                return table?.Locate(temp.CopyFrom(1).ToList(), parameter[1]);
            }
            if (parameter.Length == 3)
            {
                var table = parameter[0] as IRecordList;
                string[] steps = parameter[1]?.ToString().Split('.');
                if (table == null)
                    return null;
                else
                    return table.Locate(steps.ToList(), parameter[2]);
            }
            return null;
        }

        private object Clone(object[] parameter)
        {
            // Only a RecordBase found by Find is cloned; anything else gives null.
            var res = Find(parameter) as RecordBase;
            return res == null ? null : Data.GetCloneRecord(res);
        }

        private bool Copy(IRecBase source, IRecBase dest)
        {
            // Arguments that were not IRecBase arrive as null from the casts in Execute and make
            // the copy return false.
            if (source == null || dest == null)
                return false;

            dest.CopyValues(source);
            return true;
        }

        private object Filter(object[] parameter)
        {
            // Four arguments mean a table object, two strings and a value. Any other count uses
            // the path form of Find, with parameter[1] as the value.
            if (parameter.Length == 4)
            {
                var table = parameter[0] as IRecordList;
                return table?.Filter(parameter[1].ToString(), parameter[2].ToString(), parameter[3]);
            }

            var temp = SplitFieldName(parameter[0].ToString());
            var table2 = Data.GetTable(temp[0]) as IRecordList;
            return table2?.Filter(temp.CopyFrom(1).ToList(), parameter[1]);
        }

        private object GetRecNo(string fieldName, object recNo)
        {
            if (recNo == null)
                return null;

            // Only the first path segment is used, so GetRecNo("Test.Test1", 0) returns element 0
            // of table Test.
            var steps = SplitFieldName(fieldName);
            if (steps == null)
                return null;

            var table = Data.GetTable(steps[0]) as IRecordList;
            int index;
            // Returns null for an unknown or empty table, or for a recNo that does not parse as an
            // int.
            if ((table != null) && (table.Count > 0) && (int.TryParse(recNo.ToString(), out index)))
                return table[index];
            return null;
        }

        private bool isData(string function)
        {
            // True for text such as " [Kunde.Name] " whose trimmed form starts with "[" and ends
            // with "]".
            return function.ToUpper().Trim().StartsWith("[") && (function.ToUpper().Trim().EndsWith("]"));
        }
    }
}
