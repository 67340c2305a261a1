/*
 * Produces an authorized DropboxClient for the static Owner, which SetOwner must set before any
 * other call. With no stored refresh token, it runs a PKCE browser sign-in through the owner's
 * cloud context and then builds the client from stored settings; with a stored token, it builds
 * the client directly. Owner, StatePKCE, the semaphore and the completion flag are static, so all
 * instances share them.
 */
using System;
using Dropbox.Api;
using System.Threading.Tasks;
using System.Net.Http;
using Google.Apis.Auth.OAuth2;
using CloudLibrary;
using System.Threading;

namespace DropboxLibrary
{
	public abstract class AuthorizationBase : IAuthorization
	{
		/// <summary>
		/// Keys of the four settings kept in the cloud context; ClearTokensInSettingsAsync writes
		/// an empty string to each of them.
		/// </summary>
		public static string AccessTokenKey = "accessTokenKey";
		public static string RefreshTokenKey = "refreshTokenKey";
		public static string ExpiresAtKey = "expiresAtKey";
		public static string UserIdKey = "userIdKey";
		protected static DropboxClientConfig dropboxClientConfig;
		protected PKCEOAuthFlow pkce;
		/// <summary>
		/// Decides, once HandleHandshake returns, whether a client is built; volatile makes each
		/// read see the latest write from another thread.
		/// </summary>
		public static volatile bool IsAuthorizationComplete;

		public static string StatePKCE { get; private set; }
		public static SemaphoreSlim Semaphore { get; set; }

		public static IDropboxProgressManager Owner { get; private set; }

		public abstract Task<bool> Stage2Flow(string code);

		public AuthorizationBase() 
		{
			IsAuthorizationComplete = false;
		}

		public async Task<DropboxClient> GetAuthorizedDropBoxClientAsync()
		{
			try
			{
				Semaphore?.Dispose();
				Semaphore = new SemaphoreSlim(1, 1);
				var context = await Owner.GetCloudContext();
				string refreshToken = await context.GetSettingAsync(RefreshTokenKey);
				string accessToken = await context.GetSettingAsync(AccessTokenKey);
				string userId = await context.GetSettingAsync(UserIdKey);
				string expiresAt = await context.GetSettingAsync(ExpiresAtKey);
				bool browserOpened = false;

				// Only a missing or empty refresh token starts the browser sign-in; otherwise the
				// flow counts as already complete.
				if (string.IsNullOrEmpty(refreshToken))
				{
					try
					{
						IsAuthorizationComplete = false;

						DropboxCertHelper.InitializeCertPinning();
						await Semaphore.WaitAsync();
						await context.StartHttpListener();

						// Generate the PKCE OAuth 2.0 code verifier and code challenge pair
						pkce = new PKCEOAuthFlow();

						// Generate the CSRF token
						StatePKCE = Guid.NewGuid().ToString("N");
						ClientSecrets clientSecrets = Owner.GetClientSecret(CloudType.Dropbox);
						context.OpenBrowser(pkce, StatePKCE, clientSecrets.ClientId, context.GetRedirectUrl(CloudType.Dropbox));
						browserOpened = true;

						// The handshake must leave IsAuthorizationComplete true; if it stays
						// false, the method falls through and returns null.
						await context.HandleHandshake(pkce, StatePKCE);
					}
					catch (Exception ex)
					{
						Semaphore?.Dispose();
						return null;
					}
				}
				else
					IsAuthorizationComplete = true;

				Semaphore?.Dispose();
				if (IsAuthorizationComplete)
				{
					DropboxClient dbxClient = await AuthorizedDropboxClientAsync();
					// Checks the new client against the account endpoint; a failure lands in the
					// outer catch and gives null, and any opened browser stays open.
					await dbxClient.Users.GetCurrentAccountAsync();
					if (browserOpened)
						context.CloseBrowser();
					return dbxClient;
				}
			}
			catch (Exception ex)
			{
				Semaphore?.Dispose();
				return null;
			}

			return null;
		}

		public virtual async Task<DropboxClient> AuthorizedDropboxClientAsync()
		{
			var context = await Owner.GetCloudContext();
			string refreshToken = await context.GetSettingAsync(RefreshTokenKey);
			string accessToken = await context.GetSettingAsync(AccessTokenKey);
			// DateTime.Parse throws on an empty or malformed value, such as the empty strings
			// ClearTokensInSettingsAsync writes.
			DateTime expiresAt = DateTime.Parse(await context.GetSettingAsync(ExpiresAtKey));

			dropboxClientConfig = new DropboxClientConfig
			{
				UserAgent = "",
				MaxRetriesOnError = 2,

				// Specify a custom HttpClient
				HttpClient = new HttpClient(new HttpClientHandler()),

				LongPollHttpClient = new HttpClient(new HttpClientHandler()),
			};
			ClientSecrets clientSecrets = Owner.GetClientSecret(CloudType.Dropbox);
			// Only the refresh token and the app credentials go into the client; the access token
			// and expiry read above are not passed on.
			return new DropboxClient(refreshToken, clientSecrets.ClientId, clientSecrets.ClientSecret, dropboxClientConfig);
		}

		public async Task ClearTokensInSettingsAsync()
		{
			var context = await Owner.GetCloudContext();
			await context.SetSettingAsync(AccessTokenKey, string.Empty);
			await context.SetSettingAsync(RefreshTokenKey, string.Empty);
			await context.SetSettingAsync(UserIdKey, string.Empty);
			await context.SetSettingAsync(ExpiresAtKey, string.Empty);
		}

		public void SetOwner(IDropboxProgressManager owner)
		{
			Owner = owner;
		}
	}
}
