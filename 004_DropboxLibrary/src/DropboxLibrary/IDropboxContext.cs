/*
 * Platform hooks for Dropbox sign-in: opening and closing a browser, listening for the redirect,
 * running the PKCE handshake and exchanging codes.
 */
using CloudLibrary;
using Dropbox.Api;
using System.Threading.Tasks;

namespace DropboxLibrary
{
	public interface IDropboxContext : ICloudContext
	{
		void CloseBrowser();

		void OpenBrowser(PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl);

		Task StartHttpListener();

		Task HandleHandshake(PKCEOAuthFlow OAuthFlow, string state);

		Task<bool> GetAndroidResponse(string code, PKCEOAuthFlow pkce, string clientId);

		Task<string> SetSettingsOnMainThread();
	}
}
