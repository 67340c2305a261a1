using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    /// <summary>
    /// A loader that knows the database's users (ANWENDER) and which one this device is.
    /// </summary>
    public interface IDbLoaderAnwender : IDbLoader
    {
        RecordAnwender DieserAnwender { get; }
        RecordList<RecordAnwender> Anwender { get; }
        bool IsServer { get; }
    }
}
