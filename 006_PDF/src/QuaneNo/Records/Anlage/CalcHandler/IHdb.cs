/*
 * Read-only Hdb data with date, status and error message; IHdbChanges adds a last change time, an
 * error flag and AnlageGefunden.
 */
using System;

namespace QuaneNo.Records.Anlage.CalcHandler
{
    public interface IHdb
    {
        DateTime? Hdbdatum { get; }
        string Hdbstatus { get; }
        string Hdberrmess { get; }
    }

    public interface IHdbChanges : IHdb
    {
        DateTime? HdbLastChange { get; }
        bool Error { get; }
        bool AnlageGefunden { get; }
    }
}
