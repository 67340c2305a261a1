/*
 * Base for database loaders: LoadDbConfiguration must be implemented, while the post, commit and
 * close hooks default to success or no action.
 */
using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    public abstract class DbLoaderBase
    {
        public abstract void LoadDbConfiguration(IDbConnectionModul dbConn, IDbConfiguration config);
        
        public virtual bool DoAfterPost(TableDescription tableDescription, IRecBase record, IDataTransaction transaction)
        {
            return true;
        }
        
        public virtual bool DoBeforeCommit(IDataTransaction transaction)
        {
            return true;
        }
        
        public virtual void DoBeforeCloseConnection(IDbConnectionModul dbConnectionModul)
        {
        }

        public virtual int GetNextId(IDataTransaction trans)
        {
            // -1 signals that this loader provides no IDs.
            return -1;
        }
    }
}
