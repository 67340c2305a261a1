/*
 * Holds the data behind the overview screen: the selected Objekt, its Feuerstaetten and
 * Rauchfaenge, and the Jahresobjekte list. Each is loaded from the database on first read and then
 * kept. GetDBRecordList hands out per-table copies of these lists, cached in DbRecords, and
 * assigning Objekt drops every per-object cache. Record edits go to the RecordHolderOverview and
 * are then reported through OnRecordsChange.
 */
using BraneRa;
using PDF.Parser.Interfaces;
using SCRecords.EntityEnhanced;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using System.Linq;
using LorleVel;
using QuaneNo.Base;
using QuaneNo.Records;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using Xamarin.Forms;

namespace SketchChim.SCEngine
{
	public class DataModulOverview : DataModulSketchChim
	{
		private SCObjekt objekt;
		/// <summary>
		/// Hides the base Objekt. Assigning drops the cached Feuerstaetten, Rauchfaenge and all
		/// DbRecords entries, so the next reads load data for the new object.
		/// </summary>
		public new SCObjekt Objekt
		{
			get => objekt; set
			{
				objekt = value;
				feuerstaetten = null;
				rauchfaenge = null;
				DbRecords = new();
			}
		}


		private RecordList<RecordFeuer> feuerstaetten;
		private RecordList<RecordFang> rauchfaenge;
		public Dictionary<StaticPropInfo, List<IRecId>> DbRecords = new();
		public SynchronizedCollection<ISCDrawRecord> Records => RecordHolder.Records;
		public List<ISCMainViewData> ViewDatas { get => RecordHolder.ViewDatas; set => RecordHolder.ViewDatas = value; }
		public RecordHolderOverview RecordHolder = new();

		public LoadingType LoadType = LoadingType.FROMFILE;


		public SCPropertiesConfiguration scpc = new SCPropertiesConfiguration();

		public DataModulOverview(DbController cont) : base((ControllerSketchChim)cont)
		{
		}

		public void HandlePropertyChange(ISCDrawRecord record, SCProperty changedProperty)
		{

		}

		/// <summary>
		/// The first call per table stores FindList's result, even a null one, and later calls
		/// return that same instance until Objekt is assigned again. A null table gives null.
		/// </summary>
		public List<IRecId> GetDBRecordList(StaticPropInfo? table)
		{
			if (table == null)
				return null;
			if (!DbRecords.ContainsKey(table.Value))
			{
				DbRecords.Add(table.Value, FindList(table.Value));
			}

			return DbRecords[table.Value];
		}


		/// <summary>
		/// Each case copies the loaded RecordList into a new List&lt;IRecId&gt;.
		/// REC_VERBINDUNGSSTUECK and REC_FEUERSTAETTE both yield Feuerstaetten, and other tables
		/// yield null.
		/// </summary>
		private List<IRecId> FindList(StaticPropInfo table)
		{
			switch (table)
			{

				case StaticPropInfo.REC_OBJEKT:
					return Jahresobjekte == null ? null : new(Jahresobjekte);
				case StaticPropInfo.REC_VERBINDUNGSSTUECK:
					return Feuerstaetten == null ? null : new(Feuerstaetten);
				case StaticPropInfo.REC_FEUERSTAETTE:
					return Feuerstaetten == null ? null : new(Feuerstaetten);
				case StaticPropInfo.REC_RAUCHFANG:
					return Rauchfaenge == null ? null : new(Rauchfaenge);
				default:
					return null;
			}

		}

		private RecordList<RecordFang> Rauchfaenge
		{
			get
			{
				if (Objekt != null && rauchfaenge == null)
				{
					TableDescription td = TableFactorySC.GetRauchfaenge(DevInfo.DbLoader.DbVersion);
					td.GetParameterByName("@OBJEKT").Value = Objekt.Nummer;
					rauchfaenge = new RecordList<RecordFang>(DbConn, td);
					rauchfaenge.Load();
				}
				return rauchfaenge;
			}
		}


		private RecordList<RecordFeuer> Feuerstaetten
		{
			get
			{
				if (Objekt != null && feuerstaetten == null)
				{
					TableDescription td = TableFactorySC.GetFeuerstaetten(DevInfo.DbLoader.DbVersion);
					td.GetParameterByName("@OBJEKT").Value = Objekt.Nummer;
					feuerstaetten = new RecordList<RecordFeuer>(DbConn, td);
					feuerstaetten.Load();
				}
				return feuerstaetten;
			}
		}



		private RecordList<SCObjekt> jahresobjekte;
		public RecordList<SCObjekt> Jahresobjekte
		{
			get
			{
				// WPF loads through LoadJahresobjekte and Android through LoadObjekte. On other
				// platforms the field stays null, so each read repeats the check and returns null.
				if (jahresobjekte == null)
				{

					switch (Device.RuntimePlatform)
					{
						case Device.WPF:
							jahresobjekte = (RecordList<SCObjekt>)LoadJahresobjekte("", "", "");
							break;
						case Device.Android:
							jahresobjekte = (RecordList<SCObjekt>)LoadObjekte("");
							break;
						default:
							break;
					}

				}
				return jahresobjekte;
			}

		}


		public IRecordList LoadObjekte(string nummer)
		{
			TableDescription td = TableFactorySC.GetObjekteSelection(DevInfo.DbLoader.DbVersion);
			td.GetParameterByName("@NUMMER").Value = $"%{nummer}%";
			jahresobjekte = new RecordList<SCObjekt>(DbConn, td);


			jahresobjekte.Load();
			return jahresobjekte;
		}

		public IRecordList LoadJahresobjekte(string nummer, string name, string strasse)
		{
			TableDescription td = TableFactorySC.GetObjekteSelection(DevInfo.DbLoader.DbVersion);
            td.GetParameterByName("@NUMMER").Value = $"%{nummer}%";
			jahresobjekte = new RecordList<SCObjekt>(DbConn, td);

			jahresobjekte.Load();
			return jahresobjekte;
		}


		void OnRecordsChange(ISCDrawRecord rec, CollectionChange cc)
		{
		}

		public enum CollectionChange { ONADD, ONREMOVE, ONREPLACE, ONCLEAR }
		#region I.O.

		public enum LoadingType { FROMFILE, FROMDB, NONE }

		public bool DeleteRecord(ISCDrawRecord rec)
		{

			if (RecordHolder.DeleteRecord(rec))
			{
				OnRecordsChange(rec, CollectionChange.ONREMOVE);
				return true;
			}

			return false;
		}



		public bool AddRecord(ISCDrawRecord rec)
		{
			if (RecordHolder.AddRecord(rec))
			{
				OnRecordsChange(rec, CollectionChange.ONADD);
				return true;
			}
			return false;
		}


		public bool ReplaceFirstFoundRecord(ISCDrawRecord rec)
		{

			if (RecordHolder.ReplaceFirstFoundRecord(rec))
			{
				OnRecordsChange(rec, CollectionChange.ONREPLACE);
				return true;
			}
			return false;
		}



		public void ClearRecords()
		{
			RecordHolder?.Clear();
			OnRecordsChange(null, CollectionChange.ONCLEAR);
		}



		/// <summary>
		/// Reports ONADD even when InsertAtDummy skipped the record, either because no dummy of typ
		/// exists or because the record is already listed.
		/// </summary>
		public void InsertIntoViewAtDummy(SynchronizedCollection<ISCDrawRecord> list, string typ, ISCDrawRecord rec)
		{
			RecordHolderBase.InsertAtDummy(list, typ, rec);
			OnRecordsChange(rec, CollectionChange.ONADD);

		}



		/// <summary>
		/// Only the first view data of that ViewType is changed, under the same SyncRoot lock the
		/// holder uses.
		/// </summary>
		public void RemoveFromView(ViewType vt, ISCDrawRecord rec)
		{
			ISCMainViewData td = RecordHolder.ViewDatas.FirstOrDefault(x => x.ViewType == vt);
			if (td == null) return;
			lock (td.ShownRecords.SyncRoot)
			{
				td.ShownRecords.Remove(rec);
			}
			OnRecordsChange(rec, CollectionChange.ONREMOVE);
		}

		public void LoadRecordsIntoViews()
		{
			RecordHolder?.LoadRecordsIntoViews();
		}




		/// <summary>
		/// There is no parser here: CreateParser and MoveData throw NotSupportedException, so the
		/// inherited Parser property fails too.
		/// </summary>
		protected override IParser CreateParser()
		{
			throw new NotSupportedException();
		}

		public override PDF.Parser.Interfaces.ParserFileInfo MoveData(object progresshandler)
		{
			throw new NotSupportedException();
		}
		#endregion I.O.
	}


}
