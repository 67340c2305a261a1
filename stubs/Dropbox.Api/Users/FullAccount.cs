// Stand-in for Dropbox.Api's Users.FullAccount (not served here): the signed-in account.
namespace Dropbox.Api.Users
{
    public class FullAccount
    {
    }
}
