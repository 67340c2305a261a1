/*
 * Loads an asset by file name and reads Google OAuth client secrets from a named file.
 */
using Google.Apis.Auth.OAuth2;

namespace CloudLibrary
{
    public interface IAssetLoader
    {
        string LoadAsset(string assetFileName);
        ClientSecrets GetClientSecret(string csFilename);
    }
}
