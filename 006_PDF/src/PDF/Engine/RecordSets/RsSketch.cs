/*
 * Defines four parser record sets, for PSketch, PGebaeude, PStockwerk and PRauchfanggruppe, all
 * built on one pattern. LoadDbList creates a RecordList over the table definition for the loader's
 * database version, subscribes DoOnPostChanges and, when one was given, the external-object
 * handler, and only then loads the list. Each set treats a record whose GetSCID() returns -1 as
 * deleted. Each has two constructors; the one without a handler leaves DoOnExternalObject null, so
 * GetExternalObject is not subscribed.
 */
using System;
using PDF.Parser.Interfaces;
using PDF.Records.EntityEnhanced;
using PDF.Records.TableEnhanced;
using ScriptEngine;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;

namespace PDF.Engine.RecordSets
{
	public class RsSketch : ParserRecordSet<PSketch>
	{
		/// <summary>
		/// Optional handler for the list's GetExternalObject event, assigned only by the
		/// four-argument-plus-handler constructor.
		/// </summary>
		readonly GetObjectEventHandler DoOnExternalObject;

		protected override bool IsDeleted(PSketch parsedRec)
		{
			if (parsedRec.GetSCID() == -1)
				return true;
			return false;
		}

		public RsSketch(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, GetObjectEventHandler DoOnExternalObject, String tableName)
			: 
			base(cont, scriptData, doOnPrepareLoad, tableName)
		{ 
			this.DoOnExternalObject = DoOnExternalObject;
		}

		public RsSketch(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
			:
			base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }
		
		protected override RecordList<PSketch> LoadDbList()
		{
			RecordList<PSketch> temp = new RecordList<PSketch>(DbConn, TableFactoryPdf.GetTableObjSketch(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			// Subscribed before InternalLoadList runs, and skipped when the handler is null.
			if (DoOnExternalObject != null)
			{
				temp.GetExternalObject += DoOnExternalObject;
			}
			InternalLoadList(temp);
			return temp;
		}
	}

	/// <summary>
	/// Follows the RsSketch pattern for PGebaeude records, using GetTableObjGebaeude.
	/// </summary>
	public class RSGebaeude : ParserRecordSet<PGebaeude>
	{
		/// <summary>
		/// Stays null when the constructor without a handler is used.
		/// </summary>
		readonly GetObjectEventHandler DoOnExternalObject;

		protected override bool IsDeleted(PGebaeude parsedRec)
		{
			if (parsedRec.GetSCID() == -1)
				return true;
			return false;
		}
		
		public RSGebaeude(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, GetObjectEventHandler DoOnExternalObject, String tableName)
			: 
			base(cont, scriptData, doOnPrepareLoad, tableName)
		{ 
			this.DoOnExternalObject = DoOnExternalObject;
		}
		
		public RSGebaeude(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
			: base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PGebaeude> LoadDbList()
		{
			RecordList<PGebaeude> temp = new RecordList<PGebaeude>(DbConn, TableFactoryPdf.GetTableObjGebaeude(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			// Attached only when a handler was passed, and always before the list is loaded.
			if (DoOnExternalObject != null)
			{
				temp.GetExternalObject += DoOnExternalObject;
			}
			InternalLoadList(temp);
			return temp;
		}
	}

	/// <summary>
	/// Follows the RsSketch pattern for PStockwerk records, using GetTableObjStockwerk.
	/// </summary>
	public class RSStockwerk : ParserRecordSet<PStockwerk>
	{
		readonly GetObjectEventHandler DoOnExternalObject;
		
		protected override bool IsDeleted(PStockwerk parsedRec)
		{
			if (parsedRec.GetSCID() == -1)
				return true;
			return false;
		}

		public RSStockwerk (DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, GetObjectEventHandler DoOnExternalObject, String tableName)
			: 
			base(cont, scriptData, doOnPrepareLoad, tableName)
		{ 
			this.DoOnExternalObject = DoOnExternalObject;
		}

		public RSStockwerk(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
		:
		base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PStockwerk> LoadDbList()
		{
			RecordList<PStockwerk> temp = new RecordList<PStockwerk>(DbConn, TableFactoryPdf.GetTableObjStockwerk(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			// Same conditional subscription as in RsSketch, done before InternalLoadList.
			if (DoOnExternalObject != null)
			{
				temp.GetExternalObject += DoOnExternalObject;
			}
			InternalLoadList(temp);
			return temp;
		}
	}

	/// <summary>
	/// Follows the RsSketch pattern for PRauchfanggruppe records, using GetTableObjRauchfanggruppe.
	/// </summary>
	public class RSRauchfanggruppe : ParserRecordSet<PRauchfanggruppe>
	{
		readonly GetObjectEventHandler DoOnExternalObject;

		protected override bool IsDeleted(PRauchfanggruppe parsedRec)
		{
			if (parsedRec.GetSCID() == -1)
				return true;
			return false;
		}

		public RSRauchfanggruppe(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, GetObjectEventHandler DoOnExternalObject, String tableName)
			: 
			base(cont, scriptData, doOnPrepareLoad, tableName)
		{ 
			this.DoOnExternalObject = DoOnExternalObject;
		}

		public RSRauchfanggruppe(DbController cont, IScriptData scriptData, PrepareLoadDelegate doOnPrepareLoad, String tableName)
			:
			base(cont, scriptData, doOnPrepareLoad, tableName)
		{ }

		protected override RecordList<PRauchfanggruppe> LoadDbList()
		{
			RecordList<PRauchfanggruppe> temp = new RecordList<PRauchfanggruppe>(DbConn, TableFactoryPdf.GetTableObjRauchfanggruppe(Controller.DevInfo.DbLoader.DbVersion));
			temp.PostChanges += DoOnPostChanges;
			// The handler is wired up only if one was supplied, before loading begins.
			if (DoOnExternalObject != null)
			{
				temp.GetExternalObject += DoOnExternalObject;
			}
			InternalLoadList(temp);
			return temp;
		}
	}
}
