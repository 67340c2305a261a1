/*
 * Connects to Dropbox through an IAuthorization and runs file operations on the resulting
 * DropboxClient. Connect takes the refresh-token route when tokenDropbox.json exists under SCPath
 * and otherwise falls back to DoConnect; both store the client in dc and mark the connection set.
 * Listings come from dropboxContent, a flat cache of the whole tree linked by ParentId, which
 * GetFiles and GetFolders rebuild on every call before filtering. Downloads and uploads can
 * register in Transfers under a transfer id so the owner is notified, and most operations first
 * check IsConnected, showing a toast and returning null or false when it is not set.
 */
using System;
using System.Threading.Tasks;
using Dropbox.Api;
using Dropbox.Api.Files;
using Dropbox.Api.Users;
using CloudLibrary;
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;
using System.IO;

namespace DropboxLibrary
{
	public abstract class DropboxCloudConnect : BaseCloudConnect, IDropboxConnect
	{
		protected DropboxClient dc = null;
		protected IAuthorization auth;
		/// <summary>
		/// Flat list of every folder and file in the account; null means it is not yet built or was
		/// cleared for a refresh.
		/// </summary>
		private List<ServerFile> dropboxContent = null;
		protected CloudLibrary.ConnectResult currentConnectingStatus { get; set; }

		public abstract void InitAuthorization();

		/// <summary>
		/// Walks the tree depth first: each folder is followed by its whole subtree, and the files
		/// of parentFolder come last. Any failure returns an empty list, so a subtree that fails to
		/// list is left out.
		/// </summary>
		private async Task<List<ServerFile>> GetStructuredFolders(ServerFile parentFolder)
		{
			try
			{
				// The root stands in with id "root" and path "", which is the ParentId that
				// GetFiles and GetFolders look for at the top.
				if (parentFolder == null)
					parentFolder = new ServerFile() { Filename = "root", Id = "root", FilePath = "", FileType = SERVERFILETYPE.FOLDER, ParentId = null };
				var listedFiles = new List<ServerFile>();
				// Lists one level only; the recursion happens through the calls below.
				var listing = await dc.Files.ListFolderAsync(parentFolder.FilePath, false, false, false, false, true);
				var items = listing.Entries;

				// Further pages are fetched by cursor and appended to the first page's entries
				// until HasMore is false.
				while (listing.HasMore)
				{
					listing = await dc.Files.ListFolderContinueAsync(listing.Cursor);
					foreach(var fm in listing.Entries)
						items.Add(fm);
				}

				var folders = items.Where(i => i.IsFolder).ToList();
				foreach (var fi in folders)
				{
					// A folder's path starts with "/": the root's child "a" gives "/a", and parent "/a",
					// child "b" gives "/a/b".
					var fo = new ServerFile() { Id = fi.AsFolder.Id, Filename = fi.AsFolder.Name, FileType = SERVERFILETYPE.FOLDER, ParentId = parentFolder.Id, FilePath = parentFolder.FilePath + "/" + fi.AsFolder.Name };
					listedFiles.Add(fo);
					listedFiles.AddRange(await GetStructuredFolders(fo));
				}
				var files = items.Where(i => i.IsFile).ToList();
				foreach (var fi in files)
				{
					// File paths use Path.Combine instead: under the root (path "") a file "a.txt"
					// gets "a.txt", with no leading slash.
					var fo = new ServerFile() { Id = fi.AsFile.Id, Filename = fi.AsFile.Name, FileType = SERVERFILETYPE.FILE, ParentId = parentFolder.Id, Size = (long)fi.AsFile.Size, FilePath = Path.Combine(parentFolder.FilePath, fi.AsFile.Name) };
					listedFiles.Add(fo);
				}
				return listedFiles;
			}
			catch (Exception ex)
			{
				return new List<ServerFile>();
			}
		}

		protected override async Task<List<ServerFile>> BuildStructure()
		{
			try
			{
				// When not connected, it shows a toast and returns null rather than waiting on
				// IsConnected; the other operations below follow the same pattern.
				if (!IsConnected.IsSet)
				{
					await Owner.DisplayToastAsync("Not connected to a cloud", 5000);
					Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
					return null;
				}
				IsConnected.Wait();
				return await GetStructuredFolders(null);
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		protected override async Task<bool> DoConnectWithRefreshToken()
		{
			try
			{
				// auth is created by the subclass's InitAuthorization only when it is not set yet.
				if (auth == null)
					InitAuthorization();
				auth.SetOwner((IDropboxProgressManager)Owner);
				dc = await auth.GetAuthorizedDropBoxClientAsync();
				SetConnected(true);
			}
			catch (Exception ex)
			{
				LogError(ex);
				return false;
			}
			return true;
		}

		protected override CloudType GetCloudType()
		{
			return CloudType.Dropbox;
		}

		protected override async Task<ConnectResult> DoConnect(bool onlyReconnect = false)
		{
			try
			{
				// auth must already be set here, since this path does not call InitAuthorization.
				auth.SetOwner((IDropboxProgressManager)Owner);
				dc = await auth.GetAuthorizedDropBoxClientAsync();
				// A sign-in that failed gives no client.
				if (dc == null)
					return ConnectResult.Failed;
				SetConnected(true);
			}
			catch (Exception ex)
			{
				LogError(ex);
				return ConnectResult.Failed;
			}
			return ConnectResult.Success;
		}

		/// <summary>
		/// Downloads the whole file by its id into memory, blocking on each task's Result. The
		/// returned stream stands at its end after CopyTo, so callers reset Position. Failures
		/// inside the blocked tasks arrive as AggregateException and give null; any other exception
		/// is rethrown.
		/// </summary>
		protected MemoryStream DownloadFileById(ServerFile sf, string localPath, string serverPath, int? transferId = null, ICloudProgressManager ipm = null)
		{
			try
			{
				if (!IsConnected.IsSet)
				{
					Owner?.DisplayToastAsync("Keine Verbindung zur Dropbox", 5000);
					Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
					return null;
				}
				IsConnected.Wait();
				var file = dc.Files.DownloadAsync(sf.Id).Result.GetContentAsStreamAsync().Result;
				var fs = new MemoryStream();
				file.CopyTo(fs);
				return fs;
			}
			catch (Exception ex)
			{
				if (ex is AggregateException)
					LogError(ex);
				else
					throw;
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the cache, then filters it by filepath: null or empty gives the files directly
		/// in the root, "all" gives every file, and anything else must equal a folder's FilePath
		/// exactly. Example: "/a/b" gives the files whose ParentId is that folder's id, while "a/b"
		/// matches no folder and gives an empty list.
		/// </summary>
		protected async override Task<List<ServerFile>> GetFiles(string filepath = null)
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
				await DropboxContent(true);
				if (string.IsNullOrEmpty(filepath))
				{
					var content = await DropboxContent(false);
					return (from x in content where x.FileType == SERVERFILETYPE.FILE && x.ParentId == "root" select x).ToList();
				}
				if (filepath == "all")
				{
					var content = await DropboxContent(false);
					return (from x in content where x.FileType == SERVERFILETYPE.FILE select x).ToList();
				}
				else
				{
					var content = await DropboxContent(false);
					var folder = (from x in content where x.FilePath == filepath && x.FileType == SERVERFILETYPE.FOLDER select x).FirstOrDefault();
					if (folder != null)
					{
						var cachedContent = await DropboxContent(false);
						return (from x in cachedContent where x.FileType == SERVERFILETYPE.FILE && x.ParentId == folder.Id select x).ToList();
					}
				}
				return new List<ServerFile>();
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		/// <summary>
		/// Returns an existing folder if FindFolder finds one with an id; otherwise it makes sure
		/// the parent exists, creating it recursively, before creating this folder. Example: "a/b"
		/// has parent "a"; if "a" is missing it is created first, then "/a/b". The result carries
		/// the new id, with the lowercased path as Filename.
		/// </summary>
		public override async Task<ServerFile> CreateFolder(string folderPath)
		{
			//Pfad muss mit / starten
			try
			{
				if (string.IsNullOrEmpty(folderPath))
					return null;
				var parentFolder = Path.GetDirectoryName(folderPath);
				IsConnected.Wait();
				var folder = await FindFolder(folderPath);
				if (folder != null && !string.IsNullOrEmpty(folder.Id))
					return folder;
				var parent = await FindFolder(parentFolder);
				if (parent != null)
				{
					var args = new List<string>();
					args.Add(parent.Id);
				}
				else if (!string.IsNullOrEmpty(parentFolder))
				{
					parent = await CreateFolder(parentFolder);
					if (parent != null)
					{
						var args = new List<string>();

						args.Add(parent.Id);
					}
				}
				try
				{
					if (!folderPath.StartsWith("/"))
						folderPath = "/" + folderPath;
					var arg = new CreateFolderArg(folderPath);
					var newFolder = await dc.Files.CreateFolderV2Async(arg);
					return new ServerFile() { Id = newFolder.Metadata.Id, Filename = newFolder.Metadata.PathLower };
				}
				catch (ApiException<CreateFolderError> ex)
				{
					LogError(ex);
					// A folder that already exists at this path gives null; other creation errors
					// are rethrown to the outer catch, which logs them and also returns null.
					if (ex.Message.StartsWith("path/conflict/folder"))
						return null;
					throw ex;
				}
			}
			catch (Exception e)
			{
				LogError(e);
			}
			return null;
		}

		/// <summary>
		/// Returns the cache, building it when empty or when refresh is true. BuildStructure
		/// returns null while disconnected, which leaves the cache empty so the next call tries
		/// again.
		/// </summary>
		public async Task<List<ServerFile>> DropboxContent(bool refresh = false)
		{
			if (refresh)
				dropboxContent = null;
			if (dropboxContent == null)
				dropboxContent = await BuildStructure();
			return dropboxContent;
		}

		public override async Task<bool> DownloadFile(string filePath, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false)
		{
			try
			{
				if (!IsConnected.IsSet)
				{
					await Owner?.DisplayToastAsync("Keine Verbindung zur Dropbox", 5000); 
					return false;
				}
				IsConnected.Wait();
				// A path that names no file shows a toast and returns false.
				var serverFile = await FindFile(filePath);
				if (serverFile != null)
					return await DownloadFile(serverFile, destination, transferId, ipm);
				else
					await Owner?.DisplayToastAsync("Datei konnte nicht gefunden werden.", 5000);
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
			return false;
		}

		public override async Task<bool> DownloadFile(ServerFile serverfile, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = false)
		{
			try
			{
				if (!IsConnected.IsSet)
				{
					await Owner?.DisplayToastAsync("Keine Verbindung zur Dropbox", 5000);
					return false;
				}
				IsConnected.Wait();
				// Registers the transfer so its finish can be reported to the owner; the entry is
				// removed on success and on failure.
				if (transferId != null)
					Transfers.Add((int)transferId, new CloudTransferInfo() { Cpm = Owner, Upload = false, LocalPath = destination, ServerPath = serverfile.Filename });
				if (serverfile != null)
				{
					// The destination is only created once the download has come back, so a failed
					// download (a null stream, which throws below and gives false) leaves it as it was.
					using (var stream = DownloadFileById(serverfile, destination, serverfile.Filename, transferId, ipm))
					using (Stream file = stream == null ? null : File.Create(destination))
					{
						// Needed because DownloadFileById leaves the stream at its end after
						// copying.
						stream.Position = 0;
						CopyStream(stream, file);
						file.Close();
						stream.Close();
						if (transferId != null)
						{
							var info = GetTransfer((int)transferId);
							if (info.Cpm != null)
								await info.Cpm.OnFinish(CloudType.Dropbox, (int)transferId);
							Transfers.Remove((int)transferId);
						}
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
				// A failed transfer is dropped, so that the next file of a folder can use its id.
				if (transferId != null)
					Transfers.Remove((int)transferId);
			}
			return false;
		}

		/// <summary>
		/// Mirrors the server folder under destination without its leading slash: "/a/b" with
		/// destination "d" is written to "d/a/b". Files go there first, then each subfolder is
		/// downloaded the same way. The result is true only if every file and subfolder succeeded.
		/// </summary>
		public override async Task<bool> DownloadFolder(string folder, string destination, int? transferId = null, ICloudProgressManager ipm = null, bool subfolders = true, bool overwrite = false)
		{
			bool retval = true;
			try
			{
				if (!IsConnected.IsSet)
				{
					await Owner?.DisplayToastAsync("Keine Verbindung zur Dropbox", 5000); 
					Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
					return false;
				}
				IsConnected.Wait();
				var files = await GetFiles(folder);
				var localfolder = folder;
				if (folder.StartsWith("/"))
					localfolder = localfolder.Substring(1);

				var di = Directory.CreateDirectory(Path.Combine(destination, localfolder));
				foreach (var file in files)
				{
					retval &= await DownloadFile(file, Path.Combine(di.FullName, file.Filename), transferId, ipm, overwrite);
				}
				if (subfolders)
				{
					var folders = await GetFolders(folder);
					foreach (var f in folders)
					{
						// The subfolder's full path finds its files and, below the same destination,
						// names its local folder.
						retval &= await DownloadFolder(f.FilePath, destination, transferId, ipm, subfolders, false);
					}
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
				return false;
			}
			return retval;
		}

		public override async Task<ServerFile> FindFile(string filePath)
		{
			IsConnected.Wait();
			// Lists the file's directory with a leading "/", or the root ("") for a file at the top.
			// Example: "docs/a.txt" lists "/docs".
			var list = await GetFiles(("/" + (string.IsNullOrEmpty(filePath) ? "" : Path.GetDirectoryName(filePath))).TrimEnd('/'));
			if (list == null || filePath == null)
				return null;
			// Compares only the file name, ignoring case, so "docs/A.TXT" matches a listed
			// "a.txt".
			var match = (from x in list where x.Filename != null && Path.GetFileName(x.Filename).ToLower() == Path.GetFileName(filePath).ToLower() select x).FirstOrDefault();
			if (match != null)
				return match;
			return null;
		}

		/// <summary>
		/// Works like GetFiles but returns subfolders: an empty parentFolder gives the folders
		/// under the root, and any other path must equal a folder's FilePath. A failure while
		/// reading the cache gives an empty list; one caught by the outer catch gives null.
		/// </summary>
		public override async Task<List<ServerFile>> GetFolders(string parentFolder)
		{
			try
			{
				if (!IsConnected.IsSet)
				{
					await Owner?.DisplayToastAsync("Keine Verbindung zur Dropbox", 5000); 
					Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
					return null;
				}
				IsConnected.Wait();
				if (dc == null)
					return null;
				try
				{
					await DropboxContent(true);
					if (string.IsNullOrEmpty(parentFolder))
					{
						var content = await DropboxContent(false);
						return (from x in content where x.FileType == SERVERFILETYPE.FOLDER && x.ParentId == "root" select x).ToList();
					}
					else
					{
						var content = await DropboxContent(false);
						var folder = (from x in content where x.FilePath == parentFolder && x.FileType == SERVERFILETYPE.FOLDER select x).FirstOrDefault();
						if (folder != null)
						{
							var cachedContent = await DropboxContent(false);
							var retval = (from x in cachedContent where x.FileType == SERVERFILETYPE.FOLDER && x.ParentId == folder.Id select x).ToList();
							return retval;
						}
					}
					return new List<ServerFile>();
				}
				catch (Exception ex)
				{
					return new List<ServerFile>();
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		/// <summary>
		/// Creates the parent folder first and only logs any failure there. Backslashes become
		/// slashes and a leading slash is added, so "docs/a.txt" uploads to "/docs/a.txt" with
		/// parent "/docs". The upload blocks until done; progress is reported as completed, with
		/// the size, only when the reply has an id and a content hash, and as failed otherwise. An
		/// exception during the upload gives null.
		/// </summary>
		public override async Task<ServerFile> UploadFile(string localFilePath, string serverFilePath, int? transferId = null, ICloudProgressManager ipm = null, bool overwrite = true)
		{
			try
			{
				if (!IsConnected.IsSet)
				{
					await Owner?.DisplayToastAsync("Keine Verbindung zur Dropbox", 5000);
					Owner?.SetCurrentCloudConnectionStatus(GetCloudType(), CloudConnectionStatus.Disconnected);
					return null;
				}
				IsConnected.Wait();
				try
				{
					if (transferId != null)
						Transfers.Add((int)transferId, new CloudTransferInfo() { Cpm = Owner, Upload = true, LocalPath = localFilePath, ServerPath = serverFilePath });
					CreateFolderArg arg1 = new CreateFolderArg(("/" + Path.GetDirectoryName(serverFilePath)).Replace("\\", "/"));
					dc.Files.CreateFolderV2Async(arg1).Wait();
				}
				catch (Exception eu)
				{
					LogError(eu);
				}
				var dropboxPath = "/" + serverFilePath.Replace("\\", "/");
				var fs = new FileStream(localFilePath, FileMode.Open, FileAccess.Read);
				try
				{
					// Without overwrite, an existing file makes the upload fail and return null.
					var task = dc.Files.UploadAsync(dropboxPath, overwrite ? (WriteMode)WriteMode.Overwrite.Instance : WriteMode.Add.Instance, false, null, false, null, false, null, fs);
					task.Wait();

					var retval = new ServerFile() { Id = task.Result.Id, Filename = task.Result.Name, Size = Convert.ToInt64(task.Result.Size) };
					if ((retval.Id != null) && !string.IsNullOrEmpty(task.Result.ContentHash))
						ReportUploadProgress(new MyUploadProgress() { Status = Google.Apis.Upload.UploadStatus.Completed }, Convert.ToInt64(task.Result.Size), transferId);
					else
						ReportUploadProgress(new MyUploadProgress() { Status = Google.Apis.Upload.UploadStatus.Failed }, 0, transferId);
					return retval;
				}
				catch (Exception ex)
				{
					LogError(ex);
					fs?.Dispose();
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
			return null;
		}

		/// <summary>
		/// The refresh-token route runs only when tokenDropbox.json exists under SCPath and counts
		/// as Refreshed on success; otherwise, or when it fails, DoConnect decides the result,
		/// which is kept in currentConnectingStatus.
		/// </summary>
		public async override Task<ConnectResult> Connect(bool onlyReconnect = false)
		{
			try
			{
				if (File.Exists(Path.Combine(SCPath, "tokenDropbox.json")))
				{
					var connected = await DoConnectWithRefreshToken();
					if (connected == true)
					{
						currentConnectingStatus = ConnectResult.Refreshed;
						return currentConnectingStatus;
					}
				}
				var cs = await DoConnect();
				currentConnectingStatus = cs;
				return cs;
			}
			catch (Exception ex)
			{
				LogError(ex);
				currentConnectingStatus = ConnectResult.Failed;
				return ConnectResult.Failed;
			}
		}

		/// <summary>
		/// Hands the sign-in code to auth, which must already be set.
		/// </summary>
		public async Task<bool> Stage2Connect(string code)
		{
			return await auth.Stage2Flow(code);
		}

		public override string GetBaseDirectoryName()
		{
			return "";
		}
	}
}
