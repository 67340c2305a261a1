namespace MeldaVex.DBConnection
{
    /// <summary>
    /// State of a CHANGES row.
    /// </summary>
    public static class StateChangesEntry
    {
        public const short Queued = 0;
    }
}
