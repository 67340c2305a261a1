/*
 * Abstract base for parser-driven data modules. It creates its parser lazily through the
 * subclass's CreateParser and keeps it until ClearParser drops it. All document queries, filling
 * and master-record access go through that one cached instance. The constructor reads the
 * template, protocol and error directories from the controller's configuration. Subclasses add the
 * parser type and the MoveData step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using PDF.Parser.Interfaces;
using LorleVel;
using ElreFen;
using MeldaVex.DBLoader;

namespace PDF.Engine
{
    public abstract class DataModulParser : DbConnectionBase, IParserModul
    {
        /// <summary>
        /// Cached parser. It is null until Parser is first read, and again after ClearParser, so
        /// the next read builds a new one.
        /// </summary>
        IParser parser;
        protected abstract IParser CreateParser();

        public abstract ParserFileInfo MoveData( object progresshandler );

        protected DataModulParser(DbController ctrl) : base(ctrl)
        {
            // The configuration is cast directly, so a configuration that does not implement
            // IPdfConfiguration throws InvalidCastException here and the module is not created.
            VorlagenDir = ( (IPdfConfiguration)Controller.DevInfo.Config ).PdfVorlagenPath;
            LogDir = ( (IPdfConfiguration)Controller.DevInfo.Config).PdfProtokolle;
            ErrDir = ((IPdfConfiguration)Controller.DevInfo.Config).PdfErr;
        }


        public IFormView View { get; set; }

        protected IParser Parser
        {
            get
            {
                // The parser is built on the first read only; later reads return the same instance
                // until ClearParser.
                return parser ?? ( parser = CreateParser() );
            }
        }

        protected string LogDir { get; }

        public Action<object, ParserFileInfo> DoAfterMove { get; set; }

        protected string ErrDir { get; }

        public object DoAfterMoveParam { get; set; }

        public string VorlagenDir { get; }

        public PropertyList GetProperties()
        {
            return this.Parser.Doc.Properties;
        }

        public IParserConfig GetConfig( int nr )
        {
            return this.Parser.GetConfig(nr);
        }

        public List<string> GetProperty( FileInfo frmFile, string property )
        {
            // Null, rather than an empty list, tells the caller the document could not be opened.
            if (!this.Parser.OpenParserDocument(frmFile))
            {
                return null;
            }

            // Doc can still be null after a successful open, which also yields null.
            return this.Parser.Doc?.GetSplittedStringProperty( property );
        }

        public virtual List<string> GetRequiredFileNames( FileInfo fileInfo )
        {
            if (!this.Parser.OpenParserDocument(fileInfo))
            {
                return null;
            }
            List<string> ret = new List<string>();
            // Entries from /CONFIGFILES come first in the result, followed by the files the
            // document itself reports as required.
            foreach (string s in this.Parser.Doc.GetSplittedStringProperty("/CONFIGFILES"))
            {
                ret.Add(s);
            }

            ret.AddRange(this.Parser.Doc.GetRequiredFiles());
            return ret;
        }

        protected void ClearParser()
        {
            parser = null;
        }


        public void Prepare( FileInfo fi )
        {
            // The old parser is dropped first so the file is opened on a freshly created parser,
            // not on one that still holds an earlier document.
            ClearParser();
            this.Parser.OpenParserDocument(fi);
        }

        public ParserFileInfo FillDocument( FileInfo fi, object target, IBefundParams masterRec, object progressHandler )
        {
            ParserFileInfo parserFile = this.Parser.Fill(fi, target, masterRec, (IProgressHandler)progressHandler);
            // Listeners are notified only after Fill returns; an exception in Fill skips the
            // notification.
            Controller.InvokeNotifyChange(UnitGlobals.DE_PDFLOADED, 0);
            return parserFile;
        }

        /// <summary>
        /// Takes the file name without extension and parses the text after its last underscore. For
        /// example, "befund_42.pdf" gives 42 and "17.pdf" gives 17. Any parse failure, such as
        /// "befund_a.pdf", is swallowed and returns null.
        /// </summary>
        protected int? GetIdFromFilename(string filename)
        {
            try
            {
                string fn = Path.GetFileNameWithoutExtension(filename);
                if (fn != null)
                {
                    string[] parts = fn.Split('_');
                    return int.Parse(parts.Length > 0 ? parts[parts.Length - 1] : fn);
                }
            }
            catch
            {
            }

            return null;
        }

        public IBefundParams GetMasterRec()
        {
            return this.Parser.GetPreservedmasterRec();
        }

        public virtual List<string> GetMasterParams( FileInfo fi )
        {
            // The open result is ignored here; if nothing was loaded, Doc may be null and the
            // method returns null.
            this.Parser.OpenParserDocument(fi);
            return this.Parser.Doc?.GetSplittedStringProperty("/PARAMS");
        }

        /// <summary>
        /// Reconnect and disconnect need no work in this module, so both return an already
        /// completed task.
        /// </summary>
        public Task OnReconnect()
        {
            return Task.CompletedTask;
        }

        public Task OnDisconnect()
        {
            return Task.CompletedTask;
        }

    }
}
