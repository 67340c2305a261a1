/*
 * Contract for getting an authorized Dropbox client, finishing sign-in with a code, and clearing
 * stored tokens.
 */
using Dropbox.Api;
using System.Threading.Tasks;

namespace DropboxLibrary
{
	public interface IAuthorization
	{
		Task ClearTokensInSettingsAsync();

		Task<bool> Stage2Flow(string code);

		void SetOwner(IDropboxProgressManager owner);

		Task<DropboxClient> GetAuthorizedDropBoxClientAsync();
	}
}
