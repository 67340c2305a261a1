/*
 * Connects the script parser to the database layer. It holds the globals, properties and record
 * sets a form run works with. It resolves table names and dotted field references for the parser.
 * It loads ad-hoc SQL tables and posts every changed record set in one transaction. Prepare resets
 * globals and record sets before a run. Subscribe must supply the parser before GetGlobal,
 * PreserveData or field lookups meet a missing global, because those paths call the parser
 * directly.
 */
using BraneRa;
using PDF.Engine.FunctionHandler;
using PDF.Engine.Interfaces;
using PDF.Parser.Interfaces;
using PDF.Parser.Parser;
using ScriptEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using MeldaVex.GZip;

namespace PDF.Engine.DataModuls
{
    public class ParserDataBasis : DbConnectionBase, ISCViewModel, IParserData
    {
        /// <summary>
        /// Created once per instance, so AddFunctionHandler can tell by reference whether this
        /// handler is already registered.
        /// </summary>
        private readonly DataFunctionHandler dataFunctionHandler;
        /// <summary>
        /// Set only while PostAll is updating record sets, so GetNewId draws ids inside that same
        /// transaction; null otherwise.
        /// </summary>
        protected IDataTransaction CurrentTransaction;
        /// <summary>
        /// Single-record list served for the table name LOOKUP; replaced by SetLookupTable.
        /// </summary>
        public RecordList<IRecBase> LookUp;
        protected RecordFields masterTable;
        /// <summary>
        /// Supplied by Subscribe; asked for globals it cannot find, defaults, load preparation and
        /// preserved data.
        /// </summary>
        private IParser parser;
        /// <summary>
        /// Single-record list served for the table name THIS; replaced by SetTable.
        /// </summary>
        public RecordList<IRecBase> ThisTable;
        /// <summary>
        /// Looked up lazily from the data provider and kept once found.
        /// </summary>
        private FormDataPreserver dataPreserver;

        public ParserDataBasis(DbController cont) : base(cont)
        {
            Globals = new Dictionary<string, object>();
            dataFunctionHandler = new DataFunctionHandler(this);

            RecordSets = new List<IParserRecordSet>();
        }

        protected List<IParserRecordSet> RecordSets { get; }

        public Dictionary<string, object> Globals { get; }

        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IBefundParams MasterRec { get; set; }

        public IRec CurrentRecord { get; set; }

        public object ExchangeObject { get; set; }

        public object HandleAction(int actionid, object parameter)
        {
            // The int comes from script code and is cast straight to the controller's action enum.
            return Controller.HandleAction((ControllerActions.Action)actionid, parameter);
        }

        public void ShowMessage(string message, string caption)
        {
            Controller.DisplayMessage(message, caption, UnitTypeDefs.MessageTyp.Info);
        }

        public void AddProperty(string key, object value)
        {
            // Replace semantics: an existing key is overwritten rather than causing Add to throw.
            if (Properties.ContainsKey(key))
                Properties.Remove(key);
            Properties.Add(key, value);
        }

        public void Prepare()
        {
            Globals.Clear();
            // Seeds CURRENTPAGE so GetRecordField's unboxing of this global finds an int without
            // asking the parser.
            AddGlobal("CURRENTPAGE", 0);

            //Teilformulare oder Untertabellen gehören zu RecordSets
            foreach (var recordList in RecordSets)
            {
                recordList.Reset();
            }
        }

        public string GetDeleteFolder()
        {
            return Path.Combine(Controller.DevInfo.Config.TempPath, "DEL");
        }

        public object GetObject(int objectTyp, object[] param)
        {
            // Only Bitmap is handled. It expects param[0] to be the image bytes and param[1] a
            // DateTime. Every other type, and any failure, yields null.
            if (objectTyp == (int) ObjektTypes.Bitmap)
                try
                {
                    var dateTime = param[1] as DateTime?;
                    // A missing timestamp, a null value or a database DBNull in the byte slot all
                    // give null before any cast is tried.
                    if (dateTime == null || param[0] == null || param[0].GetType() == typeof(DBNull))
                        return null;
                    return ((byte[])param[0]).GetBitmapFromData(dateTime.Value);
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler, null);
                }

            return null;
        }

        public object GetVarOrTable(string tableName)
        {
            // A global wins over a table of the same name. The global lookup may make the parser
            // compute the value first.
            return GetGlobal(tableName) ?? GetTable(tableName);
        }

        public int GetNewId()
        {
            return GetNextId(CurrentTransaction);
        }

        public void SetTable(IRec rec)
        {
            // Always a one-element list. If rec is not an IRecBase, the list holds a single null
            // entry.
            ThisTable = new RecordList<IRecBase> {rec as IRecBase};
        }

        public void SetLookupTable(IRec rec)
        {
            LookUp = new RecordList<IRecBase> {rec as IRecBase};
        }

        public void AddGlobal(string key, object val)
        {
            // Keys are stored exactly as passed. GetGlobal searches with the upper-cased, trimmed
            // form, so callers use names such as CURRENTPAGE.
            if (Globals.ContainsKey(key))
                Globals.Remove(key);
            Globals.Add(key, val);
        }

        public virtual object GetGlobal(string key)
        {
            object res;
            // On a miss the parser is asked to compute the value, receiving the key as given, and
            // the dictionary is read again. Null comes back if the key is still absent. A key
            // stored with a null value counts as found, so no computation happens for it.
            if (!Globals.TryGetValue(key.ToUpper().Trim(), out res))
                parser.CalculateGlobal(key);

            Globals.TryGetValue(key.ToUpper().Trim(), out res);
            return res;
        }

        public void Subscribe(IParser obs)
        {
            parser = obs;
        }

        public object RequestDefaults(IRec rec, string when)
        {
            return parser?.GetDefaults(rec, when);
        }

        public bool SetMasterTable(ParserTable table)
        {
            // Cleared first so a failed or empty load leaves no stale master row; only the first
            // loaded row is kept.
            masterTable = null;
            var rec = new RecordList<RecordFields>(DbConn, GetArbitraryTable(Controller.DevInfo.DbLoader.DbVersion, table));
            foreach (var parserParameter in table.Parameters)
                rec.Table.GetParameterByName(parserParameter.Name).Value = parserParameter.Value;
            if (rec.Load() && rec.Count > 0)
                masterTable = rec[0];
            else
                return false;
            return true;
        }

        public IList GetSqlTable(string name, string sql)
        {
            // No parameters are passed, so the SQL must not reference any.
            var pt = new ParserTable(name, sql, null);
            return GetArbitraryTable(pt);
        }

        public virtual void AddFunctionHandler(List<IScriptFunctionHandler> handlers)
        {
            // Guards against registering the same handler twice when the method is called for
            // several runs.
            if (!handlers.Contains(dataFunctionHandler))
                handlers.Add(dataFunctionHandler);
        }

        public object GetSettings(string field)
        {
            return (Controller.DevInfo.Config as IAndroidConfiguration)?.AndroidSettings?.GetPropertyIC(field);
        }

        public void AddSqlTable(ParserTable pt)
        {
            AddGlobal(pt.TableName, GetArbitraryTable(pt));
        }

        public void PreserveData()
        {
            // A lookup that does not yield a FormDataPreserver leaves the field null, so the
            // lookup is retried on the next call.
            dataPreserver = dataPreserver ?? Controller.DataProvider.GetDataModul("FormDataPreserver") as FormDataPreserver;
            dataPreserver?.PreserveData(parser.GetPreservedmasterRec(), parser.Doc.DocView.Tabs);
        }

        public void LoadPreservedValue(IParserControl currentControl)
        {
            dataPreserver = dataPreserver ?? Controller.DataProvider.GetDataModul("FormDataPreserver") as FormDataPreserver;
            dataPreserver?.LoadPreservedValue(MasterRec, currentControl);
        }

        public IList GetTable(string tableName, FilterConditions conditions)
        {
            // Resolves the name first and then keeps only the rows that meet every condition.
            return GetTablewithCondition(TablenameToRecList(tableName), conditions);
        }

        public IList GetTable(string tableName)
        {
            return TablenameToRecList(tableName);
        }

        public IList FillTable(string tableName, object[] parameter)
        {
            // Names that do not resolve to an IRecordList give null.
            var rec = GetTable(tableName) as IRecordList;
            if (rec == null)
                return null;
            // Values are assigned by position, so the array must not be longer than the table's
            // parameter list. For example, two values fill Parameters[0] and Parameters[1].
            for (var i = 0; i < parameter.Length; i++)
                rec.Table.Parameters[i].Value = parameter[i];
            // The same list is returned after a successful reload; a failed load gives null.
            if (rec.Load())
                return rec;
            return null;
        }

        public virtual void PrepareParams(IRecordList recList, IDataTransaction trans, ParserTable table = null)
        {
            // PrepareLoad passes no table when no parser is subscribed, so that path ends here
            // without changing anything.
            if (table == null || recList == null)
                return;

            // Without a condition, a select given by the parser table replaces the stored select
            // and drops its ordering.
            if (!table.ConditionSpecified && table.SqlSelectSpecified)
            {
                recList.Table.SqlSelect = table.SqlSelect;
                recList.Table.SqlOrder = null;
            }

            if (!string.IsNullOrEmpty(table.Condition))
                recList.Table.Filter.Add("CONDITION", table.Condition);

            foreach (var para in table.Parameters)
            {
                // Parameters the table does not yet declare are added as strings before their
                // value is set by name.
                if (recList.Table.GetParameterByName(para.Name) == null)
                    recList.Table.Parameters.Add(new SqlParameterData(para.Name, DbType.String));
                recList.Table.GetParameterByName(para.Name).Value = para.Value;
            }


            try
            {
                var  applicationArea 
                    = recList.Table?.GetParameterByName("@Objekt");
                if (applicationArea != null)
                {
                    // @Objekt comes from the master row's OBJEKT field where it has one (an objekt
                    // master keeps the value its parser table gave), and is handed to the controller.
                    applicationArea.Value = masterTable.GetValueIC("OBJEKT") ?? applicationArea.Value;
                    Controller.HandleAction(ControllerActions.Action.SETPARAM, applicationArea.Value);
                }

                applicationArea 
                    = recList.Table?.GetParameterByName("@Jahr");
                if (applicationArea != null)
                    applicationArea.Value = DateTime.Today.Year;
            }
            catch (Exception)
            {

            }
        }

        public virtual bool PostAllSeperately(ParserFileInfo destInfo)
        {
            var res = true;
            try
            {
                // Posts nothing itself. It only clears the shared transaction and reports success.
                CurrentTransaction = null;
                return res;
            }
            catch (Exception e)
            {
                destInfo.Success = ParserSucess.Error;
                destInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler, null);
                return false;
            }
        }

        public bool PostAll(ParserFileInfo destInfo, List<IRecBase> recordsToRefresh)
        {
            var res = true;
            try
            {
                using (var datCon = DbConn.OpenDataConnection())
                using (var transaction = datCon.GetDataTransaction(!DevInfo.Config.IsPc))
                {
                    CurrentTransaction = transaction;
                    // Record sets are updated one after another; the first failed update stops the
                    // loop and leaves res false.
                    foreach (var recSet in GetChangedTables())
                    {
                        res = recSet.Update(transaction);
                        if (!res) break;
                    }

                    // Cleared before refreshing so GetNewId no longer draws ids from this
                    // transaction.
                    CurrentTransaction = null;

                    if (res)
                    {
                        if (recordsToRefresh != null)
                            foreach (var record in recordsToRefresh)
                                record.Refresh(transaction);

                        // Erst zum Schluss noch das MasterRecord refreshen
                        MasterRec.Refresh(transaction);
                    }
                    else
                    {
                        destInfo.Success = ParserSucess.Error;
                        // The message comes from the last exception the transaction recorded and
                        // may be null.
                        destInfo.ErrorInfo = transaction.ErrorHandler.LastException?.Message;
                        transaction.Rollback();
                    }
                }
                return res;
            }
            catch (Exception e)
            {
                destInfo.Success = ParserSucess.Error;
                destInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler, null);
                return false;
            }
        }

        public object GetFieldValue(string fieldName)
        {
            // A dotted page-aware reference is tried first. A null result, including a field whose
            // value is null, falls through to the global lookup.
            var record = GetRecordField(fieldName);
            if (record != null) return record;

            var terms = fieldName.Split('.');
            if (terms.Length <= 1)
                return GetGlobal(fieldName);

            // Example: for "ADR.NAME.FIRST" the global ADR is fetched and asked for the
            // case-insensitive path "NAME.FIRST". A global that is not an IRec yields null.
            var list = GetGlobal(terms[0]);
            if (list == null) return null;

            var table = list as IRec;
            var sb    = new StringBuilder();
            for (var i = 1; i < terms.Length; i++)
            {
                if (i > 1) sb.Append(".");
                sb.Append(terms[i]);
            }

            return table?.GetValueIC(sb.ToString());

        }

        public IRec GetNewRecord(string tableName, string parameter)
        {
            // Always asks for record number 1 of the named table.
            var pf = new ParserRecord(tableName, 1);
            return GetNewRecord(pf, parameter);
        }

        public IRecBase GetNewRecord(ParserRecord pf, string parameter = "")
        {
            if (!pf.RecordNo.HasValue)
                return null;

            var recSet = TableNameToRecordSet(pf.Properties[0]);

            // A matching record set creates the new record itself; otherwise the name is resolved
            // as a global or table and returned only if it is an IRecBase.
            if (recSet != null)
                return recSet.GetNewRecord( pf.RecordNo.Value,  parameter);

            var val = GetVarOrTable(pf.Properties[0]) as IRecBase;
            return val;
        }

        public void InsertRecord(IRecBase rec)
        {
            // Needs a public parameterless constructor on the record's runtime type; otherwise no
            // copy is made and nothing is inserted.
            var copylist = Activator.CreateInstance(rec.GetType()) as IRecBase;
            if (copylist == null)
                return;
            copylist.CopyFrom(rec);
            // Keeps the original's change list and update state, so the copy is written back the
            // way the original would have been.
            copylist.ChangedRecords.Clear();
            copylist.ChangedRecords.AddRange(rec.ChangedRecords);
            copylist.UpdateState = rec.UpdateState;

            // The owning record set is found by exact runtime type; the first match wins. The copy
            // takes that set's table.
            var recSet = RecordSets.FirstOrDefault(p => p.GetRecordType() == rec.GetType());
            copylist.Table = recSet?.GetDbList.Table;
            recSet?.AddClonedRecord(copylist);
        }

        public IRec GetCloneRecord(IRec rec)
        {
            var copylist = Activator.CreateInstance(rec.GetType()) as IRecBase;
            if (copylist == null)
                return null;
            copylist.CopyFrom(rec as IRecBase);
            // Unlike InsertRecord, the clone starts with no changes and state None, so it is not
            // posted unless edited.
            copylist.ChangedRecords.Clear();
            copylist.UpdateState = RecordBase.UpdateStates.None;

            var recSet = RecordSets.FirstOrDefault(p => p.GetRecordType() == rec.GetType());
            recSet?.AddClonedRecord(copylist);
            return copylist;
        }

        public Task OnReconnect()
        {
            return Task.CompletedTask;
        }

        public Task OnDisconnect()
        {
            return Task.CompletedTask;
        }

        protected void PrepareLoad(IRecordList recList, IDataTransaction trans)
        {
            // A subscribed parser takes over parameter preparation completely; PrepareParams is
            // then not called from here.
            if (parser != null)
                parser.PrepareLoad(recList, trans);
            else
                PrepareParams(recList, trans);
        }

        protected virtual bool WriteMasterRecord(IDataTransaction trans, IBefundParams masterRec, string table,
            string field, object value)
        {
            // The base version writes nothing and reports success; subclasses can override it.
            return true;
        }

        private IRecordList GetArbitraryTable(ParserTable table)
        {
            var rec = new RecordList<RecordFields>(DbConn, GetArbitraryTable(Controller.DevInfo.DbLoader.DbVersion, table));

            // Values are assigned by name, so each parser parameter must already be declared on
            // the generated table description.
            if (table.Parameters != null && table.Parameters.Count > 0)
            {
                foreach (var parserParameter in table.Parameters)
                    rec.Table.GetParameterByName(parserParameter.Name).Value = parserParameter.Value;
            }

            if (rec.Load())
                return rec;
            return null;
        }

        protected IParserRecordSet TableNameToRecordSet(string tableName)
        {
            // Case-insensitive match using the current culture; the first record set with that
            // name is used.
            var parRecList = RecordSets.FirstOrDefault(p => string.Equals(p.TableName, tableName, StringComparison.CurrentCultureIgnoreCase));
            return parRecList ;
        }

        protected IEnumerable<IParserRecordSet> GetChangedTables()
        {
            // Lazily evaluated, so IsChanged is read while PostAll enumerates, not when this
            // method returns.
            var records = RecordSets.Where(p=> p.IsChanged);
            return records;
        }

        private IRecordList TablenameToRecList(string tableName)
        {
            // A leading # asks for the record set's parser-side list. If no record set has that
            // name, resolution continues with the # still part of the name.
            if (tableName.StartsWith("#"))
            {
                var recSet = TableNameToRecordSet(tableName.Substring(1));
                if(recSet != null)
                    return recSet.GetParserList;
            }
            // THIS and LOOKUP are matched without regard to case.
            switch (tableName.ToUpper())
            {
                case "THIS":
                    return ThisTable;
                case "LOOKUP":
                    return LookUp;
            }

            var pr = TableNameToRecordSet(tableName);
            if(pr != null)
                return pr.GetDbList;

            // The master table name is served as a one-row list that shares the master row's table
            // description.
            if (masterTable?.Table != null && tableName.EqualsAlpha(masterTable.Table.Name))
            {
                var rl = new RecordList<IRecBase>();
                rl.Add(masterTable);
                rl.Table = masterTable.Table;
                return rl;
            }



            // The last resort is a global holding a record list, such as one added by AddSqlTable.
            return GetGlobal(tableName) as IRecordList;
        }


        private IRecordList GetTablewithCondition(IRecordList recList, FilterConditions conditions)
        {
            var recs = new RecordList<IRecBase>();
            // A null or empty source gives null. A non-empty source whose rows all fail the
            // conditions gives an empty list.
            if (recList != null && recList.Count > 0)
            {
                foreach (var record in recList)
                {
                    var recBase = record as IRecBase;
                    // The scan stops at the first item that is not an IRecBase, so later rows are
                    // not examined.
                    if (recBase == null) break;
                    var condOk = true;
                    // Conditions are combined with AND; an empty condition set keeps every row.
                    foreach (var condition in conditions)
                    {
                        condOk = ConditionOk(recBase, condition);
                        if (!condOk)
                            break;
                    }

                    if (condOk)
                        recs.Add(recBase);
                }

                return recs;
            }

            return recs.Count > 0 ? recs : null;
        }

        private object GetParserRecordValue(ParserRecord feld, IRecBase record)
        {
            // Drops the first property, which names the table, and reads the remaining path. For
            // example, [T, F] reads F from the record.
            return record.GetValue(feld.Properties.GetRange(1, feld.Properties.Count - 1));
        }

        private object GetUpdatedList(ParserRecord feld, IRecBase record)
        {
            return record.GetValue(feld.Properties.GetRange(1, feld.Properties.Count - 1));
        }

        private bool ConditionOk(IRecBase record, FilterCondition cond)
        {
            var val = record.GetValueIC(cond.Name);
            return cond.IsTrue(val);
        }

        private IRecordList GetPrimaryKeys(string tableName)
        {
            var       param0 = new ParserParameter("@TABLE") {Value = tableName};
            var pars   = new List<ParserParameter> {param0};
            // Reads the primary-key column names of the given table from the rdb$ system tables,
            // with @TABLE as the relation name.
            var sqlDef = new ParserTable("PRIMKEY" + tableName, "select sg.rdb$field_name as field_name from rdb$indices ix left join rdb$index_segments sg on ix.rdb$index_name = sg.rdb$index_name left join rdb$relation_constraints rc on rc.rdb$index_name = ix.rdb$index_name where rc.rdb$constraint_type = 'PRIMARY KEY' and rc.rdb$relation_name= @TABLE", pars);
            return GetArbitraryTable(sqlDef);
        }

        private IRecordList GetConstraints(string tableName)
        {
            var param0 = new ParserParameter("@TABLE") {Value = tableName};
            var pars   = new List<ParserParameter> {param0};
            // Lists user fields of the table that carry a NOT NULL flag or a validation source, in
            // field position order.
            var sqlDef = new ParserTable("CONSTRAINT" + tableName, @"SELECT
	F.rdb$null_flag NOTNULL,
  RF.RDB$FIELD_NAME FIELD_NAME,
  F.RDB$VALIDATION_SOURCE FIELD_CHECK
FROM RDB$RELATION_FIELDS RF
JOIN RDB$FIELDS F ON (F.RDB$FIELD_NAME = RF.RDB$FIELD_SOURCE)
LEFT OUTER JOIN RDB$CHARACTER_SETS CH ON (CH.RDB$CHARACTER_SET_ID = F.RDB$CHARACTER_SET_ID)
LEFT OUTER JOIN RDB$COLLATIONS DCO ON ((DCO.RDB$COLLATION_ID = F.RDB$COLLATION_ID) AND (DCO.RDB$CHARACTER_SET_ID = F.RDB$CHARACTER_SET_ID))
WHERE (RF.RDB$RELATION_NAME = @TABLE) AND (COALESCE(RF.RDB$SYSTEM_FLAG, 0) = 0) AND (F.rdb$null_flag is not NULL OR F.RDB$VALIDATION_SOURCE is not null)
ORDER BY RF.RDB$FIELD_POSITION;", pars);
            return GetArbitraryTable(sqlDef);
        }

        private object GetRecordField(string term)
        {
            // The unboxing needs CURRENTPAGE to hold an int, which Prepare provides.
            var feld = new ParserRecord(term, (int)GetGlobal("CURRENTPAGE"));
            var rec  = masterTable;
            // The upper-cased table part is compared case-sensitively with the master table's
            // stored name. On a match, the value is read from the master row with an upper-cased
            // field name.
            if (rec?.Table != null && feld.Properties[0].ToUpper().Equals(rec.Table.Name))
            {
                feld.FieldName = feld.FieldName.ToUpper();
                return GetParserRecordValue(feld, rec);
            }

            var records = GetTable(feld.Properties[0]);

            // A record number inside the list's range, plus at least one field after the table
            // name, reads that single row.
            if (records != null && feld.RecordNo >= 0 && feld.RecordNo < records.Count && feld.Properties.Count > 1)
            {
                var recBase = records[feld.RecordNo.Value] as IRecBase;
                return GetParserRecordValue(feld, recBase);
            }

            // Record number -1 joins the field from every row. For example, rows holding a, b and
            // c give "a\nb\nc", because the trailing newline is trimmed.
            if (records != null && feld.RecordNo == -1 && records.Count > 0)
            {
                var val = "";
                foreach (var rb in records)
                {
                    var rec1 = rb as IRecBase;
                    var s    = GetParserRecordValue(feld, rec1);
                    val += s + "\n";
                }

                return val.TrimEnd();
            }

            return null;
        }

        public static TableDescription GetArbitraryTable(DbInfo dbInfo, ParserTable table)
        {
            var sqlDef = new TableDescription(table.TableName)
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(RecordFields),
                FirstFieldIndex = 0,
                DbInfo = dbInfo
            };

            var sql = table.SqlSelect;
            // Splits at the first case-sensitive WHERE past position 0. For example, "SELECT a
            // FROM t WHERE x=@P" becomes the select "SELECT a FROM t " and the condition "WHERE
            // x=@P". A lowercase where is not split.
            if (sql.IndexOf("WHERE", StringComparison.Ordinal) > 0)
            {
                sqlDef.SqlSelect = sql.Substring(0, sql.IndexOf("WHERE", StringComparison.Ordinal));
                sqlDef.SqlCondition = sql.Substring(sql.IndexOf("WHERE", StringComparison.Ordinal));
            }
            else
            {
                sqlDef.SqlSelect = sql;
            }

            if (table.Parameters == null || table.Parameters.Count <= 0) return sqlDef;

            foreach (var parserParameter in table.Parameters)
                sqlDef.Parameters.Add(new SqlParameterData(parserParameter.Name, DbType.String));

            return sqlDef;
        }
    }
}
