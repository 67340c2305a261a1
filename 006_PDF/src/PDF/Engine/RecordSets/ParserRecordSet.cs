/*
 * Keeps two lists of records for one database table side by side: a lazily loaded list of the
 * table's rows, and a list of records that the parser creates or clones. Update merges parser
 * changes back into the rows. It runs BEFORECOPY defaults, copies changed fields into a matching
 * or newly added row, runs AFTERCOPY and BEFOREPOST defaults, and lets CheckRecord veto the row.
 * It then posts the whole list in the given transaction, copies the posted values back and runs
 * the AFTERPOST SQL templates. ScriptData.CurrentRecord is shared state that each default or
 * template step sets before asking for values. The subclasses choose the record type and table
 * definition; a few also override deletion detection, record checks or ownership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using PDF.Engine.Interfaces;
using PDF.Parser.Interfaces;
using PDF.Records.EntityEnhanced;
using ScriptEngine;
using LorleVel;
using QuaneNo.Records.Anlage.EntityEnhanced;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace PDF.Engine.RecordSets
{
    /// <summary>
    /// T is the record type of both lists. RecordBase.NewInstance&lt;T&gt; builds new records from
    /// DbList.Table, so the db list is loaded before any record is created.
    /// </summary>
    public abstract class ParserRecordSet<T> : DbConnectionBase, IParserRecordSet where T : IRecBase
    {
        /// <summary>
        /// Stores the table name, the optional hook that is forwarded to each list load, and the
        /// script data that supplies default values; nothing is loaded here.
        /// </summary>
        protected ParserRecordSet(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName):base(cont)           
        {
            TableName = tableName;
            onPrepareLoad = doOnPrepareLoad;
            ScriptData = scriptData;
        }

        /// <summary>
        /// Called through PrepareLoad from each loaded list's OnBeforeLoad event; may be null, in
        /// which case loading gets no extra preparation.
        /// </summary>
        private readonly PrepareLoadDelegate onPrepareLoad;
         
        /// <summary>
        /// Null until DbList is first read and again after Reset. If a subclass's LoadDbList
        /// returns null, it stays null and every later read calls LoadDbList again.
        /// </summary>
        private RecordList<T> dbList;
        /// <summary>
        /// Null until a record is created or added; GetNewRecord, AddClonedRecord and GetParserList
        /// create it on demand.
        /// </summary>
        private RecordList<T> parserList;
         
        /// <summary>
        /// Set when a parser record is added. Reset clears it, and so does InternalLoadList
        /// whenever a db list is loaded, including a first DbList read that happens after
        /// AddClonedRecord.
        /// </summary>
        private bool isChanged;

        protected abstract RecordList<T> LoadDbList();
        
        public RecordList<T> DbList => dbList ?? (dbList = LoadDbList());
        protected RecordList<T> ParserList => parserList;

        protected IScriptData ScriptData { get; }

        public string TableName { get; }

        /// <summary>
        /// die Δdb Liste für Listeneigenschaften
        /// </summary>
        public IRecordList GetDbList => DbList;

        /// <summary>
        /// die Parserliste für den Dotcode
        /// </summary>
        public IRecordList GetParserList => InternalGetParserList();

        public Type GetRecordType()
        {
            return typeof(T);
        }

        public bool IsChanged => isChanged;

        /// <summary>
        /// Works in two modes. With an empty parameter it pads the parser list with blank records
        /// until index recNr exists, then returns that record: recNr 2 on an empty list adds three
        /// records and returns the third, while recNr 1 on a list of five adds none. With a
        /// non-empty parameter it appends exactly one new record and returns it, ignoring recNr.
        /// Returns null if NewInstance cannot build a record.
        /// </summary>
        public virtual IRecBase GetNewRecord(int recNr, string parameter)
        {
            if (ParserList == null)
            {
                parserList = new RecordList<T>();
            }

            // For a non-empty parameter the condition stays true, so that case leaves the loop
            // only through the return inside the body.
            while (ParserList.Count <= recNr || !string.IsNullOrEmpty(parameter))
            {
                var r = RecordBase.NewInstance<T>(DbList.Table);
                if (r == null)
                {
                    return null;
                }

                // The parameter is name=value pairs separated by ';', so "A=1;B=2" sets A to 1 and
                // B to 2. A piece without exactly one '=' is skipped, and a whitespace-only
                // parameter yields a blank record.
                if (!string.IsNullOrWhiteSpace(parameter))
                {
                    var p = parameter.Split(';');
                    foreach (var v in p)
                    {
                        var a = v.Split('=');
                        if (a.Length == 2)
                        {
                            // SetValueIC takes the value first and the field name second, hence
                            // a[1] before a[0].
                            r.SetValueIC(a[1], a[0]);
                        }
                    }
                }

                ParserList.Add(r);
                isChanged = true;
                if (!string.IsNullOrEmpty(parameter))
                {
                    return r;
                }
            }

            return ParserList.Count > recNr? ParserList.ElementAt(recNr) : null;
        }

        /// <summary>
        /// Drops both lists and the change flag. The next DbList read reloads from the database,
        /// and the next parser access starts from scratch.
        /// </summary>
        public void Reset()
        {
            parserList = null;
            dbList = null;
            isChanged = false;
        }

        /// <summary>
        /// Adds a record built elsewhere unless the parser list already contains it; the change
        /// flag is set even when nothing was added. A record that is not a T is later skipped by
        /// CopyValues.
        /// </summary>
        public void AddClonedRecord(IRecBase rec)
        {
            if (ParserList == null)
            {
                parserList = new RecordList<T>();
            }

            if (!ParserList.Contains(rec))
            {
                ParserList.Add(rec);
            }

            isChanged = true;
        }

        /// <summary>
        /// Works in two passes. The first builds and checks a db row for each changed parser record
        /// and pairs the two. After a single Post of the whole db list, the second copies the
        /// posted values back, clears the parser state and runs AFTERPOST SQL. Returns false if
        /// Post or any AFTERPOST command failed. Once the result is false, &amp;&amp; stops
        /// PostMasterRecord for later pairs, but their values are still copied back. The base
        /// GetChangedList needs the parser list to exist.
        /// </summary>
        public bool Update(IDataTransaction trans)
        {
            List<Tuple<IRecBase, IRecBase>> copyies = new List<Tuple<IRecBase, IRecBase>>();
            foreach (var r in GetChangedList())
            {
                try
                {
                    if (!(r is IRecBase pr))
                    {
                        continue;
                    }

                    ScriptData.CurrentRecord = pr;

                    // Order matters here. BEFORECOPY adjusts the parser record; AFTERCOPY and
                    // BEFOREPOST then act on the db row after CopyValues has written the changed
                    // fields into it, and AFTERCOPY fills only empty fields.
                    UseDefaultValues(pr, @"BEFORECOPY");

                    var dbrec = CopyValues(pr);

                    UseDefaultValues(dbrec, @"AFTERCOPY");

                    UseDefaultValues(dbrec, @"BEFOREPOST");

                    // CheckRecord may set the row's state to None; this runs before Post so that
                    // the decision applies to this post.
                    CheckRecord((T)dbrec);

                    copyies.Add(new Tuple<IRecBase, IRecBase>(pr, dbrec));
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error while updating data", e), MhLogEntry.MessageStatus.Fehler);
                }
            }

            // Posts every pending row of the db list at once, including rows that FindDbRecord
            // added with state Inserted.
            var res = DbList.Post(trans);

            foreach (var t in copyies)
            {
                try
                {

                    // Copies the posted row back so the parser record shows values set by the post
                    // or by defaults, then marks it unchanged so GetChangedList no longer returns
                    // it.
                    t.Item1.CopyFrom(t.Item2);
                    t.Item1.UpdateState = RecordBase.UpdateStates.None;
                    res = res && PostMasterRecord(trans, t.Item2);
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error while copying new values After Post", e), MhLogEntry.MessageStatus.Fehler);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns a new list of the parser records whose UpdateState is anything but None; Where
        /// throws if the parser list was never created.
        /// </summary>
        public virtual System.Collections.IList GetChangedList()
        {
            return ParserList.Where(p => p.UpdateState != RecordBase.UpdateStates.None).ToList();
        }

        /// <summary>
        /// Always hands callers a list. A missing parser list is created with one blank record at
        /// index 0, which also sets the change flag.
        /// </summary>
        private IRecordList InternalGetParserList()
        {
            if (ParserList != null)
            {
                return ParserList;
            }

            GetNewRecord(0, "");
            return ParserList;
        }

        /// <summary>
        /// Runs the AFTERPOST templates of a posted row inside the same transaction. Only templates
        /// whose names start with SQL are used, in name order, and string ordering puts SQL10
        /// between SQL1 and SQL2. A null row, a missing default list or an empty one counts as
        /// success.
        /// </summary>
        private bool PostMasterRecord(IDataTransaction trans, IRec record)
        {
            if (record == null)
            {
                return true;
            }

            ScriptData.CurrentRecord = record;

            var tabDefaults = ScriptData.RequestDefaults(record, @"AFTERPOST") as List<TemplateField>;
            if (tabDefaults == null)
            {
                return true;
            }

            if (!tabDefaults.Any())
            {
                return true;
            }

            var defaults = tabDefaults.Where(p => p.TemplateName.StartsWith(@"SQL")).OrderBy(p => p.TemplateName).ToList();

            var res = true;
            foreach (var def in defaults)
            {
                // Templates without a VALUE, or whose value is null or empty text, are skipped.
                if (!def.CalculatedValues.TryGetValue("VALUE", out var f)) continue;
                if (string.IsNullOrEmpty(f?.ToString()))
                {
                    continue;
                }

                // The whole default list, not just the SQL entries, is given to the command maker;
                // a null command is skipped.
                var cmd = SqlCommandMaker.GetSqlCommand(f.ToString(), tabDefaults);
               
                if (cmd == null)
                {
                    continue;
                }

                // After the first failed command res stays false, and && keeps the later commands
                // from running.
                res = res && trans.ExecuteCommand(cmd, false);
            }

            return res;
        }

        /// <summary>
        /// Base check: a row whose key id is still -1 gets state None before the post. Subclasses
        /// may add rules, as RsEmission does.
        /// </summary>
        protected virtual void CheckRecord(T rec)
        {
           if (rec != null && rec.GetKeyId() == -1)
            {
                rec.UpdateState = RecordBase.UpdateStates.None;
            }
        }

        /// <summary>
        /// By default nothing counts as deleted. When an override returns true, CopyValues applies
        /// ONREMOVE defaults instead of copying fields.
        /// </summary>
        protected virtual bool IsDeleted(T parsedRec)
        {
            return false;
        }

        /// <summary>
        /// Used by each subclass's LoadDbList. It clears the change flag, routes the list's
        /// OnBeforeLoad to the constructor's hook and loads. A BefundException of type
        /// TABLENOTDEFINED is swallowed and the list is kept as it stands; any other exception
        /// propagates.
        /// </summary>
        protected void InternalLoadList(RecordList<T> list)
        {
            isChanged = false;
            list.OnBeforeLoad += (sender, args) =>
            {
                PrepareLoad(args.RecList, args.Transaction);
            };
            try
            {
                list.Load();
            }
            catch (BefundException q)
            {
                if (!q.Type.Equals(@"TABLENOTDEFINED"))
                {
                    throw;
                }
            }
        }

        private void PrepareLoad(IRecordList recList, IDataTransaction trans)
        {
            onPrepareLoad?.Invoke(recList, trans);
        }
         
        /// <summary>
        /// Builds the db row for one parser record: it finds or adds the row, then either applies
        /// ONREMOVE for a deleted record or copies each changed field and each changed sub-record
        /// field. Returns null if the record is not a T, or on any exception, which is logged.
        /// </summary>
        private IRecBase CopyValues(IRecBase parsedRec)
        {
            try
            {
                if (!(parsedRec is T recEntinty))
                {
                    return null;
                }

                var dbRecord = FindDbRecord(recEntinty);

                if (IsDeleted(recEntinty))
                {
                    UseDefaultValues(dbRecord, @"ONREMOVE");
                    return dbRecord;
                }

                foreach (var t in recEntinty.ChangedRecords)
                {
                    // GetValidValue supplies the value for each name in ChangedRecords. dbRecord
                    // is null when NewInstance failed, and ?. then skips the write.
                    dbRecord?.SetValueIC(recEntinty.GetValidValue(t), t);
                }
                if (recEntinty.SubRecords != null && recEntinty.SubRecords.Any())
                {                    
                    foreach (var sub in recEntinty.SubRecords.Values)
                    {
                        // Finds the sub-record's key by searching the dictionary for the entry
                        // that holds this value; if the same value sits under two keys, the first
                        // one found is used.
                        var sname = recEntinty.SubRecords.Where(pair => pair.Value == sub).Select(pair => pair.Key).FirstOrDefault();
                        foreach (var subField in sub.ChangedRecords)
                        {
                            // The path is the db table name followed by the sub-record name, and
                            // the value is read from the sub-record by field name.
                            dbRecord?.UpdateSubValue(subField, new List<string> { dbRecord.Table.Name, sname }, sub.GetValueIC(subField));
                        }
                    }
                }

                return dbRecord;
            }
            catch (Exception q)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error while copying new values into the database records", q), MhLogEntry.MessageStatus.Fehler);
            }

            return null;
        }

        /// <summary>
        /// Maps a parser record to a db row. Key id -1, an ISCIDRec reporting IsInserted, or no db
        /// row with the same key id each produce a new row; otherwise the existing row with the
        /// matching key id is returned.
        /// </summary>
        private IRecBase FindDbRecord(IRecBase parsedRec)
        {
            // A new row gets ONADD defaults, is marked Inserted and is added to DbList, so the
            // next Post sees it.
            IRecBase AddDbRecord()
            {
                var rec = RecordBase.NewInstance<T>(DbList.Table);
                if (rec == null)
                {
                    return null;
                }

                UseDefaultValues(rec, @"ONADD");
                rec.UpdateState = RecordBase.UpdateStates.Inserted;
                DbList.Add(rec);
                return rec;
            }

            if (parsedRec.GetKeyId() == -1)
            {
                return AddDbRecord();
            }

            if (parsedRec is ISCIDRec scidRec && scidRec.IsInserted())
            {
                return AddDbRecord();
            }

            // Linear search of DbList; if key ids repeat, the first match wins.
            var res = DbList.FirstOrDefault(p => p.GetKeyId() == parsedRec.GetKeyId());
            if (res == null)
            {
                return AddDbRecord();
            }

            return res;
        }

        /// <summary>
        /// Applies script-supplied defaults to rec for one phase name; this class uses ONADD,
        /// BEFORECOPY, AFTERCOPY, BEFOREPOST and ONREMOVE. An entry with VALUE sets its field, and
        /// an entry with LOOKUP and INDEX sets the Text of the chosen item. A null rec, or a result
        /// that is not a List&lt;TemplateField&gt;, does nothing.
        /// </summary>
        private void UseDefaultValues(IRecBase rec, string when)
        {
            if (rec == null)
            {
                return;
            }

            ScriptData.CurrentRecord = rec;
            
            var tabDefaults = ScriptData.RequestDefaults(rec, when) as List<TemplateField>;
            if (tabDefaults == null)
            {
                return;
            }

            foreach (var def in tabDefaults)
            {
                try
                {
                    if (def.CalculatedValues.TryGetValue("VALUE", out var f))
                    {
                        // AFTERCOPY only fills gaps: a null or DBNull field gets the default,
                        // while a field already holding 0 keeps 0, even when CopyValues just
                        // copied it. Every other phase overwrites.
                        if (when == @"AFTERCOPY")
                        {
                            var tmp = rec.GetValueIC(def.TemplateName);
                            if (tmp == null || tmp == DBNull.Value)
                            {
                                rec.SetValueIC(f, def.TemplateName);
                            }
                        }
                        else
                        {
                            rec.SetValueIC(f, def.TemplateName);
                        }

                        // A VALUE entry takes precedence; LOOKUP is consulted only for entries
                        // without one.
                        continue;

                    }

                    if (!def.CalculatedValues.TryGetValue("LOOKUP", out var dd)) continue;

                    var items = (List<DataItem>) dd;
                    if (!def.CalculatedValues.TryGetValue("INDEX", out var o)) continue;

                    // With three items, INDEX 1 sets the field to the second item's Text, while
                    // INDEX 3 or a null INDEX leaves the field unchanged.
                    if (items.Count > 0 && o != null && (int) o < items.Count)
                    {
                        rec.SetValueIC(items[(int) o].Text, def.TemplateName);
                    }
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(
                        new Exception("Error trying using a default table value", e), MhLogEntry.MessageStatus.Fehler);
                }
            }
        }
    }

    public class RsEingabe : ParserRecordSet<PEingabe>
    {
        public RsEingabe(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)
        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PEingabe> LoadDbList()
        {
            // Each load builds a fresh RecordList from the connection and the table definition for
            // the current database version, wires PostChanges to the inherited DoOnPostChanges,
            // then loads through InternalLoadList.
            var res = new RecordList<PEingabe>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableEingabe(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    /// <summary>
    /// RsFirma and the next four record sets derive from ParserPersonRecordSet instead of
    /// ParserRecordSet; their loading follows the RsEingabe pattern.
    /// </summary>
    public class RsFirma : ParserPersonRecordSet<PFirma>
    {
        public RsFirma(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PFirma> LoadDbList()
        {
            var res = new RecordList<PFirma>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableFirma(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsMitarbeiter : ParserPersonRecordSet<PMitarbeiter>
    {
        public RsMitarbeiter(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PMitarbeiter> LoadDbList()
        {
            var res = new RecordList<PMitarbeiter>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableMitarbeiter(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsObjekte : ParserPersonRecordSet<PObjekt>
    {
        public RsObjekte(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PObjekt> LoadDbList()
        {
            var res = new RecordList<PObjekt>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObj(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            // After loading, the first row's Nummer is published to the script as OBJEKT; with no
            // rows the property is not set.
            if (res.Count > 0)
            {
                ScriptData.AddProperty(@"OBJEKT", res[0].Nummer);
            }
            return res;
        }
    }

    public class RsKunden : ParserPersonRecordSet<PKunde>
    {
        public RsKunden(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PKunde> LoadDbList()
        {
            var res = new RecordList<PKunde>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableKunde(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsParteien : ParserPersonRecordSet<PPartei>
    {
        public RsParteien(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PPartei> LoadDbList()
        {
            var res = new RecordList<PPartei>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjPartei(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    /// <summary>
    /// RsMessgeraete, RsAufgaben, RsTermine and RsTermineErledigt derive directly from
    /// ParserRecordSet and only choose their record type and table definition.
    /// </summary>
    public class RsMessgeraete : ParserRecordSet<PMessgeraet>
    {
        public RsMessgeraete(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PMessgeraet> LoadDbList()
        {
            var res = new RecordList<PMessgeraet>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjMessgeraet(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsAufgaben : ParserRecordSet<PAufgaben>
    {
        public RsAufgaben(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PAufgaben> LoadDbList()
        {
            var res = new RecordList<PAufgaben>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjAufgaben(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsTermine : ParserRecordSet<PTermin>
    {
        public RsTermine(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PTermin> LoadDbList()
        {
            var res = new RecordList<PTermin>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjTermin(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsTermineErledigt : ParserRecordSet<PTerminErledigt>
    {
        public RsTermineErledigt(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)
        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PTerminErledigt> LoadDbList()
        {
            var res = new RecordList<PTerminErledigt>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjErledigt(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsRauchfang : ParserRecordSet<PRauchfang>
    {
        /// <summary>
        /// A parser record with SCID -1 counts as deleted, so Update runs ONREMOVE defaults on its
        /// db row instead of copying fields.
        /// </summary>
        protected override bool IsDeleted(PRauchfang parsedRec)
        {
            return parsedRec.GetSCID() == -1;
        }

        public RsRauchfang(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)
        {

        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PRauchfang> LoadDbList()
        {
            var res = new RecordList<PRauchfang>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjFang(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;
        }
    }

    public class RsFeuerstaette : ParserRecordSet<PFeuerstaette>
    {
        /// <summary>
        /// Optional handler for the list's GetExternalObject event. Only the five-argument
        /// constructor sets it; when it is null, LoadDbList attaches no handler.
        /// </summary>
        private readonly GetObjectEventHandler DoOnExternalObject = null;

        /// <summary>
        /// Same deletion rule as RsRauchfang: SCID -1 means deleted.
        /// </summary>
        protected override bool IsDeleted(PFeuerstaette parsedRec)
        {
            return parsedRec.GetSCID() == -1;
        }

        public RsFeuerstaette(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, GetObjectEventHandler DoOnExternalObject, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)
        {            
            this.DoOnExternalObject = DoOnExternalObject;
        }

        public RsFeuerstaette(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)

        {
        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PFeuerstaette> LoadDbList()
        {
            var res = new RecordList<PFeuerstaette>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjFeuer(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            if (DoOnExternalObject != null)
            {
                res.GetExternalObject += DoOnExternalObject;
            }

            InternalLoadList(res);
            return res;
        }
    }

    public class RsEmission : ParserRecordSet<PEmission>
    {
        public RsEmission(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)
        {

        }

        /// <summary>
        /// Lädt die Daten der Datenbank und gibt sie als Liste zurück
        /// </summary>
        /// <returns></returns>
        protected override RecordList<PEmission> LoadDbList()
        {
            var res = new RecordList<PEmission>(DbConn, PDF.Records.TableEnhanced.TableFactoryPdf.GetTableObjEmission(Controller.DevInfo.DbLoader.DbVersion));
            res.PostChanges += DoOnPostChanges;
            InternalLoadList(res);
            return res;          
        }

        /// <summary>
        /// Stricter check than the base. Besides key id -1, a row with both Em_abgastemp and
        /// Em_heizraumtemp null gets state None, while a row with only one of them null keeps its
        /// state. rec must not be null here; an exception would be logged by Update, leaving that
        /// record unpaired.
        /// </summary>
        protected override void CheckRecord(PEmission rec)
        {
            if (rec.GetKeyId() == -1)
            {
                rec.UpdateState = RecordBase.UpdateStates.None;
                return;
            }

            if (rec.Em_abgastemp == null)
            {
                if (rec.Em_heizraumtemp == null)
                {
                    rec.UpdateState = RecordBase.UpdateStates.None;
                }
            }
        }
    }

    /// <summary>
    /// The db list is not read from a table. It is the Messungen list of the first FEUERSTAETTE
    /// record held by the script data.
    /// </summary>
    public class RsMessungen : ParserRecordSet<RecordMessung>
    {
        public RsMessungen(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, string tableName) : base(cont, scriptData, doOnPrepareLoad, tableName)
        {
        }

        /// <summary>
        /// Set in LoadDbList; null until the db list has been loaded, or when no PFeuerstaette is
        /// found.
        /// </summary>
        PFeuerstaette owner;
        
        /// <summary>
        /// Listet den Inhalt der Datenbank bzw. der internen Liste
        /// </summary>
        /// <returns></returns>
        protected override RecordList<RecordMessung> LoadDbList()
        {
            var f = ScriptData.GetTable("FEUERSTAETTE");
            owner = f?[0] as PFeuerstaette;
            // Returns null when there is no FEUERSTAETTE table or no PFeuerstaette in it; DbList
            // then stays null and is retried on each read.
            return owner?.Messungen;
        }


        /// <summary>
        /// The base call reads DbList.Table when it creates records, which is also what sets owner.
        /// Each record returned here gets owner as its OwnerRecord.
        /// </summary>
        public override IRecBase GetNewRecord(int recNr, string parameter)
        {
            var rec = base.GetNewRecord(recNr, parameter);
            rec.OwnerRecord = owner;
            return rec;
        }

    }
}
