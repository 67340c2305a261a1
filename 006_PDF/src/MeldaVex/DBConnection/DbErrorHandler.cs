/*
 * Collects database errors in arrival order and remembers the newest exception. It can join all
 * errors into one text, one line per error, shaped as table, colon, message.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MeldaVex.DBConnection {
  public class DbErrorHandler {
    private Exception lastException;
    public List<DbError> Errors { get; } = new List<DbError>();
    public Exception LastException => lastException;

    public void WriteError(Exception exception) {
      lastException = exception;
      Errors.Add(new DbError(exception, null));
    }

    public void WriteError(Exception exception, IRecBase record) {
      lastException = exception;
      Errors.Add(new DbError(exception, record));
    }

    /// <summary>
    /// Nothing here clears Errors, so the text grows with every call to WriteError.
    /// </summary>
    public string GetErrorStack() {
      var sb = new StringBuilder();

      foreach (DbError err in Errors) {
        sb.AppendLine(err.ToString());
      }

      return sb.ToString();
    }
  }
}
