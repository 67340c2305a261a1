using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    /// <summary>
    /// This device's configuration and the database loader that knows its user.
    /// </summary>
    public interface IDevInfo
    {
        IDbConfiguration Config { get; }
        IDbLoaderAnwender DbLoader { get; }
        bool IsServer { get; }
        void LoadConfiguration(IDbConnectionModul dbConn);
    }
}
