/*
 * Declares a contract that holds a synchronized map of SharedFile entries keyed by string, reads
 * and writes files asynchronously, and hands loaded files to an ISharedFileRecipient callback.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using MeldaVex.DBConnection;

namespace MDSharedContent
{
   public interface IContentReceiver
   {
      SynchronizedDictionary<string, SharedFile> SharedFiles { get; }

      string CheckDB();

      List<string> GetConfigFile();

      int GetNextId(int idrange, IDbConnectionModul DBConn);

      Task GetDataList();

      Task<Stream> ReadFileStream(string filepath);

      void LoadFile(string filename, ISharedFileRecipient recipient);

      Task<string> ReadStringFile(string filepath);

      Task<bool> WriteFileStream(string filepath, object toWrite);

      void ReleaseUriPermissions();

      bool DeleteFile(string path);
   }
}
