using System;
using System.IO;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// A run on a machine of its own, with internet: the program's local data folder
    /// (XDG_DATA_HOME) is a new temporary folder, and its internet check
    /// (SKETCHCHIM_CONNECTION_CHECK_URL) finds a page there. Disposing puts both settings back and
    /// deletes the folder.
    /// </summary>
    public sealed class OnlineDataFolder : IDisposable
    {
        private readonly string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public string Folder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "run-" + Guid.NewGuid().ToString("N"))).FullName;

        public OnlineDataFolder()
        {
            var check = Path.Combine(Folder, "online.html");
            File.WriteAllText(check, "online");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Environment.SetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL", new Uri(check).AbsoluteUri);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL", null);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            Directory.Delete(Folder, true);
        }
    }
}
