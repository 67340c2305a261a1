namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Database type of a member marked with DbProperty.
    /// </summary>
    public enum DataBaseTypes
    {
        dbtString,
        dbtBoolean
    }
}
