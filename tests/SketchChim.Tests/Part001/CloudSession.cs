/*
 * Prepares one test's clouds. The constructor creates a temporary folder and points
 * SKETCHCHIM_DROPBOX_ROOT and SKETCHCHIM_DRIVE_ROOT at its dropbox and drive subfolders;
 * ConnectDropbox or ConnectDrive then signs in through Owner and Context. Those variables are
 * process-wide, so the most recently created session sets the roots for every connection. Dispose
 * deletes the temporary folder and the owner's token folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CloudLibrary;
using CloudLibrary.Windows;
using DropboxLibrary.Windows;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using Xunit;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// Fresh local Dropbox and Drive folders (named by their settings), an owner with its own app
   /// folder, and the two connections signed in as the app signs in.
   /// </summary>
   public sealed class CloudSession : IDisposable
   {
      public readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"))).FullName;
      public readonly CloudOwner Owner = new CloudOwner("SketchChimTest-" + Guid.NewGuid().ToString("N"));
      public readonly BrowserContext Context = new BrowserContext();

      public CloudSession()
      {
         Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", Path.Combine(Folder, "dropbox"));
         Environment.SetEnvironmentVariable("SKETCHCHIM_DRIVE_ROOT", Path.Combine(Folder, "drive"));
      }

      /// <summary>
      /// Sits under LocalApplicationData and is named by the owner's unique AppName, so each
      /// session's token store is its own and Dispose can remove it.
      /// </summary>
      public string SCPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Owner.AppName);

      public async Task<WindowsDropboxConnect> ConnectDropbox()
      {
         var dropbox = new WindowsDropboxConnect();
         // The owner gets the context before the connection gets the owner, so GetCloudContext
         // returns BrowserContext rather than null whenever the connection asks.
         Owner.SetDropboxContext(Context);
         dropbox.SetOwner(Owner);
         dropbox.InitAuthorization();
         Assert.Equal(ConnectResult.SUCCESS, await dropbox.Connect());
         return dropbox;
      }

      /// <summary>
      /// Stores a token in the sign-in's FileDataStore, which lets the sign-in through without a
      /// browser.
      /// </summary>
      public async Task<WindowsDriveConnect> ConnectDrive()
      {
         var drive = new WindowsDriveConnect();
         drive.SetOwner(Owner);
         // Stored under the owner's user name "tester"; true makes SCPath a full path. The token
         // is issued now with a 3600-second lifetime, so it is still valid for an hour.
         await new FileDataStore(SCPath, true).StoreAsync(Owner.GetUser(), Token(DateTime.UtcNow));
         Assert.Equal(ConnectResult.Success, await drive.Connect());
         return drive;
      }

      /// <summary>
      /// The token expires ExpiresInSeconds after the issue time: issued at 10:00 UTC, it expires
      /// at 11:00; an issue time over an hour back yields an expired token.
      /// </summary>
      public static TokenResponse Token(DateTime issued) => new TokenResponse
      {
         AccessToken = "local-access",
         RefreshToken = "local-refresh",
         TokenType = "Bearer",
         ExpiresInSeconds = 3600,
         IssuedUtc = issued
      };

      public async Task<ICloudConnect> Connect(string cloud)
      {
         // Any name other than "Dropbox" connects Drive.
         return cloud == "Dropbox" ? (ICloudConnect)await ConnectDropbox() : await ConnectDrive();
      }

      public string LocalFile(string name, int size)
      {
         var bytes = new byte[size];
         // The generator is seeded with the size, so two files of the same size, such as two of
         // 1024 bytes, get identical content.
         new Random(size).NextBytes(bytes);
         // Each file gets its own GUID folder, so one name can be used twice without a clash.
         string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "local", Guid.NewGuid().ToString("N"))).FullName, name);
         File.WriteAllBytes(path, bytes);
         return path;
      }

      public void Dispose()
      {
         Directory.Delete(Folder, true);
         // The token folder is deleted only if a Drive connection created it.
         if (Directory.Exists(SCPath))
            Directory.Delete(SCPath, true);
      }
   }
}
