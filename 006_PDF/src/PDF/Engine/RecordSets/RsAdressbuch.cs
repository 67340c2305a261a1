/*
 * Supplies the PAdressbuch record set. LoadDbList builds a RecordList over the address book table
 * definition for the loader's database version, subscribes DoOnPostChanges before InternalLoadList
 * fills it, and returns the filled list.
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
	public class RsAdressbuch : ParserPersonRecordSet<PAdressbuch>
	{
		public RsAdressbuch(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
			: base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PAdressbuch> LoadDbList()
		{
			RecordList<PAdressbuch> temp = new RecordList<PAdressbuch>(DbConn, TableFactoryPdf.GetTableAdressbuch(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			InternalLoadList(temp);
			return temp;
		}
	}
}
