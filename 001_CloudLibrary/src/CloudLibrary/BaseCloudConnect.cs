/*
 * Base for cloud storage connections: subclasses supply connecting, listing, single-file transfer
 * and folder creation, while this class keeps the shared connection flag, the transfer registry
 * and progress reporting. The owner, an ICloudProgressManager given through SetOwner, must be set
 * before paths or connection status are used, because SCPath reads Owner.AppName and SetConnected
 * reports to Owner. Transfers are tracked in one static dictionary keyed by integer id and shared
 * by every instance. The progress handlers look up an id's entry, forward percentages, finish or
 * failure to its Cpm, and drop the entry when an upload ends or any transfer fails. UploadFolder
 * walks a local directory tree and drives the abstract UploadFile and CreateFolder for each file
 * and subfolder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Download;
using Google.Apis.Services;
using Google.Apis.Upload;


namespace CloudLibrary
{
    public abstract class BaseCloudConnect
    {
        /// <summary>
        /// Starts unset; SetConnected sets or resets it, WaitForConnection blocks on it, and
        /// UploadFolder refuses work while it is unset.
        /// </summary>
        protected ManualResetEventSlim IsConnected = new ManualResetEventSlim(false);

        //class to hold all of progess values
        private static Dictionary<int, ICloudTransferInfo> transfers = new Dictionary<int, ICloudTransferInfo>();

        //counter for file transfer ids
        public static int TransferId = 0;

        protected ICloudProgressManager owner;

        //token source to cancel a connection
        public static CancellationTokenSource tokenSource;

        public abstract Task<ConnectResult> Connect(bool onlyReconnect = false);

        protected abstract Task<ConnectResult> DoConnect(bool onlyReconnect = false);

        protected abstract Task<bool> DoConnectWithRefreshToken();

        public abstract void LogError(Exception ex);

        public abstract Task<bool> DownloadFolder(string folder, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool subfolders = true, bool overwrite = false);


        public abstract Task<ServerFile> UploadFile(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true);

        public abstract void Disconnect();

        public abstract Task<List<ServerFile>> GetFolders(string parentFolder);

        protected abstract CloudType GetCloudType();

        public string GetSCPath()
        {
            return SCPath;
        }

        /// <summary>
        /// Joins the per-user local application data folder with Owner.AppName, so SetOwner must
        /// have run before this is read.
        /// </summary>
        public virtual string SCPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Owner.AppName);

        /// <summary>
        /// Resolves below SCPath, e.g. with AppName MyApp it ends in
        /// MyApp/Drive/client_secret.json.
        /// </summary>
        public string CredentialsFile => System.IO.Path.Combine(SCPath, "Drive", "client_secret.json");

        protected string user => Owner.GetUser();

        public ICloudProgressManager Owner => owner;

        public abstract Task<ServerFile> FindFile(string filePath);

        protected abstract Task<List<ServerFile>> GetFiles(string filepath = null);

        protected abstract Task<List<ServerFile>> BuildStructure();

        /// <summary>
        /// Returns without reporting when no id is given; otherwise maps the status to the
        /// transfer's Cpm and, on Completed or Failed, removes the id from Transfers whether or not
        /// an entry was found.
        /// </summary>
        protected void ReportUploadProgress(IUploadProgress progress, long? fileSize, int? transferId)
        {
            if (!transferId.HasValue)
            {
                return;
            }

            int transId = transferId.Value;
            double progressValue;
            ICloudProgressManager icpm = null;
            ICloudTransferInfo ti = null;
            Transfers.TryGetValue(transId, out ti);

            if (ti != null)
            {
                icpm = ti.Cpm;
            }

            // Statuses other than Completed, Failed and Uploading fall through with no report.
            switch (progress.Status)
            {
                case UploadStatus.Completed:
                    if (icpm != null)
                    {
                        ti.Cpm.OnFinish(GetCloudType(), transId);
                    }

                    Transfers.Remove(transId);
                    break;
                case UploadStatus.Failed:
                    if (icpm != null)
                    {
                        ti.Cpm.OnFailure(GetCloudType(), transId);
                    }

                    Transfers.Remove(transId);
                    break;
                case UploadStatus.Uploading:
                    progressValue = Convert.ToDouble(progress.BytesSent * 100 / fileSize);
                    if (icpm != null)
                    {
                        ti.Cpm.OnProgress(GetCloudType(), progressValue, transId);
                    }

                    break;
            }
        }

        //handle progress reporting of downloads
        protected void ReportDownloadProgress(IDownloadProgress progress, long? fileSize, int? transferId)
        {
            //return if id doesn't exist
            if (!transferId.HasValue)
            {
                return;
            }

            int transId = transferId.Value;
            double progressValue = 0.0;
            ICloudProgressManager icpm = null;
            ICloudTransferInfo ti = null;
            Transfers.TryGetValue(transId, out ti);

            // Unlike the upload handler, an id with no entry in Transfers gets no handling at all,
            // not even removal.
            if (ti != null)
            {
                icpm = ti.Cpm;

                switch (progress.Status)
                {
                    case DownloadStatus.Completed:
                        // Completed only calls Set on WaitForFinish; no OnFinish is sent and the
                        // entry stays in Transfers here.
                        ti.WaitForFinish.Set();
                        break;
                    case DownloadStatus.Downloading:
                        // Same truncated percent as uploads, e.g. 256 of 1024 bytes gives 25.
                        progressValue = Convert.ToDouble(progress.BytesDownloaded * 100 / fileSize);
                        if (icpm != null)
                        {
                            ti.Cpm.OnProgress(GetCloudType(), progressValue, transId);
                        }

                        break;
                    case DownloadStatus.Failed:
                        if (icpm != null)
                        {
                            ti.Cpm.OnFailure(GetCloudType(), transId);
                        }

                        Transfers.Remove(transId);
                        break;
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread with no timeout until SetConnected(true) sets the event.
        /// </summary>
        protected void WaitForConnection()
        {
            IsConnected.Wait();
        }

        protected bool GetIsConnected()
        {
            return IsConnected.IsSet;
        }

        /// <summary>
        /// Reports the resulting state of the event rather than val itself to Owner, as Connected
        /// or Disconnected, so Owner must already be set.
        /// </summary>
        protected void SetConnected(bool val = true)
        {
            if (val)
            {
                IsConnected.Set();
            }
            else
            {
                IsConnected.Reset();
            }

            Owner.SetCurrentCloudConnectionStatus(GetCloudType(), IsConnected.IsSet ? CloudConnectionStatus.Connected : CloudConnectionStatus.Disconnected);
        }

        /// <summary>
        /// Default yields null; subclasses that can locate folders override it.
        /// </summary>
        protected virtual async Task<ServerFile> FindFolder(string filePath)
        {
            return await Task.FromResult<ServerFile>(null);
        }

        /// <summary>
        /// Uploads the top-level files of localFilePath, then recurses into each subdirectory, all
        /// under the same transferId and ipm, to serverFilePath below the base directory. Returns
        /// false when not connected or when the folder is missing. Any exception is logged and
        /// also gives false. Results of the individual UploadFile calls are not checked.
        /// </summary>
        public async Task<bool> UploadFolder(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true)
        {
            try
            {
                // Checks without blocking; the Wait below then returns at once unless the event is
                // reset in between.
                if (!IsConnected.IsSet)
                {
                    await Owner.DisplayToastAsync("Not connected to a cloud");
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return false;
                }

                IsConnected.Wait();

                if (!Directory.Exists(localFilePath))
                {
                    return false;
                }

                // Empty root placeholder, replaced by the FindFolder result when a server path is
                // given; the default FindFolder makes that result null.
                ServerFile parentDir = new ServerFile();
                parentDir.Id = "";
                parentDir.Filename = "";
                parentDir.Size = 0;
                if (serverFilePath != "")
                {
                    parentDir = await FindFolder(serverFilePath);
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(localFilePath);
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo f in files)
                {
                    // The server path is rebuilt at each level from the base directory: with base
                    // Root, serverFilePath docs and file a.txt this targets Root/docs/a.txt;
                    // Path.Combine drops the empty base that GetBaseDirectoryName returns by
                    // default.
                    await UploadFile(f.FullName, Path.Combine(GetBaseDirectoryName(), serverFilePath, f.Name), transferId, ipm, overwrite);
                }

                foreach (DirectoryInfo d in directoryInfo.GetDirectories())
                {
                    if (!string.IsNullOrEmpty(d.FullName))
                    {
                        // Creates the matching server folder first, e.g. Root/docs/sub for
                        // subdirectory sub; the recursion below runs whether or not a folder came
                        // back.
                        ServerFile sf = await CreateFolder(Path.Combine(GetBaseDirectoryName(), serverFilePath, d.Name));

                        if (sf != null)
                        {
                            List<string> dirNames = new List<string>();
                            dirNames.Add(sf.Id);
                        }
                    }

                    // Passes serverFilePath without the base directory, docs/sub in the example,
                    // because each level prepends GetBaseDirectoryName itself.
                    await UploadFolder(d.FullName, System.IO.Path.Combine(serverFilePath, d.Name), transferId, ipm, overwrite);
                }

                return true;
            }
            catch (Exception e)
            {
                // A failure inside a nested UploadFolder is caught and logged at that level, and
                // its false result is not checked here, so the outer call can still return true.
                LogError(e);
                return false;
            }
        }

        public abstract Task<ServerFile> CreateFolder(string folderPath);

        public abstract Task<bool> DownloadFile(ServerFile sf, string destination,
            int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false);

        public abstract Task<bool> DownloadFile(string filePath, string destination,
            int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false);

        //control size of stream buffer.
        protected static void CopyStream(Stream input, Stream output)
        {
            // Copies in 8 KB chunks until Read returns 0; neither stream is flushed, rewound or
            // closed here.
            byte[] buffer = new byte[8192];

            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// The owner is assigned first because SCPath, used next, reads Owner.AppName;
        /// CreateDirectory does nothing when the folder already exists.
        /// </summary>
        public void SetOwner(ICloudProgressManager app)
        {
            owner = app;

            Directory.CreateDirectory(SCPath);
        }

        /// <summary>
        /// The empty default keeps upload paths relative to the server root, because Path.Combine
        /// skips empty segments.
        /// </summary>
        public virtual string GetBaseDirectoryName()
        {
            return "";
        }

        /// <summary>
        /// Returns null for an id not in Transfers, including one already removed after an upload
        /// finished or a transfer failed.
        /// </summary>
        public ICloudTransferInfo GetTransfer(int transferId)
        {
            ICloudTransferInfo info = null;
            Transfers.TryGetValue(transferId, out info);

            return info;
        }

        public Dictionary<int, ICloudTransferInfo> Transfers => transfers;
    }
}
