/*
 * Makes FTPCloudConnect concrete for the FTP tests. The constructor hands the credentials to the
 * base class, LogError collects exceptions in Errors, and the cloud type is FTPServer. Every
 * member of the cloud-wide connection interface that is overridden here throws
 * NotSupportedException, so a test that reaches one fails at once. The FTP operations the tests
 * call, such as CreateDirectory, UploadSingleFile, GetFilesOnFTP, GetFolders and DeleteFile, are
 * the base class's own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CloudLibrary;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// A caller's FTP connection: FTPCloudConnect leaves its cloud-wide members to the caller, and
   /// the FTP jobs use none of them.
   /// </summary>
   public class LocalFtpConnect : FTPCloudConnect
   {
      /// <summary>
      /// Gets every exception passed to LogError; nothing clears it and it takes no lock.
      /// </summary>
      public readonly List<Exception> Errors = new List<Exception>();

      public LocalFtpConnect(MyWebCredentials mwc) : base(mwc)
      {
      }

      public override void LogError(Exception ex) => Errors.Add(ex);
      protected override CloudType GetCloudType() => CloudType.FTPServer;
      /// <summary>
      /// Connect and DoConnect throw instead of connecting, so the FTP jobs must work from the
      /// credentials given to the constructor alone.
      /// </summary>
      public override Task<ConnectResult> Connect(bool onlyReconnect = false) => throw new NotSupportedException();
      protected override Task<ConnectResult> DoConnect(bool onlyReconnect = false) => throw new NotSupportedException();
      protected override Task<bool> DoConnectWithRefreshToken() => throw new NotSupportedException();
      public override Task<bool> DownloadFolder(string folder, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool subfolders = true, bool overwrite = false) => throw new NotSupportedException();
      public override Task<ServerFile> UploadFile(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true) => throw new NotSupportedException();
      public override void Disconnect() => throw new NotSupportedException();
      public override Task<ServerFile> FindFile(string filePath) => throw new NotSupportedException();
      protected override Task<List<ServerFile>> GetFiles(string filepath = null) => throw new NotSupportedException();
      protected override Task<List<ServerFile>> BuildStructure() => throw new NotSupportedException();
      public override Task<ServerFile> CreateFolder(string folderPath) => throw new NotSupportedException();
      public override Task<bool> DownloadFile(ServerFile sf, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false) => throw new NotSupportedException();
      public override Task<bool> DownloadFile(string filePath, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false) => throw new NotSupportedException();
   }
}
