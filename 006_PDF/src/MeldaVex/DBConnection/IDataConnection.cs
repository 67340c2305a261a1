using System;
using System.Data;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// An open database connection that hands out transactions.
    /// </summary>
    public interface IDataConnection : IDisposable
    {
        IDataTransaction GetDataTransaction(bool writeCmdQueue = false);
        DataTable GetSchema(string collectionName);
    }
}
