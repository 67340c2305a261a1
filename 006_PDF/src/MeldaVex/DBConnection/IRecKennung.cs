namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A record chosen by a short code and a long name.
    /// </summary>
    public interface IRecKennung
    {
        int RecId();
        string Kurz();
        string Lang();
    }
}
