// Stand-in for Dropbox.Api's Users routes (not served here): the account the local Dropbox
// granted the client's token to.
using System.Threading.Tasks;

namespace Dropbox.Api.Users
{
    public class UsersUserRoutes
    {
        private readonly DropboxClient client;

        internal UsersUserRoutes(DropboxClient client)
        {
            this.client = client;
        }

        public Task<FullAccount> GetCurrentAccountAsync()
        {
            client.CheckSignIn();
            return Task.FromResult(new FullAccount());
        }
    }
}
