// Stand-in for Xamarin.Auth's OAuthLoginPresenter: it shows the sign-in page of a flow. A sign-in
// page is a sign-in service that the headless platform does not show, so Login does nothing and
// the sign-in stays open.
namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        public void Login(OAuth2Authenticator authenticator)
        {
        }
    }
}
