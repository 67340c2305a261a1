/*
 * Implements the shared cloud operations on Google Drive. It lists every non-trashed entry tagged
 * with the app property and turns them into a cached list of ServerFile entries with computed
 * paths. Queries, downloads and uploads are then answered from that list. Most operations first
 * check the connection, reporting Disconnected with a toast when it is down, then wait on it and
 * rebuild the whole listing before filtering, so each query costs a full paged listing. Downloads
 * pass through memory to disk, while uploads update an existing match or create missing folders
 * and a new file, and transfers with a manager and id are tracked in Transfers for progress
 * reporting.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CloudLibrary;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Drive.v3;
using Google.Apis.Drive.v3.Data;
using static Google.Apis.Drive.v3.FilesResource;
using Google.Apis.Upload;
using static Google.Apis.Drive.v3.FilesResource.UpdateMediaUpload;
using static Google.Apis.Drive.v3.FilesResource.CreateMediaUpload;
using Google.Apis.Download;
using File = Google.Apis.Drive.v3.Data.File;

namespace DriveLibrary
{
    /// <summary>
    /// Abstract, so it is used through a subclass; the methods here rely on BaseCloudConnect
    /// members such as IsConnected, Owner, Transfers and LogError.
    /// </summary>
    public abstract class GoogleDriveConnect : BaseCloudConnect, IGoogleDriveConnect
    {
        #region Properties
        protected ConnectResult currentConnectingStatus { get; set; }
        /// <summary>
        /// Cache of the last listing built by BuildStructure; null means the next DriveContent call
        /// rebuilds it, and a failed build leaves it null again.
        /// </summary>
        private List<ServerFile> driveContent = null;
        protected List<ServerFile> serverFiles = null;
        #endregion Properties

        /// <summary>
        /// Static, so every instance of every subclass shares one service object.
        /// </summary>
        protected static DriveService ds;

        /// <summary>
        /// Starts a connection if needed and blocks until it is ready; every access also reports the
        /// connected status.
        /// </summary>
        private DriveService driveService
        {
            get
            {
                // Connect is called only while the event is unset; the Wait below then blocks the
                // caller, with no timeout, until it is set.
                if (!IsConnected.IsSet)
                    Connect(false);
                IsConnected.Wait();
                Owner.SetCurrentCloudConnectionStatus(CloudType.GoogleDrive, CloudConnectionStatus.Connected);
                return ds;
            }
        }

        #region Overrides

        protected override CloudType GetCloudType()
        {
            return CloudType.GoogleDrive;
        }

        /// <summary>
        /// Returns files only, chosen by path: null gives every file at any depth, an empty string
        /// gives the top-level files, and any other path gives the direct children of that folder.
        /// </summary>
        protected override async Task<List<ServerFile>> GetFiles(string filepath = null)
        {
            try
            {
                // A missing connection is reported instead of waited for; null tells callers such
                // as DownloadFolder that nothing could be listed.
                if (!IsConnected.IsSet)
                {
                    await Owner.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return null;
                }
                IsConnected.Wait();
                // Forces a fresh listing so the filters below see the drive's current state; the
                // later DriveContent() calls reuse it or, if the build failed, try once more, and
                // a null result then throws into the catch.
                await DriveContent(true);
                if (filepath == null)
                {
                    return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FILE).ToList();
                }
                else if (filepath == "")
                {
                    // An empty path means the files at the top, whose path has no folder part.
                    return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FILE && Path.GetFileName(x.FilePath) == x.FilePath).ToList();
                }
                else
                {
                    // The folder lookup is case-insensitive; an unknown folder gives an empty list
                    // rather than null.
                    ServerFile folder = await FindFolder(filepath);
                    if (folder != null)
                    {
                        return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FILE && x.ParentId == folder.Id).ToList();
                    }
                }
                return new List<ServerFile>();
            }
            catch (Exception e)
            {
                LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the listing on each call, then matches the full path case-insensitively,
        /// preferring a shared folder. Example: with "App/Docs" unshared and "app/docs" shared,
        /// FindFolder("APP/DOCS") returns the shared one.
        /// </summary>
        protected override async Task<ServerFile> FindFolder(string filePath)
        {
            return (await DriveContent(true)).Where(x => x.FileType == SERVERFILETYPE.FOLDER && x.FilePath.ToLower() == filePath.ToLower()).OrderBy(e => e.IsShared ? 0 : 1).FirstOrDefault();
        }

        /// <summary>
        /// Pages through the tagged entries, maps each to a ServerFile, prunes unrelated parentless
        /// trees, then fills in paths. Any failure gives null, and a failed page request also
        /// resets the connection event.
        /// </summary>
        protected override async Task<List<ServerFile>> BuildStructure()
        {
            try
            {
                List<ServerFile> listedResults = new List<ServerFile>();
                // Check if you are initialized already

                if (!IsConnected.IsSet)
                {
                    await Owner.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return null;
                }
                IsConnected.Wait();

                string token = null;
                // Goes through driveService, so this also reports Connected to the owner.
                FilesResource.ListRequest rootrequest = driveService.Files.List();
                rootrequest.Q = "";
                // Entries without this appProperties pair never appear in the listing, and trashed
                // ones are excluded.
                rootrequest.Q += "appProperties has { key='App' and value='SketchChim' } and trashed = false";
                // Pages through the listing until the service returns no continuation token; a
                // page with no files still moves on to the token it returns.
                do
                {
                    rootrequest.PageToken = token;
                    // Only the named fields are returned; any other field stays null on the
                    // resulting File objects.
                    rootrequest.Fields = "nextPageToken, files(id, name,parents,size,shared, mimeType, appProperties)";
                    FileList result = null;
                    try
                    {
                        result = await rootrequest.ExecuteAsync();
                    }
                    catch(Exception ex)
                    {
                        LogError(ex);
                        // Resetting the event makes later calls see IsSet as false and report
                        // Disconnected instead of using the service.
                        IsConnected.Reset();
                        return null;
                    }
                    if (result != null)
                    {
                        if (result.Files.Count > 0)
                        {
                            foreach (var file in result.Files)
                            {
                                ServerFile sf = new ServerFile();
                                // Only the Drive folder MIME type becomes FOLDER; every other
                                // type, including other Google document types, is treated as FILE.
                                if (file.MimeType == "application/vnd.google-apps.folder")
                                {
                                    sf.FileType = SERVERFILETYPE.FOLDER;
                                }
                                else
                                {
                                    sf.FileType = SERVERFILETYPE.FILE;
                                }
                                sf.Size = file.Size;
                                sf.Id = file.Id;
                                // ParentId is kept only for exactly one parent. An entry with zero
                                // or several parents counts as parentless below and, unless it
                                // bears the application's name, is dropped with its subtree.
                                if (file.Parents!=null && file.Parents.Count == 1)
                                {
                                    sf.ParentId = file.Parents[0];
                                }
                                sf.Filename = file.Name;
                                // Shared is nullable in the API model, so an absent value counts
                                // as not shared.
                                sf.IsShared = file.Shared ?? false;
                                listedResults.Add(sf);
                            }
                        }
                        token = result.NextPageToken;
                    }
                } while (!String.IsNullOrEmpty(token));
                // Parentless entries other than the application's own root are set aside, and the
                // loop below removes everything beneath them. Example: Other (no parent) holds B,
                // which holds C; pass one removes B, pass two removes C, and pass three finds
                // nothing and stops.
                IEnumerable<ServerFile> otherRootFolders = listedResults.Where(x => x.ParentId == null && x.Filename != Owner.GetApplicationName());
                listedResults = listedResults.Except(otherRootFolders).ToList<ServerFile>();
                IEnumerable<ServerFile> underDroppedRoots = new List<ServerFile>();
                do
                {
                    // The entries a pass removes count as dropped folders for the next pass, so
                    // it finds their children; the loop ends once no remaining entry has a
                    // dropped folder as its parent.
                    underDroppedRoots = (from x in listedResults
                            where (from a in otherRootFolders where a.Id == x.ParentId select a).FirstOrDefault() != null
                            select x).ToList();
                    listedResults = listedResults.Except(underDroppedRoots).ToList();
                    otherRootFolders = otherRootFolders.Concat(underDroppedRoots).ToList();
                }
                while (underDroppedRoots.Count() > 0);
                // Paths are computed only after pruning, so no path leads through a dropped
                // folder; GetFilePath may already have filled in a parent's path, which the null
                // check then skips.
                foreach (ServerFile entry in listedResults)
                {
                    if (entry.FilePath == null)
                    {
                        entry.FilePath = GetFilePath(listedResults, entry);
                    }
                }
                return listedResults;
            }
            catch (Exception e)
            {
                LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Returns the full content in a memory stream positioned at its end; callers must rewind
        /// it before reading. A failed download gives null.
        /// </summary>
        protected MemoryStream DownloadFileById(ServerFile sf, string localPath, string serverPath, int? transferId = null, ICloudProgressManager ipm = null)
        {
            try
            {
                if (!IsConnected.IsSet)
                {
                    // The toast task is not awaited because this method is synchronous.
                    Owner.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return null;
                }
                IsConnected.Wait();

                // The request is built from the file id; Download below fetches the content
                // through its MediaDownloader.
                var request = driveService.Files.Get(sf.Id);
                var stream = new MemoryStream();
                AddProgressManagerToDownload(transferId, ipm, localPath, serverPath, request.MediaDownloader, sf.Size);
                // Add a handler which will be notified on progress changes.
                // It will notify on each chunk download and when the
                // download is completed or failed.
                return request.Download(stream).Status == DownloadStatus.Completed ? stream : null;
            }
            catch (AggregateException)
            {
                Console.WriteLine("Credential Not found");
            }
            return null;
        }

        /// <summary>
        /// Registers an upload transfer and attaches a progress handler only when both a manager
        /// and an id are given; otherwise the upload runs unreported. Each event reports against
        /// the local file's length taken from fi.
        /// </summary>
        protected void AddProgressManagerToUpload(int? transferId, ICloudProgressManager cpm, string localFilePath, string serverFilePath, ResumableUpload<File, File> updateRequest)
        {
            FileInfo fi = new FileInfo(localFilePath);
            if (cpm!=null && transferId != null)
            {
                Transfers.Add((int)transferId, new CloudTransferInfo() { LocalPath = localFilePath, ServerPath = serverFilePath, Cpm = cpm, Upload = true });
                updateRequest.ProgressChanged -= (progress) =>
                {
                    ReportUploadProgress(progress, fi.Length, transferId);
                };
                updateRequest.ProgressChanged += (progress) =>
                {
                    ReportUploadProgress(progress, fi.Length, transferId);
                };
            }
        }

        /// <summary>
        /// Progress is measured against the server file's size, since the local file is still empty
        /// while it downloads.
        /// </summary>
        protected void AddProgressManagerToDownload(int? transferId, ICloudProgressManager cpm, string localFilePath, string serverFilePath, IMediaDownloader updateRequest, long? fileSize)
        {
            // Download entries also get a new WaitForFinish event, which DownloadFile waits on
            // before calling OnFinish and removing the entry.
            if (cpm!=null && transferId != null)
            {
                Transfers.Add((int)transferId, new CloudTransferInfo() { LocalPath = localFilePath, ServerPath = serverFilePath, Cpm = cpm, Upload = false, WaitForFinish=new ManualResetEventSlim() });
                updateRequest.ProgressChanged -= (progress2) =>
                {
                    ReportDownloadProgress(progress2, fileSize, transferId);
                };
                updateRequest.ProgressChanged += (progress2) =>
                    {
                        ReportDownloadProgress(progress2, fileSize, transferId);
                    };
            }
        }

        /// <summary>
        /// Creates a folder path one level at a time. An existing match is returned; otherwise the
        /// parent is found or created recursively and the last segment is created under it.
        /// Example: "A/B/C" with nothing present recurses down to "A", which is created with no
        /// parent, then B under A, then C under B. Empty or null input gives null.
        /// </summary>
        public override async Task<ServerFile> CreateFolder(string folderPath)
        {
            try
            {
                if (String.IsNullOrEmpty(folderPath))
                    return null;
                string parentFolder = Path.GetDirectoryName(folderPath);
                // This waits without the IsSet check the other operations make, so a call while
                // disconnected blocks until the connection is up.
                IsConnected.Wait();
                // Each FindFolder rebuilds the whole listing, so a deep missing path costs several
                // full listings.
                ServerFile folder = await FindFolder(folderPath) ;
                // Matching is case-insensitive, so "docs" reuses an existing "Docs" rather than
                // creating a second folder.
                if (folder != null && !String.IsNullOrEmpty(folder.Id))
                    return folder;
                // For a top-level name, parentFolder is empty, so no parent is found or created
                // and parents stays null.
                ServerFile parent = await FindFolder(parentFolder);
                List<string> parents = null;
                if(parent!=null)
                {
                    parents = new List<string>() { parent.Id };
                }
                else if (!String.IsNullOrEmpty(parentFolder))
                {
                    parent = await CreateFolder(parentFolder);
                    if (parent != null)
                    {
                        parents = new List<string>() { parent.Id };
                    }
                }
                string folderName = Path.GetFileName(folderPath);
                File fileMetadata = new File()
                {
                    Name = folderName,
                    MimeType = "application/vnd.google-apps.folder",
                    Parents = parents,
                    AppProperties = new Dictionary<string, string>() { { "App", "SketchChim" }, { "User", Owner.GetUser()} }

                };
                CreateRequest request = driveService.Files.Create(fileMetadata);
                request.Fields = "id";
                // Runs synchronously and asks only for the id, so the returned entry has no path
                // or parent and is not added to the cached listing.
                var file = request.Execute();
                return new ServerFile() { Id = file.Id, Filename = folderName, Size = file.Size };
            }
            catch (Exception e)
            {
                LogError(e);
            }
            return null;
        }

        /// <summary>
        /// Downloads one folder's files and, when subfolders is set, recurses into each direct
        /// subfolder. Results are ANDed, so one failure makes the result false while the rest still
        /// download.
        /// </summary>
        public override async Task<bool> DownloadFolder(string folder, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool subfolders = true, bool overwrite = false)
        {
            bool retval = true;
            try
            {
                if (!IsConnected.IsSet)
                {
                    Owner?.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return false;
                }
                IsConnected.Wait();

                // Files are looked up by the folder's path relative to the drive root and written
                // under the created destination/folder directory.
                List<ServerFile> files = await GetFiles(folder);
                // Example: folder "App/Docs" with destination "C:/out" gives localRoot
                // "C:/out/App/Docs". An unknown folder still gets this directory and returns true
                // with nothing in it, while a null listing throws into the catch and gives false.
                string localRoot = Path.Combine(destination, folder);
                Directory.CreateDirectory(localRoot);
                foreach (ServerFile sf in files)
                {
                    // A name that would resolve outside localRoot is skipped and marks the result
                    // false.
                    string localFile = CombineWithinFolder(localRoot, sf.Filename);
                    if (localFile == null)
                    {
                        retval = false;
                        continue;
                    }
                    retval &= await DownloadFile(sf, localFile, transferId, ipm);
                }
                if (subfolders)
                {
                    // GetFolders matches the path exactly, unlike the case-insensitive lookup
                    // GetFiles uses, so a path that differs only in case finds files but no
                    // subfolders.
                    List<ServerFile> folders = await GetFolders(folder);
                    foreach (ServerFile sf in folders)
                    {
                        string localFolder = CombineWithinFolder(localRoot, sf.Filename);
                        if (localFolder == null)
                        {
                            retval = false;
                            continue;
                        }
                        Directory.CreateDirectory(localFolder);
                        // The subfolder's full path finds its files and, below the same
                        // destination, names its local folder.
                        retval &= await DownloadFolder(sf.FilePath, destination, transferId, ipm, subfolders);
                    }
                }
            }
            catch (Exception e)
            {
                LogError(e);
                return false;
            }
            return retval;
        }

        /// <summary>
        /// Joins a name onto baseFolder, or gives null when the name is empty or resolves outside
        /// it. Example: base "out" with "a.txt" gives "out/a.txt"; "../a.txt", or a rooted name
        /// that Path.Combine takes as is, lands outside the prefix and gives null.
        /// </summary>
        private static string CombineWithinFolder(string baseFolder, string name)
        {
            if (String.IsNullOrEmpty(name))
                return null;
            string root = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling such as "out2" from passing the prefix test
            // for "out".
            string rootPrefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(root, name));
            if (!target.StartsWith(rootPrefix, StringComparison.Ordinal))
                return null;
            // The full path serves only the check; the result keeps baseFolder in its original
            // relative or absolute form.
            return Path.Combine(baseFolder ?? String.Empty, name);
        }

        /// <summary>
        /// Resolves a server path with FindFile and downloads the match to destination, a local
        /// file path; an unknown path shows a toast and gives false.
        /// </summary>
        public override async Task<bool> DownloadFile(string filePath, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false)
        {
            try
            {
                if (!IsConnected.IsSet)
                {
                    Owner?.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return false;
                }
                IsConnected.Wait();
                var sf = await FindFile(filePath);
                if (sf != null)
                {
                    return await DownloadFile(sf, destination, transferId, ipm);
                }
                else
                {
                    await Owner?.DisplayToastAsync("Datei konnte nicht gefunden werden.", 5000);
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
            return false;
        }

        /// <summary>
        /// Downloads into memory through DownloadFileById, then writes the whole buffer to
        /// destination with File.Create, which replaces any file already there.
        /// </summary>
        public override async Task<bool> DownloadFile(ServerFile serverfile, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false)
        {
            try
            {
                if (!IsConnected.IsSet)
                {
                    Owner?.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return false;
                }
                IsConnected.Wait();
                // The destination is only created once the download has come back, so a failed
                // download (a null stream, which throws below and gives false) leaves it as it was.
                using (MemoryStream stream = DownloadFileById(serverfile, destination, serverfile.Filename, transferId, ipm))
                using (Stream file = stream == null ? null : System.IO.File.Create(destination))
                {
                    // DownloadFileById leaves the stream at its end, so it is rewound before
                    // copying.
                    stream.Position = 0;

                    CopyStream(stream, file);
                    file.Close();
                    stream.Close();
                    // Only a transfer registered with a progress manager is waited for, reported
                    // and removed; without one the download is done once the file is written.
                    ICloudTransferInfo cti = transferId == null ? null : GetTransfer(transferId.Value);
                    cti?.WaitForFinish.Wait();
                    if(cti?.Cpm != null)
                    {
                        await cti.Cpm.OnFinish(CloudType.GoogleDrive, transferId.Value);
                    }
                    // Removing the entry frees transferId, which DownloadFolder passes again for
                    // each following file.
                    if (cti != null)
                        Transfers.Remove((int)transferId);
                    return true;
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
            return false;
        }

        /// <summary>
        /// Searches only the folder named by the path's directory part, matches the file name
        /// case-insensitively and returns the first hit. Example: "App/Docs/A.TXT" lists the files
        /// directly in "App/Docs" and matches "a.txt", while a bare "a.txt" goes through the
        /// empty-path case of GetFiles.
        /// </summary>
        public override async Task<ServerFile> FindFile(string filePath)
        {
            // This blocks until connected rather than reporting Disconnected the way GetFiles
            // does.
            IsConnected.Wait();
            var files = await GetFiles(Path.GetDirectoryName(filePath));
            if (files != null && filePath != null)
            {
                string name = Path.GetFileName(filePath).ToLower();
                var match = files.Where(x => x.Filename != null && Path.GetFileName(x.Filename).ToLower() == name).FirstOrDefault();
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }

        /// <summary>
        /// A null or empty parent gives every folder at any depth, not only the top-level ones.
        /// Otherwise the parent must match a folder's full path exactly, including case, and only
        /// its direct subfolders are returned. An unknown parent gives an empty list, and a failure
        /// gives null.
        /// </summary>
        public override async Task<List<ServerFile>> GetFolders(string parentFolder)
        {
            try
            {
                if (!IsConnected.IsSet)
                {
                    await Owner.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return null;
                }
                IsConnected.Wait();
                await DriveContent(true);
                if (String.IsNullOrEmpty(parentFolder))
                {
                    return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FOLDER).ToList();
                }
                else
                {
                    List<ServerFile> sfl = await DriveContent();
                    ServerFile folder = sfl.Where(x => x.FilePath == parentFolder && x.FileType == SERVERFILETYPE.FOLDER).FirstOrDefault();
                    if (folder != null)
                    {
                        return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FOLDER && x.ParentId == folder.Id).ToList();
                    }
                }
                return new List<ServerFile>();
            }
            catch (Exception e)
            {
                LogError(e);
                return null;
            }
        }

        /// <summary>
        /// Returns the cached listing, building it on first use or when refresh is set. The list is
        /// shared: UploadFile adds to it directly, and a null from a failed build stays in place so
        /// the next call tries again.
        /// </summary>
        public async Task<List<ServerFile>> DriveContent(bool refresh = false)
        {
            if (refresh)
                driveContent = null;
            if (driveContent == null)
            {
                driveContent = await BuildStructure();
            }
                return driveContent;
        }

        /// <summary>
        /// Prefixes the parent's path, computing and storing that path first when it is missing, so
        /// each ancestor's path is built once. An entry with no ParentId, or whose parent is not in
        /// the list, gets just its own name. Example: root App, folder Docs under it and file a.txt
        /// in Docs give App, App/Docs and App/Docs/a.txt, with the platform separator.
        /// </summary>
        public string GetFilePath(List<ServerFile> lists, ServerFile child)
        {
            List<string> parts = new List<string>();
            if (child.FilePath == null && child.ParentId != null)
            {
                ServerFile parent = lists.Where(x => x.Id == child.ParentId).FirstOrDefault();
                if (parent != null)
                {
                    if (parent.FilePath == null)
                    {
                        parent.FilePath = GetFilePath(lists, parent);
                    }
                    parts.Add(parent.FilePath);
                }
            }
            // Only the last segment of Filename is used, so a name containing separators adds no
            // folders to the path.
            parts.Add(Path.GetFileName(child.Filename));
            return Path.Combine(parts.ToArray());
        }

        /// <summary>
        /// Follows the same refresh-then-filter pattern as the path overload but keys on the
        /// parent's Id; null gives every file at any depth.
        /// </summary>
        public async Task<List<ServerFile>> GetFiles(ServerFile sfParent = null)
        {
            try
            {
                if (!IsConnected.IsSet)
                {
                    await Owner.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return null;
                }
                IsConnected.Wait();
                await DriveContent(true);
                if (sfParent == null)
                {
                    return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FILE).ToList();
                }
                if (sfParent!=null)
                {
                    return (await DriveContent()).Where(x => x.FileType == SERVERFILETYPE.FILE && x.ParentId == sfParent.Id).ToList();
                }
                return new List<ServerFile>();
            }
            catch (Exception e)
            {
                LogError(e);
                return null;
            }
        }

        /// <summary>
        /// A missing local file gives null. An existing match is replaced when overwrite is set, or
        /// left alone with null when it is not; otherwise the destination folders are created as
        /// needed and a new file is uploaded.
        /// </summary>
        public override async Task<ServerFile> UploadFile(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true)
        {
            try
            {
                if (!IsConnected.IsSet)
                {
                    await Owner.DisplayToastAsync("Not connected to a cloud", 5000);
                    Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
                    return null;
                }
                IsConnected.Wait();
                // Example: "App/Docs/a.txt" splits into the name a.txt and the folder App/Docs,
                // which is created below if it is missing.
                var destFileName = Path.GetFileName(serverFilePath);
                var destfolder = Path.GetDirectoryName(serverFilePath);

                if (!System.IO.File.Exists(localFilePath))
                    return null;
                // FindFile matches case-insensitively, so a.txt overwrites an existing A.TXT, and
                // the update then renames it to destFileName.
                var existingFile = await FindFile(serverFilePath);

                if (existingFile != null && overwrite == true)
                {
                    try
                    {
                        File updateFileBody = new File()
                        {
                            Name = destFileName,
                            AppProperties = new Dictionary<string, string>() { { "App", "SketchChim" }, { "User", Owner.GetUser() } }
                        };
                        // Opened read-only and kept open for the whole upload, since the upload
                        // reads from it.
                        using (var uploadStream = new FileStream(localFilePath, FileMode.Open, FileAccess.Read))
                        {
                            UpdateMediaUpload updateRequest = driveService.Files.Update(updateFileBody, existingFile.Id, uploadStream, null);
                            AddProgressManagerToUpload(transferId, ipm, localFilePath, serverFilePath, updateRequest);
                            var progress = await updateRequest.UploadAsync();
                            // A failed update does not return; control leaves this block and
                            // reaches the create path below, which uploads the file as a new
                            // entry. A logged exception during the update leads there too.
                            if (progress.Status == UploadStatus.Failed)
                            {
                                Console.WriteLine("Error uploading file: " + progress.Exception.Message);
                            }
                            else
                            {
                                return new ServerFile() { Id = existingFile.Id, Filename = updateFileBody.Name, Size = updateFileBody.Size };
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogError(e);
                    }
                }
                else if (existingFile != null)
                {
                    return null;
                }
                List<string> parents = null;
                if (!String.IsNullOrEmpty(destfolder))
                {
                    // CreateFolder returns the existing folder or creates the missing chain; if it
                    // gives null, parents stays null and the file is created without a parent.
                    ServerFile folder = await CreateFolder(destfolder);
                    if (folder != null)
                    {
                        parents = new List<string>() { folder.Id };
                    }
                }
                File fileMetadata = new File()
                {
                    Name = destFileName,
                    Parents = parents,
                    AppProperties = new Dictionary<string, string>() { { "App", "SketchChim" }, { "User", Owner.GetUser() } }
                };

                FilesResource.CreateMediaUpload request;
                // The stream is disposed once UploadAsync returns; ResponseBody, read afterwards,
                // is null when the upload did not succeed.
                using (var uploadStream = new FileStream(localFilePath, FileMode.Open))
                {
                    request = driveService.Files.Create(fileMetadata, uploadStream, null);
                    request.Fields = "id";
                    AddProgressManagerToUpload(transferId, ipm, localFilePath, serverFilePath, request);
                    await request.UploadAsync();
                }
                var file = request.ResponseBody;
                if (file == null)
                {
                    return null;
                }
                else
                {
                    // With no parent, ParentId becomes an empty string that matches no entry, so
                    // GetFilePath gives just the file name.
                    ServerFile sf = new ServerFile() { Id = file.Id, Filename = destFileName, Size = file.Size, ParentId= (parents!=null && parents.Count() > 0) ? parents[0]:"" };
                    
                    (await DriveContent()).Add(sf);
                    sf.FilePath = GetFilePath(await DriveContent(), sf);
                    return sf;
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
            return null;
        }
        #endregion Overrides

        #region OAuth Stuff

        /// <summary>
        /// Copies client_secret.json from the Drive folder beside the executing assembly to
        /// CredentialsFile, creating the target directory first; a file already at CredentialsFile
        /// is kept and never replaced.
        /// </summary>
        public void CopyWpfCredentials()
        {
            string originalFile = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Drive", "client_secret.json");
            if (!Directory.Exists(Path.GetDirectoryName(CredentialsFile)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CredentialsFile));
            }
            if (!System.IO.File.Exists(CredentialsFile))
            {
                System.IO.File.Copy(originalFile, CredentialsFile);
            }
        }

        #endregion

        /// <summary>
        /// Gives null when no Owner is set.
        /// </summary>
        public override string GetBaseDirectoryName()
        {
            return Owner?.CloudName;
        }
    }
}
