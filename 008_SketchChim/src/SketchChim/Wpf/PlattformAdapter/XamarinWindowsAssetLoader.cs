using System.IO;
using System.Linq;
using System.Reflection;
using CloudLibrary;
using CloudLibrary.Windows;
using Google.Apis.Auth.OAuth2;

namespace SketchChim.Wpf.PlattformAdapter
{
    /// <summary>
    /// The program's assets on Windows are resources embedded in the program (the entry assembly),
    /// found by their file name, as CloudLibHelper finds the client secrets.
    /// </summary>
    public class XamarinWindowsAssetLoader : IAssetLoader
    {
        /// <summary>
        /// The text of the asset, or null when the program holds no such asset.
        /// </summary>
        public string LoadAsset(string assetFileName)
        {
            var assembly = Assembly.GetEntryAssembly();
            var name = assembly?.GetManifestResourceNames().FirstOrDefault(p => p.Contains(assetFileName));
            if (name == null)
                return null;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                return reader.ReadToEnd();
        }

        public ClientSecrets GetClientSecret(string csFilename)
        {
            return CloudLibHelper.GetClientSecret(csFilename);
        }
    }
}
