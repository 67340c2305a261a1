namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A record with a text column of "name:\tvalue" lines that StringFeldHandler reads and writes.
    /// </summary>
    public interface IStringFeldRecord
    {
        string Stringfeld { get; set; }
        void SetValue(string paramName, object value);
    }
}
