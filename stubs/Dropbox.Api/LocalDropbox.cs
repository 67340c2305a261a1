// Stand-in for Dropbox's servers (not served here): one Dropbox kept in a local folder, with the
// sign-ins it has granted. The folder is named by the environment variable SKETCHCHIM_DROPBOX_ROOT,
// else it is SketchChimCloud/Dropbox in the user's local application data. The Dropbox's files are
// under "files" in it, the granted tokens are the lines of "tokens.txt" (app key, token, account).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dropbox.Api.Files;

namespace Dropbox.Api
{
    internal static class LocalDropbox
    {
        public const string RootVariable = "SKETCHCHIM_DROPBOX_ROOT";

        private static readonly object sync = new object();

        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(RootVariable);
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChimCloud", "Dropbox");
                }
                return root;
            }
        }

        public static string FilesFolder => Directory.CreateDirectory(Path.Combine(Root, "files")).FullName;

        private static string TokensFile => Path.Combine(Root, "tokens.txt");

        public static void Grant(string appKey, string token, string accountId)
        {
            lock (sync)
            {
                Directory.CreateDirectory(Root);
                File.AppendAllLines(TokensFile, new[] { appKey + " " + token + " " + accountId });
            }
        }

        /// <summary>
        /// The account a token was granted to for the app key, or null.
        /// </summary>
        public static string AccountOf(string appKey, string token)
        {
            lock (sync)
            {
                if (string.IsNullOrEmpty(token) || !File.Exists(TokensFile))
                {
                    return null;
                }
                return File.ReadAllLines(TokensFile).Select(l => l.Split(' ')).Where(p => p.Length == 3 && p[0] == appKey && p[1] == token).Select(p => p[2]).FirstOrDefault();
            }
        }

        /// <summary>
        /// The path under the files folder ("a/b", "" for the root) of a Dropbox path ("/a/b") or of
        /// an id ("id:..."). As on Dropbox, names match whatever their case.
        /// </summary>
        public static string Relative(string path)
        {
            if (path != null && path.StartsWith("id:"))
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(path.Substring(3)));
            }

            string relative = "";
            foreach (string name in (path ?? "").Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (name == "." || name == "..")
                {
                    throw new ApiException<string>("path/malformed_path/");
                }
                string folder = Local(relative);
                string existing = Directory.Exists(folder) ? Directory.EnumerateFileSystemEntries(folder).Select(Path.GetFileName).FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) : null;
                relative = relative.Length == 0 ? (existing ?? name) : relative + "/" + (existing ?? name);
            }
            return relative;
        }

        public static string Local(string relative)
        {
            return relative.Length == 0 ? FilesFolder : Path.Combine(FilesFolder, relative);
        }

        /// <summary>
        /// The metadata of the file or folder at a relative path, or null when there is none.
        /// </summary>
        public static Metadata Describe(string relative)
        {
            string local = Local(relative);
            string id = "id:" + Convert.ToBase64String(Encoding.UTF8.GetBytes(relative));
            string name = Path.GetFileName(relative);
            string pathLower = "/" + relative.ToLowerInvariant();
            if (Directory.Exists(local))
            {
                return new FolderMetadata(name, id, pathLower);
            }
            if (File.Exists(local))
            {
                return new FileMetadata(name, id, pathLower, (ulong)new FileInfo(local).Length, ContentHash(File.ReadAllBytes(local)));
            }
            return null;
        }

        /// <summary>
        /// Dropbox's content hash: the SHA-256 of the SHA-256 hashes of the content's 4 MiB blocks.
        /// </summary>
        public static string ContentHash(byte[] content)
        {
            const int blockSize = 4 * 1024 * 1024;
            using (SHA256 whole = SHA256.Create())
            using (SHA256 block = SHA256.Create())
            {
                for (int offset = 0; offset < content.Length; offset += blockSize)
                {
                    byte[] blockHash = block.ComputeHash(content, offset, Math.Min(blockSize, content.Length - offset));
                    whole.TransformBlock(blockHash, 0, blockHash.Length, null, 0);
                }
                whole.TransformFinalBlock(new byte[0], 0, 0);
                return BitConverter.ToString(whole.Hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
