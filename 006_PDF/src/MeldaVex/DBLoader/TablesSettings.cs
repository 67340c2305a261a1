/*
 * Extends the legacy settings tables with a version step. For databases at or above DB_22305 it
 * rewrites both LOG_TABLES selects so they also read TABOPTIONS.
 */
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public class TablesSettings : TablesSettingsLegacy
    {
        public void ChangeVersion(DbInfo dbVersion)
        {
            // Below that version the legacy selects stay unchanged, and the call only edits items
            // already built by the base constructor.
            if (dbVersion >= DbInfo.DB_22305)
            {
                ChangeTo22305();
            }
        }

        private void ChangeTo22305()
        {
            foreach (TableDescription table in Items)
            {
                // Table names are compared exactly and case-sensitively.
                if (table.Name.Equals("LOG_TABLES"))
                {
                    table.SqlSelect = @"SELECT TABID ID, TABNAME, SYNCWRITE, SYNCREAD, SQL_INSERT, TABOPTIONS FROM LOG_TABLES";
                }
                if (table.Name.Equals("LOG_TABLES_MOBILE"))
                {
                    table.SqlSelect = @"SELECT CAST(TABID AS INTEGER) ID, TABNAME, SYNCWRITE, SYNCREAD, TABOPTIONS FROM LOG_TABLES";
                }
            }
        }
    }
}
