// Stand-in for Dropbox.Api's Files routes (not served here): list, download, create folders and
// upload on the local Dropbox (LocalDropbox).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Dropbox.Api.Files
{
    public class FilesUserRoutes
    {
        /// <summary>
        /// Entries per page of a listing; ListFolderContinueAsync gives the next pages.
        /// </summary>
        public const int PageSize = 100;

        private readonly DropboxClient client;

        internal FilesUserRoutes(DropboxClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// The media, deleted, shared-member and mounted-folder flags are ignored in this stub, so
        /// deleted entries never appear, unlike Dropbox, which lists them when includeDeleted is
        /// set.
        /// </summary>
        public Task<ListFolderResult> ListFolderAsync(string path, bool recursive = false, bool includeMediaInfo = false, bool includeDeleted = false, bool includeHasExplicitSharedMembers = false, bool includeMountedFolders = true)
        {
            client.CheckSignIn();
            return Task.FromResult(List(LocalDropbox.Relative(path), recursive, 0));
        }

        public Task<ListFolderResult> ListFolderContinueAsync(string cursor)
        {
            client.CheckSignIn();
            // The cursor holds the folder, whether the listing is recursive and how far it got.
            string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(cursor)).Split('\n');
            return Task.FromResult(List(parts[0], bool.Parse(parts[1]), int.Parse(parts[2])));
        }

        private ListFolderResult List(string relative, bool recursive, int offset)
        {
            string folder = LocalDropbox.Local(relative);
            if (!Directory.Exists(folder))
            {
                throw new ApiException<string>("path/not_found/");
            }

            List<string> all = Directory.EnumerateFileSystemEntries(folder, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Select(e => e.Substring(LocalDropbox.FilesFolder.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/'))
                .OrderBy(e => e, StringComparer.Ordinal).ToList();
            IList<Metadata> entries = all.Skip(offset).Take(PageSize).Select(LocalDropbox.Describe).Where(m => m != null).ToList();
            int next = offset + PageSize;
            string cursor = Convert.ToBase64String(Encoding.UTF8.GetBytes(relative + "\n" + recursive + "\n" + next));
            return new ListFolderResult(entries, cursor, next < all.Count);
        }

        public async Task<IDownloadResponse<FileMetadata>> DownloadAsync(string path)
        {
            client.CheckSignIn();
            string relative = LocalDropbox.Relative(path);
            FileMetadata file = LocalDropbox.Describe(relative) as FileMetadata;
            if (file == null)
            {
                throw new ApiException<string>("path/not_found/");
            }
            return new DownloadResponse<FileMetadata>(File.ReadAllBytes(LocalDropbox.Local(relative)));
        }

        /// <summary>
        /// Creates the folder and any missing folders above it.
        /// </summary>
        public Task<CreateFolderResult> CreateFolderV2Async(CreateFolderArg arg)
        {
            client.CheckSignIn();
            string relative = LocalDropbox.Relative(arg.Path);
            Metadata existing = LocalDropbox.Describe(relative);
            if (existing != null)
            {
                string tag = existing.IsFolder ? "path/conflict/folder/" : "path/conflict/file/";
                throw new ApiException<CreateFolderError>(tag);
            }
            Directory.CreateDirectory(LocalDropbox.Local(relative));
            return Task.FromResult(new CreateFolderResult((FolderMetadata)LocalDropbox.Describe(relative)));
        }

        /// <summary>
        /// Writes the body to the path, creating missing folders above it, and disposes the body
        /// as the service's client does once it has sent it. The project always overwrites.
        /// </summary>
        public async Task<FileMetadata> UploadAsync(string path, WriteMode mode, bool autorename, DateTime? clientModified, bool mute, object propertyGroups, bool strictConflict, string contentHash, Stream body)
        {
            client.CheckSignIn();
            var content = new MemoryStream();
            using (body)
                await body.CopyToAsync(content);

            string relative = LocalDropbox.Relative(path);
            string local = LocalDropbox.Local(relative);
            // The autorename, clientModified, mute, strictConflict and contentHash arguments are
            // ignored in this stub. With WriteMode.Add, an existing file always throws here,
            // whereas Dropbox picks a new name when autorename is set.
            if (relative.Length == 0 || Directory.Exists(local) || (mode is WriteMode.Add && File.Exists(local)))
            {
                throw new ApiException<string>("path/conflict/");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.WriteAllBytes(local, content.ToArray());
            return (FileMetadata)LocalDropbox.Describe(relative);
        }
    }
}
