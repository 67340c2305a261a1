// Stand-in for Xamarin.Auth's OAuth2Authenticator: an OAuth 2 sign-in flow.
namespace Xamarin.Auth
{
    public class OAuth2Authenticator : Authenticator
    {
    }
}
