/*
 * Exercises the FTP client against a real local server and the PHP script writers. The upload test
 * starts LocalFtpServer, connects with its user and encrypted password, creates folders, uploads a
 * 50,000-byte file, waits for the completion callback and checks the file on the server's disk,
 * the file and folder listings, a skipped older upload and a delete. The script test runs the two
 * PHP creators into FTPStaticHelper.WebFolder, checks for their SQL lines, and removes what it
 * made. Both belong to the "Cloud" collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using _3DModelOrganizer;
using CloudLibrary;
using Xunit;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// xUnit runs tests in the same collection one at a time, never in parallel with each other.
   /// </summary>
   [Collection("Cloud")]
   public class FtpTests
   {
      [Fact]
      public async Task UploadsAndListsOnTheFtpServer()
      {
         using (var server = new LocalFtpServer())
         {
            // The password goes through FTPStaticHelper.Encrypt before it reaches the credentials;
            // the host field carries the server's port.
            var ftp = new LocalFtpConnect(new MyWebCredentials("localhost", LocalFtpServer.User, "localhost:" + server.Port, "/web/", FTPStaticHelper.Encrypt(LocalFtpServer.Password)));
            Assert.True(ftp.CreateBaseDirectory("/web/sketch"));
            // A relative path lands under the base "/web/", as the later check of
            // server.Folder/web/sketch/12 shows.
            Assert.True(ftp.CreateDirectory("sketch/12"));

            // The local file sits in the temp folder beside the server's root, outside what the
            // server serves, so only the upload puts it there.
            string file = Path.Combine(server.Folder, "..", Guid.NewGuid().ToString("N") + ".zip");
            // Byte values repeat 0 to 255 because the cast wraps: index 256 gives 0 again.
            byte[] bytes = Enumerable.Range(0, 50000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, bytes);
            var finished = new ZipInfo();
            long sent = 0;
            // The upload completes after the await returns: one callback marks Finished only if no
            // error came, the other records the last BytesSent.
            await ftp.UploadSingleFile(file, "sketch/12", (s, e) => finished.Finished = e.Error == null, (s, e) => sent = e.BytesSent);
            // Polls up to 200 times, 50 ms apart, so about 10 seconds.
            for (int i = 0; i < 200 && !finished.Finished; i++)
               Thread.Sleep(50);

            Assert.True(finished.Finished);
            Assert.Equal(bytes.Length, sent);
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(server.Folder, "web", "sketch", "12", Path.GetFileName(file))));
            Assert.Contains(Path.GetFileName(file), ftp.GetFilesOnFTP("sketch/12"));
            Assert.Equal(new[] { "12" }, (await ftp.GetFolders("sketch")).Select(f => f.Filename));
            // An upload of a file that the server holds in a newer state is skipped.
            File.SetLastWriteTime(file, DateTime.Now.AddHours(-1));
            Assert.True(await ftp.UploadSingleFile(file, "sketch/12"));
            Assert.True(ftp.DeleteFile(file, "sketch/12"));
            Assert.Empty(ftp.GetFilesOnFTP("sketch/12"));
            File.Delete(file);
         }
      }

      [Fact]
      public void TheCreatorsWriteTheHashScripts()
      {
         // Remembers whether the test created WebFolder, so the finally block removes only a
         // folder it created.
         bool made = !Directory.Exists(FTPStaticHelper.WebFolder);
         Directory.CreateDirectory(FTPStaticHelper.WebFolder);
         try
         {
            new SetHashPHPCreator().Execute();
            new GetHashPHPCreator().Execute();
            string set = File.ReadAllText(Path.Combine(FTPStaticHelper.WebFolder, "SetHash.php"));
            string get = File.ReadAllText(Path.Combine(FTPStaticHelper.WebFolder, "GetHash.php"));
            Assert.Contains("$dbname = '" + FTPStaticHelper.DBName + "'", set);
            Assert.Contains("INSERT INTO `{$table}Hashes` (timestamp, md5hash) VALUES (?, ?)", set);
            Assert.Contains("SELECT md5hash FROM `{$table}Hashes` WHERE timestamp=?", get);
         }
         finally
         {
            File.Delete(Path.Combine(FTPStaticHelper.WebFolder, "SetHash.php"));
            File.Delete(Path.Combine(FTPStaticHelper.WebFolder, "GetHash.php"));
            if (made)
               Directory.Delete(FTPStaticHelper.WebFolder);
         }
      }
   }
}
