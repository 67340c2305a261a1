using System.IO;
using MDPlattformAdapter;
using MDSharedContent;
using SharedChim.SPInterfaces;
using SketchChim.Wpf.PlattformAdapter;
using Xunit;

namespace SketchChim.Tests.Part006
{
   /// <summary>
   /// Shared files as the host's configuration receives them: through the content receiver, which
   /// hands the file's text to its recipient, or reports a file it cannot read.
   /// </summary>
   public class SharedFileTests
   {
      private class Recipient : ISharedFileRecipient
      {
         public object Received;
         public string Failed;

         public void OnReceiveFileSuccess(string filename, object data) => Received = data;

         public void OnReceiveFileFailure(string filename) => Failed = filename;
      }

      [Fact]
      public void ASharedFileReachesItsRecipientAndAMissingOneIsReported()
      {
         Directory.CreateDirectory(Part006Host.TempDir);
         var file = Path.Combine(Part006Host.TempDir, "geteilt.txt");
         File.WriteAllText(file, "Objekt 100002");
         ISCConfiguration configuration = new SCBeldadexConfiguration();
         var recipient = new Recipient();

         configuration.LoadSharedFile(file, recipient);
         configuration.LoadSharedFile(file + ".fehlt", recipient);

         Assert.Equal(("Objekt 100002", file + ".fehlt"), (recipient.Received, recipient.Failed));
         Assert.Null(WindowsContentReceiver.Instance.SharedFiles[file].ReceivingData.Data);
      }
   }
}
