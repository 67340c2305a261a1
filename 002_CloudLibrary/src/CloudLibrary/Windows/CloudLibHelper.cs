/*
 * Reads Google OAuth client secrets from a manifest resource embedded in the entry assembly,
 * returning null when there is no entry assembly or no matching resource.
 */
using Google.Apis.Auth.OAuth2;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CloudLibrary.Windows
{
    public static class CloudLibHelper
    {
        public static ClientSecrets GetClientSecret(string clientSecretName)
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly == null)
                return null;
            // Substring match: the first resource name containing the given text is the one
            // parsed.
            var resourceName = entryAssembly.GetManifestResourceNames().FirstOrDefault(p => p.Contains(clientSecretName));
            if (resourceName != null)
            {
                using (Stream stream = entryAssembly.GetManifestResourceStream(resourceName))
                {
                    return GoogleClientSecrets.FromStream(stream).Secrets;
                }
            }
            else
                return null;
        }
    }
}
