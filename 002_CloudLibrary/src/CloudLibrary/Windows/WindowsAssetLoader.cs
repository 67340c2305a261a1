using Google.Apis.Auth.OAuth2;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CloudLibrary.Windows
{
    /// <summary>
    /// Loads the app's assets, such as the cloud client secrets. An asset embedded in the entry
    /// assembly comes first; else the one this library ships (the client secrets it ships are
    /// placeholders).
    /// </summary>
    public class WindowsAssetLoader : IAssetLoader
    {
        public ClientSecrets GetClientSecret(string csFilename)
        {
            var secrets = CloudLibHelper.GetClientSecret(csFilename);
            if (secrets != null)
                return secrets;
            using (Stream stream = OpenAsset(csFilename))
            {
                return stream == null ? null : GoogleClientSecrets.FromStream(stream).Secrets;
            }
        }

        /// <summary>
        /// Returns the asset's text, or null when there is no such asset.
        /// </summary>
        public string LoadAsset(string assetFileName)
        {
            using (Stream stream = OpenAsset(assetFileName))
            {
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Stream OpenAsset(string assetFileName)
        {
            foreach (var assembly in new[] { Assembly.GetEntryAssembly(), typeof(WindowsAssetLoader).Assembly })
            {
                var name = assembly?.GetManifestResourceNames().FirstOrDefault(p => p.Contains(assetFileName));
                if (name != null)
                    return assembly.GetManifestResourceStream(name);
            }
            return null;
        }
    }
}
