/*
 * Builds an authorized Dropbox client on Windows from a stored refresh token. The token is read
 * through the owner's cloud context. The client configuration allows two retries and uses separate
 * HTTP clients for normal and long-poll requests, and the token is paired with the Dropbox client
 * ID and secret. The second authorization stage does no work and reports success.
 */
using CloudLibrary;
using Dropbox.Api;
using Google.Apis.Auth.OAuth2;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace DropboxLibrary
{
    public class WindowsAuthorization : AuthorizationBase
    {
        public override async Task<bool> Stage2Flow(string code)
        {
            return await Task.FromResult(true);
        }

        public override async Task<DropboxClient> AuthorizedDropboxClientAsync()
        {
            // The stored refresh token comes from settings read on the main thread, and is then
            // passed to the client as its refresh token.
            string refreshToken = await (await Owner.GetCloudContext()).SetSettingsOnMainThread();

            // The new configuration is kept in the inherited field and is also passed to the
            // client below.
            dropboxClientConfig =
                new DropboxClientConfig
                {
                    UserAgent = "",
                    MaxRetriesOnError = 2,

                    HttpClient = new HttpClient(new HttpClientHandler
                    {

                    }),

                    LongPollHttpClient = new HttpClient(new HttpClientHandler
                    {
                    }),
                };

            ClientSecrets clientSecrets = Owner.GetClientSecret(CloudType.Dropbox);
            return new DropboxClient(
                refreshToken,
                clientSecrets.ClientId,
                clientSecrets.ClientSecret,
                dropboxClientConfig);
        }

    }
}
