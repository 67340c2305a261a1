/*
 * Builds an error message. For errors tied to a record, it also sets Table and lets the record
 * word named constraint failures.
 */
using System;
using LorleVel;

namespace MeldaVex.DBConnection {
  public static class WcErrors {
    public static string MakeErrorMessage(DbError dbError) {
      if (dbError.Record != null) {
        dbError.Table = dbError.Record?.Table?.Tablename;
        // The marker must appear after the first character. The 9 skipped characters are the
        // marker itself, and the name runs to the next space, so "check WCCONSTR_QTY failed"
        // passes "QTY".
        var idx = dbError.Exception.Message.IndexOf("WCCONSTR_", StringComparison.InvariantCultureIgnoreCase);
        if (idx > 0) {
          var end = dbError.Exception.Message.IndexOf(" ", idx, StringComparison.InvariantCultureIgnoreCase);
          if (end < 0) end = dbError.Exception.Message.Length;
          return dbError.Record.HandleEntityError(dbError.Exception.Message.Substring(idx + 9, (end - idx - 9)), dbError.Exception);
        }
      }
      return dbError.Exception.Message;
    }
  }
}
