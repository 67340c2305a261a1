// Stand-in for Dropbox.Api's Users.FullAccount (not served here): the signed-in account.
namespace Dropbox.Api.Users
{
    public class FullAccount
    {
        public FullAccount(string accountId)
        {
            AccountId = accountId;
        }

        public string AccountId { get; }
    }
}
