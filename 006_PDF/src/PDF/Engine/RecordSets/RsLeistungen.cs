/*
 * Supplies the PLeistung record set. LoadDbList creates a RecordList over the table definition
 * chosen by the loader's database version, subscribes DoOnPostChanges before InternalLoadList
 * fills it, and returns the list.
 */
using System;
using LorleVel;
using PDF.Parser.Interfaces;
using PDF.Records.EntityEnhanced;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using PDF.Records.TableEnhanced;
using ScriptEngine;

namespace PDF.Engine.RecordSets
{
	public class RsLeistungen: ParserRecordSet<PLeistung>
	{
		public RsLeistungen(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
			: base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PLeistung> LoadDbList()
		{
			RecordList<PLeistung> temp = new RecordList<PLeistung>(DbConn, TableFactoryPdf.GetTableObjLeistung(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			InternalLoadList(temp);
			return temp;
		}
	}
}
