using System;
using System.IO;
using System.Linq;
using CloudLibrary;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using SketchChim.SCViewModel;
using SketchChim.Start;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// The cloud screen of the started program: Dropbox and Google Drive on their local stand-ins,
    /// with the connection check pointed at this machine, as for a user with internet.
    /// </summary>
    [Collection("Cloud")]
    public class CloudConnectTests
    {
        [Fact]
        public void TheCloudScreenConnectsBothCloudsMigratesDropboxToDriveAndDisconnects()
        {
            // A local data folder of its own: no cloud settings yet, as on the first run.
            var run = new OnlineDataFolder();
            var folder = run.Folder;
            // A sketch the user keeps in Dropbox, a photo below it and a note at the top.
            Directory.CreateDirectory(Path.Combine(folder, "dropbox", "files", "100003", "Fotos"));
            File.WriteAllText(Path.Combine(folder, "dropbox", "files", "100003", "100003.zip"), "sketch");
            File.WriteAllText(Path.Combine(folder, "dropbox", "files", "100003", "Fotos", "kamin.jpg"), "photo");
            File.WriteAllText(Path.Combine(folder, "dropbox", "files", "liesmich.txt"), "note");
            Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", Path.Combine(folder, "dropbox"));
            Environment.SetEnvironmentVariable("SKETCHCHIM_DRIVE_ROOT", Path.Combine(folder, "drive"));
            try
            {
                StartedProgram.Run(new string[0], async host =>
                {
                    host.Data.VMol.OpenCloudView();
                    var view = host.Views.OfType<CloudConnectConsoleView>().Single();
                    var vm = host.Data.VMcc;

                    // A token the Dropbox no longer honours: the sign-in fails and forgets it.
                    var context = (DropboxLibrary.IDropboxContext)view;
                    await context.SetSettingAsync(DropboxLibrary.AuthorizationBase.RefreshTokenKey, "revoked");
                    await context.SetSettingAsync(DropboxLibrary.AuthorizationBase.ExpiresAtKey, DateTime.Now.ToString());
                    await vm.ConnectDropbox();
                    Assert.True(vm.NothingLoggedIn);
                    Assert.False(host.Data.CSettings.DropboxDriveMigrated);
                    Assert.Empty(await context.GetSettingAsync(DropboxLibrary.AuthorizationBase.RefreshTokenKey));

                    await vm.ConnectDropbox();
                    Assert.True(vm.ExclusiveDropboxLoggedIn);
                    // Google's sign-in finds the token the user's earlier sign-in stored.
                    var drive = DependencyService.Get<IGoogleDriveConnect>();
                    await new FileDataStore(drive.GetSCPath(), true).StoreAsync(vm.GetUser(), new TokenResponse { AccessToken = "a", RefreshToken = "r", TokenType = "Bearer", ExpiresInSeconds = 3600, IssuedUtc = DateTime.UtcNow });
                    await vm.ConnectGoogleDrive();
                    Assert.True(vm.DropboxDriveLoggedIn);
                    Assert.True(host.Data.CSettings.AutoDriveConnect && host.Data.CSettings.AutoDropboxConnect);

                    Assert.True(await vm.ImportFromDropboxDrive());
                    foreach (var file in new[] { "SketchChim/100003/100003.zip", "SketchChim/100003/Fotos/kamin.jpg", "SketchChim/liesmich.txt" })
                        Assert.NotNull(await drive.FindFile(file));
                    Assert.True(vm.ExclusiveGoogleDriveLoggedIn);
                    Assert.False(host.Data.CSettings.AutoDropboxConnect);

                    // Dropbox, migrated, signs in no more.
                    await vm.ConnectDropbox();
                    Assert.False(vm.DropboxLoggedIn);
                    Assert.True(host.Data.CSettings.DropboxDriveMigrated);

                    vm.DisconnectGoogleDrive();
                    Assert.True(vm.NothingLoggedIn);
                    Assert.False(host.Data.CSettings.AutoDriveConnect);
                    await vm.Close();
                    Assert.True(view.Closed);
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_DROPBOX_ROOT", null);
                Environment.SetEnvironmentVariable("SKETCHCHIM_DRIVE_ROOT", null);
                run.Dispose();
            }
        }
    }
}
