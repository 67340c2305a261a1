/*
 * Database-aware configuration that owns a DbParams instance and offers PrepareStart and
 * ReadConfiguration as hooks that do nothing here.
 */
using LorleVel;
using MeldaVex.GZip;

namespace MeldaVex.DBLoader
{
    public class DbConfiguration : ConfigurationBase, IDbConfiguration
    {
        public DbConfiguration()
        {
            DbParams = new DbParams();
        }

        public DbParams DbParams { get; }

        public virtual void PrepareStart()
        {
            // do nothing
        }

        protected override void ReadConfiguration()
        {
            
        }
    }
}
