using System;
using System.Collections;
using System.Linq;
using BraneRa;
using PDF.Engine.DataModuls;
using PDF.Parser.Interfaces;
using PDF.Records.EntityEnhanced;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace SketchChim.SCEngine
{
	/// <summary>
	/// The data module of the SC parser (/DATAMODUL "ParserDataSC"): the object's record sets of
	/// ParserDataObjekt. Each changed table is posted in a transaction of its own, and a record of
	/// the sketch is found again in its table by its id.
	/// </summary>
	public class ParserDataSC : ParserDataObjekt, ISCParserData
	{
		public ParserDataSC(DbController cont)
			: base(cont)
		{
		}

		/// <summary>
		/// A table that fails is rolled back and reported; the other tables are still posted.
		/// </summary>
		public override bool PostAllSeperately(ParserFileInfo destInfo)
		{
			var res = true;
			try
			{
				foreach (var recSet in GetChangedTables().ToList())
				{
					using (var datCon = DbConn.OpenDataConnection())
					using (var transaction = datCon.GetDataTransaction(!DevInfo.Config.IsPc))
					{
						// Exposed while updating so GetNewId draws ids inside this same transaction.
						CurrentTransaction = transaction;
						var posted = recSet.GetParserList.OfType<IRecBase>().Where(r => r.UpdateState != RecordBase.UpdateStates.None).Select(r => r.GetKeyId()).ToList();
						if (!recSet.Update(transaction))
						{
							res = false;
							destInfo.Success = ParserSucess.Error;
							destInfo.ErrorInfo = transaction.ErrorHandler.LastException?.Message;
							transaction.Rollback();
						}
						else
						{
							// What was posted is read back, as PostAll does: that clears a new
							// record's IsNew, so the next save updates it instead of inserting it again.
							foreach (var record in recSet.GetDbList.OfType<IRecBase>().Where(r => posted.Contains(r.GetKeyId())))
								record.Refresh(transaction);
						}
						CurrentTransaction = null;
					}
				}
				return res;
			}
			catch (Exception e)
			{
				CurrentTransaction = null;
				destInfo.Success = ParserSucess.Error;
				destInfo.ErrorInfo = e.Message;
				SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler, null);
				return false;
			}
		}

		/// <summary>
		/// The row of the table with this id, or the row that a new record of the sketch (SCID)
		/// became; null when the table holds neither.
		/// </summary>
		public IRecBase GetRecordWithID(string tablename, int? id)
		{
			if (id == null || !(GetTable(tablename) is IEnumerable rows))
				return null;
			var records = rows.OfType<IRecBase>().ToList();
			return records.FirstOrDefault(r => r.GetKeyId() == id) ?? records.FirstOrDefault(r => (r as ISCIDRec)?.GetSCID() == id);
		}
	}
}
