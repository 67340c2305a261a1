/*
 * Provides the PMangel record set, loaded like the other parser record sets but with its own
 * deletion rule.
 */
using System;
using PDF.Parser.Interfaces;
using PDF.Records.EntityEnhanced;
using PDF.Records.TableEnhanced;
using ScriptEngine;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace PDF.Engine.RecordSets
{
	public class RsMangel : ParserRecordSet<PMangel>
	{
		public RsMangel(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName) 
			: base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PMangel> LoadDbList()
		{
			// The table definition depends on the loader's database version, and DoOnPostChanges
			// is attached before the list is filled.
			RecordList<PMangel> temp = new RecordList<PMangel>(DbConn, TableFactoryPdf.GetTableObjMangel(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			InternalLoadList(temp);
			return temp;
		}

		protected override bool IsDeleted(PMangel parsedRec)
		{
			// A record counts as deleted only when its status is 10 and it already has an Id.
			return parsedRec.Status == 10 && parsedRec.Id != null;
		}
	}
}
