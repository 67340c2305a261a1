/*
 * Wraps a failed database operation together with its record and builds its message once, at
 * construction.
 */
using System;

namespace MeldaVex.DBConnection {
  public class DbError {
    private readonly string message;
    public DbError(Exception exception, IRecBase record) {
      Exception = exception;
      Record = record;
      // Exception and Record must be set before this call, because the message builder reads both
      // and also fills in Table.
      message = WcErrors.MakeErrorMessage(this);
    }

    public Exception Exception { get; }
    public IRecBase Record { get; }
    public string Table { get; set; }

    public override string ToString() {
      return Table + ":" + message;
    }
  }
}
