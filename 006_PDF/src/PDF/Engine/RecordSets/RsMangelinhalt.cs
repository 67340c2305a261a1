/*
 * Supplies the PMangelinhalt record set. LoadDbList creates a RecordList for the version-specific
 * table definition, subscribes DoOnPostChanges, lets InternalLoadList fill it and returns it.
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
	public class RsMangelinhalt: ParserRecordSet<PMangelinhalt>
	{
		public RsMangelinhalt(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
			: base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PMangelinhalt> LoadDbList()
		{
			RecordList<PMangelinhalt> temp = new RecordList<PMangelinhalt>(DbConn, TableFactoryPdf.GetTableObjMangelinhalt(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			InternalLoadList(temp);
			return temp;
		}
	}
}
