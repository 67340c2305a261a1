/*
 * Abstract base for data modules that work through a PDF parser. The parser is created on first
 * use by the subclass's CreateParser and kept until ClearParser is called. The controller's change
 * notifications are routed to the overridable OnNotifyChange. The class also draws new ids from
 * the database and reads ids back out of file names.
 */
using PDF.Parser.Interfaces;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using QuaneNo.Base;
using LorleVel;
using MeldaVex.DBConnection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using MhEntityFramework;
using BraneRa;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using MeldaVex.DBLoader;
using System.Linq;
using Newtonsoft.Json;
using QuaneNo.Records;
using Task = System.Threading.Tasks.Task;
using SCRecords.EntityEnhanced;
using SketchChim.SCViewData;
using SketchChim.SCProperties;

namespace SketchChim.SCEngine
{
	public abstract class DataModulSCParser : DataModulBase, IParserBaseModul, ISCViewModel
	{

		/// <summary>
		/// Klasse zum Einlesen und Modifizieren von pdf-Dateien
		/// </summary>
		protected abstract IParser CreateParser();

		private IParser parser;
		protected IParser Parser
		{
			get
			{
				if (parser == null)
				{
					parser = CreateParser();
				}
				return parser;
			}
		}

		public string VorlagenDir { get; }
		public Action<object, ParserFileInfo> DoAfterMove { get; set; }
		public object DoAfterMoveParam { get; set; }
		public abstract ParserFileInfo MoveData(object progresshandler);
		protected DataModulSCParser(DbController ctrl) : base(ctrl)
		{

			ctrl.OnNotifyChange += OnNotifyChange;
		}


		/// <summary>
		/// löscht den aktuellen Parser, so wird beim nächsten Zugriff auf den Parser ein neuer erstellt
		/// </summary>
		public void ClearParser()
		{
			parser = null;
		}

		protected virtual void OnNotifyChange(object sender, ControllerBase.NotifyChangeEventArgs e)
		{

		}

		public ParserFileInfo FillDocument(FileInfo fi, object target, IBefundParams masterRec, object progressHandler)
		{
			throw new NotSupportedException();
		}


		/// <summary>
		/// Opens a connection and a transaction only to call GetNextId; both are disposed before
		/// the id is returned.
		/// </summary>
		public int? GetNewFileName()
		{
			int? result;
			using (IDataConnection conn = DbConn.OpenDataConnection())
			{
				using (IDataTransaction trans = conn.GetDataTransaction(false))
				{
					result = GetNextId(trans);
				}
			}
			return result;
		}


		/// <summary>
		/// Takes the text after the last underscore of the bare file name, so "Objekt_42.sc" gives
		/// 42. A name without an underscore is parsed whole, and any parse failure yields null.
		/// </summary>
		protected int? GetIdFromFilename(string filename)
		{
			try
			{
				var fn = Path.GetFileNameWithoutExtension(filename);
				if (fn != null)
					return int.Parse(fn.Split('_').LastOrDefault() ?? fn);
			}
			catch
			{

			}
			return null;
		}

		public IBefundParams GetMasterRec()
		{
			return Parser.GetPreservedmasterRec();
		}

		/// <summary>
		/// Opens the file in the parser first, so Doc reflects this file; the result is null when
		/// no document is open.
		/// </summary>
		public virtual List<string> GetMasterParams(FileInfo fi)
		{
			Parser.OpenParserDocument(fi);
			return Parser.Doc?.GetSplittedStringProperty("/PARAMS");
		}

		public async Task OnReconnect()
        {
            await Task.CompletedTask;
        }

        public Task OnDisconnect()
        {
            return Task.CompletedTask;
        }
    }

}
