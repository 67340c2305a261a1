/*
 * Adapts table descriptions to older database layouts. For the ANWENDER table, databases with a
 * version below 22101 lose the KASSAKONTO, AUFTRAGLFDNR and NR fields. For mobile databases, the
 * DsTable overload removes LASTCHANGEID from every table it gets. Tables are changed in place and
 * the same instance is returned.
 */
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public static class TableAnwenderLegacy
    {

        #region legacy column check

        public static TableDescription ConvertTable(DbInfo dbVersion, TableDescription table)
        {
            // The name check ignores case; any other table is returned untouched.
            return table.Tablename.ToUpper()=="ANWENDER" ? GetTableAnwender(dbVersion, table) : table;
        }

        public static ISqlGenerator ConvertTable(DbInfo dbVersion, DsTable table)
        {
            if (dbVersion.Mobile)
            {
                // This runs before the name check, so it applies to every table on a mobile
                // database.
                table.RemoveField("LASTCHANGEID");
            }
            return table.Name.ToUpper() == "ANWENDER" ? ConvertDsTable(dbVersion, table) : table;
        }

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
            if (dsTable.Name.ToUpper() == "ANWENDER")
            {
                if (dbVersion.DbVersion < 22101)
                {
                    dsTable.RemoveField("KASSAKONTO");
                    dsTable.RemoveField("AUFTRAGLFDNR");
                    dsTable.RemoveField("NR");
                }

                return dsTable;
            }

            return dsTable;
        }

        #endregion
        }
}
