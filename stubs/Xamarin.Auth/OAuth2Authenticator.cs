// Stand-in for Xamarin.Auth's OAuth2Authenticator (the package is not served here): an OAuth 2
// sign-in flow.
namespace Xamarin.Auth
{
    public class OAuth2Authenticator
    {
    }
}
