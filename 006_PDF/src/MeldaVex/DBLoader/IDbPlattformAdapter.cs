using LorleVel;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    /// <summary>
    /// A platform adapter with a database: its connection module and device information.
    /// </summary>
    public interface IDbPlattformAdapter : IPlattformAdapter
    {
        IDbConnectionModul DbConn { get; }
        IDevInfo DevInfo { get; }
    }
}
