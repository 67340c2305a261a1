/*
 * Sketch parser that writes document data back to the database. MoveData runs the writeback in a
 * fixed order: prepare the data module, open tables, rebuild the document's tabs, collect and
 * prepare values, then post. Progress checks between steps can stop the run early.
 */
using BraneRa;
using PDF.Parser.Configs;
using PDF.Parser.Interfaces;
using PDF.Parser.Parser;
using ScriptEngine;
using ScriptEngine.FunctionHandlers;
using LorleVel;
using MeldaVex.DBConnection;
using System;
using System.Collections.Generic;
using System.IO;
using SharedChim.SPParser.FunctionHandlers;

namespace SketchChim.SCEngine
{
    public class SCParser : BaseParser
    {
        /// <summary>
        /// When true, MoveData posts with PostAllSeperately and ignores recordsToRefresh; when
        /// false, it uses PostAll.
        /// </summary>
        protected bool PostIndividually = true;

        protected string dataModulName = "ParserDataSC";

        public SCParser(IRecordHolder dbh, IDataModulProvider dataProvider, string configfolder) : base(dataProvider, configfolder)
        {
            // The parser works on the holder's document, not on a template file.
            SetDoc(dbh.Document);
        }

        protected override FunctionHolder CreateFunctionHandler(IScriptData data)
        {
            var funcs = new FunctionHolder(data);
            // The sketch handler is bound to the current Doc, so scripts see this document.
            funcs.AddHandler(new SCFunctionHandler(data, this) { Document = Doc });
            return funcs;
        }

        protected override IDocument CreateParserDocument(FileInfo fileInfo)
        {
            try
            {
                // fileInfo is ignored; an empty sketch document with no file or folder is built.
                return new SCFileContent(null, null);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error);

                // The logged exception is replaced by a generic one that carries the message shown
                // to the user.
                throw new Exception("Error opening the template file. Make sure that it is closed!");
            }
        }

        protected override bool PrepareDestination(object destination)
        {
            try
            {
                DestinationInfo.IsFormular = PDF.Parser.Interfaces.ParserFileInfoType.SC;

                DestinationInfo.Destination = destination;
                // Both values are taken from the document's properties. If Doc is null, the
                // dereference throws, the exception is logged and false is returned.
                DestinationInfo.FormularName = this.Doc.GetProperty("/FORMULARNAME")?.Value;
                DestinationInfo.OpenPDFFileName = this.Doc.GetProperty("/OPENPDF")?.Value;

                return Doc != null;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error);
                return false;
            }
        }

        public override ParserFileInfo MoveData(IProgressHandler progressHandler, List<IRecBase> recordsToRefresh = null)
        {
            try
            {
                if (Doc != null)
                    Doc.InConfigMode = false;

                // Tables must open before RefreshConfig rebuilds the tabs and the template fields.
                var masterRec = GetMasterRec();
                PrepareDataModul(masterRec);

                if (!OpenTables(masterRec))
                {
                    // A failure to open the tables ends the run as Error.
                    DestinationInfo.Success = ParserSucess.Error;
                    return DestinationInfo;
                }

                Doc.RefreshConfig();

                if (IsReadOny(DestinationInfo))
                    return DestinationInfo;

                if (progressHandler != null)
                {
                    // A cancel (-1) returns the info with Success unchanged, so no data is posted.
                    if (progressHandler.CheckProgress("Erhalte Werte.. ") == -1)
                        return DestinationInfo;
                }

                Data.Prepare();
                MakeScriptExecuter();
                CollectFilledValues();

                if (progressHandler != null)
                {
                    if (progressHandler.CheckProgress("Bereite Werte vor .. ") == -1)
                        return DestinationInfo;
                }
                // Fields are prepared with writeback scripts before anything is posted.
                PrepareFields(Scripttype.Writeback);

                if (progressHandler != null)
                {
                    if (progressHandler.CheckProgress("Übertrage Werte.. ") == -1)
                        return DestinationInfo;
                }
                // Success becomes MovedBack only when posting returns true; otherwise it keeps its
                // earlier value.
                if (PostIndividually ? Data.PostAllSeperately(DestinationInfo) : Data.PostAll(DestinationInfo, recordsToRefresh))
                    DestinationInfo.Success = ParserSucess.MovedBack;
            }
            catch (Exception e)
            {
                // Any exception marks the run as Error and stores its message for the caller.
                DestinationInfo.ErrorInfo = e.Message;
                DestinationInfo.Success = ParserSucess.Error;
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error);
            }

            return DestinationInfo;
        }

        public IRecBase GetRecord(string tablename, int? id)
        {
            // The data module is prepared lazily, so GetRecord works before or without MoveData.
            if (Data == null)
            {
                var masterRec = GetMasterRec();
                PrepareDataModul(masterRec);
            }

            // The data module must implement ISCParserData for this lookup.
            return (Data as ISCParserData).GetRecordWithID(tablename, id);
        }
    }
}
