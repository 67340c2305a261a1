// Stand-in for Dropbox.Api's DropboxCertHelper (not served here): certificate pinning for the
// Dropbox servers. The local Dropbox is reached without TLS, so there is nothing to pin.
namespace Dropbox.Api
{
    public static class DropboxCertHelper
    {
        public static void InitializeCertPinning()
        {
        }
    }
}
