/*
 * Contract each cloud back end fulfils: connect and disconnect, browse folders, find and create
 * items, and copy files or folders both ways. Transfers take an optional transfer id and progress
 * manager for reporting. FTPCloudConnect answers GetFolders from an FTP listing and
 * GetBaseDirectoryName from its owner's CloudName.
 */
using Google.Apis.Auth.OAuth2;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CloudLibrary
{
    public interface ICloudConnect
    {
        ICloudProgressManager Owner { get; }

        string GetSCPath();

        void SetOwner(ICloudProgressManager app);

        Task<ConnectResult> Connect(bool onlyReconnect = false);

        void Disconnect();

        string GetBaseDirectoryName();

        Task<List<ServerFile>> GetFolders(string parentFolder);

        Task<ServerFile> FindFile(string filePath);

        Task<ServerFile> CreateFolder(string folderPath);

        /// <summary>
        /// Upload defaults overwrite existing server items, while download defaults keep existing
        /// local files.
        /// </summary>
        Task<bool> UploadFolder(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true);

        Task<ServerFile> UploadFile(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true);

        Task<bool> DownloadFile(string filePath, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false);

        Task<bool> DownloadFolder(string folder, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool subfolders = true, bool overwrite = false);

        ICloudTransferInfo GetTransfer(int transferId);

        void LogError(Exception ex);
    }
}
