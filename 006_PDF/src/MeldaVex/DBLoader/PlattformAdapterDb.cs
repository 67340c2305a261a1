/*
 * Platform adapter that, in Initialize, builds the database connection and loader through
 * overridable factory methods, links them and loads the device configuration through DevInfo. It
 * also passes the connection's requests to change the database file on to the controller as
 * notification DbFileChangeRequest.
 */
using System.Xml.Serialization;
using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public abstract class PlattformAdapterDb : AbstractPlattformAdapter, IDbPlattformAdapter
    {
        private const int DbFileChangeRequest = 362;

        private IDbLoader dbLoader;
        private IDbConnectionModul dbConn;
        private IDevInfo devInfo;

        protected IDbLoader DbLoader => dbLoader;

        public IDbConnectionModul DbConn => dbConn;

        public IDevInfo DevInfo => devInfo;

        public new IDbConfiguration Configuration => base.Configuration as IDbConfiguration;

        public override void Initialize()
        {
            // The order matters: the connection must exist before the loader is attached to it,
            // and DevInfo needs both before it loads. The factory methods return null unless
            // overridden, which fails at the event subscription.
            base.Initialize();
            dbConn = CreateDbConnectionModul();
            DbConn.OnChangeDbFileRequest += DbConn_OnChangeDbFileRequest;
            dbLoader = CreateDbLoader();
            DbConn.SetDbLoader(DbLoader);
            devInfo = new DevInfo(Configuration, DbLoader);
            DevInfo.LoadConfiguration(DbConn);
        }
        
        private void DbConn_OnChangeDbFileRequest(object sender, ChangeDbFileRequestEventArgs e)
        {
            var evArgs = new ControllerBase.NotifyChangeEventArgs(DbFileChangeRequest, e);
            InvokeNotifyChange(evArgs);
            // Listeners may replace or modify the parameter. A RetryChange decision found there is
            // copied back to the connection's event arguments.
            if (evArgs.Parameter is ChangeDbFileRequestEventArgs args)
            {
                e.RetryChange = args.RetryChange;
            }
        }

        protected virtual IDbConnectionModul CreateDbConnectionModul()
        {
            return null;
        }

        protected virtual IDbLoader CreateDbLoader()
        {
            return null;
        }
    }
}
