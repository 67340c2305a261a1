/*
 * Looks up one surcharge row by its key and returns its percentage or amount, with zero when the
 * key is empty or nothing matches. ReloadTables drops the cached list, so the next lookup reads
 * the table again.
 */
using System;
using System.Linq;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using QuaneNo.Base;
using QuaneNo.Records;

namespace AppChim.Engine.Preisberechnung
{
	/// <summary>
	/// Data module "Erschwernisse": the difficulty surcharges of the ERSCHWERNIS table, loaded
	/// once on the first lookup.
	/// </summary>
	public class DataErschwernisse : DataModulBase, IDataErschwernisse
	{
		private RecordList<EErschwernis> erschwernisse;

		public DataErschwernisse(DbController cont) : base(cont)
		{
		}

		public float GetErschwernisZuschlag(string kennung)
		{
			return Find(kennung)?.Zuschlag ?? 0f;
		}

		public double GetErschwernisBetrag(string kennung)
		{
			return Find(kennung)?.Betrag ?? 0.0;
		}

		protected override void ReloadTables()
		{
			erschwernisse = null;
		}

		private EErschwernis Find(string kennung)
		{
			if (string.IsNullOrEmpty(kennung))
				return null;
			if (erschwernisse == null)
			{
				erschwernisse = new RecordList<EErschwernis>(DbConn, TableFactory.GetTableErschwernis(DevInfo.DbLoader.DbVersion));
				erschwernisse.Load();
			}
			// The stored key is trimmed and case is ignored, so "AB" matches a stored "ab ". The
			// first matching row wins.
			return erschwernisse.FirstOrDefault(p => kennung.Equals(p.Kennung?.Trim(), StringComparison.InvariantCultureIgnoreCase));
		}
	}
}
