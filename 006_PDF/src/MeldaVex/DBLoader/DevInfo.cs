/*
 * Pairs the configuration with the loader, so the device's settings can be reloaded from a
 * connection and its server role queried.
 */
using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public class DevInfo : IDevInfo
    {
        public DevInfo(IDbConfiguration config, IDbLoader dbLoader)
        {
            Config = config;
            // A loader that does not implement IDbLoaderAnwender leaves this null, and IsServer
            // and LoadConfiguration then fail.
            DbLoader = dbLoader as IDbLoaderAnwender;
        }

        public IDbConfiguration Config { get; }

        public IDbLoaderAnwender DbLoader { get; }

        public bool IsServer => DbLoader.IsServer;

        public void LoadConfiguration(IDbConnectionModul dbConn)
        {
            Config.ReloadConfiguration();
            DbLoader.LoadDbConfiguration(dbConn, Config);
        }


    }
}
