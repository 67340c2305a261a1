/*
 * Sends status messages to StatusChanged subscribers after filling in missing fields. Each Send
 * method fills in only the fields that are null or None and passes the same args object on, so the
 * fallback type it supplies does not override a type set by the caller. Device and application
 * names are read once in the constructor, so the adapter must be initialized before this object is
 * built.
 */
using System;

namespace LorleVel
{
   public class StatusEventHandler : CtrlBaseModul
   {
      private readonly string appName;
      private readonly string clientName;

      public StatusEventHandler(ControllerBase cont) : base(cont)
      {
         // If the adapter has not run Initialize yet, Configuration is null and both names stay
         // null for the life of this handler.
         clientName = cont.PlattformAdapter?.Configuration?.DeviceName;
         appName = cont.PlattformAdapter?.Configuration?.ApplicationName;
      }

      public event StatusChangedEventHandler StatusChanged;

      public void SendServiceMsg(object sender, StatusChangedEventArgs e)
      {
         SetDefaults(e, StatusMessageTyp.Service);
         StatusChanged?.Invoke(sender, e);
      }

      public void SendProgressMsg(object sender, StatusChangedEventArgs e)
      {
         SetDefaults(e, StatusMessageTyp.Progresss);
         StatusChanged?.Invoke(sender, e);
      }

      public void SendApplicationInfoMsg(object sender, StatusChangedEventArgs e)
      {
         SetDefaults(e, StatusMessageTyp.ApplicationInfo);
         StatusChanged?.Invoke(sender, e);
      }

      public void SendErrorMsg(object sender, StatusChangedEventArgs e)
      {
         SetDefaults(e, StatusMessageTyp.Error);
         StatusChanged?.Invoke(sender, e);
      }

      /// <summary>
      /// Acts the same as SendServiceMsg, using Service as the fallback type.
      /// </summary>
      public void InvokeStatusChanged(object sender, StatusChangedEventArgs e)
      {
         SetDefaults(e, StatusMessageTyp.Service);
         StatusChanged?.Invoke(sender, e);
      }

      /// <summary>
      /// Changes the caller's args object in place and fills only null values or a None type; e.g.
      /// args built with only an id and a message already hold "Service" and "PC", so only their
      /// MessageTyp might change.
      /// </summary>
      private void SetDefaults(StatusChangedEventArgs e, StatusMessageTyp messTyp)
      {
         if (e.AppName == null)
            e.AppName = this.appName;
         if (e.ClientName == null)
            e.ClientName = this.clientName;
         if (!e.Uhrzeit.HasValue)
            e.Uhrzeit = DateTime.Now;
         if (e.MessageTyp == StatusMessageTyp.None)
            e.MessageTyp = messTyp;
      }

   }



}
