/*
 * Carries one status message with its type, origin, time, optional exception and a progress count
 * pair. The constructors with fewer arguments fill in "Service" as AppName and "PC" or the given
 * client as ClientName, and set Uhrzeit to the current time. Only the parameterless constructor
 * leaves AppName, ClientName and Uhrzeit null, which lets StatusEventHandler fill them from the
 * configuration, since it replaces only null values.
 */
using System;

namespace LorleVel
{
   public class StatusChangedEventArgs : EventArgs
   {
      public StatusChangedEventArgs()
      {
         // Only this constructor sets MessageTyp to None explicitly; that None is what
         // StatusEventHandler treats as "no type chosen yet".
         MessageTyp = StatusMessageTyp.None;
      }

      public StatusChangedEventArgs(int messId, string message, string clientName, string appName, DateTime uhrzeit)
      {
         MessId = messId;
         Message = message;
         ClientName = clientName;
         Uhrzeit = uhrzeit;
         AppName = appName;
         Exception = null;
      }

      public StatusChangedEventArgs(int messId, string message, string clientName, string appName)
      {
         MessId = messId;
         Message = message;
         ClientName = clientName;
         Uhrzeit = DateTime.Now;
         AppName = appName;
         Exception = null;
      }

      public StatusChangedEventArgs(int messId, string message, string clientName)
      {
         MessId = messId;
         Message = message;
         ClientName = clientName;
         Uhrzeit = DateTime.Now;
         AppName = "Service";
         Exception = null;
      }
      /// <summary>
      /// The only constructor that sets Exception, which has no setter and is fixed after
      /// construction.
      /// </summary>
      public StatusChangedEventArgs(int messId, string message, string clientName, Exception exception)
      {
         MessId = messId;
         Message = message;
         ClientName = clientName;
         Uhrzeit = DateTime.Now;
         AppName = "Service";
         Exception = exception;
      }
      public StatusChangedEventArgs(int messId, string message)
      {
         MessId = messId;
         Message = message;
         ClientName = "PC";
         Uhrzeit = DateTime.Now;
         AppName = "Service";
         Exception = null;
      }
      public StatusMessageTyp MessageTyp { get; set; }
      public int MessId { get; set; }
      public string WorkFlowKey { get; set; }
      public string Message { get; set; }
      public string ZusatzInfo { get; set; }
      public string ClientName { get; set; }
      public string AppName { get; set; }
      public DateTime? Uhrzeit { get; set; }
      public Exception Exception { get; }
      /// <summary>
      /// MaxCnt and CurrCnt are set by no constructor and stay 0 unless the sender assigns them.
      /// </summary>
      public int MaxCnt { get; set; }
      public int CurrCnt { get; set; }

   }

}
