// Stand-in for Xamarin.Auth's Authenticator (the package is not served here): the base of a
// sign-in flow.
namespace Xamarin.Auth
{
    public abstract class Authenticator
    {
    }
}
