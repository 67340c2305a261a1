// Stand-in for Dropbox.Api's PKCEOAuthFlow (not served here; a sign-in service is not rebuilt):
// the sign-in page of this stand-in approves at once, so GetAuthorizeUri gives the redirect the
// page would send back, with a code of this flow. ProcessCodeFlowAsync takes that redirect and has
// the local Dropbox grant the app key its tokens.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dropbox.Api
{
    public class PKCEOAuthFlow
    {
        private readonly string code = Guid.NewGuid().ToString("N");
        private string clientId;
        private TokenAccessType accessType;

        public Uri GetAuthorizeUri(OAuthResponseType oauthResponseType, string clientId, string redirectUri, string state = null, TokenAccessType tokenAccessType = TokenAccessType.Online)
        {
            this.clientId = clientId;
            accessType = tokenAccessType;
            return new Uri(redirectUri + "?code=" + code + "&state=" + Uri.EscapeDataString(state ?? ""));
        }

        public Task<OAuth2Response> ProcessCodeFlowAsync(Uri responseUri, string appKey, string redirectUri = null, string state = null, HttpClient httpClient = null)
        {
            var query = responseUri.Query.TrimStart('?').Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
            string value;
            if (!query.TryGetValue("state", out value) || value != (state ?? ""))
            {
                throw new AuthException("invalid_state");
            }
            if (!query.TryGetValue("code", out value) || value != code || appKey != clientId)
            {
                throw new AuthException("invalid_grant");
            }

            var response = new OAuth2Response
            {
                AccessToken = Guid.NewGuid().ToString("N"),
                RefreshToken = accessType == TokenAccessType.Offline ? Guid.NewGuid().ToString("N") : null,
                Uid = "dbid:" + Guid.NewGuid().ToString("N"),
                ExpiresAt = DateTime.Now.AddHours(4)
            };
            LocalDropbox.Grant(appKey, response.AccessToken, response.Uid);
            if (response.RefreshToken != null)
            {
                LocalDropbox.Grant(appKey, response.RefreshToken, response.Uid);
            }
            return Task.FromResult(response);
        }
    }
}
