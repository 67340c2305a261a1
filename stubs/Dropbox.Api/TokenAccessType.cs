// Stand-in for Dropbox.Api's TokenAccessType (not served here): whether a sign-in also grants a
// refresh token (Offline) or only an access token (Online).
namespace Dropbox.Api
{
    public enum TokenAccessType
    {
        Online,
        Offline
    }
}
