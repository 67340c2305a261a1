namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Table ids of the standard tables.
    /// </summary>
    public enum IdTableStdAnw
    {
        CHANGES = 81
    }
}
