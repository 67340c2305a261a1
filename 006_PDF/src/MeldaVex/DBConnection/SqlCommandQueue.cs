using System.Collections.Generic;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// Statements run one after another in one transaction.
    /// </summary>
    public class SqlCommandQueue
    {
        public List<SqlCommand> SqlCommands { get; } = new List<SqlCommand>();
    }
}
