/*
 * Builds the table descriptions the price calculation loads its records with. GetTablePreise reads
 * each price row together with its tariff and that tariff's account from one joined select. The
 * tariff and account columns are kept apart by the prefixes T_ and K_, and each set is declared as
 * a sub-table. RecordTarifPreis.RegisterSubRecord then assigns those sub-records to Tarif and
 * Kontoname by their type. The work and order tables are passed through unchanged from
 * TableFactory.
 */
using System.Data;
using MeldaVex.DBConnection;
using QuaneNo.Base;

namespace QuaneNo.Records
{
	/// <summary>
	/// Tables of the price calculation (DataPreisberechnung).
	/// </summary>
	public static class TableFactoryPreisberechnung
	{
		/// <summary>
		/// The prices of one tariff (@Tarif) in one price class (@Preisklasse), newest first, each
		/// with its tariff (columns T_...) and account (columns K_...) as sub-records.
		/// </summary>
		public static TableDescription GetTablePreise(DbInfo dbVersion)
		{
			// The inner JOIN drops prices whose tariff number has no TARIF row. The LEFT JOIN
			// keeps a tariff without an account, whose K_ columns are then null. Sorting by DATUM
			// descending puts the newest price first.
			var table = new TableDescription("TARIFPREIS")
			{
				DbInfo = dbVersion,
				AutoGenerateChangeSql = false,
				RecordType = typeof(RecordTarifPreis),
				SqlSelect = @"SELECT P.ID, P.TARIF, P.PREISKLASSE, P.DATUM, P.HAUPTBETRAG, P.NEBENBETRAG, P.MINDESTBETRAG,
							P.ZUSATZBETRAG, P.OBJEKTBETRAG, P.PREIS1, P.PREIS2, P.PREIS3, P.PREIS4, P.EINZELZUSCHLAG,
							P.TARIFTYP, P.GRUNDGESCHOSSE, P.NAME,
							T.ID T_ID, T.TARIFNR T_TARIFNR, T.NAME T_NAME, T.NAME2 T_NAME2, T.EINHEITHL T_EINHEITHL,
							T.KONTONAME T_KONTONAME, T.VERBUNDTARIF T_VERBUNDTARIF,
							K.ID K_ID, K.BEZEICHNUNG K_BEZEICHNUNG, K.UST_PROZ K_UST_PROZ
							FROM TARIFPREIS P
							JOIN TARIF T ON T.TARIFNR = P.TARIF
							LEFT JOIN KONTONAME K ON K.ID = T.KONTONAME",
				SqlCondition = "WHERE P.TARIF = @Tarif AND P.PREISKLASSE = @Preisklasse",
				SqlOrder = "ORDER BY P.DATUM DESC",
				Parameters =
				{
					new SqlParameterData("@Tarif", DbType.String, 10),
					new SqlParameterData("@Preisklasse", DbType.Int16),
				},
				ParameterCreated = true
			};
			// The tariff is read from the T_-prefixed columns of the same row, starting at T_ID.
			table.AddSubTable(new TableDescription("TARIF")
			{
				AutoGenerateChangeSql = false,
				RecordType = typeof(ETarif),
				FirstFieldName = "T_ID",
				FieldPrefix = "T_",
			});
			// The account comes from the K_ columns in the same way. It may be empty when the LEFT
			// JOIN finds no match.
			table.AddSubTable(new TableDescription("KONTONAME")
			{
				AutoGenerateChangeSql = false,
				RecordType = typeof(EKontoname),
				FirstFieldName = "K_ID",
				FieldPrefix = "K_",
			});
			return table;
		}

		/// <summary>
		/// Both passthroughs hand back TableFactory's descriptions as they are.
		/// </summary>
		public static TableDescription GetTableArbeit(DbInfo dbVersion)
		{
			return TableFactory.GetTableArbeit(dbVersion);
		}

		public static TableDescription GetTableAuftrag(DbInfo dbVersion)
		{
			return TableFactory.GetTableAuftrag(dbVersion);
		}
	}
}
