using System;
using MeldaVex.DBConnection;
using LorleVel;

namespace MeldaVex.DBLoader
{
    /// <summary>
    /// Loads the database's settings and users and takes part in posting and committing.
    /// </summary>
    public interface IDbLoader
    {
        DbInfo DbVersion { get; }
        void LoadDbConfiguration(IDbConnectionModul dbConn, IDbConfiguration config);
        bool DoAfterPost(TableDescription tableDescription, IRecBase record, IDataTransaction transaction);
        bool DoBeforeCommit(IDataTransaction transaction);
        int GetNextId(IDataTransaction trans);
        int HandlePostError(IDataTransaction trans, IRecBase record, Exception exception, int loopCounter);
    }
}
