/*
 * Adjusts table descriptions to the connected database by matching the upper-cased table name. For
 * a matched name it sets a fixed TableId and removes fields depending on the Mobile flag or on a
 * DbVersion below 22101. Both public overloads change the object passed in and return that same
 * object, so any holder of it sees the changes. The DsTable overload makes its own mobile checks,
 * then hands selected tables to ConvertDsTable, which holds the per-table field removals.
 */
using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Base.TablesEnhanced
{
	public class TableFactoryLegacy
	{
		/// <summary>
		/// ANWENDER keeps its TableId as is. For example, ERSCHWERNIS at DbVersion 22100 gets
		/// TableId 22 and loses BETRAG and ZUSCHLAG, while at 22101 it keeps both.
		/// </summary>
		public static TableDescription ConvertTable(DbInfo dbVersion, TableDescription table)
		{
			switch (table.Tablename.ToUpper())
			{
				case "MOBILECHANGES":
					table.TableId = 80;
					return table;
				case "ERSCHWERNIS":
					table.TableId = 22;
					if (dbVersion.DbVersion < 22101)
					{
						table.RemoveField("BETRAG");
						table.RemoveField("ZUSCHLAG");
					}
					return table;
				case "AUFTRAG":
					table.TableId = 86;
					return table;
				case "ARBEIT":
					table.TableId = 87;
					return table;
				case "ANWENDER":
					return GetTableAnwender(dbVersion, table);
				default:
					return table;
			}

		}

		/// <summary>
		/// On a mobile database, LASTCHANGEID is removed first, before any name match. ORT,
		/// ADRESSE, PARTEI and ADRESSBUCH get their TableId either way but reach ConvertDsTable
		/// only when Mobile is set. PERSON gets TableId 57 and no field changes.
		/// </summary>
		public static ISqlGenerator ConvertTable(DbInfo dbVersion, DsTable table)
		{
			if (dbVersion.Mobile)
			{
				table.RemoveField("LASTCHANGEID");
			}

			string tablename = table.Name.ToUpper();
			switch (tablename)
			{
				case "ORT":
					table.TableId = 54;
					if (!dbVersion.Mobile)
						return table;
					return ConvertDsTable(dbVersion, table);
				case "ADRESSE":
					table.TableId = 2;
					if (!dbVersion.Mobile)
						return table;
					return ConvertDsTable(dbVersion, table);
				case "PARTEI":
					table.TableId = 56;
					if (!dbVersion.Mobile)
						return table;
					return ConvertDsTable(dbVersion, table);
				case "ADRESSBUCH":
					table.TableId = 1;
					if (!dbVersion.Mobile)
						return table;
					return ConvertDsTable(dbVersion, table);
				// MOBILECHANGES, AUFTRAG and ARBEIT fall through to the default case of
				// ConvertDsTable, so only their TableId changes.
				case "MOBILECHANGES":
					table.TableId = 80;
					return ConvertDsTable(dbVersion, table);
				case "ERSCHWERNIS":
					table.TableId = 22;
					return ConvertDsTable(dbVersion, table);
				case "AUFTRAG":
					table.TableId = 86;
					return ConvertDsTable(dbVersion, table);
				case "ARBEIT":
					table.TableId = 87;
					return ConvertDsTable(dbVersion, table);
				case "ANWENDER":
					return ConvertDsTable(dbVersion, table);
				case "PERSON":
					table.TableId = 57;
					return table;
				default:
					return table;
			}
		}

		/// <summary>
		/// Uses the same version cut and field names as the ANWENDER case of ConvertDsTable, so a
		/// change to these removals has to be made in both.
		/// </summary>
		private static TableDescription GetTableAnwender(DbInfo dbVersion, TableDescription table)
		{
			if (dbVersion.DbVersion < 22101)
			{
				table.RemoveField("KASSAKONTO");
				table.RemoveField("AUFTRAGLFDNR");
				table.RemoveField("NR");
			}

			return table;
		}

		private static ISqlGenerator ConvertDsTable(DbInfo dbVersion, DsTable dsTable)
		{
			switch (dsTable.Name.ToUpper())
			{
				case "ADRESSE":
					if (dbVersion.Mobile)
					{
						dsTable.RemoveField("GEBIET");
						dsTable.RemoveField("GEMEINDENR");
						dsTable.RemoveField("STRASSENKENNZIFFER");
					}

					return dsTable;
				case "ORT":
					if (dbVersion.Mobile)
					{
						dsTable.RemoveField("ORTKENNZIFFER");
					}

					return dsTable;
				case "ADRESSBUCH":
					if (dbVersion.Mobile)
					{
						dsTable.RemoveField("PERSONHISTORYID");
					}

					return dsTable;
				case "PARTEI":
					if (dbVersion.Mobile)
					{
						dsTable.RemoveField("SORTWGSNR");
						dsTable.RemoveField("OUTLOOKID");
						dsTable.RemoveField("GWZ1");
						dsTable.RemoveField("GWZ2");
						dsTable.RemoveField("GWZ3");
						dsTable.RemoveField("PARTEINAMEAUFRECHNUNG");
					}
					return dsTable;
				case "ANWENDER":
					if (dbVersion.DbVersion < 22101)
					{
						dsTable.RemoveField("KASSAKONTO");
						dsTable.RemoveField("AUFTRAGLFDNR");
						dsTable.RemoveField("NR");
					}
					return dsTable;
				case "ERSCHWERNIS":
					if (dbVersion.DbVersion < 22101)
					{
						dsTable.RemoveField("BETRAG");
						dsTable.RemoveField("ZUSCHLAG");
					}
					return dsTable;
				default:
					return dsTable;
			}
		}
	}
}
