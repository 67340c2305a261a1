/*
 * Exercises the Dropbox and Google Drive connectors end to end against a CloudSession that keeps
 * each service's data in local folders. The connectors cover sign-in and sign-out, token reuse,
 * the connection check, uploads and downloads, folder trees, paged listings and the
 * Dropbox-to-Drive migration. Each test opens its own session in a using block and connects
 * through it. Results are read both through the connector and straight from the session's folders,
 * where s.Folder/"drive" holds Drive items and s.Folder/"dropbox"/"files" mirrors the Dropbox
 * tree. s.Owner records status, progress, and finished and failed transfer ids. The tests share
 * the static TransferId, an environment variable and the default web proxy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CloudLibrary;
using DropboxLibrary;
using Google.Apis.Drive.v3;
using Newtonsoft.Json;
using Xunit;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// With DisableParallelization set, xUnit runs this collection apart from every other
   /// collection. Tests inside one collection already run one after another. This matters because
   /// the tests here change the process environment, WebRequest.DefaultWebProxy and the static
   /// BaseCloudConnect.TransferId.
   /// </summary>
   [CollectionDefinition("Cloud", DisableParallelization = true)]
   public class CloudCollection
   {
   }

   [Collection("Cloud")]
   public class CloudTests
   {
      [Fact]
      public async Task DropboxSignsInThroughTheBrowserAndOutWithItsTokens()
      {
         using (var s = new CloudSession())
         {
            // First sign-in of a fresh session. The browser count checked at the end shows that it
            // went through the browser.
            var dropbox = await s.ConnectDropbox();
            Assert.Equal(CloudConnectionStatus.LOGGEDIN, s.Owner.Status[CloudType.DROPBOX]);
            // The sign-in must leave a non-empty refresh token in the context's settings.
            Assert.NotEmpty(await s.Context.GetSettingAsync(AuthorizationBase.RefreshTokenKey));
            Assert.NotNull(await dropbox.GetFolders(""));

            // Disconnect must both reset the status and clear the stored refresh token, as the
            // next two asserts check.
            dropbox.Disconnect();
            Assert.Equal(CloudConnectionStatus.NotConnected, s.Owner.Status[CloudType.DROPBOX]);
            Assert.Empty(await s.Context.GetSettingAsync(AuthorizationBase.RefreshTokenKey));
            // With the tokens gone, the next sign-in opens the browser again.
            await s.ConnectDropbox();
            // One browser opening for the first sign-in and one for this one makes 2. A count of 1
            // would mean the second sign-in reused a token that survived Disconnect.
            Assert.Equal(2, s.Context.BrowserOpened);
         }
      }

      [Fact]
      public async Task DriveSignsInWithAStoredTokenAndOutWithItsTokens()
      {
         using (var s = new CloudSession())
         {
            var drive = await s.ConnectDrive();
            Assert.Equal(CloudConnectionStatus.LOGGEDIN, s.Owner.Status[CloudType.GOOGLEDRIVE]);
            // Drive keeps its token as token.json in the session's SC path, not in the context's
            // settings as Dropbox does.
            Assert.True(File.Exists(Path.Combine(s.SCPath, "token.json")));
            // The sign-in makes the app's base folder.
            Assert.Contains("SketchChim", (await drive.GetFolders("")).Select(f => f.Filename));

            drive.Disconnect();
            Assert.Equal(CloudConnectionStatus.NotConnected, s.Owner.Status[CloudType.GOOGLEDRIVE]);
            // Disconnect leaves no file at all in the SC path, token.json included.
            Assert.Empty(Directory.GetFiles(s.SCPath));
         }
      }

      /// <summary>
      /// Writes a token.json aged daysOld days and reconnects with Connect(true) without signing in
      /// first. At 0 days the saved token is refreshed. At 8 days, more than a week, the connect
      /// fails and the status becomes NOT_CONNECTED.
      /// </summary>
      [Theory]
      [InlineData(0, ConnectResult.Refreshed)]
      [InlineData(8, ConnectResult.Failed)]
      public async Task DriveReconnectsWithItsSavedTokenForAWeek(int daysOld, ConnectResult expected)
      {
         using (var s = new CloudSession())
         {
            // Built directly rather than through the session, so nothing signs it in before the
            // token file is written. SetOwner hands it the owner whose Status is checked below.
            var drive = new CloudLibrary.Windows.WindowsDriveConnect();
            drive.SetOwner(s.Owner);
            // The time given is now minus daysOld days, for example eight days back in the failing
            // case.
            File.WriteAllText(Path.Combine(s.SCPath, "token.json"), JsonConvert.SerializeObject(CloudSession.Token(DateTime.UtcNow.AddDays(-daysOld))));
            Assert.Equal(expected, await drive.Connect(true));
            Assert.Equal(expected == ConnectResult.Failed ? CloudConnectionStatus.NOT_CONNECTED : CloudConnectionStatus.LOGGEDIN, s.Owner.Status[CloudType.GOOGLEDRIVE]);
         }
      }

      /// <summary>
      /// Shows that CheckConnection reads its target from SKETCHCHIM_CONNECTION_CHECK_URL. The test
      /// first points it at a temporary file, then clears it and catches the default request with a
      /// proxy on the loopback address.
      /// </summary>
      [Fact]
      public void TheConnectionCheckOpensTheAddressItsSettingNames()
      {
         // GetTempFileName creates an empty file, so the check can open it. Deleting that file
         // below makes the same address fail.
         string page = Path.GetTempFileName();
         // Port 0 lets the system pick a free port, which is read back from LocalEndpoint once the
         // listener has started.
         var proxy = new TcpListener(IPAddress.Loopback, 0);
         // Saved so that the finally block can restore the process-wide proxy for the tests that
         // follow.
         IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
         try
         {
            // A file: URI, so the check opens a local file rather than a network address.
            Environment.SetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL", new Uri(page).AbsoluteUri);
            Assert.True(CloudLibrary.Windows.WindowsDriveConnect.CheckConnection());
            File.Delete(page);
            Assert.False(CloudLibrary.Windows.WindowsDriveConnect.CheckConnection());

            // Without the setting it asks the public address; a proxy on this machine takes the
            // request and answers, so that nothing leaves the machine.
            Environment.SetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL", null);
            proxy.Start();
            // From here on, every WebRequest that has no proxy of its own goes to the listener.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)proxy.LocalEndpoint).Port);
            // Serves exactly one connection. It reads the request line, replies 200 with an empty
            // body and Connection: close, and returns the line for the assertion.
            var asked = Task.Run(() =>
            {
               using (var client = proxy.AcceptTcpClient())
               using (var stream = client.GetStream())
               {
                  // Only the first line is read. Through a proxy, HTTP/1.1 sends the absolute URI
                  // in that line, which is what the assertion compares.
                  string request = new StreamReader(stream).ReadLine();
                  byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                  stream.Write(answer, 0, answer.Length);
                  return request;
               }
            });
            Assert.True(CloudLibrary.Windows.WindowsDriveConnect.CheckConnection());
            // asked.Result blocks until the listener task has returned the request line.
            Assert.Equal("GET http://www.google.com/ HTTP/1.1", asked.Result);
         }
         finally
         {
            // The finally block runs even when an assertion fails, so no later test inherits the
            // proxy, the listener or the variable.
            WebRequest.DefaultWebProxy = defaultProxy;
            proxy.Stop();
            Environment.SetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL", null);
         }
      }

      [Theory]
      [InlineData("Dropbox")]
      [InlineData("Drive")]
      public async Task ASketchZipGoesUpAndComesBackTheSame(string cloudName)
      {
         using (var s = new CloudSession())
         {
            // Connect picks the service by its name, so the same round trip runs once for Dropbox
            // and once for Drive.
            ICloudConnect cloud = await s.Connect(cloudName);
            // Larger than one upload chunk, so that Drive reports progress between its chunks.
            string zip = s.LocalFile("12_3+4.zip", 11 * 1024 * 1024);
            // The zip goes into a folder named after it below the base directory, for example
            // base/12_3+4/12_3+4.zip. The '+' in the name has to survive both the upload and the
            // lookup by path.
            string path = Path.Combine(cloud.GetBaseDirectoryName(), "12_3+4", "12_3+4.zip");

            // TransferId is a static counter shared by all tests. Pre-incrementing it gives this
            // transfer an id no earlier transfer used, and the owner then reports that id as
            // finished.
            int up = ++BaseCloudConnect.TransferId;
            Assert.NotNull(await cloud.UploadFile(zip, path, up, s.Owner, true));
            // Finished holds only this id, so the upload was reported done exactly once.
            Assert.Equal(new[] { up }, s.Owner.Finished);
            // Without overwrite, the file that is there stays; the download below shows it.
            Assert.Null(await cloud.UploadFile(s.LocalFile("12_3+4.zip", 10), path, null, null, false));
            // Only Drive is checked for a progress value strictly between 0 and 100.
            if (cloudName == "Drive")
               Assert.Contains(s.Owner.Progress, p => p > 0 && p < 100);
            Assert.Contains("12_3+4", (await cloud.GetFolders(cloud.GetBaseDirectoryName())).Select(f => f.Filename));
            Assert.NotNull(await cloud.FindFile(path));

            string copy = Path.Combine(s.Folder, "copy.zip");
            int down = ++BaseCloudConnect.TransferId;
            Assert.True(await cloud.DownloadFile(path, copy, down, s.Owner, false));
            Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(copy));
            // The untracked upload above, with a null id and a null owner, added nothing. Only the
            // two tracked transfers appear, in order.
            Assert.Equal(new[] { up, down }, s.Owner.Finished);
            // Once finished, the transfer is no longer held under its id.
            Assert.Null(cloud.GetTransfer(down));
            // Without a transfer id, as by default.
            File.Delete(copy);
            // Uses the default arguments, with no id and no owner, and the file must still come
            // down unchanged.
            Assert.True(await cloud.DownloadFile(path, copy));
            Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(copy));
         }
      }

      [Fact]
      public async Task DriveMakesFolderTreesUploadsFoldersAndKeepsAnExistingFolder()
      {
         using (var s = new CloudSession())
         {
            var drive = await s.ConnectDrive();
            // CreateFolder makes each missing level of the path and returns the last one, b.
            ServerFile tree = await drive.CreateFolder("SketchChim/a/b");
            Assert.Equal(new[] { "b" }, (await drive.GetFolders("SketchChim/a")).Select(f => f.Filename));
            // Creating the same path again returns the existing folder with the same id rather
            // than a second folder.
            Assert.Equal(tree.Id, (await drive.CreateFolder("SketchChim/a/b")).Id);

            // A file at the top and one two levels down, both below the base folder.
            string local = Path.GetDirectoryName(s.LocalFile("plan.txt", 10));
            File.Copy(s.LocalFile("13.zip", 1000), Path.Combine(Directory.CreateDirectory(Path.Combine(local, "13", "Fotos")).FullName, "13.zip"));
            // Uploading to "" places the local tree under the base folder SketchChim, as the two
            // FindFile paths show.
            Assert.True(await drive.UploadFolder(local, ""));
            Assert.NotNull(await drive.FindFile("SketchChim/plan.txt"));
            Assert.NotNull(await drive.FindFile("SketchChim/13/Fotos/13.zip"));
         }
      }

      [Fact]
      public async Task DropboxMakesFolderTreesUploadsFoldersAndRefusesAnExistingFolder()
      {
         using (var s = new CloudSession())
         {
            var dropbox = await s.ConnectDropbox();
            // Dropbox creates the missing levels /a and /a/b along with c.
            Assert.NotNull(await dropbox.CreateFolder("/a/b/c"));
            Assert.Equal(new[] { "c" }, (await dropbox.GetFolders("/a/b")).Select(f => f.Filename));
            // Unlike Drive, a second CreateFolder of the same path returns null, and no duplicate
            // appears in the listing.
            Assert.Null(await dropbox.CreateFolder("/a/b/c"));
            Assert.Equal(new[] { "c" }, (await dropbox.GetFolders("/a/b")).Select(f => f.Filename));

            string local = Path.GetDirectoryName(s.LocalFile("plan.txt", 10));
            File.Copy(s.LocalFile("13.zip", 1000), Path.Combine(Directory.CreateDirectory(Path.Combine(local, "13")).FullName, "13.zip"));
            Assert.True(await dropbox.UploadFolder(local, ""));
            // Uploaded to "", the files land at the Dropbox root with no base-folder prefix, so
            // the path is 13/13.zip.
            Assert.NotNull(await dropbox.FindFile("13/13.zip"));
         }
      }

      [Fact]
      public async Task DropboxListsFoldersBeyondOnePageOfTheListing()
      {
         using (var s = new CloudSession())
         {
            var dropbox = await s.ConnectDropbox();
            // The 120 folders are written straight into the session's Dropbox tree. GetFolders has
            // to follow the listing past its first page to count all 120.
            for (int i = 0; i < 120; i++)
               Directory.CreateDirectory(Path.Combine(s.Folder, "dropbox", "files", "f" + i));
            Assert.Equal(120, (await dropbox.GetFolders("")).Count);
         }
      }

      [Fact]
      public async Task DriveListsBeyondAPageThatHoldsNoneOfTheAppsFiles()
      {
         using (var s = new CloudSession())
         {
            var drive = await s.ConnectDrive();
            // Behind the base folder's page, a page of trashed items only, and one more.
            for (int i = 0; i < 200; i++)
               File.WriteAllText(Path.Combine(s.Folder, "drive", i + ".json"), JsonConvert.SerializeObject(new Google.Apis.Drive.v3.Data.File { Id = i.ToString(), Name = "z" + i, Trashed = true }));
            // Started without await so that the wait can be bounded. WhenAny hands back the
            // listing only if it completes within 30 seconds, so a listing that never finishes
            // fails the test instead of hanging it.
            var listing = drive.DriveContent(true);
            Assert.Same(listing, await Task.WhenAny(listing, Task.Delay(30000)));
            // Even with 200 trashed items filling pages, the base folder on another page is still
            // listed.
            Assert.Contains("SketchChim", listing.Result.Select(f => f.FilePath));
         }
      }

      [Fact]
      public async Task DriveLeavesOutAllOfATreeUnderAnotherRootFolder()
      {
         using (var s = new CloudSession())
         {
            var drive = await s.ConnectDrive();
            // Another root folder (no parent, not the app's name) holding a/b/c.zip.
            Item("fremd", "Fremd", null, true);
            Item("a", "a", "fremd", true);
            Item("b", "b", "a", true);
            Item("c", "c.zip", "b", false);
            // Only the base folder remains: neither Fremd nor a, b or c.zip below it is listed.
            Assert.Equal(new[] { "SketchChim" }, (await drive.DriveContent(true)).Select(f => f.FilePath));

            // Writes one item as a JSON file named by its id into the session's Drive folder, the
            // same way the other tests add items.
            void Item(string id, string name, string parent, bool folder) =>
               File.WriteAllText(Path.Combine(s.Folder, "drive", id + ".json"), JsonConvert.SerializeObject(new Google.Apis.Drive.v3.Data.File
               {
                  Id = id, Name = name, Parents = parent == null ? null : new[] { parent }, Trashed = false,
                  MimeType = folder ? "application/vnd.google-apps.folder" : "application/octet-stream",
                  AppProperties = new System.Collections.Generic.Dictionary<string, string> { { "App", "SketchChim" } }
               }));
         }
      }

      /// <summary>
      /// The steps of VMCloudConnect.ImportFromDropboxDrive.
      /// </summary>
      [Fact]
      public async Task MigrationCopiesDropboxToDriveAndMarksItDone()
      {
         using (var s = new CloudSession())
         {
            var dropbox = await s.ConnectDropbox();
            var drive = await s.ConnectDrive();
            // A file at the root, a sketch and a photo two levels below it.
            string zip = s.LocalFile("5.zip", 5000);
            // Dropbox paths here have no leading slash and no base folder.
            await dropbox.UploadFile(zip, "5/5.zip");
            string photo = s.LocalFile("alt.jpg", 700);
            await dropbox.UploadFile(photo, "5/Fotos/alt/alt.jpg");
            await dropbox.UploadFile(s.LocalFile("liesmich.txt", 30), "liesmich.txt");

            var folders = await dropbox.GetFolders("");
            // The marker folder must be absent before the steps run. Its name is compared in lower
            // case, so any casing counts.
            Assert.DoesNotContain(folders, x => x.Filename.ToLower() == "migration_completed");
            // The Dropbox tree is downloaded into an Import folder under Drive's SC path, and that
            // folder is then uploaded to Drive's base.
            var localPath = Path.Combine(drive.GetSCPath(), "Import");
            Directory.CreateDirectory(localPath);
            Assert.True(await dropbox.DownloadFolder("", localPath, ++BaseCloudConnect.TransferId, s.Owner));
            Assert.True(await drive.UploadFolder(localPath, "", ++BaseCloudConnect.TransferId, s.Owner));
            // Created only after both transfers returned true, so the marker appears once the copy
            // is complete.
            await dropbox.CreateFolder("Migration_completed");

            // All of it, at the same paths below Drive's base folder.
            Assert.Equal(new[] { "SketchChim/5/5.zip", "SketchChim/5/Fotos/alt/alt.jpg", "SketchChim/liesmich.txt" },
               (await drive.DriveContent(true)).Where(f => f.FileType == SERVERFILETYPE.FILE).Select(f => f.FilePath).OrderBy(p => p, StringComparer.Ordinal));
            // The photo, two levels down, is read back from Drive and compared byte for byte.
            string copy = Path.Combine(s.Folder, "alt.jpg");
            Assert.True(await drive.DownloadFile("SketchChim/5/Fotos/alt/alt.jpg", copy, ++BaseCloudConnect.TransferId, s.Owner));
            Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(copy));
            // The marker now shows in the Dropbox root listing.
            Assert.Contains(await dropbox.GetFolders(""), x => x.Filename.ToLower() == "migration_completed");
         }
      }

      [Fact]
      public async Task DriveDownloadsAFolderAndItsSubfoldersInPlace()
      {
         using (var s = new CloudSession())
         {
            var drive = await s.ConnectDrive();
            // Two files of the same name, in the folder and in its subfolder.
            string plan = s.LocalFile("plan.txt", 10), photo = s.LocalFile("plan.txt", 20);
            await drive.UploadFile(plan, "SketchChim/5/plan.txt");
            await drive.UploadFile(photo, "SketchChim/5/Fotos/plan.txt");
            await drive.UploadFile(s.LocalFile("5.zip", 30), "SketchChim/5/5.zip");
            string local = Path.Combine(s.Folder, "down");
            // Downloading SketchChim/5 rebuilds the whole remote path under local. The result
            // holds SketchChim/5/plan.txt and SketchChim/5/Fotos/plan.txt, with nothing but
            // SketchChim at the top.
            Assert.True(await drive.DownloadFolder("SketchChim/5", local, ++BaseCloudConnect.TransferId, s.Owner));
            Assert.Equal(File.ReadAllBytes(plan), File.ReadAllBytes(Path.Combine(local, "SketchChim", "5", "plan.txt")));
            Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(Path.Combine(local, "SketchChim", "5", "Fotos", "plan.txt")));
            Assert.Equal(new[] { "SketchChim" }, Directory.GetFileSystemEntries(local).Select(Path.GetFileName));

            // A file that fails, though the ones after it come down, fails the folder.
            File.Delete(Path.Combine(s.Folder, "drive", (await drive.FindFile("SketchChim/5/5.zip")).Id));
            Assert.False(await drive.DownloadFolder("SketchChim/5", local, ++BaseCloudConnect.TransferId, s.Owner));
         }
      }

      [Fact]
      public async Task AFileAtTheTopIsFoundAndOverwritten()
      {
         using (var s = new CloudSession())
         {
            // Drive lists a file in its top folder with that folder's id (not listed) as parent.
            var drive = await s.ConnectDrive();
            File.WriteAllText(Path.Combine(s.Folder, "drive", "top.json"), JsonConvert.SerializeObject(new Google.Apis.Drive.v3.Data.File
            {
               Id = "top", Name = "liesmich.txt", Parents = new[] { "my-drive" }, Trashed = false, MimeType = "text/plain",
               AppProperties = new System.Collections.Generic.Dictionary<string, string> { { "App", "SketchChim" } }
            }));
            string text = s.LocalFile("liesmich.txt", 30), copy = Path.Combine(s.Folder, "copy.txt");
            // FindFile at a top-level path must resolve the item whose parent is the unlisted top
            // folder.
            Assert.Equal("top", (await drive.FindFile("liesmich.txt"))?.Id);
            // Uploading to that path replaces the item that was found, so the returned id is still
            // top rather than a new one.
            Assert.Equal("top", (await drive.UploadFile(text, "liesmich.txt"))?.Id);

            // The same top-level upload and download through Dropbox.
            var dropbox = await s.ConnectDropbox();
            await dropbox.UploadFile(text, "liesmich.txt");
            Assert.True(await dropbox.DownloadFile("liesmich.txt", copy));
            Assert.Equal(File.ReadAllBytes(text), File.ReadAllBytes(copy));
         }
      }

      [Fact]
      public async Task DropboxDownloadsTheRestOfAFolderAfterAFileFails()
      {
         using (var s = new CloudSession())
         {
            var dropbox = await s.ConnectDropbox();
            await dropbox.UploadFile(s.LocalFile("a.txt", 10), "a.txt");
            await dropbox.UploadFile(s.LocalFile("b.txt", 20), "b.txt");
            // A folder in the way of the first file.
            string local = Directory.CreateDirectory(Path.Combine(s.Folder, "down", "a.txt")).Parent.FullName;
            // The folder download reports failure, yet b.txt, which comes after the failed file,
            // still arrives.
            Assert.False(await dropbox.DownloadFolder("", local, ++BaseCloudConnect.TransferId, s.Owner));
            Assert.True(File.Exists(Path.Combine(local, "b.txt")));
         }
      }

      [Fact]
      public async Task ADownloadOfAFileThatIsGoneReachesTheFailureCallbackAndKeepsTheLocalCopy()
      {
         using (var s = new CloudSession())
         {
            var drive = await s.ConnectDrive();
            await drive.UploadFile(s.LocalFile("9.zip", 100), "SketchChim/9/9.zip");
            ServerFile file = await drive.FindFile("SketchChim/9/9.zip");
            // Removes every stored file whose name starts with the item's id. The ServerFile held
            // in file still refers to the item.
            foreach (string stored in Directory.GetFiles(Path.Combine(s.Folder, "drive"), file.Id + "*"))
               File.Delete(stored);
            string local = Path.Combine(s.Folder, "9.zip");
            // A local file with known text, to show that a failed download leaves it untouched.
            File.WriteAllText(local, "alt");

            int id = ++BaseCloudConnect.TransferId;
            Assert.False(await drive.DownloadFile(file, local, id, s.Owner));
            // The failure callback received exactly this id, and nothing was reported finished.
            Assert.Equal(new[] { id }, s.Owner.Failed);
            Assert.Empty(s.Owner.Finished);
            // The untracked call, with no id and no owner, also returns false.
            Assert.False(await drive.DownloadFile(file, local));
            Assert.Equal("alt", File.ReadAllText(local));

            var dropbox = await s.ConnectDropbox();
            await dropbox.UploadFile(s.LocalFile("9.zip", 100), "SketchChim/9/9.zip");
            file = await dropbox.FindFile("SketchChim/9/9.zip");
            // Deleting the file from the mirrored Dropbox tree does the same for Dropbox.
            File.Delete(Path.Combine(s.Folder, "dropbox", "files", "SketchChim", "9", "9.zip"));
            Assert.False(await dropbox.DownloadFile(file, local, ++BaseCloudConnect.TransferId, s.Owner));
            Assert.Equal("alt", File.ReadAllText(local));
         }
      }
   }
}
