/*
 * Builds the authorization request URL for a Google authorization-code flow, asking for offline
 * access so a refresh token is issued, and for no interactive prompt.
 */
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Requests;

namespace CloudLibrary.Windows
{
    // https://github.com/googleapis/google-api-dotnet-client/issues/1773
    public class OfflineAccessGoogleAuthorizationCodeFlow
                : GoogleAuthorizationCodeFlow
    {
        public OfflineAccessGoogleAuthorizationCodeFlow(Initializer initializer) : base(initializer)
        {
        }

        public override AuthorizationCodeRequestUrl CreateAuthorizationCodeRequest(string redirectUri)
        {
            // Scopes are space-joined as OAuth expects; client ID and server address come from the
            // base flow's initializer.
            return new GoogleAuthorizationCodeRequestUrl(new System.Uri(AuthorizationServerUrl))
            {
                ClientId = ClientSecrets.ClientId,
                Scope = string.Join(" ", Scopes),
                RedirectUri = redirectUri,
                AccessType = "offline",
                Prompt = "none"
                
            };
        }
    }
}
