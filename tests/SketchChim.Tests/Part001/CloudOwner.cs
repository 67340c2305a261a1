/*
 * Gives the connection libraries fixed answers about the app and records what they report back.
 * Connection status is kept in Status, keyed by cloud type, and the progress, finish and failure
 * callbacks append to three lists that tests read after a transfer. SetDropboxContext must run
 * before GetCloudContext, which otherwise returns null. Client secrets are read from JSON files by
 * the Windows asset loader on each call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CloudLibrary;
using CloudLibrary.Windows;
using DropboxLibrary;
using Google.Apis.Auth.OAuth2;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// The owner the app hands the connections (VMCloudConnect's part): the status table seeded with
   /// INIT, the client secrets from the asset loader, and the transfer callbacks it was given.
   /// </summary>
   public class CloudOwner : IDropboxProgressManager
   {
      /// <summary>
      /// Only the Drive and Dropbox entries are seeded, both at INIT; the getter and setter below
      /// index this table directly.
      /// </summary>
      public readonly ObservableDictionary<CloudType, CloudConnectionStatus> Status = new ObservableDictionary<CloudType, CloudConnectionStatus>
      {
         { CloudType.GOOGLEDRIVE, CloudConnectionStatus.INIT },
         { CloudType.DROPBOX, CloudConnectionStatus.INIT }
      };
      /// <summary>
      /// Transfer callbacks may come from other threads, so each of these lists is locked on itself
      /// while a value is appended.
      /// </summary>
      public readonly List<int> Finished = new List<int>();
      public readonly List<int> Failed = new List<int>();
      public readonly List<double> Progress = new List<double>();
      private IDropboxContext context;

      public CloudOwner(string appName)
      {
         AppName = appName;
      }

      /// <summary>
      /// CloudSession gives each owner a unique name, and SCPath uses it as the folder of that
      /// session's Drive token store.
      /// </summary>
      public string AppName { get; }
      public string CloudName => "SketchChim";
      public string GetApplicationName() => "SketchChim";
      public string GetUser() => "tester";
      public string GetRedirectUrl(CloudType cloudType) => "http://localhost/authorize";
      public CloudConnectionStatus GetCurrentCloudConnectionStatus(CloudType ct) => Status[ct];
      public void SetCurrentCloudConnectionStatus(CloudType ct, CloudConnectionStatus ccs) => Status[ct] = ccs;
      /// <summary>
      /// Dropbox reads cs_DropBox.json; every other cloud type reads cs_GoogleDrive.json.
      /// </summary>
      public ClientSecrets GetClientSecret(CloudType ct) => new WindowsAssetLoader().GetClientSecret(ct == CloudType.DROPBOX ? "cs_DropBox.json" : "cs_GoogleDrive.json");
      /// <summary>
      /// Login callbacks and toasts do nothing and complete at once, so a sign-in never waits on
      /// them.
      /// </summary>
      public Task OnLogin(CloudType ct) => Task.CompletedTask;
      public Task OnFailedLogin(CloudType ct) => Task.CompletedTask;
      public Task DisplayToastAsync(string msg, int duration = 5000) => Task.CompletedTask;

      public Task OnProgress(CloudType ct, double percent, int transferid)
      {
         lock (Progress)
            Progress.Add(percent);
         return Task.CompletedTask;
      }

      public Task OnFinish(CloudType ct, int transferid)
      {
         lock (Finished)
            Finished.Add(transferid);
         return Task.CompletedTask;
      }

      public Task OnFailure(CloudType ct, int transferid)
      {
         lock (Failed)
            Failed.Add(transferid);
         return Task.CompletedTask;
      }

      public void SetDropboxContext(IDropboxContext idpc) => context = idpc;
      public Task<IDropboxContext> GetCloudContext() => Task.FromResult(context);
      public void AfterWebLogin(string code)
      {
      }
      public void CanceledLogin()
      {
      }
   }
}
