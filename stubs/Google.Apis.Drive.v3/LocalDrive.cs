// Stand-in for Google Drive's servers (not served here): one user's drive kept in a local folder.
// The folder is named by the environment variable SKETCHCHIM_DRIVE_ROOT, else it is
// SketchChimCloud/Drive in the user's local application data. Each item is kept as <id>.json (its
// metadata) and, for a file, <id> (its content).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using File = Google.Apis.Drive.v3.Data.File;

namespace Google.Apis.Drive.v3
{
    internal static class LocalDrive
    {
        public const string RootVariable = "SKETCHCHIM_DRIVE_ROOT";

        private static readonly object sync = new object();

        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(RootVariable);
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChimCloud", "Drive");
                }
                return Directory.CreateDirectory(root).FullName;
            }
        }

        public static File Get(string id)
        {
            string path = Path.Combine(Root, id + ".json");
            return System.IO.File.Exists(path) ? JsonConvert.DeserializeObject<File>(System.IO.File.ReadAllText(path)) : null;
        }

        public static List<File> All()
        {
            return Directory.EnumerateFiles(Root, "*.json").Select(p => JsonConvert.DeserializeObject<File>(System.IO.File.ReadAllText(p)))
                .OrderBy(f => f.Name, StringComparer.Ordinal).ThenBy(f => f.Id, StringComparer.Ordinal).ToList();
        }

        public static byte[] Content(string id)
        {
            string path = Path.Combine(Root, id);
            return Get(id) != null && System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
        }

        /// <summary>
        /// Creates an item (id null) or updates one: the body's fields that are set replace the
        /// stored ones, its app properties are added to them, and content replaces the content.
        /// </summary>
        public static File Save(File body, string id, byte[] content)
        {
            lock (sync)
            {
                File file = id == null ? new File { Id = Guid.NewGuid().ToString("N"), Trashed = false, Shared = false } : Get(id);
                if (file == null)
                {
                    throw new FileNotFoundException("File not found: " + id);
                }
                file.Name = body.Name ?? file.Name;
                file.MimeType = body.MimeType ?? file.MimeType ?? (content != null ? "application/octet-stream" : null);
                file.Parents = body.Parents ?? file.Parents;
                file.Trashed = body.Trashed ?? file.Trashed;
                if (body.AppProperties != null)
                {
                    file.AppProperties = file.AppProperties ?? new Dictionary<string, string>();
                    foreach (var property in body.AppProperties)
                    {
                        file.AppProperties[property.Key] = property.Value;
                    }
                }
                if (content != null)
                {
                    System.IO.File.WriteAllBytes(Path.Combine(Root, file.Id), content);
                    file.Size = content.Length;
                }
                System.IO.File.WriteAllText(Path.Combine(Root, file.Id + ".json"), JsonConvert.SerializeObject(file));
                return file;
            }
        }
    }
}
