/*
 * Holds the short table ids written to the change log; the numbers leave gaps, and each one is
 * unique within this list.
 */
namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Table ids that the change log (TABID) records for each table.
    /// </summary>
    public static class TableIds
    {
        /// <summary>
        /// The type is short to match DsTable.TableId; IdTableStdAnw.CHANGES (81) is not among
        /// these values, so a new id must avoid it as well as every number here.
        /// </summary>
        public const short ADRESSBUCH = 1;
        public const short ADRESSE = 2;
        public const short AUFGABEN = 3;
        public const short EMISSION = 20;
        public const short FEUERSTAETTE = 23;
        public const short GEBAEUDE = 26;
        public const short KUNDE = 40;
        public const short LEISTUNG = 42;
        public const short MANGEL = 45;
        public const short OBJEKT = 52;
        public const short ORT = 54;
        public const short PARTEI = 56;
        public const short PERSON = 57;
        public const short RAUCHFANG = 60;
        public const short RAUCHFANGGRUPPE = 61;
        public const short SKETCH = 65;
        public const short STOCKWERK = 66;
        public const short TERMIN = 70;
        public const short TERMINERLEDIGT = 71;
    }
}
