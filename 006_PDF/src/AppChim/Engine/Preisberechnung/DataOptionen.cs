using System;
using System.Linq;
using LorleVel;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using QuaneNo.Base;
using QuaneNo.Records;

namespace AppChim.Engine.Preisberechnung
{
	/// <summary>
	/// Data module "Optionen": the name/value options of the OPTIONS table, loaded once on the
	/// first lookup. A missing option reads as null, or false.
	/// </summary>
	public class DataOptionen : DataModulBase, IDataOptionen
	{
		private RecordList<EOptions> optionen;

		public DataOptionen(DbController cont) : base(cont)
		{
		}

		public string GetStrOption(string name)
		{
			if (optionen == null)
			{
				optionen = new RecordList<EOptions>(DbConn, TableFactory.GetTableOptions(DevInfo.DbLoader.DbVersion));
				optionen.Load();
			}
			return optionen.FirstOrDefault(p => name.Equals(p.Name, StringComparison.InvariantCultureIgnoreCase))?.Wert;
		}

		public bool GetBoolOption(string name)
		{
			return MhFunctions.IsTrue(GetStrOption(name));
		}

		protected override void ReloadTables()
		{
			optionen = null;
		}
	}
}
