/*
 * Runs a configurable form parser in two directions. Fill opens a source document, loads a data
 * module, opens the configured tables for a master record, runs each template field's Script and
 * then calls subclass hooks to fill and save the destination. The MoveData overloads go the other
 * way: they read control values into template fields as FINALVALUE, run the Writeback scripts,
 * turn the results into records and post them through the data module. Both paths share doc, data,
 * ScriptExecuter, currentScriptType and one DestinationInfo. They call OpenParserDocument,
 * PrepareDataModul, OpenTables, MakeScriptExecuter and PrepareFields in that order. Most failures
 * are logged and recorded in DestinationInfo rather than thrown to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PDF.Parser.FunctionHandler;
using PDF.Parser.Interfaces;
using BraneRa;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;
using LorleVel;
using MeldaVex.DBConnection;
using static PDF.Parser.Interfaces.ParserSucess;

namespace PDF.Parser.Parser
{
    /// <summary>
    /// Subclasses supply the concrete document through CreateParserDocument and the output target
    /// through PrepareDestination. They can also override the virtual hooks near the end, which do
    /// nothing or return true here.
    /// </summary>
    public abstract class BaseParser : IParser
    {
        /// <summary>
        /// Factory for the data module; LoadDataModul also reports each new module back to it as
        /// UsedDataModul.
        /// </summary>
        private readonly IDataModulProvider dataProv;
        /// <summary>
        /// Replaced on every PrepareDataModul call, so anything held from an older module is lost
        /// after that call.
        /// </summary>
        private IParserData data;
        protected IParserConfig MainConfig => Doc?.MainConfig;
        protected List<IParserConfig> Configs => Doc?.Configs;
        public string ConfigFolder;
        /// <summary>
        /// One instance for the parser's lifetime. Fill and MoveData write Success and ErrorInfo
        /// into it and return it, so its fields can still hold values from an earlier call.
        /// </summary>
        public ParserFileInfo DestinationInfo { get; } = new ParserFileInfo();
        /// <summary>
        /// Set by PrepareFields; CalculateGlobal reads it to decide between a global's
        /// WritebackScript and its Script.
        /// </summary>
        private Scripttype currentScriptType;
        /// <summary>
        /// Null until MakeScriptExecuter runs, so CalculateGlobal, GetDefaults, HandleDocFunction
        /// and the field calculations need that call first.
        /// </summary>
        protected ScriptExecuter ScriptExecuter { get; private set; }
        /// <summary>
        /// Can be null, because the base CreateFunctionHandler returns null.
        /// </summary>
        protected FunctionHolder functionHolder;
        protected FunctionHolder FunctionHolder => functionHolder;
        /// <summary>
        /// Master record kept after a Fill that found no record; the next Fill on the same document
        /// merges it in, and opening another document clears it.
        /// </summary>
        protected IBefundParams oldMasterRec;
        /// <summary>
        /// Starts as an empty RecObj; ResetDataModul replaces it with the master record passed to
        /// PrepareDataModul.
        /// </summary>
        private IBefundParams preservedMasterRec = new RecObj();
        private IDocument doc;

        /// <summary>
        /// Default module name. PrepareDataModul overwrites it when the document's /DATAMODUL
        /// property has exactly one entry, and the new name stays in effect for later calls.
        /// </summary>
        protected string dataModulName = "ParserDataObjekt";

        protected BaseParser(IDataModulProvider dataProvider, string configfolder)
        {
            ConfigFolder = configfolder;
            dataProv = dataProvider;
        }

        public IParserData Data => data;

        /// <summary>
        /// Script is used by Fill and Writeback by MoveData. Document makes CalculateTemplateFields
        /// return without running anything.
        /// </summary>
        public enum Scripttype
        {
            Script, Document, Writeback
        }
        
        public IDocument Doc => doc;

        /// <summary>
        /// only for tests
        /// </summary>
        /// <param name="newDoc"></param>
        public void SetDoc(IDocument newDoc)
        {
            doc = newDoc;
        }

        protected abstract IDocument CreateParserDocument(FileInfo fileInfo);
        protected abstract bool PrepareDestination(object destination);

        public IBefundParams GetPreservedmasterRec()
        {
            return preservedMasterRec;
        }

        /// <summary>
        /// Opens the parser document for the given file, unless it is already open
        /// </summary>
        /// <param name="fileInfo">The source file</param>
        /// <returns>true if a document is available</returns>
        public virtual bool OpenParserDocument(FileInfo fileInfo)
        {
            // The comparison is by reference, so a new FileInfo for the same path reopens the
            // document. A null fileInfo keeps whatever document is already open.
            if (fileInfo != null && (Doc == null || Doc.FileInfo != fileInfo))
            {
                try
                {
                    doc = CreateParserDocument(fileInfo);
                    // The carried-over master record belongs to the previous document, so it is
                    // dropped here.
                    oldMasterRec = null;
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                    // Leaving doc null makes the method return false.
                    doc = null;
                }
            }
            // Also returns true when the call reused an already open document.
            return Doc != null;
        }

        /// <summary>
        /// Main Function processing all source files (xfd- and pdf-files).
        /// 
        /// Its the most important function of the Parsers.
        /// with additional Helper-Funtions
        /// </summary>
        /// <param name="fi">The source file. If Filename is not given, just the empty form-file is opened.</param>
        /// <param name="destination">Destination form. It's the HtmlRenderer for processed html Forms</param>
        /// <param name="masterRec">An IRec implentation with status and id of the Master-Record</param>
        /// <param name="progressHandler"></param>
        ///<returns>Information-Class with a lot of Informations about the processing</returns>
        public virtual ParserFileInfo Fill(FileInfo fi, object destination, IBefundParams masterRec, IProgressHandler progressHandler)
        {
            try
            {
                // Returns null rather than DestinationInfo when the document cannot be opened, the
                // destination cannot be prepared, a progress check cancels, or FieldsReady fails.
                // A missing record, a completed run or an exception returns DestinationInfo.
                if (!OpenParserDocument(fi)) return null;

                DestinationInfo.Success = ParserSucess.Open;
                // Clears any error message left by the previous call before this run starts.
                DestinationInfo.ErrorInfo = null;
                DestinationInfo.MasterRec = masterRec;

                if (!PrepareDestination(destination)) return null;

                DestinationInfo.Success = Progress;
                // A CheckProgress result of -1 is treated as a cancel request at each of these
                // checkpoints.
                if (progressHandler?.CheckProgress("Lade Tabellen..") == -1)
                    return null;

                // Loads the data module before tables are opened, because OpenTables and
                // MakeScriptExecuter both work on Data.
                PrepareDataModul(masterRec);

                // Takes the document out of configuration mode before its properties and fields
                // are used for the run.
                Doc.InConfigMode = false;

                // Requires a non-null masterRec; otherwise the exception is caught below and
                // reported as Error. Values from a previous no-record attempt on this document are
                // merged in first.
                masterRec.Merge(oldMasterRec);
                if (!OpenTables(masterRec))
                {
                    DestinationInfo.Success = NoRecord;
                    // Kept so that a later Fill on the same document can merge these parameters.
                    oldMasterRec = masterRec;
                    return DestinationInfo;
                }

                // Created only after OpenTables, so the executer and function holder are bound to
                // the module that now has the tables.
                MakeScriptExecuter();

                if (progressHandler?.CheckProgress("Bereite Felder vor..") == -1) return null;

                // Runs each template field's Script; the results land in CalculatedValues, where
                // FillFileFields can read them.
                PrepareFields(Scripttype.Script);

                if (progressHandler?.CheckProgress("Befülle Felder..") == -1) return null;

                if (!FieldsReady()) return null;


                FillFileFields();

                if (progressHandler?.CheckProgress("Erstelle Ergebnis..") == -1)
                    return null;

                // With the base Save, which returns true, a completed run reports Created.
                DestinationInfo.Success = Save() ? ParserSucess.Created : Error;

                DestinationInfo.Properties = Data.Properties;
            }
            catch (Exception e)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return DestinationInfo;
            }

            return DestinationInfo;
        }

        /// <summary>
        /// Moves Data from the given FileInfo into the Database
        /// </summary>
        /// <param name="file">The Filled Pdf-Document with a saved PasswordString</param>
        /// <param name="configDir"></param>
        /// <param name="protokollDir"></param>
        /// <param name="progressHandler"></param>
        /// <returns></returns>
        public virtual ParserFileInfo MoveData(FileInfo file, string configDir, string protokollDir, IProgressHandler progressHandler)
        {
            // Returns the shared DestinationInfo unchanged, without opening anything.
            if (string.IsNullOrEmpty(configDir)) return DestinationInfo;
            // Without a file, the in-memory overload does the work, using the document and data
            // module that are already loaded.
            if (file == null) return MoveData(progressHandler, null);

            try
            {
                // A failed open is reported as Error here, whereas Fill returns null in the same
                // case.
                if (!OpenParserDocument(file))
                {
                    DestinationInfo.Success = Error;
                    return DestinationInfo;
                }

                Doc.InConfigMode = false;
                // A document marked /READONLY is reported as MovedBack and nothing is posted.
                if (IsReadOny(DestinationInfo)) return DestinationInfo;

                // The master parameters are built from the opened document itself, not passed in
                // by the caller.
                var mainParam = GetMasterRec();

                PrepareDataModul(mainParam);
                if (!OpenTables(mainParam))
                {
                    DestinationInfo.Success = NoRecord;
                    return DestinationInfo;
                }
                Data.Subscribe(this);

                if (progressHandler?.CheckProgress("File: (" + file.Name + ") Kopiere Vorlage..") == -1)
                    return DestinationInfo;

                // Hook for subclasses; runs before the script executer is built and before control
                // values are read.
                CopyTemplatePages();

                MakeScriptExecuter();

                if (progressHandler?.CheckProgress("File: (" + file.Name + ") Erhalte Werte aus Datei..") == -1)
                    return DestinationInfo;

                // Copies each control's current value into its template field as FINALVALUE, which
                // the writeback scripts and WriteParserRecord then use.
                CollectFilledValues();

                if (progressHandler?.CheckProgress("File: (" + file.Name + ") Übertrage Werte..") == -1)
                    return DestinationInfo;

                // Writeback mode runs WritebackScript and, for fields with a REFERENCE, builds
                // records through WriteParserRecord.
                PrepareFields(Scripttype.Writeback);

                // When PostAll returns false, Success keeps whatever value earlier steps left in
                // it.
                if (Data.PostAll(DestinationInfo, null))
                {
                    DestinationInfo.Success = MovedBack;
                }
                return DestinationInfo;
            }
            catch (Exception e)
            {
                DestinationInfo.ErrorInfo = e.Message;
                DestinationInfo.Success = Error;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return DestinationInfo;
            }
        }
        
        /// <summary>
        /// Moves data in the Data-Modul of the Parser into the given database-records  
        /// </summary>
        /// <param name="progressHandler"></param>
        /// <param name="recordsToRefresh"></param>
        /// <returns></returns>
        public virtual ParserFileInfo MoveData(IProgressHandler progressHandler, List<IRecBase> recordsToRefresh)
        {
            try
            {
                if (Doc != null) Doc.InConfigMode = false;
                if (IsReadOny(DestinationInfo)) return DestinationInfo;

                if (progressHandler?.CheckProgress("Erhalte Werte.. ") == -1)
                    return DestinationInfo;

                // Resets the existing module instead of loading a new one, as PrepareDataModul
                // would.
                Data.Prepare();

                var mainParam = GetMasterRec();

                if (!OpenTables(mainParam))
                {
                    DestinationInfo.Success = NoRecord;
                    return DestinationInfo;
                }

                CollectFilledValues();

                if (progressHandler?.CheckProgress("Bereite Werte vor .. ") == -1)
                    return DestinationInfo;

                PrepareFields(Scripttype.Writeback);

                if (progressHandler?.CheckProgress("Übertrage Werte.. ") == -1)
                    return DestinationInfo;

                // recordsToRefresh is passed through to PostAll, and may be null.
                if (Data.PostAll(DestinationInfo, recordsToRefresh))
                {
                    DestinationInfo.Success = MovedBack;
                }
            }
            catch (Exception e)
            {
                DestinationInfo.ErrorInfo = e.Message;
                DestinationInfo.Success = Error;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }

            return DestinationInfo;
        }

        /// <summary>
        /// Helper function to protect the DataLists against infinity loops in cursor-handling
        /// </summary>
        /// <param name="confignr"></param>
        /// <returns></returns>
        public IParserConfig GetConfig(int confignr)
        {
            // Returns null when no configs are loaded or the index is past the end. A negative
            // index is not guarded and throws from the list indexer.
            return Configs != null && Configs.Count > confignr ? Configs[confignr] : null;
        }

        /// <summary>
        /// Prepares a Loadings
        /// - sets the right SQL-Selection
        /// - sets the master params
        /// - sets the load function
        /// </summary>
        public void PrepareLoad(IRecordList recList, IDataTransaction trans)
        {
            // The table name is matched without regard to case.
            var parserTable = GetParserTable(recList.Table.Name);
            if (parserTable != null)
            {
                Data.PrepareParams(recList, trans, parserTable);
            }
            else
            {
                // A table that the configuration does not describe is an error for the caller
                // rather than an empty load.
                throw new BefundException("TABLENOTDEFINED", "Tabelle ( " + recList.Table.Name + ") ist nicht definiert in den Xml-Files!");
            }
        }

        /// <summary>
        /// CalculateData-Function of IParser-Interface
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public TemplateField CalculateGlobal(string name)
        {
            TemplateField foundet = null;
            // Every global whose name matches is recalculated, not just the first. The method
            // returns the last one that matched, or null when none match.
            foreach (var borwse in MainConfig.TemplateGlobals)
            {
                if (borwse.TemplateName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    foundet = borwse;
                    try
                    {
                        borwse.CalculatedValues.Clear();
                        // The WritebackScript is chosen only in Writeback mode and only when it is
                        // non-empty. Otherwise the Script is used, and a global with neither is
                        // skipped after its values are cleared.
                        var script = currentScriptType == Scripttype.Writeback && !string.IsNullOrEmpty(borwse.WritebackScript)
                            ? borwse.WritebackScript
                            : (!string.IsNullOrEmpty(borwse.Script) ? borwse.Script : null);

                        if (string.IsNullOrWhiteSpace(script)) continue;
                        ScriptExecuter.Execute(script, borwse, borwse.CalculatedValues);
                        // If the script set no VALUE, null is stored as the global. The global's
                        // key is the upper-cased template name.
                        borwse.CalculatedValues.TryGetValue("VALUE", out var value);
                        Data.AddGlobal(borwse.TemplateName.ToUpper(), value);
                    }
                    catch (Exception e)
                    {
                        // A failing global is logged and the loop goes on with the remaining ones.
                        SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                    }
                }
            }
            return foundet;
        }

        /// <summary>
        /// Checks if one of the Templatefields as a method is to copy 
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="when"></param>
        /// <returns></returns>
        public List<TemplateField> GetDefaults(IRec rec, string when)
        {
            // Returns null when the record's table has no ParserTable entry.
            var parserTable = GetParserTable((rec as IRecBase)?.Table.Name);
            if (parserTable == null) return null;

            var resList = new List<TemplateField>();
            foreach (var category in parserTable.DefaultCategories)
            {
                try
                {
                    // A category matches only when its When is one of these six names and is equal
                    // to the when argument, with case-sensitive comparison. For example, when
                    // "ONADD" matches a category with "ONADD" but not one with "onadd" or
                    // "ONSAVE".
                    if ((category.When.Equals("BEFORECOPY") && when.Equals("BEFORECOPY")) ||
                        (category.When.Equals("AFTERCOPY") && when.Equals("AFTERCOPY")) ||
                        (category.When.Equals("ONADD") && when.Equals("ONADD")) ||
                        (category.When.Equals("BEFOREPOST") && when.Equals("BEFOREPOST")) ||
                        (category.When.Equals("AFTERPOST") && when.Equals("AFTERPOST")) ||
                        (category.When.Equals("ONREMOVE") && when.Equals("ONREMOVE")))
                    {
                        // Every default in a matching category is returned, including fields
                        // without a WritebackScript, whose CalculatedValues are then left empty.
                        foreach (var field in category.Defaults)
                        {
                            try
                            {
                                field.CalculatedValues.Clear();
                                if (!string.IsNullOrEmpty(field.WritebackScript))
                                    ScriptExecuter.Execute(field.WritebackScript, rec, field.CalculatedValues);
                                resList.Add(field);
                            }
                            catch (Exception e)
                            {
                                // A failing field is logged with its name and the event, and is
                                // left out of the result.
                                SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Config-Default Feld " + field.TemplateName + " in " + category.When + ": \n" + e.Message), MhLogEntry.MessageStatus.Fehler);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                }
            }
            return resList;
        }

        /// <summary>
        /// Searches a Templatefield in Configs by its name
        /// </summary>
        /// <param name="fieldname"></param>
        /// <returns> The Templatefield with given name</returns>
        public TemplateField GetTemplateField(string fieldname)
        {
            // Always searches config 0.
            return Doc.GetTemplateField(fieldname, 0);
        }

        private void LoadDataModul(string dataModulName)
        {
            // The result is null if the created module is not an IParserData. PrepareDataModul
            // then throws its "Data is null" error.
            data = dataProv.CreateDataModul(dataModulName) as IParserData;
            dataProv.UsedDataModul = Data;
        }
        
        protected void MakeScriptExecuter()
        {
            // Rebuilt on every call so the executer never refers to a data module that has since
            // been replaced.
            functionHolder = CreateFunctionHandler(Data);
            ScriptExecuter = new ScriptExecuter(Data, functionHolder);
        }

        /// <summary>
        /// Executes the document script of a Templatefield for the given control
        /// </summary>
        protected void HandleDocFunction(TemplateField tf, IParserControl field)
        {
            // Fields without a DocScript skip straight to the list-box cleanup below.
            if (!string.IsNullOrEmpty(tf?.DocScript))
            {
                var docHandler = FunctionHolder?.GetFunctionHandler<IDocumentFunctionHandler>() as IDocumentFunctionHandler;
                // With no document function handler, the method returns here, so the list-box
                // cleanup below does not run either.
                if (docHandler == null) return;

                // Set before the script runs, so the document functions called by the script work
                // on this control.
                docHandler.Docfield = field;
                var script = DocFunctionCaller.CutAndInjectDocFunction(field, tf.DocScript);
                foreach (var pair in ScriptExecuter.Execute(script, field))
                {
                    // Each key and value pair the script returns is stored on the template field.
                    tf.WriteValue(pair.Key, pair.Value);
                }
                DocFunctionCaller.ActivateDocFunctions(ScriptExecuter, Data, field);
            }

            // Runs for every list box, whether or not the field had a DocScript.
            if (field is IParserListBoxControl listBox)
                DocFunctionCaller.DeleteUnusedListButtons(listBox);
        }

        /// <summary>
        /// Checks the /READONLY property of the document
        /// </summary>
        protected bool IsReadOny(ParserFileInfo parserFileInfo)
        {
            // Requires an open document; a null Doc throws here.
            var readOnly = Doc.GetProperty("/READONLY");
            if (string.IsNullOrEmpty(readOnly?.Value)) return false;

            // Only values that begin with TRUE, in any case, count. For example, "true" and "TRUE
            // " make the document read-only, while "1" or "yes" do not.
            if (readOnly.Value.StartsWith("TRUE", StringComparison.InvariantCultureIgnoreCase))
            {
                // Read-only documents are reported as MovedBack, so callers treat them as finished
                // without posting anything.
                parserFileInfo.Success = MovedBack;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Function CalculateTemplateFields, that provides a calculation of Values for Templatefields
        /// </summary>
        private void CalculateTemplateFields(Scripttype type)
        {
            if (type == Scripttype.Document) return;
            // Makes sure an ID field exists with master-ID scripts before any page is processed.
            AddIdField();
            for (int i = 0; i < MainConfig.TemplatePages.Count; i++)
            {
                // The page number starts at 1 and is set before each page's fields run, so scripts
                // and GetParserRecord can read it.
                Data.AddGlobal("CURRENTPAGE", i + 1);
                foreach (var templateField in MainConfig.TemplatePages[i].TemplateFields)
                {
                    try
                    {
                        if (type.Equals(Scripttype.Script) && !string.IsNullOrEmpty(templateField.Script))
                        {
                            ScriptExecuter.Execute(templateField.Script, templateField, templateField.CalculatedValues);
                        }
                        else if (type.Equals(Scripttype.Writeback) && !string.IsNullOrEmpty(templateField.WritebackScript))
                        {
                            // In Writeback mode, the returned pairs are written into the field
                            // first, because WriteParserRecord reads REFERENCE, WRITEBACK and
                            // FINALVALUE from the field's values.
                            foreach (var pair in ScriptExecuter.Execute(templateField.WritebackScript, templateField))
                            {
                                templateField.WriteValue(pair.Key, pair.Value);
                            }
                            WriteParserRecord(templateField);
                        }
                    }
                    catch (Exception exp)
                    {
                        // A failing field is logged with its name, and the remaining fields still
                        // run.
                        SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Feld " + templateField.TemplateName + ": " + exp.Message), MhLogEntry.MessageStatus.Fehler);
                    }
                }
            }
        }
        
        protected void CollectFilledValues()
        {
            void RetrieveValueFromControl(IParserControl parserControl)
            {
                try
                {
                    // The control's saved template field is preferred; otherwise the field is
                    // looked up by control name in config 0.
                    var tf = parserControl.SavedTemplateField ?? GetTemplateField(parserControl.FieldName);
                    if (tf == null) return;

                    var value = parserControl.Value;
                    // A null control value leaves any FINALVALUE already on the field unchanged.
                    if (value != null)
                        tf.WriteValue("FINALVALUE", value);
                }
                catch (Exception) {}
            }

            try
            {
                // A document with no view or tabs is left alone without an error.
                if (Doc.DocView?.Tabs == null) return;

                for (int i = 0; i < Doc.DocView.Tabs.Count; i++)
                {
                    // The page number starts at 1 and follows the tab index, matching how
                    // CalculateTemplateFields numbers pages.
                    Data.AddGlobal("CURRENTPAGE", i + 1);
                    foreach (var parserControl in Doc.DocView.Tabs[i].GetAllControls())
                    {
                        RetrieveValueFromControl(parserControl);
                    }
                }
            }
            catch (Exception e)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }
        }

        private void WriteParserRecord(TemplateField tf)
        {
            // Fields without a bracketed REFERENCE produce no record and are skipped.
            var record = GetParserRecordFromValues(tf);
            if (record == null) return;

            tf.CalculatedValues.TryGetValue("VALUE", out var value);
            // If WRITEBACK is present, it must be a non-blank string that Convert.ToBoolean reads
            // as true. "false" skips the field, and a text such as "yes" throws a FormatException,
            // which CalculateTemplateFields logs. If WRITEBACK is absent, the field is written.
            if (tf.CalculatedValues.TryGetValue("WRITEBACK", out var writeBack))
            {
                var writeb = writeBack?.ToString();
                if (string.IsNullOrWhiteSpace(writeb) || !Convert.ToBoolean(writeBack.ToString())) return;
            }

            // Without a FINALVALUE there is nothing to store.
            if (!tf.CalculatedValues.TryGetValue("FINALVALUE", out var finalvalue)) return;

            switch (finalvalue)
            {
                // Collections other than byte arrays insert each IRecBase element as its own
                // record and ignore other elements. A byte[] has element type byte, so it falls to
                // the default case and is stored as one value. A List has no element type, so it
                // takes this case.
                case IList list when finalvalue.GetType().GetElementType() != typeof(byte):
                {
                    foreach (var rec in list)
                    {
                        if (rec is IRecBase rec2)
                        {
                            Data.InsertRecord(rec2);
                        }
                    }
                    break;
                }

                // A null FINALVALUE is skipped only when VALUE is null as well. Otherwise the
                // default case stores the null.
                case null when value == null:
                    return;

                default:
                {
                    var newRecord = Data.GetNewRecord(record, "");
                    if (newRecord != null)
                    {
                        record.Properties.RemoveAt(record.Properties.Count - 1); //we need to do this so that an "Rec"-Property will be ignored in UpdateSubvalue
                        newRecord.UpdateSubValue(record.FieldName, record.Properties, finalvalue);
                    }

                    break;
                }
            }
        }

        protected void PrepareDataModul(IBefundParams masterRec)
        {
            // The module name changes only when /DATAMODUL splits into exactly one entry; no entry
            // or several entries keep the current name.
            var dataModulProps = Doc?.GetSplittedStringProperty("/DATAMODUL");
            if (dataModulProps != null && dataModulProps.Count == 1)
                dataModulName = dataModulProps[0];
            try
            {
                LoadDataModul(dataModulName);
                if (Data == null)
                    throw new Exception("Data is null");

                Data.MasterRec = masterRec;
                // The master record is passed to the module before the reset, which also records
                // it as the preserved master record.
                ResetDataModul(masterRec);
            }
            catch (Exception exp)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = exp.Message;
                // The error is both recorded in DestinationInfo and rethrown, so Fill and MoveData
                // end in their catch blocks with Error.
                throw new BefundException("DATAMODUL", "Error opening data module:\nExact Error-Message: " + exp.Message);
            }
        }
        
        protected virtual void ResetDataModul(IBefundParams masterRec)
        {
            // Virtual so subclasses can change what a fresh load resets.
            Data.Prepare();
            preservedMasterRec = masterRec;
            // The config's parser tables are reset here before OpenTables reorders and renames
            // them.
            Doc.MainConfig.ResetParserTables();
        }

        private void AddIdField()
        {
            try
            {
                var tFieldID = GetTemplateField("ID");
                if (tFieldID == null)
                {
                    tFieldID = new TemplateField("ID", FieldType.Text);
                    // A missing ID field is added to the first template page. A config with no
                    // pages throws, and the error is logged.
                    MainConfig.TemplatePages[0].TemplateFields.Add(tFieldID);
                }
                // These scripts are set every time, overwriting any ID scripts from the
                // configuration. Fill therefore reads the master ID, and writeback references it.
                tFieldID.Script = "Value = [MASTER.ID];";
                tFieldID.WritebackScript = "Reference = '[MASTER.ID]';";
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error adding a new MASTER ID field" + e.Message), MhLogEntry.MessageStatus.Fehler);
            }
        }

        /// <summary>
        /// Opens the Datatabeles that are defined in the CoreConfig
        /// </summary>
        protected bool OpenTables(IBefundParams mainParam)
        {
            try
            {
                // A config without parser tables counts as no record.
                if (MainConfig.ParserTables == null || MainConfig.ParserTables.Count <= 0) return false;
                Data.Subscribe(this);

                bool opened = false;
                int masterIndex = -1;
                // Masters are tried by index 0, 1, 2 and so on until the data module accepts one.
                // For example, if master 0 is refused and master 1 is accepted, the tables are
                // rearranged for index 1.
                while (!opened)
                {
                    var master = MainConfig.GetMaster(++masterIndex);
                    // Running out of masters, or reaching one with no parameters, ends the search
                    // without a record.
                    if (master == null || master.Parameters.Count == 0) return false;
                    // WriteMainParam is the callback that stores each master parameter as a
                    // document property.
                    master.LoadMasterParams(mainParam, WriteMainParam);

                    opened = Data.SetMasterTable(master);
                    if (opened) RearrangeParserTables(master, masterIndex);
                }

                // Runs after the reordering, so parameter values are taken from tables in their
                // final order.
                FillParserTableParameters();
                return true;
            }
            catch (Exception e)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return false;
            }
        }

        /// <summary>
        /// Overwrite or write new PropertyField with its value 
        /// </summary>
        /// <param name="paramName">The PropertyItem.Key</param>
        /// <param name="paramValue">The PropertyItem.Value</param>
        private void WriteMainParam(string paramName, object paramValue)
        {
            try
            {
                // The key is "/" followed by the upper-cased name; for example, "id" becomes
                // "/ID". An existing key is matched with case-sensitive comparison.
                var pName = "/" + paramName.ToUpper();
                var property = Doc.Properties.Items.FirstOrDefault(p => p.Key.Equals(pName));
                // A null value is stored as a null property value rather than being skipped.
                if (property == null) Doc.Properties.Add(pName, paramValue?.ToString());
                else property.Value = paramValue?.ToString();
            }
            catch (Exception e)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }
        }

        /// <summary>
        /// creates a RecObj for masterrecord
        /// </summary>
        /// <returns></returns>
        protected IBefundParams GetMasterRec()
        {
            try
            {
                // On failure, callers receive null and pass it on to PrepareDataModul and
                // OpenTables.
                return new RecObj(Doc);
            }
            catch (Exception e)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return null;
            }
        }


        /// <summary>
        /// Arranges parsertables and its parameters so that every table can use a value of an other needend table
        /// Note:  
        /// the master and parser-tables need to be in the same file (/database) of the admin.clase if one of the 
        /// parsertables without nummer (id) is placed in admin.class before parsertables with nummer,
        /// it will not be in the CoreConfig.ParserTables list while Opening the tables.
        /// </summary>
        /// <param name="master">the Table used in Master (the Selection or EditingScope)</param>
        /// <param name="masterIndex"></param>
        private void RearrangeParserTables(ParserTable master, int masterIndex)
        {
            int counter = 0;
            try
            {
                // Moving the master to index 0 keeps it out of the dependency sort below, which
                // starts at index 1.
                MainConfig.ParserTables.Remove(master);
                MainConfig.ParserTables.Insert(0, master);

                List<string> movedValidParsertables = new List<string>();
                foreach (var parserTable in MainConfig.ParserTables)
                {
                    // For master index 0, tables whose name equals its GetAlphaPart are kept. For
                    // other indexes, tables whose name contains the index text are kept; for index
                    // 1 that is "1".
                    if (masterIndex == 0 && string.Equals(parserTable.TableName, parserTable.TableName.GetAlphaPart(), StringComparison.InvariantCultureIgnoreCase))
                        movedValidParsertables.Add(parserTable.TableName);
                    else if (parserTable.TableName.Contains(masterIndex.ToString()))
                        movedValidParsertables.Add(parserTable.TableName);
                }

                foreach (var tableName in movedValidParsertables)
                {
                    while (true)
                    {
                        // Removes every other table that EqualsAlpha matches to a kept name, so
                        // only the variant for the chosen master remains.
                        var invalidTable = MainConfig.ParserTables.FirstOrDefault(p => p.TableName.EqualsAlpha(tableName) && !p.TableName.Equals(tableName));
                        if (invalidTable == null) break;
                        MainConfig.ParserTables.Remove(invalidTable);
                    }
                }

                var numPart = masterIndex.ToString();
                while (true)
                {
                    // Removes the remaining tables whose GetNumPart is non-empty and differs from
                    // the master index text.
                    var dependedTable = MainConfig.ParserTables.FirstOrDefault(p => !string.IsNullOrEmpty(p.TableName.GetNumPart()) && !string.Equals(p.TableName.GetNumPart(), numPart));
                    if (dependedTable == null) break;
                    MainConfig.ParserTables.Remove(dependedTable);
                }

                // Names are reduced to their GetAlphaPart, so the rest of the code finds the
                // tables without a master number.
                master.TableName = master.TableName.GetAlphaPart();

                for (int i = 1; i < MainConfig.ParserTables.Count; i++)
                {
                    counter++;
                    var parserTable = MainConfig.ParserTables[i];
                    parserTable.TableName = parserTable.TableName.GetAlphaPart();
                    for (int j = 0; j < parserTable.Parameters.Count; j++)
                    {
                        var prop = parserTable.Parameters[j];
                        for (int k = i + 1; k < MainConfig.ParserTables.Count; k++)
                        {
                            var otherparserTable = MainConfig.ParserTables[k];
                            // If a parameter reads from a table that comes later in the list, the
                            // two tables are swapped so the source comes first.
                            if (!string.IsNullOrEmpty(prop.FromTable) && prop.FromTable.Equals(otherparserTable.TableName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                var tmp = parserTable;
                                MainConfig.ParserTables[i] = otherparserTable;
                                MainConfig.ParserTables[k] = tmp;
                                // Setting i to 0 restarts the scan at index 1 after the loop
                                // increments, and setting j to Count ends this table's parameter
                                // loop. For example, [M, A, B] where A reads from B becomes [M, B,
                                // A] and is then scanned again.
                                i = 0;
                                j = parserTable.Parameters.Count;
                                break;
                            }
                        }
                    }

                    // Tables that depend on each other keep swapping, so the loop stops after 100
                    // passes. The exception is logged and the list stays in its partly sorted
                    // order.
                    if (counter > 100)
                        throw new Exception("Two Tables have a dependency to each other in the parameters and try to get each others values which results in an endless loop!");
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error in Rearranging Parsertables " + e.Message), MhLogEntry.MessageStatus.Fehler);
            }
        }


        /// <summary>
        /// Function FillParserTableParameters
        /// </summary>
        private void FillParserTableParameters()
        {
            try
            {
                for (int i = 1; i < MainConfig.ParserTables.Count; i++)  //Index 0 hat keine Parameter
                {
                    var parserTable = MainConfig.ParserTables[i];

                    foreach (var prop in parserTable.Parameters)
                    {
                        // A parameter with no FromTable uses NameInOtherTable itself as a literal
                        // value.
                        if (string.IsNullOrWhiteSpace(prop.FromTable) && !string.IsNullOrWhiteSpace(prop.NameInOtherTable))
                            prop.Value = prop.NameInOtherTable;    //Set Value Directly
                        else if ("GLOBAL".Equals(prop.FromTable)) prop.Value = GetGlobalParam(prop.NameInOtherTable);
                        else if (!string.IsNullOrEmpty(prop.FromTable))
                        {
                            // Reads the column from the first record of the source table loaded in
                            // the data module, without regard to case. An empty table or a null
                            // value leaves the parameter unchanged.
                            var valueTable = Data.GetTable(prop.FromTable);
                            if (valueTable != null && valueTable.Count > 0)
                            {
                                var value = (valueTable[0] as IRecBase)?.GetValueIC(prop.NameInOtherTable.ToUpper());
                                if (value != null) prop.Value = value.ToString();
                            }
                        }
                    }

                    // Tables with an SQL select but no condition are registered with the data
                    // module after their parameters are set.
                    if (parserTable.SqlSelectSpecified && !parserTable.ConditionSpecified)
                        Data.AddSqlTable(parserTable);
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                // An exception here stops the remaining tables from getting their parameters, but
                // OpenTables still returns true.
                return;
            }
        }

        private string GetGlobalParam(string globalValue)
        {
            switch (globalValue)
            {
                case "JAHR":
                    // Today's year as digits.
                    return DateTime.Today.Year.ToString();
                case "TAG":
                    // Today's date in the fixed dd.MM.yyyy format, independent of culture
                    // settings.
                    return DateTime.Today.ToString("dd.MM.yyyy");
            }
            // Any other name gives null.
            return null;
        }
        
        protected void PrepareFields(Scripttype type)
        {
            try
            {
                if (MainConfig == null) return;
                // Set before any script runs, so CalculateGlobal calls made from scripts choose
                // the matching script type.
                currentScriptType = type;
                
                // The subclass hook runs before the template field scripts.
                PrepareSpecifiedFields();
                CalculateTemplateFields(type);
            }
            catch (Exception e)
            {
                DestinationInfo.Success = Error;
                DestinationInfo.ErrorInfo = e.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }
        }

        protected virtual void CopyPages(int pages)
        {
        }

        protected virtual bool FieldsReady()
        {
            // The base implementation lets Fill continue.
            return true;
        }

        protected virtual void FillFileFields()
        {
        }

        protected virtual bool Save()
        {
            // The base implementation reports success, so Fill records Created.
            return true;
        }

        protected virtual void CopyTemplatePages()
        {
        }

        protected virtual FunctionHolder CreateFunctionHandler(IScriptData data)
        {
            // A null holder means HandleDocFunction finds no document handler and skips
            // DocScripts.
            return null;
        }
        
        protected virtual void PrepareSpecifiedFields()
        {
        }
        
        /// <summary>
        /// Finds a ParserTable in the MainConfig
        /// </summary>
        /// <param name="table"></param>
        /// <returns>The ParserTable referenced by table name</returns>
        private ParserTable GetParserTable(string table)
        {
            // Returns the first table whose name matches without regard to case, or null if none
            // does. Needs MainConfig and its ParserTables to be loaded.
            return MainConfig.ParserTables.FirstOrDefault(x => x.TableName.ToUpper() == table.ToUpper());
        }

        /// <summary>
        /// Provides Fetching A ParserRecord from Template Values List
        /// pretty useful to get PageNumber,, LineNumber, Index and FieldNumber for Reference
        /// </summary>
        /// <returns> The ParserRecord</returns>
        private ParserRecord GetParserRecordFromValues(TemplateField tf)
        {
            if (tf.CalculatedValues.TryGetValue("REFERENCE", out var tmp))
            {
                // Only a non-empty REFERENCE leads to a record; a missing or empty one gives null.
                if (!string.IsNullOrEmpty(tmp?.ToString())) return GetParserRecord(tmp.ToString(), tf);
            }
            return null;
        }

        /// <summary>
        /// Provides Fetching A ParserRecord from Writeback-Function call
        /// pretty useful to get PageNumber,, LineNumber, Index and FieldNumber for Reference
        /// </summary>
        /// <param name="function"></param>
        /// <param name="tf"></param>
        /// <returns> The ParserRecord</returns>
        private ParserRecord GetParserRecord(string function, TemplateField tf)
        {
            // The reference must start with "[", end with "]" and contain exactly one "]". For
            // example, "[MASTER.ID]" becomes "MASTER.ID", while "[A][B]" gives null.
            if (function.StartsWith("[") && function.EndsWith("]"))
            {
                if (function.Count(x => x == ']') == 1)
                {
                    function = function.Substring(1, function.IndexOf("]", StringComparison.Ordinal) - 1);
                    // CURRENTPAGE must hold an int, as set by CalculateTemplateFields; the cast
                    // throws otherwise.
                    var record = new ParserRecord(function, (int)Data.GetGlobal("CURRENTPAGE"));

                    // The field's own INDEX comes before the global INDEX.
                    if (!tf.CalculatedValues.TryGetValue("INDEX", out var index)) index = Data.GetGlobal("INDEX");

                    // Fills in RecordNo only when the ParserRecord constructor left it unset.
                    if (!record.RecordNo.HasValue && index != null)
                    {
                        if (index is int idx) record.RecordNo = idx;
                        else
                        {
                            try
                            {
                                // A text such as "3" becomes 3. A value that cannot be converted
                                // is logged, and RecordNo stays unset.
                                record.RecordNo = Convert.ToInt32(index);
                            }
                            catch (Exception e)
                            {
                                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                            }
                        }
                    }
                    else if (!record.RecordNo.HasValue)
                    {
                        // Without any index, the record number defaults to 0.
                        record.RecordNo = 0;
                    }

                    return record;
                }
            }
            return null;
        }
    }
}
