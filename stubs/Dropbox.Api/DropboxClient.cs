// Stand-in for Dropbox.Api's DropboxClient (not served here): the Files and Users calls of one
// signed-in app, answered by the local Dropbox (LocalDropbox). Every call checks that the local
// Dropbox granted the client's token to the app key.
namespace Dropbox.Api
{
    public class DropboxClient
    {
        private readonly string token;
        private readonly string appKey;

        public DropboxClient(string oauth2RefreshToken, string appKey, string appSecret, DropboxClientConfig config)
        {
            token = oauth2RefreshToken;
            this.appKey = appKey;
            Files = new Files.FilesUserRoutes(this);
            Users = new Users.UsersUserRoutes(this);
        }

        public Files.FilesUserRoutes Files { get; }

        public Users.UsersUserRoutes Users { get; }

        /// <summary>
        /// The signed-in account; throws when the token was not granted.
        /// </summary>
        internal string CheckSignIn()
        {
            string account = LocalDropbox.AccountOf(appKey, token);
            if (account == null)
            {
                throw new AuthException("invalid_access_token/");
            }
            return account;
        }
    }
}
