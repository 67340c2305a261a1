using System;

namespace BraneRa
{
  /// <summary>
  /// Logs an exception in the program's error log.
  /// </summary>
  public static class ExceptionExtensions
  {
    public static void Log(this Exception e)
    {
      SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
    }
  }
}
