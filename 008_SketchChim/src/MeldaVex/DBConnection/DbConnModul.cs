/*
 * Makes the Firebird connection module available under this class name unchanged.
 */
using LorleVel;

namespace MeldaVex.DBConnection
{

    public class DbConnModul : DbConnectionModulFirebird
    {
        public DbConnModul(IDbConfiguration configuration) : base(configuration)
        {
        }
    }
}
