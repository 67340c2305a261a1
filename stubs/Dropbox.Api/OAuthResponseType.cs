// Stand-in for Dropbox.Api's OAuthResponseType (not served here): what the sign-in page returns.
namespace Dropbox.Api
{
    public enum OAuthResponseType
    {
        Code
    }
}
